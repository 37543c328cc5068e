// Stand-in for the Unity ARKit plug-in types the game names that are not in src: UnityARMatrix4x4, UnityARCameraManager and the PointCloudParticleExample sample.
using UnityEngine;

namespace UnityEngine.XR.iOS
{
	public struct UnityARMatrix4x4
	{
		public Vector4 column0, column1, column2, column3;
		public UnityARMatrix4x4(Vector4 c0, Vector4 c1, Vector4 c2, Vector4 c3) { column0 = c0; column1 = c1; column2 = c2; column3 = c3; }
	}
}

/// <summary>Drives the AR camera from the ARKit session; there is no session here.</summary>
public class UnityARCameraManager : MonoBehaviour { }

/// <summary>The sample that shows ARKit's point cloud as particles; there is no point cloud here.</summary>
public class PointCloudParticleExample : MonoBehaviour { }
