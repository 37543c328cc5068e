/*
 * Builds a scrollable grid of BrusherButton children, one per saved brusher in
 * Data.Persistent.brushers. A click sets Data.Runtime.currentBrusher to that button's brusher and
 * raises OnBrusherChanged. Buttons are created every time the panel is shown and destroyed when it
 * is hidden, so the list is rebuilt from current data on each showing.
 */
using System;
using UnityEngine;

public class ParentBrusherSelect : GuiPanel
{
    public GameObject brusherButton;
    public UIGrid grid;
    public UIDraggablePanel dragPanel;
    
    public event Action OnBrusherChanged;

    protected override void OnShown()
    {
        SetupButtonList();
    }

    protected override void OnHidden()
    {
        BrusherButton[] buttons = grid.gameObject.GetComponentsInChildren<BrusherButton>(true);

        for (int i = 0; i < buttons.Length; i++)
        {
            // Skips any BrusherButton on an object named Grid, so the container itself is never
            // destroyed.
            if (buttons[i].gameObject.name != "Grid")
            {
                Destroy(buttons[i].gameObject);
            }
        }
    }

    public void SetupButtonList()
    {
        if (Data.Persistent.brushers.Count > 0)
        {
            // Iterates from the end, which keeps the remaining indexes valid if DeleteBrusher
            // takes the entry out of the list. As a result, buttons are added in reverse list
            // order.
            for (int i = Data.Persistent.brushers.Count - 1; i >= 0; --i)
            {
                Brusher thisOne = Data.Persistent.brushers[i];

                if (thisOne.wasSaved == false)
                {
                    Data.Persistent.DeleteBrusher(thisOne);
                    continue;
                }
                GameObject buttonObject = NGUITools.AddChild(grid.gameObject, brusherButton);
                BrusherButton brusherButtonGroup = buttonObject.GetComponent<BrusherButton>();
                brusherButtonGroup.DisBrusher = thisOne;
                brusherButtonGroup.OnClicked += HandleBrusherSelectClicked;
                brusherButtonGroup.gameObject.SetActive(true);
                grid.repositionNow = true;
                dragPanel.ResetPosition();
            }
            grid.repositionNow = true;
        }
    }

    void HandleBrusherSelectClicked(GuiButton button)
    {
        Data.Runtime.currentBrusher = button.gameObject.GetComponent<BrusherButton>().DisBrusher;
        if (OnBrusherChanged != null)
            OnBrusherChanged();
    }
}
