/*
 * Hides every pose renderer on Awake; PosePicker.ShowPose enables one at a time.
 */
using UnityEngine;

public class PoseHolder : MonoBehaviour
{
    public Renderer[] poses;

    int _lastPose = -1;

    void Awake()
    {
        for (int i = 0; i < poses.Length; i++)
        {
            poses[i].enabled = false;
        }
    }
}
