/*
 * ScriptableObject asset holding one array of wheel GameObjects and no behaviour.
 */
using UnityEngine;

public class VehicleTyreData : ScriptableObject
{
    public GameObject[] wheels;
}
