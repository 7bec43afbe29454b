/*
 * Builds the whole game in code. Register creates the car, tyre and level data plus inactive
 * template objects, then registers two builders: scene 0 builds the garage menu and scene 1 the
 * driving level that InstantiateManager fills from the level data. Both builders hang their UI
 * under the static canvas through the small helpers at the end. These helpers name every object,
 * so Commands can reach it by path. Panels meant to start hidden are deactivated with Off as they
 * are made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVP;
using NiobiumStudios;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Default parent for N. Each scene builder replaces it before making any panel, so panels
    /// never land under the previous scene's canvas.
    /// </summary>
    static Transform canvas;

    public static void Register()
    {
        var cd = ScriptableObject.CreateInstance<CarData>();
        var td = ScriptableObject.CreateInstance<VehicleTyreData>();
        // order[j] is the car index at price rank j. The car at rank j costs j*5000, and its
        // engine, brake and handling grow with j. E.g. j=4 gives car 18 at 20,000 with engine
        // 0.3+4*0.035=0.44.
        int[] order = { 0, 1, 2, 4, 18, 3, 11, 5, 15, 6, 12, 7, 8, 17, 13, 9, 16, 10, 14 };
        cd.carDataSlots = new CarDataSlots[19];
        cd.carFeatures = new CarFeature[19];
        // Rim i costs i*1000, so rim 0 is free; every colour costs 1500.
        cd.rimPrices = new int[9];
        cd.colorPrice = 1500;
        td.wheels = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            cd.rimPrices[i] = i * 1000;
            td.wheels[i] = Engine.Asset(Pf("Wheel" + i));
        }
        var cars = new GameObject[19];
        for (int j = 0; j < 19; j++)
        {
            int i = order[j];
            var m = new Material(Shader.Find("Standard")) { name = "Car" + i };
            // Only car 0 starts unlocked, and each car starts owning only rim 0 and colour 0 (see
            // First).
            cd.carDataSlots[i] = new CarDataSlots { rims = First(), colors = First(), isCarUnlocked = i == 0 };
            cd.carFeatures[i] = new CarFeature { name = "Car " + i, carPrice = j * 5000, carMaterial = m, engine = .3f + j * .035f, brake = .35f + j * .03f, handling = .4f + j * .025f };
            // The template comes from Pf and stays inactive, so the components added below do not
            // run on it; InstantiateManager spawns copies by car index in the level.
            var p = Car(Pf("Car" + i), m);
            // The player tag, rigidbody, box collider and CarCrash let the spawned car collide and
            // count hits. The view points are children placed relative to the car body, and the
            // interior starts inactive.
            p.tag = Constants.playerTag;
            p.AddComponent<Rigidbody>();
            p.AddComponent<BoxCollider>();
            p.AddComponent<VehicleController>();
            var v = p.AddComponent<VehicleViewConfig>();
            v.lookAtPoint = O("LookAt", p.transform, 0, 1, 0).transform;
            v.driverView = O("DriverView", p.transform, -.4f, 1.1f, .1f).transform;
            v.mirrorTransform = O("Mirror", p.transform, 0, 1.2f, .6f).transform;
            v.viewDistance = 6;
            p.AddComponent<VehicleVisualEffects>().interior = Off(O("Interior", p.transform));
            p.AddComponent<CarCrash>();
            cars[i] = Engine.Asset(p);
        }
        var traffic = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Traffic cars get the tag that CarCrash counts as a hit, and a collider so the car
            // can touch them.
            traffic[i] = Pf("TrafficCar" + i);
            traffic[i].tag = Constants.trafficCarTag;
            traffic[i].AddComponent<BoxCollider>();
            traffic[i].AddComponent<MeshRenderer>();
            Engine.Asset(traffic[i]);
        }
        var level = Pf("Level");
        // One tagged wall, 6 units to the side, is the only obstacle, and every level reuses this
        // same prefab.
        var wall = O("Obstacle", level.transform, 6, 0, 0);
        wall.tag = Constants.obstacleTag;
        wall.AddComponent<BoxCollider>();
        Engine.Asset(level);
        var finish = Pf("Finish");
        // The finish has its own renderer because InstantiateManager reads and recolours its
        // material. The two triggers sit 1 unit ahead of and behind its centre, and CheckFinish
        // holds only while both report contact.
        finish.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { color = Color.yellow };
        Trigger(finish, "Front", 1).AddComponent<TriggerFront>();
        Trigger(finish, "Back", -1).AddComponent<TriggerBack>();
        Engine.Asset(finish);
        var ld = ScriptableObject.CreateInstance<LevelData>();
        ld.levelCars = traffic;
        ld.levelsStarter = new Levels[10];
        ld.levelsCrash = new Levels[25];
        ld.levelsTime = new LevelsTime[25];
        ld.levelsMulti = new LevelsMulti[25];
        // Starter has 10 levels and the other modes have 25; loop index i is level n = i+1 in each
        // mode.
        for (int i = 0; i < 25; i++)
        {
            // Gives 1, 2 or 3 traffic cars by i%3, their kinds rotating with i and spaced 4 apart
            // at z 14. For example, level 5 (i=4) gets kinds 1 and 2 at x -8 and -4. Each call
            // makes new place objects, so no two levels share one.
            LevelCar[] Others()
            {
                var a = new LevelCar[1 + i % 3];
                for (int k = 0; k < a.Length; k++)
                {
                    a[k] = new LevelCar { levelCarIndex = (i + k) % 3, pos = P(k * 4 - 8, 14) };
                }
                return a;
            }
            int n = i + 1;
            // Finish x cycles through -4, 0 and 4 with the level number.
            float x = i % 3 * 4 - 4;
            if (i < 10)
            {
                ld.levelsStarter[i] = new Levels { levelName = "Starter " + n, levelBonus = 100 * n, carPosition = P(0, -10), finishPos = P(x, 10), levelPrefab = level, levelCars = Others() };
            }
            ld.levelsCrash[i] = new Levels { levelName = "Crash " + n, levelBonus = 150 * n, carPosition = P(0, -10), finishPos = P(x, 12), levelPrefab = level, levelCars = Others() };
            // Time levels allow 60-i seconds, from 60 for level 1 down to 36 for level 25. Bonuses
            // grow per level by 100, 150, 200 and 250 in Starter, Crash, Time and Multi.
            ld.levelsTime[i] = new LevelsTime { levelName = "Time " + n, levelTime = 60 - i, levelBonus = 200 * n, carPosition = P(0, -12), finishPos = P(x, 14), levelPrefab = level, levelCars = Others() };
            // Multi levels alternate between two and three finishes at (-8,10), (0,16) and (8,22);
            // InstantiateManager puts the finish at the first one.
            var f = new Transform[2 + i % 2];
            for (int k = 0; k < f.Length; k++)
            {
                f[k] = P(k * 8 - 8, 10 + k * 6);
            }
            ld.levelsMulti[i] = new LevelsMulti { levelName = "Multi " + n, levelBonus = 250 * n, carPosition = P(0, -10), finishes = f, levelPrefab = level, levelCars = Others() };
        }
        // The builders capture the data and templates made above rather than building their own.
        SceneManager.Register(0, () => Menu(cd, td));
        SceneManager.Register(1, () => Game(ld, cars, td, finish));
    }

    static void Menu(CarData cd, VehicleTyreData td)
    {
        // The canvas is made first because N places every parentless panel under it.
        canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        var ui = O("UIManager").AddComponent<UIManager>();
        var snd = O("SoundManager").AddComponent<SoundManager>();
        snd.buttonClip = Clip("button");
        snd.rimClip = Clip("rim");
        snd.paintClip = Clip("paint");
        snd.purchaseClip = Clip("purchase");
        O("PersistentData").AddComponent<PersistentData>();
        var garage = O("Garage").AddComponent<Garage>();
        garage.carData = cd;
        garage.tyreData = td;
        garage.cars = new GameObject[19];
        // Menu cars are plain bodies with tyre markers, each using its car's material, and are
        // kept inactive under one parent.
        var box = O("Cars").transform;
        for (int i = 0; i < 19; i++)
        {
            garage.cars[i] = Off(Car(O("Car" + i, box), cd.carFeatures[i].carMaterial));
        }
        var links = O("Links").AddComponent<LinkFromWeb>();
        links.jsonUrl = Url("links.json");
        var cp = O("CrossPromotion").AddComponent<CrossPromotion>();
        cp.jsonRawURL = Url("promo.json");

        var top = N("Top");
        ui.moneyText = T(top, "Money");
        ui.crossButton = Off(B(top, "CrossButton", cp.MessageButton, "FREE COINS"));
        var bar = N("GarageBar");
        ui.garageBar = bar.gameObject;
        B(bar, "RimsTab", garage.Rim);
        B(bar, "ColorsTab", garage.Colors);
        B(bar, "UpgradesTab", garage.Upgrade);
        var rims = N("Rims", bar);
        var cols = Off(N("Colors", bar));
        var ups = Off(N("Upgrades", bar));
        ui.garageRects = new[] { rims, cols, ups };
        // Locks cover rims and colours 1 to 8 only. Index i-1 holds the lock of button i, and rim
        // 0 and colour 0 have none.
        ui.rimLocks = new GameObject[8];
        ui.colorLocks = new GameObject[8];
        for (int i = 0; i < 9; i++)
        {
            int a = i;
            var r = B(rims, "Rim" + i, () => garage.SelectRim(a));
            var c = B(cols, "Color" + i, () => garage.SelectColor(a));
            if (i > 0)
            {
                ui.rimLocks[i - 1] = Img(r.transform, "Lock").gameObject;
                ui.colorLocks[i - 1] = Img(c.transform, "Lock").gameObject;
            }
        }
        ui.upgradeIconImgs = new[] { B(ups, "UpgradeEngine", garage.UpgradeEngine, "ENGINE 6,000").image, B(ups, "UpgradeBrake", garage.UpgradeBraking, "BRAKE 5,000").image, B(ups, "UpgradeHandling", garage.UpgradeHandling, "HANDLING 4,000").image };
        var stats = N("Stats");
        // The stat sliders follow the same engine, brake, handling order as the upgrade icons
        // above.
        ui.carValues = new[] { Sl(stats, "Engine"), Sl(stats, "Brake"), Sl(stats, "Handling") };
        var buy = B(canvas, "Buy", garage.BuySomething);
        T(buy.transform, "Price");
        ui.buyObject = buy.gameObject;
        var pop = Off(N("BuyPopUp"));
        T(pop, "Question");
        B(pop, "Yes");
        B(pop, "No");
        ui.buyPopUpObject = pop.gameObject;
        var sp = Off(N("StorePopUp"));
        T(sp, "Text", "Not enough money. Go to the store?");
        B(sp, "Yes");
        B(sp, "No");
        ui.goToStorePopUp = sp.gameObject;

        // One text per mode, in Starter, Crash, Time, Multi order, shared by the mode panel and
        // every level button.
        string[] infos = { "Park the car in the marked place.", "Park without crashing: three hits lose the level.", "Park before the time runs out.", "Park in each marked place in turn." };
        var mp = N("GameMode");
        var gm = mp.gameObject.AddComponent<GameMode>();
        gm.infos = infos;
        ui.modeInfoImg = Img(mp, "ModeInfo");
        ui.modeNameText = T(mp, "ModeName");
        ui.modeInfoText = T(mp, "ModeInfoText");
        ui.modeInfoSprites = new[] { Spr(), Spr(), Spr(), Spr() };
        ui.gameModeSprite = Spr();
        B(mp, "ModeStarter", gm.ModeStarter);
        ui.gameModeButtons = new[] { B(mp, "ModeCrash", gm.ModeCrash), B(mp, "ModeTime", gm.ModeTime), B(mp, "ModeMulti", gm.ModeMultiArea) };
        // The Crash, Time and Multi mode buttons are created disabled; Starter's button is not.
        foreach (var b in ui.gameModeButtons)
        {
            b.interactable = false;
        }
        B(mp, "Play", gm.GoParking);
        string[] names = { "Starter", "Crash", "Time", "Multi" };
        UnityAction[] backs = { gm.BackStarter, gm.BackCrash, gm.BackTime, gm.BackMulti };
        ui.levelSelects = new RectTransform[5];
        ui.levelSelects[0] = mp;
        ui.levelContents = new RectTransform[4];
        for (int m = 0; m < 4; m++)
        {
            var lp = ui.levelSelects[m + 1] = N(names[m]);
            // Level lists sit 900 units to the right, the distance that Commands.Shown treats as
            // off-screen.
            lp.anchoredPosition = new Vector2(900, 0);
            T(lp, "Title", names[m].ToUpper() + " LEVELS");
            B(lp, "Back", backs[m]);
            var content = ui.levelContents[m] = N("Content", lp);
            // Starter lists 10 buttons and the others 25. They are named by level number, so
            // "Crash/7" reaches level 7 of Crash.
            for (int l = 1; l <= (m == 0 ? 10 : 25); l++)
            {
                var b = B(content, l.ToString());
                // Each level button carries its own GameMode, whose StartLevel runs on click.
                var g = b.gameObject.AddComponent<GameMode>();
                g.infos = infos;
                b.onClick.AddListener(g.StartLevel);
                if (m == 1)
                {
                    // Only Crash levels carry a Lock image and LockCrash.
                    Img(b.transform, "Lock");
                    b.gameObject.AddComponent<LockCrash>();
                }
            }
        }
        var load = Off(N("Loading"));
        ui.loading = load.gameObject;
        ui.loadingImg = Img(load, "Bar");
        T(load, "Text", "LOADING...");

        var gp = N("Gift");
        var gift = gp.gameObject.AddComponent<Gift>();
        UnityAction[] socials = { gift.Facebook, gift.Youtube, gift.Instagram };
        string[] soc = { "Facebook", "Youtube", "Instagram" };
        // giftObjects alternates each network's button with its hidden done mark: 0 and 1 for
        // Facebook, 2 and 3 for Youtube, 4 and 5 for Instagram.
        ui.giftObjects = new GameObject[6];
        for (int i = 0; i < 3; i++)
        {
            ui.giftObjects[2 * i] = B(gp, soc[i], socials[i], soc[i] + " +4,000").gameObject;
            ui.giftObjects[2 * i + 1] = Off(T(gp, soc[i] + "Tick", soc[i] + " done")).gameObject;
        }
        B(gp, "Video", gift.ShowRewardedVideo, "Video +3,000");

        var dp = N("DailyBonus");
        var dr = dp.gameObject.AddComponent<DailyRewards>();
        dr.rewards = new List<Reward>();
        var db = dp.gameObject.AddComponent<DailyBonus>();
        db.days = new Text[7];
        db.prizes = new Text[7];
        db.ticks = new GameObject[7];
        // Seven days of coins growing by 500 a day, from 500 on day 1 to 3500 on day 7. Each day
        // has a day text, a prize text and a hidden claimed mark.
        for (int d = 0; d < 7; d++)
        {
            dr.rewards.Add(new Reward { unit = "coins", reward = 500 * (d + 1) });
            var day = N("Day" + (d + 1), dp);
            db.days[d] = T(day, "Day");
            db.prizes[d] = T(day, "Prize");
            db.ticks[d] = Off(T(day, "Tick", "claimed")).gameObject;
        }
        db.buttonClaim = B(dp, "Claim", null, "CLAIM");
        db.textTimeDue = Off(T(dp, "TimeDue"));
        var rp = Off(N("RewardPanel"));
        db.panelReward = rp.gameObject;
        db.textReward = T(rp, "Text");
        db.buttonCloseReward = B(rp, "Close");

        var pp = Off(N("PromoPanel"));
        cp.Panel_CrossPromotion = pp.gameObject;
        cp.messageText = T(pp, "Message");
        var ib = B(pp, "Install", cp.OpenPlatformStore);
        cp.buttonText = T(ib.transform, "Label");
        cp.installButton = ib.gameObject;
        Close(pp);
        var st = Off(N("Store"));
        // Because this panel holds InAppPurchase, Commands refuses to send any method to the Store
        // object.
        st.gameObject.AddComponent<InAppPurchase>();
        T(st, "Title", "STORE");
        // Stand-in for the app store's billing: no purchase is paid, so InAppPurchase is never called.
        foreach (var item in new[] { "HighMoney", "MidMoney", "LowMoney", "AllCars", "RemoveAds" })
        {
            // Each store button only writes a log line naming its item.
            B(st, item, () => Debug.Log("Store: " + item + " was not paid"), item);
        }
        Close(st);
        O("MainMenu").AddComponent<MainMenu>().storePanel = st.gameObject;
        var pu = Off(N("Purchase"));
        ui.purchasePanel = pu.gameObject;
        ui.purchaseText = T(pu, "Text");
        Close(pu);
    }

    static void Game(LevelData ld, GameObject[] cars, VehicleTyreData td, GameObject finish)
    {
        // A fresh canvas for the level scene, set before any N call.
        canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        O("GameManager").AddComponent<GameManager>();
        // InstantiateManager gets the level data, the car templates, the wheel models and the
        // finish template that it builds the level from.
        var im = O("InstantiateManager").AddComponent<InstantiateManager>();
        im.levelData = ld;
        im.cars = cars;
        im.tyreData = td;
        im.finish = finish;
        O("AdmobAd").AddComponent<AdmobAd>().interstitialId = "ca-app-pub-0000000000000000/0000000000";
        var gu = O("GameUIManager").AddComponent<GameUIManager>();
        var cc = O("CameraController").AddComponent<CameraController>();
        O("MainCamera", cc.transform).AddComponent<Camera>();
        cc.mirrorCam = Off(O("MirrorCam").AddComponent<Camera>());

        var ctl = N("Controls");
        gu.controlCanvas = ctl.gameObject;
        // Three control styles, all hidden: steering wheel, tilt and arrows, kept in that order in
        // gu.controls.
        var sw = Off(Img(ctl, "SteeringWheel")).gameObject;
        sw.AddComponent<Steering>();
        T(sw.transform, "Label", "STEERING WHEEL");
        var tilt = Off(T(ctl, "Tilt", "TILT")).gameObject;
        var arrows = Off(T(ctl, "Arrows", "ARROWS")).gameObject;
        arrows.AddComponent<ArrowControl>();
        gu.controls = new[] { sw, tilt, arrows };
        B(ctl, "Pause", gu.Pause);
        B(ctl, "CameraButton", cc.NextCam);
        gu.mirrorButton = Off(B(ctl, "MirrorButton", gu.MirrorOnOff)).gameObject;
        N("MobileDrag", ctl).gameObject.AddComponent<MobileDrag>();
        var crash = Off(N("CrashUI"));
        gu.crashUI = crash.gameObject;
        // Three hidden X marks; CarCrash shows mark n on the n-th hit.
        gu.crashX = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            gu.crashX[i] = Off(T(crash, "X" + (i + 1), "X")).gameObject;
        }
        var timer = Off(N("Timer"));
        gu.timerUI = timer.gameObject;
        T(timer, "Text", "TIME");
        gu.timerImg = Img(timer, "TimeBar");
        gu.mirrorUI = T(canvas, "MirrorView", "REAR VIEW").gameObject;

        var pause = Off(N("PausePanel"));
        T(pause, "Title", "PAUSED");
        B(pause, "Resume", gu.Resume);
        B(pause, "Restart", gu.Restart);
        B(pause, "Menu", gu.MainMenu);
        var fail = Off(N("FailedPanel"));
        T(fail, "Title", "FAILED");
        B(fail, "GoOn", gu.GoOnWatch, "CONTINUE (VIDEO)");
        gu.skipLevelText = T(B(fail, "Skip", gu.SkipLevel).transform, "Cost");
        B(fail, "Restart", gu.Restart);
        B(fail, "Menu", gu.MainMenu);
        var done = Off(N("CompletedPanel"));
        T(done, "Title", "COMPLETED");
        var anim = done.gameObject.AddComponent<CompleteAnimation>();
        anim.slideClip = Clip("slide");
        // The three result rows start hidden and at zero scale.
        anim.slidingObjects = new RectTransform[3];
        gu.finishStringTexts = new Text[3];
        gu.finishScoreTexts = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            var row = anim.slidingObjects[i] = Off(N("Row" + i, done));
            row.localScale = Vector3.zero;
            gu.finishStringTexts[i] = T(row, "Label");
            gu.finishScoreTexts[i] = T(row, "Score");
        }
        B(done, "Next", gu.NextLevelCareer, "NEXT").gameObject.AddComponent<ButtonFlash>();
        B(done, "Double", gu.DoubleMoney, "2x VIDEO");
        B(done, "Menu", gu.MainMenu);
        // End panels are stored in pause, failed, completed order.
        gu.gameEndUI = new[] { pause.gameObject, fail.gameObject, done.gameObject };
    }

    /// <summary>
    /// Makes an inactive object, used for templates and place markers.
    /// </summary>
    static GameObject Pf(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Parents the object without keeping its world position, so x, y and z are local offsets from
    /// the parent.
    /// </summary>
    static GameObject O(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent)
        {
            g.transform.SetParent(parent, false);
        }
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// A null parent means the current canvas.
    /// </summary>
    static RectTransform N(string name, Transform parent = null)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent ?? canvas, false);
        return (RectTransform)g.transform;
    }

    /// <summary>
    /// Both Off overloads deactivate and return their argument, so making and hiding an object fit
    /// in one expression.
    /// </summary>
    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static C Off<C>(C c) where C : Component
    {
        c.gameObject.SetActive(false);
        return c;
    }

    /// <summary>
    /// The text lives on its own child, named name, under parent.
    /// </summary>
    static Text T(Transform parent, string name, string text = "")
    {
        var t = N(name, parent).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A 1x1 sprite gives the image something to draw.
    /// </summary>
    static Image Img(Transform parent, string name)
    {
        var i = N(name, parent).gameObject.AddComponent<Image>();
        i.sprite = Spr();
        return i;
    }

    /// <summary>
    /// A button is an Img with a Button added. Its label is a child text named Label, so
    /// "Video/Label" reaches the Video button's text.
    /// </summary>
    static Button B(Transform parent, string name, UnityAction click = null, string label = null)
    {
        var b = Img(parent, name).gameObject.AddComponent<Button>();
        if (click != null)
        {
            b.onClick.AddListener(click);
        }
        if (label != null)
        {
            T(b.transform, "Label", label);
        }
        return b;
    }

    /// <summary>
    /// Adds a Close button that deactivates the given panel.
    /// </summary>
    static void Close(Transform panel)
    {
        B(panel, "Close", () => panel.gameObject.SetActive(false));
    }

    static Slider Sl(Transform parent, string name)
    {
        return N(name, parent).gameObject.AddComponent<Slider>();
    }

    /// <summary>
    /// Four MenuTyre children mark the wheel spots: k=0 FR at (0.8,0.3,1.3), k=1 FL at x -0.8, and
    /// k=2 RR and k=3 RL at z -1.3. The level puts a wheel model under each marker.
    /// </summary>
    static GameObject Car(GameObject g, Material m)
    {
        g.AddComponent<MeshRenderer>().sharedMaterial = m;
        for (int k = 0; k < 4; k++)
        {
            O("FRFLRRRL".Substring(2 * k, 2), g.transform, k % 2 == 0 ? .8f : -.8f, .3f, k < 2 ? 1.3f : -1.3f).AddComponent<MenuTyre>();
        }
        return g;
    }

    /// <summary>
    /// The trigger child sits z units along the finish's local forward axis: 1 for the front
    /// trigger and -1 for the back one.
    /// </summary>
    static GameObject Trigger(GameObject f, string name, float z)
    {
        var t = O(name, f.transform, 0, 0, z);
        t.AddComponent<BoxCollider>().isTrigger = true;
        return t;
    }

    /// <summary>
    /// Each place is a separate inactive asset; levels read its position and rotation.
    /// </summary>
    static Transform P(float x, float z)
    {
        var g = Pf("Place");
        g.transform.position = new Vector3(x, 0, z);
        return Engine.Asset(g).transform;
    }

    /// <summary>
    /// Ownership flags for nine rims or colours, with only the first owned.
    /// </summary>
    static bool[] First()
    {
        var b = new bool[9];
        b[0] = true;
        return b;
    }

    static Sprite Spr()
    {
        return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
    }

    /// <summary>
    /// One sample, one channel, 44100 Hz.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    /// <summary>
    /// JSON files are read from beside the executable through a file URL.
    /// </summary>
    static string Url(string file)
    {
        return "file://" + Path.Combine(AppContext.BaseDirectory, file);
    }
}
