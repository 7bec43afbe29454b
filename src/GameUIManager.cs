using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Globalization;

/// <summary>
/// Game UI manager class
/// </summary>
public class GameUIManager : MonoBehaviour {

	public static GameUIManager instance;		//singleton of GameUIManager

	public GameObject controlCanvas;	//canvas for mobile control
	[Tooltip ("0:Steering, 1:Tilt, 2:Arrow")]
	public GameObject[] controls;		//otpions for mobile control
	[Tooltip ("0:Pause, 1:GameOver_Career, 2:Compledeted_Career")]
	public GameObject[] gameEndUI;		//panels for failed and completed
	public GameObject[] crashX;		//crash x images gameobjects on failed panel

	[Space (5)]
	[Header ("Texts")]
	public Text[] finishStringTexts;		//texts for bonuses texts
	public Text[] finishScoreTexts;		//texts for bonuses scores
	public Text skipLevelText;		//cost of skip level text
	[Space (5)]
	[Header ("Others")]
	public GameObject crashUI;		//no crash text gameobject
	public GameObject timerUI;		//timer gameobject
	public Image timerImg;		//timerbar image
	public GameObject mirrorUI;		//more rear view gameobject
	public GameObject mirrorButton;		//mirror on/off button

	private int amount;		//cost of skip level
	private bool gear;		//flag for steering via D/R


	//get instance or destroy other
	void Awake () {
		if (instance == null) {		//if there is no any instance in scene
			instance = this;		//get itself is the instance
		} else {		//if there is another instance in scene
			Destroy (gameObject);		//destroy itself
		}
	}


	void Start () {
		//deactivate more rear mirror gameobject at start
		mirrorUI.SetActive (false);
		//enable selection of controls
		SetController ();

		//for each level type, calculate cost of skip according to player'ss level
		switch (GameMode.gameType) {
		case GameMode.GameType.Starter:
			// Skip cost grows with the level number; Crash level 3 costs 3 * 1000 = 3000.
			amount = PersistentData.instance.selectedLevel * 250;
			break;
		case GameMode.GameType.Crash:
			amount = PersistentData.instance.selectedLevel * 1000;
			break;
		case GameMode.GameType.Time:
			amount = PersistentData.instance.selectedLevel * 2000;
			break;
		case GameMode.GameType.MultiArea:
			amount = PersistentData.instance.selectedLevel * 4000;
			break;
		}

		//update skip cost text
		skipLevelText.text = string.Format ("-{0:n0}", amount);
	}


	#region Control Functions
	//mobile control functions
	public void Gas () {
		if (!gear) {
			EVP.VehicleStandardInput.gas = 1f;
		} else if (gear) {
			EVP.VehicleStandardInput.gasBack = 1f;
		}
	}
	
	public void GasOff () {
		EVP.VehicleStandardInput.gas = 0f;
		EVP.VehicleStandardInput.gasBack = 0f;
	}

	public void Brake () {
		EVP.VehicleStandardInput.brake = 1f;
	}

	public void BrakeOff () {
		EVP.VehicleStandardInput.brake = 0f;
	}
	
	public void GearD () {
		gear = false;
	}
	
	public void GearR () {
		gear = true;
	}

	public void Handbrake () {
		EVP.VehicleStandardInput.handbrake = 1f;
	}
	
	public void HandbrakeOff () {
		EVP.VehicleStandardInput.handbrake = 0f;
	}

	public void ArrowRight () {
		ArrowControl.right = true;
	}
	
	public void ArrowRightOff () {
		ArrowControl.right = false;
		ArrowControl.right2 = true;
	}
	
	public void ArrowLeft () {
		ArrowControl.left = true;
	}

	public void ArrowLeftOff () {
		ArrowControl.left = false;
		ArrowControl.left2 = true;
	}
	#endregion Control Functions


	//mirror on/off button function
	public void MirrorOnOff () {
		if (mirrorUI.activeSelf) {
			mirrorUI.SetActive (false);
		} else {
			mirrorUI.SetActive (true);
		}
	}


