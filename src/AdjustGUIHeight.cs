/*
 * Sets the UIRoot reference height and moves the listed objects once at Start. It picks the large
 * or small layout by whether the screen's physical diagonal reaches 4.5 inches.
 */
using UnityEngine;

public class AdjustGUIHeight : MonoBehaviour 
{
	const float TABLET_MINIMUM_DIAG_SCREEN = 4.5f;
	
	public UIRoot root;
	
	public int largeDeviceHeight;
	public int smallDeviceHeight; 
	
	/// <summary>
	/// whereToMoveLQ and whereToMoveHQ are indexed in step with this array, so each needs at least
	/// as many entries.
	/// </summary>
	public Transform[] objectsToMove;
	public Vector3[]   whereToMoveLQ;
	public Vector3[]   whereToMoveHQ;
	
	void Start()
	{
		if(isTablet)
		{
			root.manualHeight = largeDeviceHeight;
			
			if(objectsToMove.Length > 0)
			{
				for(int i = 0; i < objectsToMove.Length; i++)
				{
					objectsToMove[i].localPosition = whereToMoveHQ[i];
				} 
			}
		}
		else
		{
			root.manualHeight = smallDeviceHeight;
			
			if(objectsToMove.Length > 0)
			{
				for(int i = 0; i < objectsToMove.Length; i++)
				{
					objectsToMove[i].localPosition = whereToMoveLQ[i];
				} 
			}
		}
	}
	
	public static float ScreenDPI
    {
        get
        {
            // An unknown DPI (zero or below) gives 0, so PhysicalScreenSize divides by zero, the
            // diagonal becomes infinite and isTablet reports true.
            if (Screen.dpi <= 0.0f)
                return 0.0f;

            return Screen.dpi;
        }
    }

    public static Vector2 PhysicalScreenSize
    {
        get
        {
            return new Vector2(Screen.width / ScreenDPI, Screen.height / ScreenDPI);
        }
    }

    public static float ScreenDiagonalSize
    {
        get
        {
            // Example: 1080x1920 pixels at 480 dpi gives 2.25 by 4 inches, a diagonal near 4.59,
            // so isTablet is true.
            return Mathf.Sqrt(PhysicalScreenSize.y * PhysicalScreenSize.y + PhysicalScreenSize.x * PhysicalScreenSize.x);
        }
    }
	
	public static bool isTablet { get { return ScreenDiagonalSize >= TABLET_MINIMUM_DIAG_SCREEN; } }
	
	
}
