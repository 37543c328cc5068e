/*
 * Draws the build number from BuilderInfo in a white label at the top-left corner on every GUI
 * pass.
 */
using UnityEngine;

public class DrawVersion : MonoBehaviour
{
    void OnGUI()
    {
        GUI.color = Color.white;
        GUI.Label(new Rect(0, 0, 300, 50), "Build Number: " + BuilderInfo.ApplicationData.VCSNumber);
    }
}
