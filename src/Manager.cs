using UnityEngine;

/// <summary>
/// Sits in the GamePlay scene: its Awake starts a run, before PinManager's Start reads gPlayMode.
/// </summary>
public class Manager : MonoBehaviour {
	void Awake () {
		PinManager.gPlayMode = GameModeManager.GetPlayMode ();
		Stat.CURRENT_MODE = GameModeManager.GetGameMode ();
		ScoreManager.score = 0;
		GlobalData.isInGamePlay = true;
		GlobalData.isInTutorial = PlayerPrefs.GetInt ("TUTORIAL_DONE") == 0;
	}
	public static void ScoreIncreaseEvent () {
		ScoreManager.score++;
	}
	public static void RubyScoreIncreaseEvent () {
		PurchaseAnim.Instance.GiveCurrency (1);
	}
	public static void GameOverEvent () {
		GlobalData.isInGamePlay = false;
		GlobalData.GamePassed++;
		if (ScoreManager.score > Stat.GetHighScore ())
			PlayerPrefs.SetInt ("HIGH_SCORE", ScoreManager.score);
		PlayerPrefs.SetInt ("TUTORIAL_DONE", 1);
	}
}
