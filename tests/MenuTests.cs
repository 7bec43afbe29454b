/*
 * Checks the menu scene through the Play harness. Tests change Garage state directly or through Do
 * commands and clicks, then read UIManager, the car data slots and, after Launch, what the next
 * run loads from the same save folder. Price reads the text under the buy object. SaveProgress
 * writes unlock counts to disk and relaunches, so the menu is rebuilt from saved progress rather
 * than from live fields. Money from Play reads Garage while the menu scene is loaded.
 */
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static UIManager UI => UIManager.instance;

    static string Price => UI.buyObject.GetComponentInChildren<Text>().text;

    /// <summary>
    /// Launch must follow SaveGameData, because only the saved file carries these counts into the
    /// rebuilt menu.
    /// </summary>
    static void SaveProgress(int starter, int crash)
    {
        Garage.instance.unlockedStarter = starter;
        Garage.instance.unlockedCrash = crash;
        Garage.instance.SaveGameData();
        Launch();
    }

    [Fact]
    public void FirstStartOwnsCarZeroWithLevelOneOpenAndTheEncryptedSaveLoadsBack()
    {
        // A fresh save folder starts with car 0 owned, car 1 locked and level 1 open in all four
        // modes.
        var g = Garage.instance;
        Assert.Equal(0, g.ownedCarIndex);
        Assert.False(g.carData.carDataSlots[1].isCarUnlocked);
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { g.unlockedStarter, g.unlockedCrash, g.unlockedTime, g.unlockedMulti });
        g.PlayerMoney = 9000;
        // Buying car 1 for 5000 of the 9000 leaves 4000, shown as 4,000 on the next run. The save
        // file's text must not contain the field name playerMoney, so the data is not stored as
        // plain text.
        Do("Garage NextCar", "click Buy", "click Yes");
        Assert.DoesNotContain("playerMoney", File.ReadAllText(Path.Combine(dir, Constants.gameDataFile)));

        // Launch rebuilds the menu from disk, so Garage.instance has to be fetched again.
        Launch();
        g = Garage.instance;
        Assert.Equal(1, g.ownedCarIndex);
        Assert.True(g.carData.carDataSlots[1].isCarUnlocked);
        Assert.True(g.cars[1].activeSelf);
        Assert.Equal("4,000", UI.moneyText.text);
    }

    [Fact]
    public void BrowsingShowsEachCarWithItsValuesAndPrice()
    {
        var g = Garage.instance;
        // Browsing to a locked car hides the garage bar and shows its price. Going back twice from
        // car 1 wraps to 14, and forward from 14 wraps to 0, so the list holds 15 cars.
        Do("Garage NextCar");
        Assert.True(g.cars[1].activeSelf);
        Assert.False(g.cars[0].activeSelf);
        Assert.Equal(g.carData.carFeatures[1].engine, UI.carValues[0].value);
        Assert.False(UI.garageBar.activeSelf);
        Assert.Equal("5,000", Price);
        Do("Garage PreviousCar", "Garage PreviousCar");
        Assert.Equal(14, g.carIndex);
        Do("Garage NextCar");
        Assert.Equal(0, g.carIndex);
        Assert.True(UI.garageBar.activeSelf);
        Assert.False(UI.buyObject.activeSelf);
    }

    [Fact]
    public void BuyingACarAsksFirstAndOffersTheStoreWhenMoneyIsShort()
    {
        var g = Garage.instance;
        // With no money, confirming the buy opens the go-to-store popup and leaves car 1 locked,
        // and a second Yes opens the store panel.
        Do("Garage NextCar", "click Buy", "click Yes");
        Assert.True(UI.goToStorePopUp.activeSelf);
        Assert.False(g.carData.carDataSlots[1].isCarUnlocked);
        Do("click Yes");
        Assert.True(MainMenu.instance.storePanel.activeSelf);

        g.PlayerMoney = 5000;
        // No cancels the buy. Yes with exactly 5000 buys the car and leaves 0, so money equal to
        // the price is enough.
        Do("click Buy", "click No");
        Assert.False(g.carData.carDataSlots[1].isCarUnlocked);
        Do("click Buy", "click Yes");
        Assert.True(g.carData.carDataSlots[1].isCarUnlocked);
        Assert.Equal(1, g.ownedCarIndex);
        Assert.Equal(0, g.PlayerMoney);
        Assert.True(UI.garageBar.activeSelf);
    }

    [Fact]
    public void ARimIsBoughtOnceThenWornAndChosenFreely()
    {
        var g = Garage.instance;
        var slot = g.carData.carDataSlots[0];
        g.PlayerMoney = 10000;
        // Selecting a locked rim shows its 2,000 price but keeps rimIndex at 0 until it is bought.
        // After that, switching between rims costs nothing.
        Do("Garage SelectRim 2");
        Assert.Equal("2,000", Price);
        Assert.Equal(0, slot.rimIndex);
        Do("click Buy", "click Yes");
        Assert.True(slot.rims[2]);
        // The lock checked for rim 2 is rimLocks[1].
        Assert.False(UI.rimLocks[1].activeSelf);
        Assert.Equal(8000, g.PlayerMoney);
        Do("Garage SelectRim 0");
        Assert.Equal(0, slot.rimIndex);
        Do("Garage SelectRim 2");
        Assert.Equal(2, slot.rimIndex);
        Assert.False(UI.buyObject.activeSelf);
        Assert.Equal(8000, g.PlayerMoney);
        // The shown car carries four wheels of rim 2 and none of rim 0.
        var shown = g.cars[0].transform.parent.GetComponentsInChildren<Transform>().Select(t => t.name).ToList();
        Assert.Equal(4, shown.Count(n => n == "Wheel2(Clone)"));
        Assert.DoesNotContain("Wheel0(Clone)", shown);
        Assert.Equal(Color.green, UI.garageRects[0].GetChild(2).GetComponent<Image>().color);
    }

    [Fact]
    public void AColourIsBoughtOnceThenPaintsTheCar()
    {
        var g = Garage.instance;
        var slot = g.carData.carDataSlots[0];
        var paint = g.carData.carFeatures[0].carMaterial;
        g.PlayerMoney = 2000;
        // Colour 3 costs 1,500 of the 2000, leaving 500, and is applied as soon as it is bought.
        // Its lock is colorLocks[2]. Colour 0 paints the material white, and colour 3 changes it
        // again.
        Do("Garage Colors", "Garage SelectColor 3");
        Assert.Equal("1,500", Price);
        Do("click Buy", "click Yes");
        Assert.True(slot.colors[3]);
        Assert.Equal(3, slot.colorIndex);
        Assert.False(UI.colorLocks[2].activeSelf);
        Assert.Equal(500, g.PlayerMoney);
        Do("Garage SelectColor 0");
        Assert.Equal(Color.white, paint.color);
        Do("Garage SelectColor 3");
        Assert.Equal(3, slot.colorIndex);
        Assert.NotEqual(Color.white, paint.color);
    }

    [Fact]
    public void EachUpgradeIsBoughtOnce()
    {
        var g = Garage.instance;
        var slot = g.carData.carDataSlots[0];
        var car = g.carData.carFeatures[0];
        float engine = car.engine;
        g.PlayerMoney = 15000;
        Do("Garage Upgrade");
        // The three upgrades bought in turn use up all 15000. The engine upgrade raises the engine
        // value by 0.1, every upgrade icon turns grey, and a second click opens no buy popup.
        foreach (var upgrade in new[] { "UpgradeEngine", "UpgradeBrake", "UpgradeHandling" })
        {
            Do("click " + upgrade, "click Yes");
        }
        Assert.Equal(0, g.PlayerMoney);
        Assert.True(slot.isEngineUpgraded && slot.isBrakeUpgraded && slot.isHandlingUpgraded);
        Assert.Equal(engine + 0.1f, car.engine, 4);
        Assert.Equal(car.engine, UI.carValues[0].value);
        Assert.All(UI.upgradeIconImgs, icon => Assert.Equal(Color.grey, icon.color));
        Do("click UpgradeEngine");
        Assert.False(UI.buyPopUpObject.activeSelf);
        // After a relaunch the shown engine value still includes the upgrade, to four decimal
        // places.
        Launch();
        Assert.Equal(engine + 0.1f, UI.carValues[0].value, 4);
    }

    [Fact]
    public void ChoosingAModeShowsItsInfoAndItsLevelList()
    {
        // On a fresh save every mode button is disabled and the Crash level list starts at x =
        // -532.
        Assert.All(UI.gameModeButtons, b => Assert.False(b.interactable));
        Assert.Equal(-532f, UI.levelContents[1].anchoredPosition.x);
        Do("GameMode ModeCrash");
        Assert.Equal(GameMode.GameType.Crash, GameMode.gameType);
        Assert.Equal("CRASH MODE", UI.modeNameText.text);
        Assert.Same(UI.modeInfoSprites[2], UI.modeInfoImg.sprite);
        // Play slides the chosen mode's level select to x = 0 and the first one to -900, and Back
        // moves it out to 900.
        Do("click Play");
        Assert.Equal(0f, UI.levelSelects[2].anchoredPosition.x);
        Assert.Equal(-900f, UI.levelSelects[0].anchoredPosition.x);
        Do("click Back");
        Assert.Equal(900f, UI.levelSelects[2].anchoredPosition.x);

        // After saving Starter 10 and Crash 20, buttons 0 and 1 turn on, button 2 stays off, and
        // the Starter list is scrolled to -391 - 1410.
        SaveProgress(10, 20);
        Assert.True(UI.gameModeButtons[0].interactable);
        Assert.True(UI.gameModeButtons[1].interactable);
        Assert.False(UI.gameModeButtons[2].interactable);
        Assert.Equal(-391f - 1410f, UI.levelContents[0].anchoredPosition.x);
    }

    [Fact]
    public void CrashLevelsPastTheUnlockedOneShowALock()
    {
        // Each level entry is found by its number under the Crash list, and its Lock child shows
        // above the unlocked count, e.g. with 3 unlocked, level 3 is open and level 4 locked.
        static bool Locked(string level) => UI.levelContents[1].Find(level).Find("Lock").gameObject.activeSelf;
        Assert.False(Locked("1"));
        Assert.True(Locked("2"));
        SaveProgress(1, 3);
        Assert.False(Locked("3"));
        Assert.True(Locked("4"));
    }

    [Fact]
    public void StartingALevelSavesFillsPersistentDataAndLoadsTheGame()
    {
        Garage.instance.PlayerMoney = 700;
        // Starting a level loads scene 1 and copies the selected level, the money and the Time
        // unlock count into PersistentData. A car data file with the suffix 18 must also exist.
        StartLevel("Time", 4);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        var data = PersistentData.instance;
        Assert.Equal(4, data.selectedLevel);
        Assert.Equal(700, data.playerMoney);
        Assert.Equal(1, data.unlockedTime);
        Assert.True(SaveGame.Exists(Constants.carDataFile + "18"));
        Assert.Equal(GameMode.GameType.Time, GameMode.gameType);
    }

    [Fact]
    public void TheDailyBonusPaysOnceThenCountsDown()
    {
        var bonus = Object.FindObjectOfType<DailyBonus>();
        // Claim pays 500 once, ticks the first day, hides the button and starts a countdown just
        // under 24 hours. The next run keeps the button hidden and the money at 500.
        Do("click Claim");
        Assert.Equal(500, Money);
        Assert.Contains("500", bonus.textReward.text);
        Assert.True(bonus.ticks[0].activeSelf);
        Assert.False(bonus.buttonClaim.gameObject.activeSelf);
        Assert.Contains("23:59:", bonus.textTimeDue.text);

        Launch();
        Assert.False(Object.FindObjectOfType<DailyBonus>().buttonClaim.gameObject.activeSelf);
        Assert.Equal(500, Money);
    }

    [Fact]
    public void EachSocialGiftPaysOnceAfterItsPageOpens()
    {
        // Opening a gift logs OpenURL with its link. Three gifts pay 12000 in all after the wait,
        // and a gift already taken pays nothing on the next run.
        Assert.Contains("OpenURL: " + LinkFromWeb.facebook, Logged("Gift Facebook"));
        Do("Gift Youtube", "Gift Instagram", "wait 2");
        Assert.Equal(12000, Money);
        Assert.True(UI.giftObjects[1].activeSelf && UI.giftObjects[3].activeSelf && UI.giftObjects[5].activeSelf);

        Launch();
        Assert.False(UI.giftObjects[0].activeSelf);
        Do("Gift Facebook", "wait 2");
        Assert.Equal(12000, Money);
    }

    [Fact]
    public void TheRewardedVideoPays()
    {
        // The rewarded video pays 3000 from a zero balance.
        Do("Gift ShowRewardedVideo");
        Assert.Equal(3000, Money);
    }

    [Fact]
    public void LinksAndThePromotionComeFromJsonAndThePromotionPaysOnce()
    {
        // The Facebook link is expected to be read from JSON at start. Install pays 2000 after a
        // wait and closes the panel, and the cross button stays hidden on the next run.
        var promo = Object.FindObjectOfType<CrossPromotion>();
        Assert.Equal("https://social.example.com/parking-game", LinkFromWeb.facebook);
        Do("click CrossButton");
        Assert.True(promo.Panel_CrossPromotion.activeSelf);
        Assert.Equal("INSTALL", promo.buttonText.text);
        Do("click Install", "wait 3");
        Assert.Equal(2000, Money);
        Assert.False(promo.Panel_CrossPromotion.activeSelf);

        Launch();
        Assert.False(UI.crossButton.gameObject.activeSelf);
    }

    [Fact]
    public void AMissingJsonFileChangesNothing()
    {
        // Both JSON addresses point to an absent local file before the first frame, so the link
        // keeps the value set here and the cross button stays hidden.
        LinkFromWeb.facebook = "unchanged";
        Launch(() =>
        {
            Object.FindObjectOfType<LinkFromWeb>().jsonUrl = "file://" + Path.Combine(dir, "missing.json");
            Object.FindObjectOfType<CrossPromotion>().jsonRawURL = "file://" + Path.Combine(dir, "missing.json");
        });
        Assert.Equal("unchanged", LinkFromWeb.facebook);
        Assert.False(UI.crossButton.gameObject.activeSelf);
    }

    [Fact]
    public void UnpaidPurchasesGiveNothingPaidOnesAreGivenAndRemovedAdsHoldInTheGame()
    {
        // Going through the store buttons leaves the money at 0. Calling the store's Bought
        // methods directly pays all three packs, 2350000 in all, and the purchase text shows
        // 250,000.
        Do("MainMenu GoToStore", "click HighMoney", "Store BoughtHighMoney");
        Assert.Equal(0, Money);
        var store = Object.FindObjectOfType<InAppPurchase>();
        store.BoughtHighMoney();
        store.BoughtMidMoney();
        store.BoughtLowMoney();
        Assert.Equal(2350000, Money);
        Assert.Equal("250,000", UI.purchaseText.text);
        store.BoughtAllCars();
        Assert.All(Garage.instance.carData.carDataSlots, slot => Assert.True(slot.isCarUnlocked));
        // Removed ads are saved and reach PersistentData after the relaunch, so even with an
        // interstitial drawn, none is logged at the level end.
        store.BoughtRemoveAds();
        Assert.True(Garage.instance.removedAds);
        Launch();

        StartLevel("Time", 1, ads: true);
        Assert.True(PersistentData.instance.isRemovedAds);
        Assert.DoesNotContain("Interstitial", Logged("car stop", "car enter both"));
    }
}