	//pause button function
	public void Pause () {
		if (gameEndUI [0] != null) {
			gameEndUI [0].SetActive (true);
			controlCanvas.SetActive (false);
			AudioListener.pause = true;
			// Time scale 0 freezes physics and Time.deltaTime, which also stops the Time Attack
			// bar.
			Time.timeScale = 0f;
		}
	}


	//main menu button
	public void MainMenu () {
		// Time scale and audio pause are global and carry over into the next scene, so they are
		// restored before loading.
		NormalizeTime ();
		SceneManager.LoadScene (0);
	}


	//restart button function
	public void Restart () {
		// Restores time first so a restart from the pause panel does not start frozen.
		NormalizeTime ();
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}


	//resume button function
	public void Resume () {
		// Acts only while paused, when the time scale is below 1.
		if (gameEndUI[0] != null && Time.timeScale < 1) {
			gameEndUI [0].SetActive (false);
			controlCanvas.SetActive (true);
			NormalizeTime ();
		}
	}


	//double money button function, shows ad after click
	public void DoubleMoney () {
		ShowDouble ();
	}


	//goon button function, shows ad after click
	public void GoOnWatch () {
		ShowGoOn ();
	}


	//skip button function, passes to next level, get money
	public void SkipLevel () {
		// Money must be more than the cost; an equal amount is not enough.
		if (PersistentData.instance.playerMoney > amount) {
			switch (GameMode.gameType) {
			case GameMode.GameType.Starter:
				if (PersistentData.instance.selectedLevel == 10) {
					PersistentData.instance.unlockedStarter = PersistentData.instance.selectedLevel;
				} else if (PersistentData.instance.selectedLevel == PersistentData.instance.unlockedStarter) {
					PersistentData.instance.unlockedStarter++;
				}
				break;
			case GameMode.GameType.Crash:
				if (PersistentData.instance.selectedLevel == 25) {
					PersistentData.instance.unlockedCrash = PersistentData.instance.selectedLevel;
				} else if (PersistentData.instance.selectedLevel == PersistentData.instance.unlockedCrash) {
					PersistentData.instance.unlockedCrash++;
				}
				break;
			case GameMode.GameType.Time:
				if (PersistentData.instance.selectedLevel == 25) {
					PersistentData.instance.unlockedTime = PersistentData.instance.selectedLevel;
				} else if (PersistentData.instance.selectedLevel == PersistentData.instance.unlockedTime) {
					PersistentData.instance.unlockedTime++;
				}
				break;
			case GameMode.GameType.MultiArea:
				if (PersistentData.instance.selectedLevel == 25) {
					PersistentData.instance.unlockedMulti = PersistentData.instance.selectedLevel;
				} else if (PersistentData.instance.selectedLevel == PersistentData.instance.unlockedMulti) {
					PersistentData.instance.unlockedMulti++;
				}
				break;
			}
			
			skipLevelText.text = string.Format ("-{0:n0}", amount);
			PersistentData.instance.playerMoney -= amount;
			GameManager.instance.Save ();
			NextLevelCareer ();
		} else {
			skipLevelText.text = "Not enough!";
		}
	}
	

	//pass to next level, comes here after finish the game and some delay
	public void NextLevelCareer () {
		switch (GameMode.gameType) {
		case GameMode.GameType.Starter:
			if (PersistentData.instance.selectedLevel == 10) {
				MainMenu ();
			} else {
				// The next level loads in the same scene; only selectedLevel changes. The last
				// level of a mode goes back to the main menu.
				PersistentData.instance.selectedLevel++;
				SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
			}
			break;
		case GameMode.GameType.Crash:
			if (PersistentData.instance.selectedLevel == 25) {
				MainMenu ();
			} else {
				PersistentData.instance.selectedLevel++;
				SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
			}
			break;
		case GameMode.GameType.Time:
			if (PersistentData.instance.selectedLevel == 25) {
				MainMenu ();
			} else {
				PersistentData.instance.selectedLevel++;
				SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
			}
			break;
		case GameMode.GameType.MultiArea:
			if (PersistentData.instance.selectedLevel == 25) {
				MainMenu ();
			} else {
				PersistentData.instance.selectedLevel++;
				SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
			}
			break;
		}
	}


