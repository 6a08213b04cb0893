using UnityEngine;
using System.Collections.Generic;

public class ObjectPool {
	public static readonly ObjectPool Get = new ObjectPool ();
	public static void PreloadObjects (int count, GameObject prefab, Transform parent, List<GameObject> list) {
		for (int i = 0; i < count; i++)
			Add (prefab, parent, list);
	}
	/// <summary>
	/// An inactive object of list, or a new inactive copy added to it; the caller activates it.
	/// </summary>
	public GameObject Object (GameObject prefab, Transform parent, List<GameObject> list) {
		foreach (GameObject go in list)
			if (!go.activeSelf)
				return go;
		return Add (prefab, parent, list);
	}
	static GameObject Add (GameObject prefab, Transform parent, List<GameObject> list) {
		GameObject go = UnityEngine.Object.Instantiate (prefab, parent);
		go.SetActive (false);
		list.Add (go);
		return go;
	}
}
