using UnityEngine;

public class CarCrash : MonoBehaviour {

	//count hits with obstacles and other cars, the third one crashes the car
	void OnCollisionEnter (Collision collision) {
		GameManager manager = GameManager.instance;
		if (manager.carHitCount < 3 && !manager.isCarCrashed && (collision.gameObject.CompareTag (Constants.obstacleTag) || collision.gameObject.CompareTag (Constants.trafficCarTag))) {
			manager.carHitCount++;
			GameUIManager.instance.crashX [manager.carHitCount - 1].SetActive (true);
			if (manager.carHitCount == 3)
				manager.isCarCrashed = true;
		}
	}
}
