/*
 * Loads the GamePlay scene through Navigation when this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchScene : MonoBehaviour {
	private string sceneName = "GamePlay";
	// Use this for initialization
	void Start () {
		Navigation.Instance.LoadLevel (sceneName);
	}
}
