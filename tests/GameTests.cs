/*
 * Drives the game scene through the shared Play harness. Each test opens a level from the menu
 * with StartLevel, feeds command strings to Do (car moves, UI calls, clicks, waits), then reads
 * the game UI, the spawned car and the save file to check the outcome. The properties above the
 * tests only read state: Completed and Failed look at two entries of gameEndUI, Scores copies the
 * finish texts, and Saved loads GameData from disk with Constants.encodePassword, passing a new
 * GameData as the default. Tests that start a second level first return with MainMenu.
 */
using System.Linq;
using BayatGames.SaveGameFree;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : Play
{
    static GameUIManager UI => GameUIManager.instance;

    /// <summary>
    /// Index 2 of gameEndUI is read as the completed panel and index 1 as the failed one, so the
    /// checks depend on that order.
    /// </summary>
    static bool Completed => UI.gameEndUI[2].activeSelf;

    static bool Failed => UI.gameEndUI[1].activeSelf;

    /// <summary>
    /// The three finish texts are treated as first bonus, second bonus and total, e.g. 100, 100,
    /// 200 for a first Starter win.
    /// </summary>
    static string[] Scores => UI.finishScoreTexts.Select(t => t.text).ToArray();

    static GameData Saved => SaveGame.Load<GameData>(Constants.gameDataFile, new GameData(), Constants.encodePassword);

    /// <summary>
    /// The car is stopped first and then moved fully into the finish, because the Theory below
    /// shows that entering while moving does not complete a level.
    /// </summary>
    static void Park()
    {
        Do("car stop", "car enter both");
    }

    [Fact]
    public void EachModeBuildsItsLevelWithTheOwnedCarItsRimsAndUpgrades()
    {
        // The first car slot is changed before any level starts, so every level built below should
        // carry rim 3 and the engine upgrade into the spawned car.
        var slot = Garage.instance.carData.carDataSlots[0];
        slot.rims[3] = true;
        slot.rimIndex = 3;
        slot.isEngineUpgraded = true;
        foreach (var mode in new[] { "Starter", "Crash", "Time", "MultiArea" })
        {
            StartLevel(mode, 2);
            var level = InstantiateManager.instance;
            var data = level.levelData;
            var car = level.carRigidbody.gameObject;
            var finish = Object.FindObjectOfType<TriggerFront>().transform.parent;
            // Level 2 sits at index 1 of each mode's list, and MultiArea is compared against its
            // first finish, since the next one appears only after parking.
            var (start, end, bonus) = GameMode.gameType switch
            {
                GameMode.GameType.Starter => (data.levelsStarter[1].carPosition, data.levelsStarter[1].finishPos, data.levelsStarter[1].levelBonus),
                GameMode.GameType.Crash => (data.levelsCrash[1].carPosition, data.levelsCrash[1].finishPos, data.levelsCrash[1].levelBonus),
                GameMode.GameType.Time => (data.levelsTime[1].carPosition, data.levelsTime[1].finishPos, data.levelsTime[1].levelBonus),
                _ => (data.levelsMulti[1].carPosition, data.levelsMulti[1].finishes[0], data.levelsMulti[1].levelBonus),
            };
            Assert.Equal("Car0(Clone)", car.name);
            Assert.Equal(start.position, car.transform.position);
            Assert.Equal(end.position, finish.position);
            Assert.Equal(bonus, level.levelBonus);
            // Four wheels named after rim index 3 show that the chosen rims were fitted to the
            // level's car.
            Assert.Equal(4, car.GetComponentsInChildren<Transform>().Count(t => t.name == "Wheel3(Clone)"));
            // 2400 and 35 are the values expected for car 0 with the engine upgrade, and the last
            // argument compares them to two decimal places.
            Assert.Equal(2400f, car.GetComponent<VehicleController>().maxDriveForce, 2);
            Assert.Equal(35f, car.GetComponent<VehicleController>().maxSteerAngle, 2);
            // The next mode is started from the menu scene again.
            Do("GameUIManager MainMenu");
        }
    }

    [Fact]
    public void TheChosenControlsDriveTheCarInputs()
    {
        // Scheme 2 is chosen in the menu before the level loads, so the game shows controls[2] and
        // hides controls[0], the set whose SteeringWheel is dragged further down.
        Do("MainMenu SetControl 2");
        StartLevel("Starter", 1);
        Assert.True(UI.controls[2].activeSelf);
        Assert.False(UI.controls[0].activeSelf);
        Do("GameUIManager Gas", "GameUIManager Brake", "GameUIManager Handbrake");
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { VehicleStandardInput.gas, VehicleStandardInput.brake, VehicleStandardInput.handbrake });
        // After GearR the Gas button feeds gasBack instead of gas, so the four values read 0, 1,
        // 0, 0.
        Do("GameUIManager GasOff", "GameUIManager BrakeOff", "GameUIManager HandbrakeOff", "GameUIManager GearR", "GameUIManager Gas");
        Assert.Equal(new[] { 0f, 1f, 0f, 0f }, new[] { VehicleStandardInput.gas, VehicleStandardInput.gasBack, VehicleStandardInput.brake, VehicleStandardInput.handbrake });
        // Steering eases toward the held arrow: after 0.2 s it is already below -0.3, and one
        // second after release it is back at 0.
        Do("GameUIManager ArrowLeft", "wait 0.2");
        Assert.True(Steering.ClampedValue < -0.3f);
        Do("GameUIManager ArrowLeftOff", "wait 1");
        Assert.Equal(0f, Steering.ClampedValue);

        Do("GameUIManager MainMenu", "MainMenu SetControl 0");
        StartLevel("Starter", 1);
        Assert.True(UI.controls[0].activeSelf);
        // A 100-unit drag to the right gives half steer, 0.5, and after release the wheel centres
        // within a second.
        Do("drag SteeringWheel 100 0");
        Assert.Equal(0.5f, Steering.ClampedValue);
        Do("release SteeringWheel", "wait 1");
        Assert.Equal(0f, Steering.ClampedValue);
    }

    [Fact]
    public void TheCameraCyclesThreeViewsWithTheMirrorOnlyInside()
    {
        StartLevel("Starter", 1);
        var cam = Object.FindObjectOfType<CameraController>().transform;
        var car = InstantiateManager.instance.carRigidbody.transform;
        var view = car.GetComponent<VehicleViewConfig>();
        // The z comparisons assume that the car faces +z at the start, so behind the car means a
        // smaller z.
        Do("wait 2");
        Assert.True(cam.position.z < car.position.z);
        // The first press moves the camera ahead of the car and keeps the mirror button hidden,
        // while the second puts it at the driver view with the interior shown.
        Do("click CameraButton", "wait 3");
        Assert.True(cam.position.z > car.position.z);
        Assert.False(UI.mirrorButton.activeSelf);
        Do("click CameraButton");
        Assert.Equal(view.driverView.position, cam.position);
        Assert.True(VehicleVisualEffects.instance.interior.activeSelf);
        Do("click MirrorButton");
        Assert.True(UI.mirrorUI.activeSelf);
        Assert.Equal(view.mirrorTransform.position, Object.FindObjectOfType<CameraController>().mirrorCam.transform.position);
        // A third press returns to the rear view and hides both the interior and the mirror UI, so
        // the camera cycles through three views.
        Do("click CameraButton", "wait 3");
        Assert.False(VehicleVisualEffects.instance.interior.activeSelf);
        Assert.False(UI.mirrorUI.activeSelf);
        Assert.True(cam.position.z < car.position.z);
        // After a sideways drag, the camera should settle behind the car again, within 0.5 on x,
        // once the car moves at speed 5.
        Do("drag MobileDrag 20 0", "wait 1", "release MobileDrag", "car speed 5", "wait 3");
        Assert.True(cam.position.z < car.position.z && Mathf.Abs(cam.position.x - car.position.x) < 0.5f);
    }

    /// <summary>
    /// Each row gives the level 1 bonuses of one mode as strings, and the total is their sum, e.g.
    /// 120 + 150 = 270 for Crash. Winning also unlocks level 2.
    /// </summary>
    [Theory]
    [InlineData("Starter", "100", "100", 2)]
    [InlineData("Crash", "120", "150", 2)]
    public void ParkingStillInTheFinishPaysBothBonusesUnlocksAndSaves(string mode, string noCrash, string bonus, int unlocked)
    {
        StartLevel(mode, 1);
        Do("car speed 3", "car enter both");
        Assert.False(Completed);
        Do("car stop");
        Assert.True(Completed);
        Assert.Equal(new[] { noCrash, bonus, (int.Parse(noCrash) + int.Parse(bonus)).ToString() }, Scores);
        // Every test has its own fresh save folder, so the saved money is just this total.
        Assert.Equal(int.Parse(Scores[2]), Saved.playerMoney);
        Assert.Equal(unlocked, mode == "Starter" ? Saved.unlockedStarter : Saved.unlockedCrash);
    }

    [Fact]
    public void ReplayingAPassedLevelPaysNoLevelBonusAndAHitNoNoCrashBonus()
    {
        // With level 3 already unlocked, winning level 1 pays no level bonus and leaves the unlock
        // count at 3.
        Garage.instance.unlockedStarter = 3;
        StartLevel("Starter", 1);
        Park();
        Assert.Equal(new[] { "100", "0", "100" }, Scores);
        Assert.Equal(3, Saved.unlockedStarter);

        // One hit after the restart removes the no-crash bonus as well, so all three scores drop
        // to 0.
        Do("GameUIManager Restart", "car hit TrafficCar");
        Park();
        Assert.Equal(new[] { "0", "0", "0" }, Scores);
    }

    [Fact]
    public void ThreeHitsFailTheLevel()
    {
        StartLevel("Crash", 1);
        // Two hits of different kinds leave the level running. The third fails it, lights every
        // crash mark and hides the driving controls.
        Do("car hit engel", "car hit TrafficCar");
        Assert.False(Failed);
        Do("car hit engel");
        Assert.True(Failed);
        Assert.All(UI.crashX, x => Assert.True(x.activeSelf));
        Assert.False(UI.controlCanvas.activeSelf);
    }

    [Fact]
    public void TimeModePaysForTheSecondsLeftAndFailsWhenTheyRunOut()
    {
        StartLevel("Time", 1);
        Assert.True(UI.timerUI.activeSelf);
        Do("wait 10");
        Park();
        // After 10 s the first score is labelled TIME BONUS, and 588 plus the 200 level bonus
        // gives 788.
        Assert.Equal("TIME BONUS ", UI.finishStringTexts[0].text);
        Assert.Equal(new[] { "588", "200", "788" }, Scores);

        // The restarted clock lasts 60 s: the level is still running at 59 and fails at 60 with
        // the timer image empty.
        Do("GameUIManager Restart", "wait 59");
        Assert.False(Failed);
        Do("wait 1");
        Assert.True(Failed);
        Assert.Equal(0f, UI.timerImg.fillAmount);
    }

    [Fact]
    public void MultiAreaMovesTheFinishOnUntilTheLastIsParkedIn()
    {
        StartLevel("MultiArea", 1);
        // Parking in the first finish moves the finish object to the second place instead of
        // ending the level. Leaving and entering there completes it.
        var finish = Object.FindObjectOfType<TriggerFront>().transform.parent;
        var places = InstantiateManager.instance.levelData.levelsMulti[0].finishes;
        Park();
        Assert.False(Completed);
        Assert.Equal(places[1].position, finish.position);
        Do("car leave both", "car enter both");
        Assert.True(Completed);
        Assert.Equal(new[] { "480", "250", "730" }, Scores);
    }

    [Fact]
    public void ContinuingAfterTheAdClearsTheHitsAndTheLevelGoesOn()
    {
        StartLevel("Crash", 1);
        // The third hit fails the level, and GoOn resumes it, clears every crash mark and shows
        // the controls again. The next hit then lights only the first mark.
        Do("car hit engel", "car hit engel", "car hit engel", "click GoOn");
        Assert.False(Failed);
        Assert.True(UI.controlCanvas.activeSelf);
        Assert.All(UI.crashX, x => Assert.False(x.activeSelf));
        Do("car hit engel");
        Assert.True(UI.crashX[0].activeSelf);
        Park();
        Assert.True(Completed);

        Do("GameUIManager MainMenu");
        StartLevel("Time", 1);
        // The time runs out at 61 s and GoOn continues the level, after which the fill reads 0.25
        // to two places ten seconds later.
        Do("wait 61", "click GoOn", "wait 10");
        Assert.False(Failed);
        Assert.Equal(0.25f, UI.timerImg.fillAmount, 2);
    }

    [Fact]
    public void DoublingAddsTheTotalOnceMore()
    {
        StartLevel("Starter", 1);
        Park();
        // Double adds the total once more, so 200 becomes 400, relabelled 2x TOTAL and saved as
        // the money.
        Do("click Double");
        Assert.Equal("2x TOTAL", UI.finishStringTexts[2].text);
        Assert.Equal("400", Scores[2]);
        Assert.Equal(400, Saved.playerMoney);
    }

    [Fact]
    public void SkippingNeedsMoreMoneyThanItCostsAndOpensTheNextLevel()
    {
        // With 250 the skip is refused and the level stays at 1, while with 251 it goes through
        // and leaves 1, so skipping costs 250 but needs more than that.
        Garage.instance.PlayerMoney = 250;
        StartLevel("Starter", 1);
        Do("car hit engel", "car hit engel", "car hit engel", "click Skip");
        Assert.Equal("Not enough!", UI.skipLevelText.text);
        Assert.Equal(1, PersistentData.instance.selectedLevel);

        // In the game scene the money is read from PersistentData, so the raise is made there.
        PersistentData.instance.playerMoney = 251;
        Do("click Skip");
        Assert.Equal(2, PersistentData.instance.selectedLevel);
        Assert.False(Failed);
        Assert.Equal(1, Saved.playerMoney);
        Assert.Equal(2, Saved.unlockedStarter);
    }

    [Fact]
    public void TheNextLevelFollowsAndTheLastOneLeadsBackToTheMenu()
    {
        StartLevel("Starter", 1);
        Park();
        // Next from level 1 loads level 2 with the end panels hidden. From level 10 it unlocks 11
        // and loads scene 0, the menu.
        Do("click Next");
        Assert.Equal(2, PersistentData.instance.selectedLevel);
        Assert.False(Completed);

        Do("GameUIManager MainMenu");
        StartLevel("Starter", 10);
        Park();
        Do("click Next");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(11, Garage.instance.unlockedStarter);
    }

    [Fact]
    public void PauseStopsTimeAndResumeGoesOn()
    {
        StartLevel("Time", 1);
        // Pause sets the time scale to 0 and pauses audio, so the timer fill does not move during
        // a 5 s wait. Resume restores scale 1, and the timer runs down again.
        Do("click Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.False(UI.controlCanvas.activeSelf);
        float left = UI.timerImg.fillAmount;
        Do("wait 5");
        Assert.Equal(left, UI.timerImg.fillAmount);
        Do("click Resume", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(UI.timerImg.fillAmount < left);
    }

    [Fact]
    public void AnInterstitialShowsAfterALevelThatDrewIt()
    {
        // ads: true seeds Unity's random generator so that this level draws the interstitial.
        // Parking completes the level, and the ad shows up in the console output.
        StartLevel("Time", 1, ads: true);
        Assert.Contains("Interstitial shown", Logged("car stop", "car enter both"));
    }
}
