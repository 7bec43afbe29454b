/*
 * Car catalogue and save slots: carDataSlots and carFeatures are read at the same car index, slots
 * holding what is owned and chosen, features holding the fixed stats.
 */
using System;
using UnityEngine;

public class CarData : ScriptableObject
{
    public CarDataSlots[] carDataSlots;
    public int[] rimPrices;
    public int colorPrice;
    public CarFeature[] carFeatures;
}

[Serializable]
public class CarDataSlots
{
    public byte rimIndex;
    public byte colorIndex;
    public bool[] rims;
    public bool[] colors;
    public bool isEngineUpgraded;
    public bool isBrakeUpgraded;
    public bool isHandlingUpgraded;
    public bool isCarUnlocked;
}
