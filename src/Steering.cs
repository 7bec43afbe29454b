using UnityEngine;
using UnityEngine.EventSystems;

public class Steering : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	public static float ClampedValue;		//steering input from -1 to 1

	public float maximumAngle = 200f;		//wheel angle of full steering
	public float returnSpeed = 400f;		//degrees per second back to centre

	private float angle;
	private bool held;


	//turn the wheel back to centre after release
	void Update () {
		// While held, the angle stays where the drag left it. Only release lets it spring back.
		if (!held && angle != 0f) {
			angle = Mathf.MoveTowards (angle, 0f, returnSpeed * Time.deltaTime);
			ClampedValue = angle / maximumAngle;
		}
		// Negated so that a positive (rightward) drag turns the wheel clockwise on screen.
		transform.localEulerAngles = new Vector3 (0f, 0f, -angle);
	}


	public void OnPointerDown (PointerEventData eventData) {
		held = true;
	}


	//turn the wheel with the drag
	public void OnDrag (PointerEventData eventData) {
		// Pixels map one to one to degrees: a 100 px drag gives 100°, so ClampedValue is 0.5 when
		// maximumAngle is 200.
		angle = Mathf.Clamp (angle + eventData.delta.x, -maximumAngle, maximumAngle);
		ClampedValue = angle / maximumAngle;
	}


	public void OnPointerUp (PointerEventData eventData) {
		held = false;
	}
}
