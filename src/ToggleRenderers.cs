/*
 * When the component is enabled and enableOnAwake is set, it turns on every Renderer on this
 * object and its children, then destroys itself so this happens only once.
 */
using UnityEngine;

public class ToggleRenderers : MonoBehaviour
{
    
    public bool enableOnAwake = true;
    
    void OnEnable()
    {
        if (!enableOnAwake) return;
        
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            r.enabled = true;
        }

        Destroy(this);
    }

}
