using UnityEngine;

public class ArrowControl : MonoBehaviour {

	public static bool right, left;		//arrow held
	public static bool right2, left2;		//arrow released, steering goes back

	public float speed = 2f;		//steering change per second


	//steer toward the held arrow, or back to centre after release
	void Update () {
		if (right) {
			Steering.ClampedValue = Mathf.MoveTowards (Steering.ClampedValue, 1f, speed * Time.deltaTime);
		} else if (left) {
			Steering.ClampedValue = Mathf.MoveTowards (Steering.ClampedValue, -1f, speed * Time.deltaTime);
		} else if (right2 || left2) {
			Steering.ClampedValue = Mathf.MoveTowards (Steering.ClampedValue, 0f, speed * Time.deltaTime);
			// The release flags clear only on exactly 0. MoveTowards lands exactly on its target,
			// so this is reached.
			if (Steering.ClampedValue == 0f) {
				right2 = false;
				left2 = false;
			}
		}
	}
}
