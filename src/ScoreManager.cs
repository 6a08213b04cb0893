/// <summary>
/// The run's score: Manager.Awake zeroes it and ScoreIncreaseEvent adds one.
/// </summary>
public static class ScoreManager {
	public static int score;
}
