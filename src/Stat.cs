/*
 * The chosen game mode and the saved high score, 0 when unset.
 */
using UnityEngine;

public static class Stat {
	public static GameMode CURRENT_MODE;
	public static int GetHighScore () {
		return PlayerPrefs.GetInt ("HIGH_SCORE");
	}
}
