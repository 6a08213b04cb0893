public static class PlayerInfo {
	public static event System.Action onNotEnoughMoney;
	// Raises the event for IStore, since an event can only be invoked from its own class.
	public static void NotEnoughMoney () {
		if (onNotEnoughMoney != null)
			onNotEnoughMoney ();
	}
}
