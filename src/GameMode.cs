// PinManager casts 1 + GamePassed % 2 to this, so the order matters.
public enum GameMode {
	CLASSIC, BOTTLE, BULB
}
