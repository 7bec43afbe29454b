/*
 * Runs the mode and level selection menu and passes the chosen mode and level on to the game
 * scene. Start reads unlock counters from Garage to scroll each mode's level list, enables mode
 * buttons once their counters pass fixed thresholds, and preselects Starter. The Mode methods set
 * the static gameType and fill the info panel, GoParking slides the mode list out and the matching
 * level panel in, and the Back methods reverse that. StartLevel, called on a level button's
 * object, stores that level's number and loads scene 1 while saving through Garage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;


public class GameMode : MonoBehaviour {

	public enum GameType { Starter, Time, Crash, MultiArea };					//Referance For game mode
	/// <summary>
	/// Static, so the chosen mode is still readable after the scene load in LoadGame replaces this
	/// object.
	/// </summary>
	public static GameType gameType;
	private string levelName;

    public string [] infos;

    void Start()
    {
        // Each level list shifts left by 141 units per unlocked counter from a base of -391; for
        // example, a counter of 3 gives -391 - 423 = -814.
        float starter = -391f - (Garage.instance.unlockedStarter*141f);
        float crash = -391f - (Garage.instance.unlockedCrash*141f);
        float time = -391f - (Garage.instance.unlockedTime*141f);
        float multi = -391f - (Garage.instance.unlockedMulti*141f);



        gameType = GameType.Starter;
        UIManager.instance.modeInfoImg.sprite = UIManager.instance.modeInfoSprites[0];
        UIManager.instance.modeNameText.text = "STARTER MODE";
        UIManager.instance.modeInfoText.text = infos[0];
        // Button slots 0 to 2 are enabled once their counters pass 9, 19 and 19; slot 3 is not
        // touched here.
        if (Garage.instance.unlockedStarter > 9)
        {
            UIManager.instance.gameModeButtons[0].interactable = true;
            UIManager.instance.gameModeButtons[0].image.sprite = UIManager.instance.gameModeSprite;
        }
        if (Garage.instance.unlockedCrash > 19)
        {
            UIManager.instance.gameModeButtons[1].interactable = true;
            UIManager.instance.gameModeButtons[1].image.sprite = UIManager.instance.gameModeSprite;
        }
        if (Garage.instance.unlockedTime > 19)
        {
            UIManager.instance.gameModeButtons[2].interactable = true;
            UIManager.instance.gameModeButtons[2].image.sprite = UIManager.instance.gameModeSprite;
        }

        UIManager.instance.levelContents[0].anchoredPosition = new Vector2(starter, 0f);
        UIManager.instance.levelContents[1].anchoredPosition = new Vector2(crash, 0f);
        UIManager.instance.levelContents[2].anchoredPosition = new Vector2(time, 0f);
        UIManager.instance.levelContents[3].anchoredPosition = new Vector2(multi, 0f);
    }

    public void ModeStarter()
    {
        gameType = GameType.Starter;
        SoundManager.instance.PlayButtonSound();
        UIManager.instance.modeInfoImg.sprite = UIManager.instance.modeInfoSprites[0];
        UIManager.instance.modeNameText.text = "STARTER MODE";
        UIManager.instance.modeInfoText.text = infos[0];
    }
    public void ModeCrash()
    {
        gameType = GameType.Crash;
        SoundManager.instance.PlayButtonSound();
        // Sprite and info slots differ here: Crash uses sprite 2 with info 1, while ModeTime uses
        // sprite 1 with info 2.
        UIManager.instance.modeInfoImg.sprite = UIManager.instance.modeInfoSprites[2];
        UIManager.instance.modeNameText.text = "CRASH MODE";
        UIManager.instance.modeInfoText.text = infos[1];
    }
    public void ModeTime()
    {
        gameType = GameType.Time;
        SoundManager.instance.PlayButtonSound();
        UIManager.instance.modeInfoImg.sprite = UIManager.instance.modeInfoSprites[1];
        UIManager.instance.modeNameText.text = "TIME MODE";
        UIManager.instance.modeInfoText.text = infos[2];
    }
    public void ModeMultiArea()
    {
        gameType = GameType.MultiArea;
        SoundManager.instance.PlayButtonSound();
        UIManager.instance.modeInfoImg.sprite = UIManager.instance.modeInfoSprites[3];
        UIManager.instance.modeNameText.text = "MULTI AREA MODE";
        UIManager.instance.modeInfoText.text = infos[3];
    }

    public void GoParking()
    {
        // Panel 0 is the mode list; it moves out to x -900 while the chosen mode's level panel
        // moves to x 0, with Starter, Crash, Time and MultiArea using panels 1 to 4.
        switch (gameType)
        {
            case GameType.Starter:
                Utilities.MoveXLinearOut(UIManager.instance.levelSelects[0], -900);
                Utilities.MoveXLinear(UIManager.instance.levelSelects[1], 0);
                break;
            case GameType.Crash:
                Utilities.MoveXLinearOut(UIManager.instance.levelSelects[0], -900);
                Utilities.MoveXLinear(UIManager.instance.levelSelects[2], 0);
                break;
            case GameType.Time:
                Utilities.MoveXLinearOut(UIManager.instance.levelSelects[0], -900);
                Utilities.MoveXLinear(UIManager.instance.levelSelects[3], 0);
                break;
            case GameType.MultiArea:
                Utilities.MoveXLinearOut(UIManager.instance.levelSelects[0], -900);
                Utilities.MoveXLinear(UIManager.instance.levelSelects[4], 0);
                break;
            default:
                break;
        }
        SoundManager.instance.PlayButtonSound();
    }

    public void BackStarter()
    {
        // Reverses GoParking, bringing the mode list back to x 0 and sending the level panel out
        // to the right at x 900.
        Utilities.MoveXLinear(UIManager.instance.levelSelects[0], 0);
        Utilities.MoveXLinearOut(UIManager.instance.levelSelects[1], 900);
        SoundManager.instance.PlayButtonSound();
    }
    public void BackCrash()
    {
        Utilities.MoveXLinear(UIManager.instance.levelSelects[0], 0);
        Utilities.MoveXLinearOut(UIManager.instance.levelSelects[2], 900);
        SoundManager.instance.PlayButtonSound();
    }
    public void BackTime()
    {
        Utilities.MoveXLinear(UIManager.instance.levelSelects[0], 0);
        Utilities.MoveXLinearOut(UIManager.instance.levelSelects[3], 900);
        SoundManager.instance.PlayButtonSound();
    }
    public void BackMulti()
    {
        Utilities.MoveXLinear(UIManager.instance.levelSelects[0], 0);
        Utilities.MoveXLinearOut(UIManager.instance.levelSelects[4], 900);
        SoundManager.instance.PlayButtonSound();
    }

    public void StartLevel()
    {
        levelName = gameObject.name;
        // The level number is taken from the GameObject's name, so a name that is not a number
        // falls back to level 0.
        if (!int.TryParse(levelName, out PersistentData.instance.selectedLevel))
            PersistentData.instance.selectedLevel = 0;

        StartCoroutine(LoadGame());
    }

    IEnumerator LoadGame()
    {
        UIManager.instance.loading.SetActive(true);
        // Build index 1 loads in single mode, replacing this scene; the saves below run while it
        // loads, before this object is destroyed.
        AsyncOperation async = SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
        Garage.instance.Save();
        Garage.instance.SaveGameData();
        Garage.instance.SetPersistentData();
        while (!async.isDone)
        {
            // The loading bar's fill follows the load progress on each frame until the operation
            // reports done.
            UIManager.instance.loadingImg.fillAmount = async.progress;
            yield return new WaitForEndOfFrame();
        }
    }
}
