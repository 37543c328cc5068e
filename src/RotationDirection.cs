/// <summary>
/// The way a PhysicalCamera turns; the camera only keeps a field of it.
/// </summary>
public enum RotationDirection
{
}
