/// <summary>
/// Run-wide flags and the count of game overs, kept in statics.
/// </summary>
public static class GlobalData {
	public static bool isInTutorial;
	public static bool isInGamePlay;
	public static bool isInPause;
	public static int GamePassed;
}
