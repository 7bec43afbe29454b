/*
 * Runs the garage screen and holds the player's saved progress: money, the owned car, per-car
 * slots of bought rims, colors and upgrades, and the unlocked level counters. Awake loads the save
 * files into the carData asset and the fields. Start then shows the owned car, builds hidden wheel
 * copies and refreshes the UI through UpdateCurrentCarValues, which every car switch also goes
 * through. Button handlers pick a part, preview it and send purchases through BuyObject, whose
 * confirm closure takes money through PlayerMoney and calls one of the Bought methods. Every money
 * change made through PlayerMoney and every purchase writes encrypted save files through SaveGame.
 */
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;

public class Garage : MonoBehaviour
{
    /// <summary>
    /// The single live Garage; Gift, InAppPurchase and LockCrash read and change progress through
    /// it.
    /// </summary>
    public static Garage instance;

    /// <summary>
    /// Car models indexed by car index; they share one parent, which Start uses as the container
    /// for the wheel copies. Browsing deactivates the old model and activates the new one.
    /// </summary>
    public GameObject[] cars;

    /// <summary>
    /// Asset with per-car features (stats, price, material), per-car slots (ownership, bought
    /// parts, selected rim and color, upgrade flags), the rim prices and one color price shared by
    /// every color; Load overwrites its slots from the save files.
    /// </summary>
    public CarData carData;
    /// <summary>
    /// Wheel prefabs indexed by rim index; there can be at most nine, because each of the four
    /// wheel arrays has nine entries.
    /// </summary>
    public VehicleTyreData tyreData;

    /// <summary>
    /// The car on display, which may not be owned; ownedCarIndex is the car the player drives and
    /// the one that is saved.
    /// </summary>
    [HideInInspector]
    public int carIndex;
    public int ownedCarIndex;
    /// <summary>
    /// Position of carIndex inside carOrder; browsing moves this position and reads carIndex from
    /// it.
    /// </summary>
    private int carOrderIndex;

    /// <summary>
    /// Backing field for PlayerMoney; Load and Start use it directly, so loading neither animates
    /// the money text nor saves.
    /// </summary>
    private int playerMoney;

    private Text buyPriceText;

    private GameData gameData;

    /// <summary>
    /// Browsing order of the cars: each of the 19 car indices 0–18 appears exactly once, so NextCar
    /// and PreviousCar visit every car before wrapping.
    /// </summary>
    private int[] carOrder = { 0, 1, 2, 4, 18, 3, 11, 5, 15, 6, 12, 7, 8, 17, 13, 9, 16, 10, 14 };

    #region PRIVATES
    private GameObject carContainer;

    private GameObject currentCar;

    /// <summary>
    /// Four copies of each wheel prefab, one array per wheel anchor, each paired with the Transform
    /// of the same name below and indexed by rim index.
    /// </summary>
    private GameObject[] fr = new GameObject[9];
    private GameObject[] fl = new GameObject[9];
    private GameObject[] rr = new GameObject[9];
    private GameObject[] rl = new GameObject[9];

    /// <summary>
    /// Anchors taken from the displayed car's MenuTyre children; ChangeTyreTransform refreshes them
    /// on every car switch.
    /// </summary>
    private Transform frTransform;
    private Transform flTransform;
    private Transform rrTransform;
    private Transform rlTransform;

    /// <summary>
    /// rimIndex and colorIndex hold the displayed car's saved choice; currentRimIndex and
    /// currentColorIndex hold the last preview, which BuyRim, BuyColor and the Bought methods act
    /// on.
    /// </summary>
    private int rimIndex;
    private int currentRimIndex;
    private int colorIndex;
    private int currentColorIndex;

    /// <summary>
    /// Stat that the pending upgrade raises (0 engine, 1 brake, 2 handling); BoughtUpgrade reads it
    /// only when the popup's Yes is pressed.
    /// </summary>
    private int upgradeTypeIndex;

    /// <summary>
    /// Part that BuySomething buys: 0 rim, 1 color, 3 car; 2 marks the upgrade tab, which has no
    /// case there.
    /// </summary>
    private int buyPartIndex;

