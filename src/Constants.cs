/*
 * Serializable save record holding the owned car index, player money, an unlock counter for each
 * mode and an ads flag, alongside static strings for data file paths, object tags and a password.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    public byte ownedCarIndex;
    public int playerMoney;
    public byte unlockedStarter;
    public byte unlockedCrash;
    public byte unlockedTime;
    public byte unlockedMulti;
    public bool isRemovedAds;
}



    public static class Constants
    {
        public static string gameDataFile = "Z2FtZSBkYXRh";
        public static string carDataFile = "Sys/Y2Fy";
        public static string playerTag = "Player";
        public static string trafficCarTag = "TrafficCar";
        public static string obstacleTag = "engel";
        public static string encodePassword = "ENCODE_PASSWORD_PLACEHOLDER";
    }
