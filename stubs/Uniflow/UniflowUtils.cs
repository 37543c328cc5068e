// Stand-in for the gallery asset's UniflowUtils: perspective camera frustum sizes and distances, and the shortest form of an Euler rotation.
using UnityEngine;

public static class UniflowUtils
{
	// Half the frustum's height at distance 1 (the tangent of half the vertical field of view).
	static float HalfHeightAtOne(Camera camera) { return Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad); }

	/// <summary>The full width of the main camera's frustum at a distance.</summary>
	public static float CameraFrustumWidthAtDistance(float distance) { return CameraFrustumHeightAtDistance(distance) * Camera.main.aspect; }

	/// <summary>The full height of the main camera's frustum at a distance.</summary>
	public static float CameraFrustumHeightAtDistance(float distance) { return 2f * distance * HalfHeightAtOne(Camera.main); }

	/// <summary>The distance at which the camera's frustum is halfWidth wide on each side of its axis.</summary>
	public static float DistanceToCameraFromFrustumWidth(Camera camera, float halfWidth) { return halfWidth / (HalfHeightAtOne(camera) * camera.aspect); }

	/// <summary>The distance at which the camera's frustum is halfHeight high on each side of its axis.</summary>
	public static float DistanceToCameraFromFrustumHeight(Camera camera, float halfHeight) { return halfHeight / HalfHeightAtOne(camera); }

	/// <summary>The camera's horizontal field of view, in radians.</summary>
	public static float HorizontalFOV(Camera camera) { return 2f * (float)System.Math.Atan(HalfHeightAtOne(camera) * camera.aspect); }

	/// <summary>Each angle brought into -180..180 degrees, so a turn of 270 becomes -90.</summary>
	public static Vector3 ShortestEulerAnglesRotation(Vector3 angles)
	{
		return new Vector3(Mathf.DeltaAngle(0f, angles.x), Mathf.DeltaAngle(0f, angles.y), Mathf.DeltaAngle(0f, angles.z));
	}
}
