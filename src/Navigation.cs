/*
 * Scene loading through a shared instance whose object DontDestroyOnLoad keeps across loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Navigation : MonoBehaviour {
	public static Navigation Instance;
	void Awake () {
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}
	public void LoadLevel (string sceneName) {
		SceneManager.LoadScene (sceneName);
	}
}
