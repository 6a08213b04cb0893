/// <summary>
/// Play modes stored as PLAY_MODE in PlayerPrefs; unset reads as CLASSIC.
/// </summary>
public enum GamePlayMode {
	CLASSIC, MIX, NONSTOP
}
