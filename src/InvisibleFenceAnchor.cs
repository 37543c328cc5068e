/*
 * Holds an object on the x centre line of the given UI camera from one side: LateUpdate sums its
 * starting local position with its ancestors' local positions up to the camera. LEFT_OF_CENTER
 * shifts back only when that sum is right of centre, RIGHT_OF_CENTER only when it is left;
 * otherwise the starting position is restored.
 */
using UnityEngine;

public class InvisibleFenceAnchor : MonoBehaviour
{
    public enum Style
    {
        LEFT_OF_CENTER,
        RIGHT_OF_CENTER,
    }

    public Vector3 m_initialPos;
    public Style m_style;
    public UICamera camera;

    void Start()
    {
        m_initialPos = this.gameObject.transform.localPosition;
    }

    public void LateUpdate()
    {
        Vector3 totalPos = m_initialPos;
        for (Transform walkPos = transform.parent; walkPos != camera.transform; walkPos = walkPos.parent)
        {

            if(walkPos == null)
            {
                break;
            }
            totalPos += walkPos.localPosition;
        }

        if (totalPos.x > 0f) {

            Vector3 changePos = m_initialPos;

            if (m_style == Style.LEFT_OF_CENTER)
            {
                // Example: start x 50 under parents adding 100 gives a sum of 150, so local x
                // becomes -100 and the summed x is 0.
                changePos.x -= totalPos.x;
            }

            this.transform.localPosition = changePos;
        } else if (totalPos.x < 0f) {

            Vector3 changePos = m_initialPos;

            if (m_style == Style.RIGHT_OF_CENTER)
            {
                changePos.x -= totalPos.x;
            }

            this.transform.localPosition = changePos;
        }        

    }

}
