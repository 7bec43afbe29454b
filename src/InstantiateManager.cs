using EVP;
using UnityEngine;

public class InstantiateManager : MonoBehaviour {

	public static InstantiateManager instance;		//singleton instance of InstantiateManager

	public LevelData levelData;		//levels of every mode
	public GameObject[] cars;		//car prefabs by car index
	public VehicleTyreData tyreData;		//wheel models by rim index
	public GameObject finish;		//finish prefab with its two triggers

	[HideInInspector]
	public Rigidbody carRigidbody;		//rigidbody of player's car
	[HideInInspector]
	public int levelBonus;
	[HideInInspector]
	public int levelTime;

	private GameObject finishObject;		//finish of the level
	private Renderer finishRenderer;
	private Color startColor;
	private Transform[] finishes;		//finish places in Multi Area


	//get instance or destroy other, then build the selected level
	void Awake () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
			return;
		}

		// selectedLevel is 1-based: level 1 reads element 0.
		int i = PersistentData.instance.selectedLevel - 1;
		GameObject levelPrefab;
		Transform carPosition;
		Transform finishPos;
		LevelCar[] levelCars;

		// Starter and Crash share the Levels type. Any mode other than Time or MultiArea takes the
		// last branch, which reads levelsStarter unless the mode is Crash.
		if (GameMode.gameType == GameMode.GameType.Time) {
			LevelsTime level = levelData.levelsTime [i];
			levelPrefab = level.levelPrefab;
			carPosition = level.carPosition;
			finishPos = level.finishPos;
			levelCars = level.levelCars;
			levelBonus = level.levelBonus;
			levelTime = level.levelTime;
		} else if (GameMode.gameType == GameMode.GameType.MultiArea) {
			LevelsMulti level = levelData.levelsMulti [i];
			levelPrefab = level.levelPrefab;
			carPosition = level.carPosition;
			finishes = level.finishes;
			// Multi Area starts at its first finish place. GoNextFinish moves the finish on.
			finishPos = finishes [0];
			levelCars = level.levelCars;
			levelBonus = level.levelBonus;
		} else {
			Levels level = GameMode.gameType == GameMode.GameType.Crash ? levelData.levelsCrash [i] : levelData.levelsStarter [i];
			levelPrefab = level.levelPrefab;
			carPosition = level.carPosition;
			finishPos = level.finishPos;
			levelCars = level.levelCars;
			levelBonus = level.levelBonus;
		}

		Instantiate (levelPrefab);

		// ownedCarIndex indexes cars, which Scenes fills by car index.
		GameObject car = Instantiate (cars [PersistentData.instance.ownedCarIndex], carPosition.position, carPosition.rotation);
		// One wheel model per MenuTyre child, parented to it, chosen by rimIndex.
		foreach (MenuTyre tyre in car.GetComponentsInChildren<MenuTyre> ()) {
			Instantiate (tyreData.wheels [PersistentData.instance.rimIndex], tyre.transform);
		}
		// Each bought upgrade adds 20% to its force or angle.
		VehicleController vehicle = car.GetComponent<VehicleController> ();
		if (PersistentData.instance.isEngineUpgraded)
			vehicle.maxDriveForce *= 1.2f;
		if (PersistentData.instance.isBrakeUpgraded)
			vehicle.maxBrakeForce *= 1.2f;
		if (PersistentData.instance.isHandlingUpgraded)
			vehicle.maxSteerAngle *= 1.2f;
		carRigidbody = car.GetComponent<Rigidbody> ();

		foreach (LevelCar levelCar in levelCars) {
			Instantiate (levelData.levelCars [levelCar.levelCarIndex], levelCar.pos.position, levelCar.pos.rotation);
		}

		finishObject = Instantiate (finish, finishPos.position, finishPos.rotation);
		finishRenderer = finishObject.GetComponent<Renderer> ();
		// Renderer.material gives this finish its own material copy. Recolouring therefore leaves
		// the prefab alone, and GoNextFinish can restore startColor.
		startColor = finishRenderer.material.color;
	}


	//true while the car stands in the finish with both ends
	public bool CheckFinish () {
		return TriggerFront.isColliding && TriggerBack.isColliding;
	}


	//colour the finish, 0 to 255 each
	public void SetMaterialColor (int r, int g, int b) {
		// Channels are 0 to 255, so (0,255,0) gives pure green.
		finishRenderer.material.color = new Color (r / 255f, g / 255f, b / 255f);
	}


	//number of finish places in Multi Area
	public int MultiFinishCount () {
		// Valid only in Multi Area, where Awake sets finishes.
		return finishes.Length;
	}


	//move the finish to the next place in Multi Area
	public void GoNextFinish (int index) {
		finishObject.transform.position = finishes [index].position;
		finishObject.transform.rotation = finishes [index].rotation;
		// The static flags are cleared, so CheckFinish stays false until the car reaches the new
		// place.
		TriggerFront.isColliding = false;
		TriggerBack.isColliding = false;
		finishRenderer.material.color = startColor;
		GameManager.instance.multiGoNext = true;
	}
}
