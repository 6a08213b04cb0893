using UnityEngine;

// Currency balances kept in PlayerPrefs under their id ("vc").
public static class IStore {
	public static int GetBalance (string id) {
		return PlayerPrefs.GetInt (id);
	}
	public static void Give (string id, int amount) {
		PlayerPrefs.SetInt (id, GetBalance (id) + amount);
	}
	/// <summary>
	/// More than the balance takes nothing and raises PlayerInfo.onNotEnoughMoney instead.
	/// </summary>
	public static void Take (string id, int amount) {
		if (amount > GetBalance (id))
			PlayerInfo.NotEnoughMoney ();
		else
			PlayerPrefs.SetInt (id, GetBalance (id) - amount);
	}
}