    /// <summary>
    /// These flags keep the first SelectRim and SelectColor after a car is shown silent, because
    /// those calls come from code and not from the player.
    /// </summary>
    private bool rimSoundAtStart;
    private bool colorSoundAtStart;
    #endregion

    #region PUBLICS
    [HideInInspector]
    public bool removedAds;

    /// <summary>
    /// Unlocked level counts per mode, starting at 1; LockCrash compares level numbers with
    /// unlockedCrash, and all four are saved as bytes.
    /// </summary>
    [HideInInspector]
    public int unlockedStarter = 1;
    [HideInInspector]
    public int unlockedCrash = 1;
    [HideInInspector]
    public int unlockedTime = 1;
    [HideInInspector]
    public int unlockedMulti = 1;
    #endregion

    #region PROPS
    /// <summary>
    /// Setting the value refreshes the money text, plays the down animation when money drops and
    /// the up one otherwise (equal included), then saves game data. Example: 10,000 minus a 6,000
    /// engine upgrade shows 4,000 with the down animation.
    /// </summary>
    public int PlayerMoney
    {
        get
        {
            return playerMoney;
        }
        set
        {
            int oldValue = playerMoney;
            playerMoney = value;
            UIManager.instance.moneyText.text = string.Format("{0:n0}", playerMoney);

            if (playerMoney < oldValue)
            {
                Utilities.MoneyTextAnimDown(UIManager.instance.moneyText);
            }
            else
            {
                Utilities.MoneyTextAnimUp(UIManager.instance.moneyText);
            }

            SaveGameData();
        }
    }
    #endregion

