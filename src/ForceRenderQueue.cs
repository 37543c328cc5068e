/*
 * Reapplies renderQueue to this object's renderer material every 11th Update: count climbs to 11,
 * triggers, and goes back to 0.
 */
using UnityEngine;

public class ForceRenderQueue : MonoBehaviour
{  
    private int count = 0;
    public int renderQueue = 4100;
    void Update()
    {
        count++;
        if(count>10)
        {
            count = 0;
            // Renderer.material gives this renderer its own material instance, so the change does
            // not reach other objects sharing the material.
            GetComponent<Renderer>().material.renderQueue = renderQueue;
        }
    }
}
