/// <summary>
/// The particle effects FXManager spawns from its "FX" pool; GetFX names the prefab of each.
/// </summary>
public enum FX
{
	StarBurst,
	SquareFlash,
	RectangleFlash,
	CircleFlashSmall,
	CircleFlashLarge,
	StarShowFull,
	StarShowStreaks,
	StarShowHalf
}

/// <summary>
/// The trail effects FXManager takes; no trail has a prefab yet.
/// </summary>
public enum Trails
{
}
