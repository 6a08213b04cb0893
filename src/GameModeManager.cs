using UnityEngine;

// The player's saved choice, 0 when unset.
public static class GameModeManager {
	public static GamePlayMode GetPlayMode () {
		return (GamePlayMode)PlayerPrefs.GetInt ("PLAY_MODE");
	}
	public static GameMode GetGameMode () {
		return (GameMode)PlayerPrefs.GetInt ("GAME_MODE");
	}
}
