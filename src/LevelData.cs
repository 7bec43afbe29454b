/*
 * Asset listing the levels of four game modes plus a shared array of car objects. Each level entry
 * holds a name, a bonus that defaults to 100, a prefab, a start Transform, finish data and
 * LevelCar entries.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "galmelin/LevelData")]
public class LevelData : ScriptableObject
{
    public Levels[] levelsStarter;

    public Levels[] levelsCrash;

    public LevelsTime[] levelsTime;

    public LevelsMulti[] levelsMulti;

    public GameObject[] levelCars;
}

[System.Serializable]
public class Levels
{
    public string levelName;

    public int levelBonus = 100;

    [Space(5)]
    public Transform carPosition;

    public Transform finishPos;

    public GameObject levelPrefab;

    public LevelCar[] levelCars;
}

/// <summary>
/// Same fields as Levels, plus a levelTime value.
/// </summary>
[System.Serializable]
public class LevelsTime
{
    public string levelName;

    public int levelTime;

    public int levelBonus = 100;

    [Space(5)]
    public Transform carPosition;

    public Transform finishPos;

    public GameObject levelPrefab;

    public LevelCar[] levelCars;
}

/// <summary>
/// Has no single finishPos and holds an array of finishes instead.
/// </summary>
[System.Serializable]
public class LevelsMulti
{
    public string levelName;

    public int levelBonus = 100;

    [Space(5)]
    public Transform carPosition;

    public GameObject levelPrefab;

    public LevelCar[] levelCars;

    public Transform[] finishes;
}

/// <summary>
/// An index and a position Transform for one car in a level.
/// </summary>
[System.Serializable]
public class LevelCar
{
    public int levelCarIndex;

    public Transform pos;
}