	/// <summary>
	/// set texts to the bonus variables
	/// </summary>
	/// <param name="t1">T1.</param>
	/// <param name="t2">T2.</param>
	/// <param name="i1">I1.</param>
	/// <param name="i2">I2.</param>
	public void SetScores (string t1, string t2, int i1, int i2) {
		// Needs at least three entries in both text arrays; the third shows the total.
		int total = i1 + i2;
		
		finishScoreTexts [0].text = string.Format ("{0:n0}", i1);
		finishScoreTexts [1].text = string.Format ("{0:n0}", i2);
		finishScoreTexts [2].text = string.Format ("{0:n0}", total);
		
		finishStringTexts [0].text = t1;
		finishStringTexts [1].text = t2;
		finishStringTexts [2].text = "TOTAL";
	}


	/// <summary>
	/// call when finish game and some delay
	/// </summary>
	public void ShowGameEndMenu (int index) {
		// Index follows the gameEndUI tooltip: 1 is the failed panel, 2 the completed panel.
		controlCanvas.SetActive (false);
		gameEndUI [index].SetActive (true);
	}

	
	/// <summary>
	/// call game resumes, as Goon
	/// </summary>
	public void ShowGameEndMenuResume () {
		controlCanvas.SetActive (true);
		// Hides only the failed panel, which is the one continuing comes from.
		gameEndUI [1].SetActive (false);
	}


	/// <summary>
	/// reset car input for mobile controls
	/// </summary>
	public void ResetCarInput () {
		// These inputs are static and keep their last value after the controls are hidden, so the
		// car would keep driving without this reset.
		Steering.ClampedValue = 0;
		EVP.VehicleStandardInput.gas = 0;
		EVP.VehicleStandardInput.gasBack = 0;
		EVP.VehicleStandardInput.brake = 0;
		EVP.VehicleStandardInput.handbrake = 0;
	}


	//normalize time for timescale and listener pause
	private void NormalizeTime () {
		AudioListener.pause = false;
		Time.timeScale = 1f;
	}


	//enable control option for mobile control
	private void SetController () {
		// Index follows the controls tooltip; any unknown saved value falls back to steering.
		switch (PlayerPrefs.GetInt ("control", 0)) {
		case 0:
			controls [0].SetActive (true);
			break;
		case 1:
			controls [1].SetActive (true);
			break;
		case 2:
			controls [2].SetActive (true);
			break;
		default:
			controls [0].SetActive (true);
			break;
		}
	}


	//shows goon ad
	private void ShowGoOn () {
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResultGoOn;
		Advertisement.Show ("goOnLevel", options);
	}
	
	/// <summary>
	/// handle goon ad result
	/// </summary>
	/// <param name="result">Result.</param>
	private void HandleShowResultGoOn (ShowResult result) {
		// Continuing is given only when the ad was watched to the end.
		if (result == ShowResult.Finished) {
			GameManager.instance.GoOnFunction ();
		}
	}

	
	//shows double ad
	private void ShowDouble () {
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResultDouble;
		Advertisement.Show ("double", options);
	}
	
	/// <summary>
	/// handle double ad result
	/// </summary>
	/// <param name="result">Result.</param>
	private void HandleShowResultDouble (ShowResult result) {
		// Only a fully watched ad rewards; a skipped or failed ad changes nothing.
		if (result == ShowResult.Finished) {
			finishStringTexts [2].text = "2x TOTAL";
			// The total was written with group separators by SetScores; parsing with
			// NumberStyles.Number and the current culture reads them back. The total was already
			// paid when the level finished, so adding it once more doubles it: 1,500 shown becomes
			// 3000 and 1500 is added.
			int total = int.Parse (finishScoreTexts[2].text, NumberStyles.Number, CultureInfo.CurrentCulture);
			finishScoreTexts [2].text = (total * 2).ToString ();
			PersistentData.instance.playerMoney += total;
			GameManager.instance.Save ();
		}
	}
}
