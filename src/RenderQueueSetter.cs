/*
 * Overrides the render queue of this renderer's materials on Awake, and again whenever
 * SetRenderQueue is called, taking values from m_queues in material order.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class RenderQueueSetter : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3000};

    protected void Awake()
    {
        SetRenderQueue();
    }

    public void SetRenderQueue()
    {
        Material[] materials = GetComponent<Renderer>().materials;
        // Pairs materials and queues by index and stops at the shorter list, so extra materials
        // keep their queue and extra entries are ignored.
        for (int i = 0; i < materials.Length && i < m_queues.Length; ++i)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
