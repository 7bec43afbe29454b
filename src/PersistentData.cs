/*
 * Carries the player's money, selections, unlocks and upgrade flags into later scenes. Awake keeps
 * the first instance alive across scene loads with DontDestroyOnLoad and destroys any later copy,
 * so reloading a scene that contains one does not wipe the values. SetDatas copies twelve values
 * in one call.
 */
using UnityEngine;

public class PersistentData : MonoBehaviour {

	public static PersistentData instance;		//singleton instance kept between scenes

	/// <summary>
	/// SetDatas leaves this one alone, so it has to be assigned directly.
	/// </summary>
	public int selectedLevel;
	public int playerMoney;
	public int ownedCarIndex;
	public int rimIndex;
	public int colorIndex;
	public int unlockedStarter;
	public int unlockedCrash;
	public int unlockedTime;
	public int unlockedMulti;
	public bool isEngineUpgraded;
	public bool isBrakeUpgraded;
	public bool isHandlingUpgraded;
	public bool isRemovedAds;


	//get instance and keep it, or destroy other
	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}


	//store the garage's values for the game scene
	public void SetDatas (int playerMoney, int ownedCarIndex, int rimIndex, int colorIndex, int unlockedStarter, int unlockedCrash, int unlockedTime, int unlockedMulti, bool isEngineUpgraded, bool isBrakeUpgraded, bool isHandlingUpgraded, bool isRemovedAds) {
		this.playerMoney = playerMoney;
		this.ownedCarIndex = ownedCarIndex;
		this.rimIndex = rimIndex;
		this.colorIndex = colorIndex;
		this.unlockedStarter = unlockedStarter;
		this.unlockedCrash = unlockedCrash;
		this.unlockedTime = unlockedTime;
		this.unlockedMulti = unlockedMulti;
		this.isEngineUpgraded = isEngineUpgraded;
		this.isBrakeUpgraded = isBrakeUpgraded;
		this.isHandlingUpgraded = isHandlingUpgraded;
		this.isRemovedAds = isRemovedAds;
	}
}
