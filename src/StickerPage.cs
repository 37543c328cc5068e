/*
 * Re-raises clicks from every sticker button on a page as one OnStickerClicked event, passing on
 * the int each button supplies. Init and DeInit add and remove the same handler on every button,
 * so the two calls should stay paired.
 */
using System;
using UnityEngine;

public class StickerPage : MonoBehaviour
{
    public event Action<int> OnStickerClicked;

    public Ui3dButton[] stickerButton;

    public void Init()
    {
        Debug.Log("Sticker Page Initted");
        HookListeners();
    }

    public void DeInit()
    {
        UnHookListeners();
    }

    private void HookListeners()
    {
        for (int i = 0; i < stickerButton.Length; i++)
        {
            stickerButton[i].OnButtonClick += HandleClicked;
        }
    }

    private void UnHookListeners()
    {
        for (int i = 0; i < stickerButton.Length; i++)
        { 
            stickerButton[i].OnButtonClick -= HandleClicked;
        }
    }

    public void HandleClicked(int which)

    {
        Debug.Log("Clicked: " + which);
        if (OnStickerClicked != null)
            OnStickerClicked(which);
    }
}
