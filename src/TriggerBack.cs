using UnityEngine;

public class TriggerBack : MonoBehaviour {

	public static bool isColliding;		//true while player's car is inside


	//player's car enters
	void OnTriggerEnter (Collider other) {
		if (other.CompareTag (Constants.playerTag))
			isColliding = true;
	}


	//player's car leaves
	void OnTriggerExit (Collider other) {
		// The flag is static and shared, so an exit seen by any instance clears it for all.
		if (other.CompareTag (Constants.playerTag))
			isColliding = false;
	}
}
