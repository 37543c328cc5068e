/*
 * Shows only the album buttons whose index matches the sticker book of at least one of the current
 * brusher's sticker unlocks. It reports the chosen button's index through OnAlbumChosen. Buttons
 * are activated and subscribed on show, and all of them are deactivated and unsubscribed on hide.
 */
using System;
using UnityEngine;

public class SelectAlbumPanel : GuiPanel
{
    public GuiButton[] albumChooseButton;
    public UIGrid grid;
    public UIDraggablePanel dragPanel;

    public event Action<int> OnAlbumChosen;
    
    protected override void OnShown()
    {
        var stickerBookId = 0;
        var count = 0;
        for (var i = 0; i < albumChooseButton.Length; i++)
        {
            foreach (var unlock in Data.Runtime.currentBrusher.stickerUnlocks)
            {
                stickerBookId = ImageManager.GetStickerBookId(unlock.character);

                if (stickerBookId != albumChooseButton[i].index)
                    continue;
                
                albumChooseButton[i].gameObject.SetActive(true);
                albumChooseButton[i].OnClicked += HandleAlbumChoice;
                count++;
                // Stops after the first matching unlock, so each button is counted and subscribed
                // only once.
                break;
            }
        }
        grid.repositionNow = true;
        Vector3 localPosition = new Vector3(0, 123f, -10f);

        // With four or fewer visible buttons the grid's y is 24.6 per button, so three buttons
        // give 73.8. With five or more, y stays at 123.
        if (count <= 4)
        {
            localPosition.y = 24.6f * count;
        }
        grid.transform.localPosition = localPosition;
    } //end OnShown
    
    protected override void OnHidden()
    {
        for (int i = 0; i < albumChooseButton.Length; i++)
        {
            albumChooseButton[i].gameObject.SetActive(false);
            albumChooseButton[i].OnClicked -= HandleAlbumChoice;
        }
    }

    private void HandleAlbumChoice(GuiButton button)
    {
        UnityEngine.Debug.Log("Album Chosen: " + button.index);
        if (OnAlbumChosen != null) OnAlbumChosen(button.index);
    }
}
