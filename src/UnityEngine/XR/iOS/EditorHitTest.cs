/*
 * Inspector fields for an editor hit test: target transform, layer mask and ray range.
 */
namespace UnityEngine.XR.iOS
{
public class EditorHitTest : MonoBehaviour
{
	public Transform m_HitTransform;
	public LayerMask collisionLayerMask;
	public float maxRayDistance = 30.0f;
}
}
