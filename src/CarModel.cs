/// <summary>
/// The six car models; their order indexes the per-car speed and handling arrays and matches the
/// order in which the car resource packs are built.
/// </summary>
public enum CarModel {
	Blaze,
	Bullet,
	R18,
	Sunstorm,
	Tsunami,
	Vice
}