    #region UNITY FUNCTIONS
    /// <summary>
    /// Load runs in Awake so that ownedCarIndex and the car slots are ready before Start.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        Load();
    }

    private void Start()
    {
        rimSoundAtStart = false;
        colorSoundAtStart = false;

        // Wheel copies are later parented to the shared parent of the car models.
        carContainer = cars[0].transform.parent.gameObject;

        // Browsing starts at the saved owned car, and GetOrderIndex finds its position in
        // carOrder.
        carIndex = ownedCarIndex;
        carOrderIndex = GetOrderIndex(carIndex);

        buyPartIndex = 0;

        cars[carIndex].SetActive(true);
        // The wheel copies and buyPriceText must exist before UpdateCurrentCarValues, which places
        // wheels and may write a price.
        InstantiateTyres();
        buyPriceText = UIManager.instance.buyObject.GetComponentInChildren<Text>(true);
        UpdateCurrentCarValues(carIndex);

        // Written without the PlayerMoney setter, so nothing animates or saves at start.
        UIManager.instance.moneyText.text = string.Format("{0:n0}", playerMoney);
    }
    #endregion

    #region HELPER FUNCTIONS
    /// <summary>
    /// Linear search of carOrder for car index i; returns 0, the first position, when i is absent.
    /// Example: car 18 sits at position 4.
    /// </summary>
    private int GetOrderIndex(int i)
    {
        int index = 0;
        for (int j = 0; j < carOrder.Length; j++)
        {
            if (carOrder[j] == i)
            {
                index = j;
                break;
            }
        }
        return index;
    }
    #endregion

    #region BUTTON PRESSED FUNCTIONS
    /// <summary>
    /// Tab buttons: each shows its own tab rect (0 rims, 1 colors, 2 upgrades) and sets
    /// buyPartIndex for BuySomething. The buy button and a price appear only when the previewed
    /// part is not owned.
    /// </summary>
    public void Rim()
    {
        Utilities.HideOtherButtons(0, UIManager.instance.garageRects);

        buyPartIndex = 0;
        if (CheckIfOwnedRim(carIndex, currentRimIndex))
        {
            UIManager.instance.buyObject.SetActive(false);
        }
        else
        {
            UIManager.instance.buyObject.SetActive(true);
            buyPriceText.text = string.Format("{0:n0}", carData.rimPrices[currentRimIndex]);
        }
    }

    public void Colors()
    {
        Utilities.HideOtherButtons(1, UIManager.instance.garageRects);

        buyPartIndex = 1;
        if (CheckIfOwnedColor(carIndex, currentColorIndex))
        {
            UIManager.instance.buyObject.SetActive(false);
        }
        else
        {
            UIManager.instance.buyObject.SetActive(true);
            buyPriceText.text = string.Format("{0:n0}", carData.colorPrice);
        }
    }

    /// <summary>
    /// Upgrades are bought through their own buttons, so the shared buy button is hidden here.
    /// </summary>
    public void Upgrade()
    {
        Utilities.HideOtherButtons(2, UIManager.instance.garageRects);

        buyPartIndex = 2;
        UIManager.instance.buyObject.SetActive(false);
    }

    /// <summary>
    /// Shows rim index on the displayed car. An owned rim becomes the slot's choice at once, and
    /// reaches disk with the next car-data save. An unowned rim shows its price and points
    /// BuySomething at rims.
    /// </summary>
    public void SelectRim(int index)
    {
        Utilities.SetTyreTransform(index, rr, fr, fl, rl, rrTransform, frTransform, flTransform, rlTransform);
        Utilities.SelectRim(index, UIManager.instance.garageRects);

        if (CheckIfOwnedRim(carIndex, index))
        {
            UIManager.instance.buyObject.SetActive(false);
            carData.carDataSlots[carIndex].rimIndex = (byte)index;
        }
        else
        {
            buyPartIndex = 0;
            UIManager.instance.buyObject.SetActive(true);
            buyPriceText.text = string.Format("{0:n0}", carData.rimPrices[index]);
        }

        if (rimSoundAtStart)
        {
            SoundManager.instance.PlayRimSound();
        }
        rimSoundAtStart = true;

        currentRimIndex = index;
    }

    /// <summary>
    /// Same flow as SelectRim, but for colors: Utilities.SelectColor gets the car's material, and
    /// every color costs carData.colorPrice.
    /// </summary>
    public void SelectColor(int index)
    {
        Utilities.SelectColor(index, carData.carFeatures[carIndex].carMaterial, UIManager.instance.garageRects);

        if (CheckIfOwnedColor(carIndex, index))
        {
            UIManager.instance.buyObject.SetActive(false);
            carData.carDataSlots[carIndex].colorIndex = (byte)index;
        }
        else
        {
            buyPartIndex = 1;
            UIManager.instance.buyObject.SetActive(true);
            buyPriceText.text = string.Format("{0:n0}", carData.colorPrice);
        }

        if (colorSoundAtStart)
        {
            SoundManager.instance.PlayPaintSound();
        }
        colorSoundAtStart = true;

        currentColorIndex = index;
    }

    /// <summary>
    /// Upgrade buttons open the popup only while that stat is not yet upgraded; prices are fixed at
    /// 6,000 for engine, 5,000 for brake and 4,000 for handling. Setting upgradeTypeIndex after
    /// BuyObject still works, because the closure reads it only on confirm.
    /// </summary>
    public void UpgradeEngine()
    {
        if (!carData.carDataSlots[carIndex].isEngineUpgraded)
        {
            BuyObject(6000, 2);
            upgradeTypeIndex = 0;
            SoundManager.instance.PlayButtonSound();
        }
    }

    public void UpgradeBraking()
    {
        if (!carData.carDataSlots[carIndex].isBrakeUpgraded)
        {
            BuyObject(5000, 2);
            upgradeTypeIndex = 1;
            SoundManager.instance.PlayButtonSound();
        }
    }

    public void UpgradeHandling()
    {
        if (!carData.carDataSlots[carIndex].isHandlingUpgraded)
        {
            BuyObject(4000, 2);
            upgradeTypeIndex = 2;
            SoundManager.instance.PlayButtonSound();
        }
    }

    /// <summary>
    /// BuyRim and BuyColor act on the last previewed part, and BuyCar on the displayed car.
    /// </summary>
    public void BuyRim()
    {
        BuyObject(carData.rimPrices[currentRimIndex], 0);
    }

    public void BuyColor()
    {
        BuyObject(carData.colorPrice, 1);
    }

    public void BuyCar()
    {
        BuyObject(carData.carFeatures[carIndex].carPrice, 3);
    }

    /// <summary>
    /// Shared buy button: buys whatever buyPartIndex names; with 2 (the upgrade tab) it does
    /// nothing.
    /// </summary>
    public void BuySomething()
    {
        switch (buyPartIndex)
        {
            case 0: // rim
                BuyObject(carData.rimPrices[currentRimIndex], 0);
                break;
            case 1: // color
                BuyObject(carData.colorPrice, 1);
                break;
            case 3: // car
                BuyObject(carData.carFeatures[carIndex].carPrice, 3);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the current model, steps forward in carOrder with wraparound and shows the next car.
    /// Example: at position 18 (car 14), it wraps to position 0, car 0. buyPartIndex becomes 3 so
    /// that the buy button targets the car.
    /// </summary>
    public void NextCar()
    {
        buyPartIndex = 3;
        cars[carIndex].SetActive(false);
        carOrderIndex += 1;
        if (carOrderIndex >= carOrder.Length)
        {
            carOrderIndex = 0;
        }
        carIndex = carOrder[carOrderIndex];

        cars[carIndex].SetActive(true);
        UpdateCurrentCarValues(carIndex);

        SoundManager.instance.PlayButtonSound();
    }

    /// <summary>
    /// Mirror of NextCar: from position 0 it wraps to the last position, car 14.
    /// </summary>
    public void PreviousCar()
    {
        buyPartIndex = 3;
        cars[carIndex].SetActive(false);
        carOrderIndex -= 1;
        if (carOrderIndex < 0)
        {
            carOrderIndex = carOrder.Length - 1;
        }
        carIndex = carOrder[carOrderIndex];

        cars[carIndex].SetActive(true);
        UpdateCurrentCarValues(carIndex);

        SoundManager.instance.PlayButtonSound();
    }
    #endregion

    #region HELPER TYRE FUNCTIONS
    /// <summary>
    /// Creates four hidden copies of every wheel prefab at the origin and parents them to the car
    /// container. tyreData.wheels may hold at most nine prefabs.
    /// </summary>
    private void InstantiateTyres()
    {
        for (int i = 0; i < tyreData.wheels.Length; i++)
        {
            fr[i] = Instantiate<GameObject>(tyreData.wheels[i], Vector3.zero, Quaternion.identity);
            fl[i] = Instantiate<GameObject>(tyreData.wheels[i], Vector3.zero, Quaternion.identity);
            rr[i] = Instantiate<GameObject>(tyreData.wheels[i], Vector3.zero, Quaternion.identity);
            rl[i] = Instantiate<GameObject>(tyreData.wheels[i], Vector3.zero, Quaternion.identity);

            fr[i].SetActive(false);
            fl[i].SetActive(false);
            rr[i].SetActive(false);
            rl[i].SetActive(false);

            fr[i].transform.parent = carContainer.transform;
            fl[i].transform.parent = carContainer.transform;
            rr[i].transform.parent = carContainer.transform;
            rl[i].transform.parent = carContainer.transform;
        }
    }

    /// <summary>
    /// Takes the first four MenuTyre components in child search order as the fr, fl, rr and rl
    /// anchors, so each car model needs at least four, in that order.
    /// </summary>
    private void ChangeTyreTransform(GameObject go)
    {
        frTransform = go.GetComponentsInChildren<MenuTyre>()[0].GetComponent<Transform>();
        flTransform = go.GetComponentsInChildren<MenuTyre>()[1].GetComponent<Transform>();
        rrTransform = go.GetComponentsInChildren<MenuTyre>()[2].GetComponent<Transform>();
        rlTransform = go.GetComponentsInChildren<MenuTyre>()[3].GetComponent<Transform>();
    }
    #endregion

    #region OTHER FUNCTIONS
    /// <summary>
    /// Refreshes everything for car index. It resets the sound flags so the selections below make
    /// no sound, re-anchors and places the saved rim, shows the stats, re-selects the saved rim and
    /// color, and sets the lock icons and upgrade colors. The ownership check comes last, so on a
    /// locked car the car price replaces any part price that SelectRim or SelectColor wrote.
    /// Browsing onto an owned car makes it ownedCarIndex.
    /// </summary>
    private void UpdateCurrentCarValues(int index)
    {
        rimSoundAtStart = false;
        colorSoundAtStart = false;

        rimIndex = carData.carDataSlots[index].rimIndex;
        colorIndex = carData.carDataSlots[index].colorIndex;

        currentCar = cars[index];
        ChangeTyreTransform(currentCar);

        Utilities.SetTyreTransform(rimIndex, rr, fr, fl, rl, rrTransform, frTransform, flTransform, rlTransform);

        ShowCurrentCarValues(carIndex);
        SelectRim(rimIndex);
        SelectColor(colorIndex);

        CheckRimLocks(UIManager.instance.rimLocks);
        CheckColorLocks(UIManager.instance.colorLocks);

        UpdateUpgradeButtonStates(carIndex);

        if (CheckIfOwnedCar(carIndex))
        {
            UIManager.instance.buyObject.SetActive(false);
            UIManager.instance.garageBar.SetActive(true);
            ownedCarIndex = carIndex;
        }
        else
        {
            UIManager.instance.buyObject.SetActive(true);
            UIManager.instance.garageBar.SetActive(false);
            buyPriceText.text = string.Format("{0:n0}", carData.carFeatures[index].carPrice);
        }
    }

    /// <summary>
    /// If another car is being browsed, swaps the active model back to the owned car and realigns
    /// carOrderIndex; in either case the owned car's values are refreshed.
    /// </summary>
    public void UpdateCurrentCarAtMenu()
    {
        rimSoundAtStart = false;
        colorSoundAtStart = false;

        if (carIndex != ownedCarIndex)
        {
            cars[carIndex].SetActive(false);
            cars[ownedCarIndex].SetActive(true);
            carIndex = ownedCarIndex;
            carOrderIndex = GetOrderIndex(carIndex);
            UpdateCurrentCarValues(carIndex);
        }
        else
        {
            UpdateCurrentCarValues(ownedCarIndex);
        }
    }

    /// <summary>
    /// Grey marks an upgrade already bought and green one still available; icons 0–2 are engine,
    /// brake and handling.
    /// </summary>
    public void UpdateUpgradeButtonStates(int i)
    {
        if (carData.carDataSlots[i].isEngineUpgraded)
        {
            UIManager.instance.upgradeIconImgs[0].color = Color.grey;
        }
        else
        {
            UIManager.instance.upgradeIconImgs[0].color = Color.green;
        }

        if (carData.carDataSlots[i].isBrakeUpgraded)
        {
            UIManager.instance.upgradeIconImgs[1].color = Color.grey;
        }
        else
        {
            UIManager.instance.upgradeIconImgs[1].color = Color.green;
        }

        if (carData.carDataSlots[i].isHandlingUpgraded)
        {
            UIManager.instance.upgradeIconImgs[2].color = Color.grey;
        }
        else
        {
            UIManager.instance.upgradeIconImgs[2].color = Color.green;
        }
    }

    /// <summary>
    /// Copies the car's engine, brake and handling values into carValues 0–2.
    /// </summary>
    private void ShowCurrentCarValues(int i)
    {
        UIManager.instance.carValues[0].value = carData.carFeatures[i].engine;
        UIManager.instance.carValues[1].value = carData.carFeatures[i].brake;
        UIManager.instance.carValues[2].value = carData.carFeatures[i].handling;
    }

    /// <summary>
    /// Ownership lookups in the car's slot; partIndex must be a valid index into rims or colors.
    /// </summary>
    private bool CheckIfOwnedRim(int carIndex, int partIndex)
    {
        return carData.carDataSlots[carIndex].rims[partIndex];
    }

    private bool CheckIfOwnedColor(int carIndex, int partIndex)
    {
        return carData.carDataSlots[carIndex].colors[partIndex];
    }

    private bool CheckIfOwnedCar(int carIndex)
    {
        return carData.carDataSlots[carIndex].isCarUnlocked;
    }

    /// <summary>
    /// Lock icon i belongs to rim i + 1, so rim 0 has no icon; an icon is shown while its rim is
    /// unowned. Example: rimLocks[0] reflects rims[1].
    /// </summary>
    private void CheckRimLocks(GameObject[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            if (CheckIfOwnedRim(carIndex, i + 1))
            {
                arr[i].SetActive(false);
            }
            else
            {
                arr[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same offset for colors: colorLocks[i] reflects colors[i + 1].
    /// </summary>
    private void CheckColorLocks(GameObject[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            if (CheckIfOwnedColor(carIndex, i + 1))
            {
                arr[i].SetActive(false);
            }
            else
            {
                arr[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens the shared confirm popup for price. Old listeners are removed first, so Yes and No
    /// only run the latest purchase's closures. On Yes, enough money takes price through
    /// PlayerMoney (which saves) and calls the Bought method for partType; too little opens the
    /// store popup instead. The first Button child is Yes, the second is No, and the first Text
    /// child shows the prompt.
    /// </summary>
    private void BuyObject(int price, int partType)
    {
        UIManager.instance.buyPopUpObject.SetActive(true);
        SoundManager.instance.PlayButtonSound();

        Button yesButton = UIManager.instance.buyPopUpObject.GetComponentsInChildren<Button>()[0];
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(() =>
        {
            // Equal money is enough: 6,000 buys a 6,000 engine upgrade and leaves 0.
            if (PlayerMoney >= price)
            {
                PlayerMoney -= price;

                switch (partType)
                {
                    case 0: //rim
                        BoughtRim();
                        break;
                    case 1: //color
                        BoughtColor();
                        break;
                    case 2: //upgrade
                        BoughtUpgrade();
                        break;
                    case 3: //car
                        BoughtCar();
                        break;
                    default:
                        break;
                }

                UIManager.instance.moneyText.text = string.Format("{0:n0}", PlayerMoney);
            }
            else
            {
                GoToStorePopUp();
            }

            UIManager.instance.buyPopUpObject.SetActive(false);
            SoundManager.instance.PlayButtonSound();
        });

        Button noButton = UIManager.instance.buyPopUpObject.GetComponentsInChildren<Button>()[1];
        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(() =>
        {
            UIManager.instance.buyPopUpObject.SetActive(false);
            SoundManager.instance.PlayButtonSound();
        });

        Text t = UIManager.instance.buyPopUpObject.GetComponentsInChildren<Text>()[0];
        t.text = string.Format("Do you want to buy this for <color=#00ff00ff> {0:n0} </color> ?", price);
    }

    /// <summary>
    /// Rewires the store popup the same way: Yes calls MainMenu.GoToStore and closes the popup, No
    /// only closes it.
    /// </summary>
    private void GoToStorePopUp()
    {
        UIManager.instance.goToStorePopUp.SetActive(true);

        Button yesButton = UIManager.instance.goToStorePopUp.GetComponentsInChildren<Button>()[0];
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(() =>
        {
            MainMenu.instance.GoToStore();

            UIManager.instance.goToStorePopUp.SetActive(false);
            SoundManager.instance.PlayButtonSound();
        });

        Button noButton = UIManager.instance.goToStorePopUp.GetComponentsInChildren<Button>()[1];
        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(() =>
        {
            UIManager.instance.goToStorePopUp.SetActive(false);
            SoundManager.instance.PlayButtonSound();
        });
    }

    /// <summary>
    /// Marks the previewed rim as owned and selected for the displayed car, hides its lock (offset
    /// by one, as in CheckRimLocks) and the buy button, then saves this car's slot and the game
    /// data.
    /// </summary>
    private void BoughtRim()
    {
        UIManager.instance.rimLocks[currentRimIndex - 1].SetActive(false);
        UIManager.instance.buyObject.SetActive(false);

        carData.carDataSlots[carIndex].rimIndex = (byte)currentRimIndex;
        carData.carDataSlots[carIndex].rims[currentRimIndex] = true;

        SaveCarData();
        SaveGameData();
    }

    /// <summary>
    /// Color counterpart of BoughtRim, with the same offset for the lock.
    /// </summary>
    private void BoughtColor()
    {
        UIManager.instance.colorLocks[currentColorIndex - 1].SetActive(false);
        UIManager.instance.buyObject.SetActive(false);

        carData.carDataSlots[carIndex].colorIndex = (byte)currentColorIndex;
        carData.carDataSlots[carIndex].colors[currentColorIndex] = true;

        SaveCarData();
        SaveGameData();
    }

    /// <summary>
    /// Raises the chosen stat by Utilities.CalculateUpgrade of its current value, sets the flag
    /// that blocks a second purchase, greys the icon and refreshes the stat display. The save files
    /// written here hold slots and not carFeatures, so Load adds the same increments back from the
    /// saved flags.
    /// </summary>
    private void BoughtUpgrade()
    {
        switch (upgradeTypeIndex)
        {
            case 0: // engine upgrade
                carData.carFeatures[carIndex].engine += Utilities.CalculateUpgrade(carData.carFeatures[carIndex].engine);
                carData.carDataSlots[carIndex].isEngineUpgraded = true;
                UIManager.instance.upgradeIconImgs[0].color = Color.grey;
                break;
            case 1: // brake upgrade
                carData.carFeatures[carIndex].brake += Utilities.CalculateUpgrade(carData.carFeatures[carIndex].brake);
                carData.carDataSlots[carIndex].isBrakeUpgraded = true;
                UIManager.instance.upgradeIconImgs[1].color = Color.grey;
                break;
            case 2: // handling upgrade
                carData.carFeatures[carIndex].handling += Utilities.CalculateUpgrade(carData.carFeatures[carIndex].handling);
                carData.carDataSlots[carIndex].isHandlingUpgraded = true;
                UIManager.instance.upgradeIconImgs[2].color = Color.grey;
                break;
            default:
                break;
        }

        ShowCurrentCarValues(carIndex);

        SaveCarData();
        SaveGameData();
    }

    /// <summary>
    /// Unlocks the displayed car, makes it the owned car and swaps the buy button for the garage
    /// bar.
    /// </summary>
    private void BoughtCar()
    {
        UIManager.instance.buyObject.SetActive(false);
        UIManager.instance.garageBar.SetActive(true);

        carData.carDataSlots[carIndex].isCarUnlocked = true;
        ownedCarIndex = carIndex;

        SaveCarData();
        SaveGameData();
    }
    #endregion

    #region FOR SET PERSISTENT DATAS
    /// <summary>
    /// Passes money, the owned car with its saved rim, color and upgrade flags, the level counters
    /// and the ad flag to PersistentData. It then reapplies the owned car's saved color to its
    /// material, because garage previews send unowned colors through the same Utilities.SelectColor
    /// call.
    /// </summary>
    public void SetPersistentData()
    {
        PersistentData.instance.SetDatas(
        playerMoney,
        ownedCarIndex,
        carData.carDataSlots[ownedCarIndex].rimIndex,
        carData.carDataSlots[ownedCarIndex].colorIndex,
        unlockedStarter,
        unlockedCrash,
        unlockedTime,
        unlockedMulti,
        carData.carDataSlots[ownedCarIndex].isEngineUpgraded,
        carData.carDataSlots[ownedCarIndex].isBrakeUpgraded,
        carData.carDataSlots[ownedCarIndex].isHandlingUpgraded,
        removedAds
        );

        Utilities.SelectColor(carData.carDataSlots[ownedCarIndex].colorIndex, carData.carFeatures[ownedCarIndex].carMaterial, UIManager.instance.garageRects);
    }
    #endregion

    #region DATA FUNCTIONS
    /// <summary>
    /// Writes only the displayed car's slot, under carDataFile followed by the car index. Encode
    /// and EncodePassword are static SaveGame settings, so each save method sets them first.
    /// </summary>
    public void SaveCarData()
    {
        SaveGame.Encode = true;
        SaveGame.EncodePassword = Constants.encodePassword;
        SaveGame.Save<CarDataSlots>(Constants.carDataFile + carIndex, carData.carDataSlots[carIndex]);
    }

    /// <summary>
    /// Builds a new GameData from the fields each time. ownedCarIndex and the counters are cast to
    /// byte, so values above 255 wrap, and Load raises a stored 0 back to 1.
    /// </summary>
    public void SaveGameData()
    {
        SaveGame.Encode = true;
        SaveGame.EncodePassword = Constants.encodePassword;

        gameData = new GameData();
        gameData.ownedCarIndex = (byte)ownedCarIndex;
        gameData.playerMoney = playerMoney;
        gameData.unlockedStarter = (byte)unlockedStarter;
        gameData.unlockedCrash = (byte)unlockedCrash;
        gameData.unlockedTime = (byte)unlockedTime;
        gameData.unlockedMulti = (byte)unlockedMulti;
        gameData.isRemovedAds = removedAds;

        SaveGame.Save<GameData>(Constants.gameDataFile, gameData);
    }

    /// <summary>
    /// Writes every car slot, one key per index; SaveCarData alone covers only the displayed car.
    /// </summary>
    public void Save()
    {
        SaveGame.Encode = true;
        SaveGame.EncodePassword = Constants.encodePassword;

        for (int i = 0; i < carData.carDataSlots.Length; i++)
        {
            SaveGame.Save<CarDataSlots>(Constants.carDataFile + i, carData.carDataSlots[i]);
        }
    }

    /// <summary>
    /// For each car slot that has a file, the saved slot replaces the asset's slot; without a file
    /// the asset's values stay.
    /// </summary>
    public void Load()
    {
        SaveGame.Encode = true;
        SaveGame.EncodePassword = Constants.encodePassword;

        //car Datas
        for (int i = 0; i < carData.carDataSlots.Length; i++)
        {
            if (SaveGame.Exists(Constants.carDataFile + i))
            {
                // The asset's own slot is the default value here, and the comparisons below read
                // its flags before it is replaced.
                CarDataSlots slot = SaveGame.Load<CarDataSlots>(Constants.carDataFile + i, carData.carDataSlots[i], Constants.encodePassword);
                //saved upgrades raise the car's values, where the asset does not hold them already
                if (slot.isEngineUpgraded && !carData.carDataSlots[i].isEngineUpgraded)
                {
                    carData.carFeatures[i].engine += Utilities.CalculateUpgrade(carData.carFeatures[i].engine);
                }
                if (slot.isBrakeUpgraded && !carData.carDataSlots[i].isBrakeUpgraded)
                {
                    carData.carFeatures[i].brake += Utilities.CalculateUpgrade(carData.carFeatures[i].brake);
                }
                if (slot.isHandlingUpgraded && !carData.carDataSlots[i].isHandlingUpgraded)
                {
                    carData.carFeatures[i].handling += Utilities.CalculateUpgrade(carData.carFeatures[i].handling);
                }
                // The slot is replaced only after the flag comparisons above, which need the
                // asset's old flags.
                carData.carDataSlots[i] = slot;
            }
        }

        //gameData
        if (SaveGame.Exists(Constants.gameDataFile))
        {
            // With a game-data file, the fields come from it, and each level counter is then
            // raised to at least 1.
            gameData = SaveGame.Load<GameData>(Constants.gameDataFile, new GameData(), Constants.encodePassword);
            ownedCarIndex = gameData.ownedCarIndex;
            playerMoney = gameData.playerMoney;
            unlockedStarter = gameData.unlockedStarter;
            unlockedCrash = gameData.unlockedCrash;
            unlockedTime = gameData.unlockedTime;
            unlockedMulti = gameData.unlockedMulti;
            removedAds = gameData.isRemovedAds;

            if (unlockedStarter < 1)
            {
                unlockedStarter = 1;
            }
            if (unlockedCrash <= 0)
            {
                unlockedCrash = 1;
            }
            if (unlockedTime <= 0)
            {
                unlockedTime = 1;
            }
            if (unlockedMulti <= 0)
            {
                unlockedMulti = 1;
            }
        }
        else
        {
            // First run: car 0 is unlocked and the counters start at 1; ownedCarIndex and money
            // keep their current values.
            carData.carDataSlots[0].isCarUnlocked = true;

            unlockedStarter = 1;
            unlockedCrash = 1;
            unlockedTime = 1;
            unlockedMulti = 1;
        }
    }
    #endregion
}
