using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game Manager class
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager instance;		//singleton instance of GameManager

	[HideInInspector]
	public bool isCarCrashed;		//flag for crash control
	[HideInInspector]
	public bool multiGoNext = true;		//flag for going next in Multi Area mode
	[HideInInspector]
	public int carHitCount;		//count of hits

	//other variables
	private bool updateControl = true;		//flag for update function
	private bool isTimeUp;		//flag for time's up
	private GameData gameData;		//struct for save data
	private Rigidbody carRigidbody;		//rigidbody of car
	
	private int levelBonus;		//bonus of winning for unique level
	private int nonCrashBonus;		//bonus of winning without crashing
	private int timeBonus;		//bonus of winning for Time Attack
	private int multiBonus;		//bonus of winning for Multi Area
	
	private float remainingTime;
	private int finishCount;		//number of finish blocks
	private int currentFinishIndex;		//indexize of finish blocks
	
	private float timer = 0;	//timer value for Time Attack
	private Image timerImg;		//timerbar image for Time Attack

	private int randomNumber;	//ad controller
	private LevelTypeDelegate levelTypeDelegate;	//delegate for level types
	private delegate void LevelTypeDelegate();		//delegate function definition for level types


	//get instance or destroy other
	void Awake () {
		// A duplicate destroys itself, so instance always refers to the first GameManager.
		if (instance == null) {		//if there is no any instance in scene
			instance = this;		//get itself is the instance
		} else {		//if there is another instance in scene
			Destroy (gameObject);		//destroy itself
		}
	}


	//get components, initialize flags and delegates and so on
	void Start () {
		updateControl = true;
		isCarCrashed = false;
		isTimeUp = false;
		multiGoNext = true;
		carHitCount = 0;

		nonCrashBonus = 0;
		timeBonus = 0;
		multiBonus = 0;
		remainingTime = 0;

		// Random.Range with ints leaves out the upper bound, so this is 0, 1 or 2, and ads show in
		// about one level out of three. Requesting at start gives the interstitial time to load
		// before ShowAd.
		randomNumber = Random.Range (0, 3);
		AudioListener.volume = PlayerPrefs.GetFloat ("soundVolume", 0.5f);

		carRigidbody = InstantiateManager.instance.carRigidbody;
		levelBonus = InstantiateManager.instance.levelBonus;

		// These flags are static, so they keep their value across scene reloads and must be
		// cleared for each level.
		TriggerBack.isColliding = false;
		TriggerFront.isColliding = false;

		switch (GameMode.gameType) {
		case GameMode.GameType.Starter:
			InitStarterMode ();
			levelTypeDelegate += new LevelTypeDelegate (CheckFinishStarter);
			levelTypeDelegate += new LevelTypeDelegate (GameOver);
			break;
		case GameMode.GameType.Crash:
			InitCrashMode ();
			levelTypeDelegate += new LevelTypeDelegate (CheckFinishCrash);
			levelTypeDelegate += new LevelTypeDelegate (GameOver);
			break;
		case GameMode.GameType.Time:
			InitTimeMode ();
			levelTypeDelegate += new LevelTypeDelegate (CheckFinishTime);
			levelTypeDelegate += new LevelTypeDelegate (StartTime);
			// GameOver is added after StartTime, so when the bar empties it still runs in the same
			// frame and shows the failed panel, even though StartTime has just cleared
			// updateControl.
			levelTypeDelegate += new LevelTypeDelegate (GameOver);
			break;
		case GameMode.GameType.MultiArea:
			InitMultiMode ();
			levelTypeDelegate += new LevelTypeDelegate (CheckFinishMulti);
			levelTypeDelegate += new LevelTypeDelegate (GameOver);
			break;
		}

		if (randomNumber == 1 && !PersistentData.instance.isRemovedAds) {
			AdmobAd.instance.RequestInterstitial ();
		}
	}


	//remove delegates from memory
	void OnDisable () {
		if (levelTypeDelegate != null) {
			// Removing a handler that was never added leaves the list unchanged, so all six can be
			// removed whatever the mode.
			levelTypeDelegate -= new LevelTypeDelegate (StartTime);
			levelTypeDelegate -= new LevelTypeDelegate (GameOver);
			levelTypeDelegate -= new LevelTypeDelegate (CheckFinishStarter);
			levelTypeDelegate -= new LevelTypeDelegate (CheckFinishCrash);
			levelTypeDelegate -= new LevelTypeDelegate (CheckFinishTime);
			levelTypeDelegate -= new LevelTypeDelegate (CheckFinishMulti);
		}
	}


	void Update () {
		if (updateControl && levelTypeDelegate != null)
			levelTypeDelegate ();
	}


	//called when button in failed panel of Watch & Next is clicked after watching ad
	public void GoOnFunction () {
		updateControl = true;

		switch (GameMode.gameType) {
		case GameMode.GameType.Starter:
			isCarCrashed = false;
			carHitCount = 0;
			GameUIManager.instance.ShowGameEndMenuResume ();
			GameUIManager.instance.crashX [0].SetActive (false);
			GameUIManager.instance.crashX [1].SetActive (false);
			GameUIManager.instance.crashX [2].SetActive (false);
			break;
		case GameMode.GameType.Crash:
			isCarCrashed = false;
			carHitCount = 0;
			GameUIManager.instance.ShowGameEndMenuResume ();
			GameUIManager.instance.crashX [0].SetActive (false);
			GameUIManager.instance.crashX [1].SetActive (false);
			GameUIManager.instance.crashX [2].SetActive (false);
			break;
		case GameMode.GameType.Time:
			// timer is 0 after time ran out, so continuing gives a 40 second rate; the half-full
			// bar then lasts 20 seconds. Resetting remainingTime makes the time bonus count only
			// from here.
			if (timer < 1)
				timer = 40;
			remainingTime = 0;
			timerImg.fillAmount = 0.5f;
			isCarCrashed = false;
			carHitCount = 0;
			isTimeUp = false;
			GameUIManager.instance.ShowGameEndMenuResume ();
			break;
		case GameMode.GameType.MultiArea:
			isCarCrashed = false;
			carHitCount = 0;
			GameUIManager.instance.ShowGameEndMenuResume ();
			break;
		}
	}

	#region LevelInitFunctions
	//if car is crashed or time is end, show game over panel
	private void GameOver () {
		if (isCarCrashed || isTimeUp) {
			GameUIManager.instance.ShowGameEndMenu (1);
			GameUIManager.instance.ResetCarInput ();
			// Stops the level delegate so the failed panel and the ad are handled only once.
			updateControl = false;
			ShowAd ();
		}
	}


	//called when car triggers front at end in Starter Mode
	private void CheckFinishStarter () {
		if (TriggerFront.isColliding || TriggerBack.isColliding) {
			// Parking counts only once the car has almost stopped, below 0.01 units per second,
			// and InstantiateManager.instance.CheckFinish returns true.
			if (carRigidbody.velocity.magnitude < 0.01f && InstantiateManager.instance.CheckFinish ()) {
				InstantiateManager.instance.SetMaterialColor (0, 255, 0);
				
				if (carHitCount < 1) {
					// Only paid when the car was never hit; level 4 gives 400 here. Otherwise it
					// stays at the 0 set in Start.
					nonCrashBonus = 100 * PersistentData.instance.selectedLevel;
				}
				
				GameUIManager.instance.ShowGameEndMenu (2);
				GameUIManager.instance.ResetCarInput ();
				GameUIManager.instance.SetScores ("NO CRASH ", "LEVEL BONUS ", nonCrashBonus, levelBonus);
				
				PersistentData.instance.playerMoney += (nonCrashBonus + levelBonus);
				// Finishing the last level sets the unlocked count one past it, 11. Otherwise a
				// level unlocks only when the highest unlocked one is beaten, so replays unlock
				// nothing.
				if (PersistentData.instance.selectedLevel == 10) {
					PersistentData.instance.unlockedStarter = PersistentData.instance.selectedLevel + 1;
				} else if (PersistentData.instance.selectedLevel == PersistentData.instance.unlockedStarter) {
					PersistentData.instance.unlockedStarter++;
				}
				Save ();
				updateControl = false;
			}
		}
	}


	//called when car triggers front at end in Crash Mode
	private void CheckFinishCrash () {
		if (TriggerFront.isColliding || TriggerBack.isColliding) {
			if (carRigidbody.velocity.magnitude < 0.01f && InstantiateManager.instance.CheckFinish ()) {
				InstantiateManager.instance.SetMaterialColor (0, 255, 0);
				
				if (carHitCount < 1) {
					// Crash levels pay 120 per level number, so level 4 gives 480.
					nonCrashBonus = 120 * PersistentData.instance.selectedLevel;
				}
				
				GameUIManager.instance.ShowGameEndMenu (2);
				GameUIManager.instance.ResetCarInput ();
				GameUIManager.instance.SetScores ("NO CRASH ", "LEVEL BONUS ", nonCrashBonus, levelBonus);

				PersistentData.instance.playerMoney += (nonCrashBonus + levelBonus);
				if (PersistentData.instance.selectedLevel == 25) {
					PersistentData.instance.unlockedCrash = PersistentData.instance.selectedLevel + 1;
				} else if (PersistentData.instance.selectedLevel == PersistentData.instance.unlockedCrash) {
					PersistentData.instance.unlockedCrash++;
				}
				Save ();
				updateControl = false;
			}
		}
	}


	//called when car triggers front at end in Time Mode
	private void CheckFinishTime () {
		if (TriggerFront.isColliding || TriggerBack.isColliding) {
			if (carRigidbody.velocity.magnitude < 0.01f && InstantiateManager.instance.CheckFinish ()) {
				InstantiateManager.instance.SetMaterialColor (0, 255, 0);

				// timer minus remainingTime is the whole seconds left, paid at 12 each; with
				// levelTime 60 and 45 seconds used the bonus is 15 * 12 = 180.
				timeBonus = ((int)(timer - remainingTime)) * 12;
				
				GameUIManager.instance.ShowGameEndMenu (2);
				GameUIManager.instance.ResetCarInput ();
				GameUIManager.instance.SetScores ("TIME BONUS ", "LEVEL BONUS ", timeBonus, levelBonus);

				PersistentData.instance.playerMoney += (timeBonus + levelBonus);
				if (PersistentData.instance.selectedLevel == 25) {
					PersistentData.instance.unlockedTime = PersistentData.instance.selectedLevel + 1;
				} else if (PersistentData.instance.selectedLevel == PersistentData.instance.unlockedTime) {
					PersistentData.instance.unlockedTime++;
				}
				Save ();
				updateControl = false;
				ShowAd ();
			}
		}
	}


	//called when car triggers back at last end in Multi Area Mode
	private void CheckFinishMulti () {
		if (TriggerFront.isColliding || TriggerBack.isColliding) {
			if (carRigidbody.velocity.magnitude < 0.01f && InstantiateManager.instance.CheckFinish ()) {
				// finishCount is the index of the last finish block, so this branch covers every
				// block but the last. Clearing multiGoNext stops the next frame, with the car
				// still parked, from advancing again until it is set back to true.
				if (currentFinishIndex < finishCount && multiGoNext) {
					InstantiateManager.instance.SetMaterialColor (0, 255, 0);
					multiGoNext = false;
					currentFinishIndex++;
					Debug.Log ("not last, go on parking, finish index: " + currentFinishIndex + "finish count: " + finishCount);
					InstantiateManager.instance.GoNextFinish (currentFinishIndex);
				} else {
					// Pays 240 per finish block; with 3 blocks finishCount is 2, so (2 + 1) * 240
					// = 720.
					multiBonus = (finishCount + 1) * 240;
					
					GameUIManager.instance.ShowGameEndMenu (2);
					GameUIManager.instance.ResetCarInput ();
					GameUIManager.instance.SetScores ("MULTI BONUS ", "LEVEL BONUS ", multiBonus, levelBonus);
					
					PersistentData.instance.playerMoney += (multiBonus + levelBonus);
					if (PersistentData.instance.selectedLevel == 25) {
						PersistentData.instance.unlockedMulti = PersistentData.instance.selectedLevel + 1;
					} else if (PersistentData.instance.selectedLevel == PersistentData.instance.unlockedMulti) {
						PersistentData.instance.unlockedMulti++;
					}
					Save ();
					updateControl = false;
					ShowAd ();
				}
			}
		}
	}


	//runs down the timerbar in Time Mode, time's up when it is empty
	private void StartTime () {
		if (timer > 0 && timerImg) {
			// Removes 1/timer of a full bar per second, so a full bar empties after timer seconds;
			// with timer 40 it drops 0.025 per second. When paused, deltaTime is 0 and the bar
			// stops.
			timerImg.fillAmount -= 1f / timer * Time.deltaTime;
			remainingTime += Time.deltaTime;
		}
		if (timerImg.fillAmount <= 0) {
			timer = 0;
			isTimeUp = true;
			updateControl = false;
		}
	}


	//Starter Mode Init
	private void InitStarterMode () {
		GameUIManager.instance.crashUI.SetActive (true);
		// Replaying a level already passed pays no level bonus; only the no-crash bonus is left.
		if (PersistentData.instance.selectedLevel < PersistentData.instance.unlockedStarter) {
			levelBonus = 0;
		}
	}


	//Crash Mode Init
	private void InitCrashMode () {
		GameUIManager.instance.crashUI.SetActive (true);
		if (PersistentData.instance.selectedLevel < PersistentData.instance.unlockedCrash) {
			levelBonus = 0;
		}
	}

	
	//Time Mode Init
	private void InitTimeMode () {
		timer = InstantiateManager.instance.levelTime;
		GameUIManager.instance.timerUI.SetActive (true);
		GameUIManager.instance.crashUI.SetActive (false);
		timerImg = GameUIManager.instance.timerImg;
		if (PersistentData.instance.selectedLevel < PersistentData.instance.unlockedTime) {
			levelBonus = 0;
		}
	}


	//Multi Area Mode Init
	private void InitMultiMode () {
		// Stored as the last finish index, one less than the block count; a level with one block
		// finishes on its first parking.
		finishCount = InstantiateManager.instance.MultiFinishCount () - 1;
		currentFinishIndex = 0;
		if (PersistentData.instance.selectedLevel < PersistentData.instance.unlockedMulti) {
			levelBonus = 0;
		}
	}
	#endregion LevelInitFunctions


	//called at the end of each level
	private void ShowAd () {
		if (randomNumber == 1 && !PersistentData.instance.isRemovedAds) {
			AdmobAd.instance.ShowAdmobAd ();
		}
	}
	

	//serialize and save data to selected slot
	public void Save () {
		// Encoding settings are set before each save, so every write uses the same password.
		BayatGames.SaveGameFree.SaveGame.Encode = true;
		BayatGames.SaveGameFree.SaveGame.EncodePassword = Constants.encodePassword;

		gameData = new GameData ();
		// Each of these is stored as a byte, so it must stay within 0 to 255; the highest unlock
		// value written here is 26.
		gameData.ownedCarIndex = (byte)PersistentData.instance.ownedCarIndex;
		gameData.playerMoney = PersistentData.instance.playerMoney;
		gameData.unlockedStarter = (byte)PersistentData.instance.unlockedStarter;
		gameData.unlockedCrash = (byte)PersistentData.instance.unlockedCrash;
		gameData.unlockedTime = (byte)PersistentData.instance.unlockedTime;
		gameData.unlockedMulti = (byte)PersistentData.instance.unlockedMulti;
		gameData.isRemovedAds = PersistentData.instance.isRemovedAds;

		BayatGames.SaveGameFree.SaveGame.Save<GameData> (Constants.gameDataFile, gameData);
	}
}
