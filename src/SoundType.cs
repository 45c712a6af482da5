/// <summary>
/// Lists two sound kinds, Button and CarSwap, numbered 0 and 1.
/// </summary>
public enum SoundType {
	Button,
	CarSwap
}
