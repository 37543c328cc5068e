using UnityEngine;

/// <summary>
/// GameObject that is attached to image trackers in Scan Image scene.
/// Contains critical information about which image is scanned.
/// </summary>
public class AugmentationImageTarget : MonoBehaviour
{
	/// <summary>
	/// Which character is on this printed book page
	/// </summary>
	public Character character;

	/// <summary>
	/// Which brush type if any is on this page
	/// </summary>
	public RuntimeData.BrushType whichBrush;

	public int multiID;
	/// <summary>
	/// Which intro video to show if you are scanning an intro
	/// </summary>
	public int whichIntro;
}
