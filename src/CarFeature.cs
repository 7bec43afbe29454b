/*
 * Serializable per-car record pairing a name, price and material with three performance ratings,
 * each limited to 0 to 1.
 */
using UnityEngine;

[System.Serializable]
public class CarFeature {
	public string name;
	public int carPrice;
	public Material carMaterial;

	[Space(5f)]
	[Header("Car Values")]
	[Range(0f, 1f)]
	public float engine;
	[Range(0f, 1f)]
	public float brake;
	[Range(0f, 1f)]
	public float handling;
}
