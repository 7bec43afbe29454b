/*
 * Grants the rewards of store purchases through Garage: money packs, every car unlocked, or ads
 * turned off. Each grant is followed by a save, a purchase sound and a confirmation message.
 */
using UnityEngine;

public class InAppPurchase : MonoBehaviour
{
    public void BoughtHighMoney()
    {
        // Adding through PlayerMoney also updates and animates the money text, and that setter
        // saves as well.
        Garage.instance.PlayerMoney += 1600000;
        Garage.instance.SaveGameData();

        SoundManager.instance.PlayPurchaseSound();
        UIManager.instance.ShowPurchase("1,600,000");
    }

    public void BoughtMidMoney()
    {
        Garage.instance.PlayerMoney += 500000;
        Garage.instance.SaveGameData();

        SoundManager.instance.PlayPurchaseSound();
        UIManager.instance.ShowPurchase("500,000");
    }

    public void BoughtLowMoney()
    {
        Garage.instance.PlayerMoney += 250000;
        Garage.instance.SaveGameData();

        SoundManager.instance.PlayPurchaseSound();
        UIManager.instance.ShowPurchase("250,000");
    }

    public void BoughtAllCars()
    {
        // 19 matches the number of cars in Garage.carOrder; Save writes all slots because
        // SaveCarData covers only the displayed car.
        for (int i = 0; i < 19; i++)
        {
            Garage.instance.carData.carDataSlots[i].isCarUnlocked = true;
        }
        Garage.instance.Save();
        Garage.instance.SaveGameData();

        SoundManager.instance.PlayPurchaseSound();
        UIManager.instance.ShowPurchase("Unlocked All Cars");
    }

    public void BoughtRemoveAds()
    {
        Garage.instance.removedAds = true;
        Garage.instance.SaveGameData();

        SoundManager.instance.PlayPurchaseSound();
        UIManager.instance.ShowPurchase("Removed Ads");
    }
}
