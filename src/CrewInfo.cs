/*
 * Serializable crew record pairing a portrait sprite with a display name.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class CrewInfo
{
	public Sprite portrait;
	public string name;
}
