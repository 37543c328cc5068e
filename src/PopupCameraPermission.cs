/*
 * Popup that, on start, sizes its overlay collider to the overlay sprite's size; showing and
 * hiding do nothing.
 */
using UnityEngine;

public class PopupCameraPermission : GuiPanel
{
    [SerializeField]
    BoxCollider overlayCollider;

    // Use this for initialization
    void Start ()
    {
        this.overlayCollider.size = this.overlayCollider.GetComponent<UISprite>().localSize;
    }


    protected override void OnShown()
    {
        
    }

    protected override void OnHidden()
    {
        
    }
}
