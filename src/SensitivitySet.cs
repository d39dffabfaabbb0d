/*
 * Serializable pairing of a Game value with a mouse sensitivity.
 */
using UnityEngine;

[System.Serializable]
public class SensitivitySet {
	public Game game;
	public float mouseSensitivity;
}
