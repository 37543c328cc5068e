/*
 * Builds a horizontally scrolling list of saved child profiles each time the panel is shown, plus
 * an "add new" entry, and reports which one the user picks. OnShown destroys the old grid children
 * and starts FillingSelector. FillingSelector waits briefly, adds one BrusherPanel per saved
 * brusher in BrusherLastCalendarEntryCompare order, then springs the scroll view to the last entry
 * added. Picking an entry sets Data.Runtime.currentBrusher before raising OnBrusherSelected. The
 * add-new entry creates and registers a fresh Brusher before raising OnNewBrusherClicked. Update
 * plays a scroll sound once per drag, using a flag that is cleared when the drag finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ALVOVIA.Platforms.SwrveManager;
using PathologicalGames;
using UnityEngine;

public class SelectBrusherPanel : GuiPanel
{
    public delegate void OnNewBrusherClickedDelegate(Brusher brusher);
    public delegate void OnBrusherSelectedDelegate(Brusher brusher);

    public event OnBrusherSelectedDelegate  OnBrusherSelected;
    public event OnNewBrusherClickedDelegate OnNewBrusherClicked;
    /// <summary>
    /// Handed to the SpringPanel that scrolls to the last entry, so the owner learns when that
    /// scroll settles; it is not used when no saved entry was added.
    /// </summary>
    public SpringPanel.OnFinished           onFinished;
    
    // Use this for initialization
    private void Start()
    {
        // Fades in from white only when Data.Runtime.hasOpened is set; otherwise no fade runs
        // here.
        if (Data.Runtime.hasOpened == true)
        {
            ScreenFade.Fade(Color.white, 1.0f, 0.0f, 1f);
        }
    }
    
    protected override void OnShown()
    {
        //delete old brushers
        int numberOfBrushers = grid.transform.childCount;
        for (int i = numberOfBrushers - 1; i >= 0; --i)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        grid.repositionNow = true;

        //create new ones
        dragPanel.ResetPosition();
        StartCoroutine(FillingSelector());
    }

    private IEnumerator FillingSelector()
    {
        // Destroy only removes objects at the end of the frame, so this delay lets the entries
        // destroyed in OnShown disappear before new ones are added to the grid.
        yield return new WaitForSeconds(0.01f);

        //Add in any saved brushers
        lastBrusherAdded = null;

        // Sorts a copy, so Data.Persistent.brushers keeps its own order, and deleting unsaved
        // brushers below does not shift this loop's indices.
        List<Brusher> sortedBrushers = new List<Brusher>();
        for(int i=0; i<Data.Persistent.brushers.Count; ++i)
        {
            sortedBrushers.Add(Data.Persistent.brushers[i]);
        }

        sortedBrushers.Sort(new BrusherLastCalendarEntryCompare());

        for(int i=0; i<sortedBrushers.Count; ++i)
        {
            Brusher brusher = sortedBrushers[i];

            //drop brushers that were never saved
            if (brusher.wasSaved == false)
            {
                // Deletion removes the brusher from the persistent list only, not from
                // sortedBrushers, so the loop keeps walking the full sorted copy.
                Data.Persistent.DeleteBrusher(brusher);
                continue;
            }

            BrusherPanel newBrusher = NGUITools.AddChild(grid.gameObject, brusherPanel.gameObject).GetComponent<BrusherPanel>();
            newBrusher.SetBrusher(brusher);
            UIEventListener.Get(newBrusher.gameObject).onClick += HandleSelectBrusherButtonClicked;
            newBrusher.gameObject.SetActive(true);
            // After the loop this holds the entry for the last brusher in sorted order, which is
            // the one the view scrolls to.
            lastBrusherAdded = newBrusher.gameObject;
            grid.repositionNow = true;
        }

        //Add the "add new" entry while fewer than 10 brushers exist
        BrusherPanel addNewBrusher = NGUITools.AddChild(grid.gameObject, brusherPanel.gameObject).GetComponent<BrusherPanel>();
        if (Data.Persistent.brushers.Count < 10)
        {
            addNewBrusher.nameLabel.text = Localization.instance.Get("AddNew");
            // UILocalize with the same key keeps the label in step with NGUI's current language.
            UILocalize localize = addNewBrusher.nameLabel.gameObject.AddComponent<UILocalize>();
            localize.key = "AddNew";

            UIEventListener.Get(addNewBrusher.gameObject).onClick += HandleNewBrusherButtonClicked;
            addNewBrusher.questionMark.SetActive(true);

            addNewBrusher.gameObject.SetActive(true);
        }

        grid.repositionNow = true;

        yield return new WaitForSeconds(0.25f);

        //Center the drag panel on the last brusher added
        dragPanel.horizontalScrollBar.value = 0.5f;
        // clipRange x and y give the clip centre relative to the panel's local position. For
        // example, a panel at local x 100 with clip x -20 gives a centre at local x 80, which is
        // then converted to world space.
        Vector4 clip = dragPanel.panel.clipRange;
        Transform dt = dragPanel.panel.cachedTransform;

        Vector3 center = dt.localPosition;
        center.x += clip.x;
        center.y += clip.y;

        center = dt.parent.TransformPoint(center);
        dragPanel.currentMomentum = Vector3.zero;

        if (lastBrusherAdded != null)
        {
            Vector3 localizedPosition = dt.InverseTransformPoint(lastBrusherAdded.transform.position);
            // Offset is the gap between the target entry and the view centre in panel space. Axes
            // the panel cannot scroll on (scale 0) are zeroed. Example: entry at x 300 and centre
            // at x 80 give offset 220, so the spring target is 100 - 220 = -120.
            Vector3 offset = localizedPosition - dt.InverseTransformPoint(center);
            
            if (dragPanel.scale.x == 0f) offset.x = 0f;
            if (dragPanel.scale.y == 0f) offset.y = 0f;
            if (dragPanel.scale.z == 0f) offset.z = 0f;

            // 8 is the spring strength; onFinished fires when the scroll settles.
            SpringPanel sp = SpringPanel.Begin(dragPanel.gameObject, dt.localPosition - offset, 8);
            sp.onFinished = onFinished;
        }
        else
        {
            // With no saved entries, this waits a frame and lets UICenterOnChild snap to the
            // nearest child.
            yield return new WaitForEndOfFrame();
            dragPanel.gameObject.GetComponent<UICenterOnChild>().Recenter();
        }

        yield return new WaitForEndOfFrame();
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        
        int numberOfBrushers = grid.transform.childCount;
        //delete old brushers
        for (int i = numberOfBrushers - 1; i >= 0; --i)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        grid.repositionNow = true;
        dragPanel.ResetPosition();
    }

    private IEnumerator WaitToDespawnCutPose()
    {
        yield return new WaitForEndOfFrame();
        PoolManager.Pools["CutPose"].DespawnAll();
    }

    /// <summary>
    /// Stamps the new brusher with the app version, the current time and the default character
    /// unlock, registers it through Data.Runtime.AddNewBrusher, then hands it to subscribers.
    /// </summary>
    public void HandleNewBrusherButtonClicked(GameObject go)
    {
        Brusher brusher = new Brusher();
        brusher.versionNumber = Application.version;
        
        brusher.startDate = DateTime.Now;
        brusher.SetDefaultCharacterUnlock();

        Data.Runtime.AddNewBrusher(brusher);

        OnNewBrusherClicked(brusher);
    }

    /// <summary>
    /// The clicked GameObject must carry a BrusherPanel; its brusher becomes the current runtime
    /// brusher before subscribers are told.
    /// </summary>
    public void HandleSelectBrusherButtonClicked(GameObject go)
    {
        BrusherPanel brusherPanel = go.GetComponent<BrusherPanel>();
        Brusher brusher = brusherPanel.GetBrusher();
        Data.Runtime.currentBrusher = brusher;

        OnBrusherSelected(brusher);
    }

    public void Update()
    {
        // The flag makes this fire once per drag. It is set when the drag starts and cleared in
        // OnDragFinish, which also unsubscribes, so handlers never stack. The sound is skipped if
        // the same item is still playing.
        if (dragPanel.mDragStarted == true && haxIsDragging == false)
        {
            dragPanel.onDragFinished += OnDragFinish;
            haxIsDragging = true;
            if (!AudioController.IsPlaying(scrollingSFX))
                AudioController.Play(scrollingSFX);
        }
    }

    public void OnDragFinish()
    {
        dragPanel.onDragFinished -= OnDragFinish;
        haxIsDragging = false;
    }

    /// <summary>
    /// Static, so every instance of the panel shares one dragging flag.
    /// </summary>
    private static bool haxIsDragging = false;

    public UIGrid       grid;
    public BrusherPanel brusherPanel;
    public UIDraggablePanel dragPanel;
    public Transform    dragRoot;
    private GameObject  lastBrusherAdded;
    /// <summary>
    /// Audio Toolkit item name played when a drag begins.
    /// </summary>
    public string scrollingSFX = "Scroll Whooshes";
}
