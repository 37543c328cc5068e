/*
 * Lays out the direct children of this transform as a horizontal cover flow over a draggable NGUI
 * panel. Awake gathers the children and takes the first child's BookObject as the focus; Start
 * caches the screen centre and the cell size used by the layout methods. Motion is done with
 * iTween: UpdateChildObjects tilts and shifts items on either side of centre and enlarges the
 * centred one, FocusSelectedBook sends every other item off screen, and ShiftItems moves the
 * spring target one slot at a time. ColliderToCenterScreenCoords projects the focused book's
 * collider to a centred screen rectangle for the bounds and the debug box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoverFlowOld : MonoBehaviour {

    public bool debug;
    
    public UIGrid itemGrid;
    public UICenterOnChild centerOnChild;
    public UIDraggablePanel parentDragPanel;
    public TweenPosition animatedPosition;
    
    public float scaleBoundaryRange = 1;
    public float rotationSpeed = 1;
    public float scaleSpeed = 1;
    public float centerPadding = 150f;
    public float overrideWidth = 0;
    public float overrideHeight = 0;

    public Camera mainCamera;
    public AnimationCurve animationPath;
    public Vector3 leftRotation = new Vector3(0, 150, 0);
    public Vector3 centerRotation = new Vector3(0, 180, 0);
    public Vector3 rightRotation = new Vector3(0, 230, 0);
    public Vector3 scaleFrom = Vector3.one;
    public Vector3 scaleTo = new Vector3(1.2f, 1.2f, 1.2f);

    /// <summary>
    /// Children in hierarchy order; the list index is the slot used for x layout.
    /// </summary>
    private List<GameObject> _childList = new List<GameObject>();
    private float _cellWidth;
    private float _cellHeight;
    private Vector3 _center;
    private Vector3 _maxBounds;
    private Vector3 _minBounds;
    private BookObject _focusedBook;
    private SpringPanel _springPanel;
    /// <summary>
    /// Slot index moved by ShiftItems and kept between 0 and Count - 1.
    /// </summary>
    private int _focusedIndex;

    public List<GameObject> childList
    {
        get { return _childList; }
    }

    public BookObject focusedBook
    {
        get { return _focusedBook; }
    }

    void Awake()
    {
        foreach (Transform child in this.transform)
        {
            _childList.Add(child.gameObject);
        }
        // Needs at least one child with a BookObject below it, or the [0] indexing throws.
        _focusedBook = _childList[0].GetComponentsInChildren<BookObject>()[0];
    }

    void Start()
    {
        // Centre of the screen in world space at depth 0, used by CenterDistanceCheck.
        _center = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));

        // A zero override means the grid's cell size is used; any other value replaces it.
        _cellWidth = (overrideWidth == 0) ? itemGrid.cellWidth: overrideWidth;
        _cellHeight = (overrideHeight == 0) ? itemGrid.cellHeight : overrideHeight;
        parentDragPanel.onDragFinished += HandleOnDragFinished;
        centerOnChild.onFinished += HandleOnRecentered;
    }

    public void Init()
    {
        parentDragPanel.enabled = true;
        centerOnChild.enabled = true;
        _springPanel = parentDragPanel.gameObject.GetComponent<SpringPanel>();
        // Sets the spring target to a fixed starting x, from which ShiftItems moves it in 300-unit
        // steps.
        if (_springPanel)
            _springPanel.target.x = 249.6f;
        _focusedIndex = 0;
        _focusedBook = _childList[0].GetComponentsInChildren<BookObject>()[0];
        UpdateBoundaries();
    }

    public void Deinit()
    {
        StopAllCoroutines();
        // Hands child placement back to the grid's own layout after tween-driven moves.
        itemGrid.Reposition();
    }

    public void FocusSelectedBook()
    {
        // Turns off dragging and recentering before the tweens below move the children.
        StopAllCoroutines();
        parentDragPanel.enabled = false;
        centerOnChild.enabled = false;

        // spreads the rest of the objects from zero out to the side
        for (int a = 0; a < _childList.Count; a++)
        {
            GameObject child = _childList[a];
            Vector3 localPosition = child.transform.localPosition;
            localPosition.x = a * _cellWidth;

            if (child != centerOnChild.centeredObject)
            {
                // Children at or right of the centred one go far right with rightRotation and the
                // rest go far left; ties take the right branch, and the centred child itself is
                // not moved.
                if (child.transform.localPosition.x >= centerOnChild.centeredObject.transform.localPosition.x)
                {
                    UpdatePosition(child, rightRotation, scaleFrom , new Vector3(4000, 0, 0));
                }
                else if (child.transform.localPosition.x <= centerOnChild.centeredObject.transform.localPosition.x)
                {
                    UpdatePosition(child, leftRotation, scaleFrom, new Vector3(-2000, 0, 0));
                }
            }
        }
    }

    public void ShiftItems(int dir)
    {
        // Example: with 5 children and _focusedIndex 4, a positive dir does nothing; at index 2 it
        // moves the spring target 300 left and sets the index to 3.
        if (dir > 0 && _focusedIndex < _childList.Count - 1)
        {
            if (_springPanel)
            {
                _springPanel.target.x -= 300;
                _springPanel.enabled = true;
            }
            _focusedIndex++;
        }
        else if (dir < 0 && _focusedIndex > 0)
        {
            if (_springPanel)
            {
                _springPanel.target.x += 300;
                _springPanel.enabled = true;
            }
            _focusedIndex--;
        }
    }

    void HandleOnDragFinished()
    {
        Debug.Log(_focusedBook.transform.parent.name + " is focused");
    }

    void HandleOnRecentered()
    {
        // Recenters again each time centring finishes.
        centerOnChild.Recenter();
    }

    /// <summary>
    /// Per-frame loop that relays out the items only while the drag panel has horizontal momentum,
    /// and keeps going until StopAllCoroutines ends it.
    /// </summary>
    IEnumerator PositionRoutine()
    {
        while(true)
        {
            if (parentDragPanel.currentMomentum.x == 0)
            {
                yield return 0;
            }
            else
            {
                UpdateChildObjects();
            }

            yield return 0;
        }
    }

    void UpdateChildObjects()
    {
        Vector3 center = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));

        for (int a = 0; a < _childList.Count; a++)
        {
            GameObject child = _childList[a];
            Vector3 localPosition = child.transform.localPosition;
            // Each slot's base x is its index times the cell width, whatever its current x is.
            localPosition.x = a * _cellWidth;

            // Items more than 0.65 world units from screen centre are pushed outward by
            // centerPadding. Example: cell width 300, padding 150, slot 2 gives local x 750 on the
            // right, 450 on the left, or 600 at scaleTo when centred.
            if (child.transform.position.x > center.x + .65f)
            {
                localPosition.x += centerPadding;

                UpdatePosition(child, rightRotation, scaleFrom, localPosition);
            }
            else if (child.transform.position.x  < center.x - .65f)
            {
                localPosition.x -= centerPadding;

                UpdatePosition(child, leftRotation, scaleFrom, localPosition);
            }
            else
            {
                UpdatePosition(child, centerRotation, scaleTo, localPosition);
            }
            
        }
    }

    void UpdatePosition(GameObject obj, Vector3 rotation, Vector3 scale, Vector3 offset)
    {
        // rotationSpeed and scaleSpeed act as tween durations in seconds, so larger values are
        // slower; the move reuses rotationSpeed and treats offset as a local position.
        iTween.RotateTo(obj, rotation, rotationSpeed);
        iTween.ScaleTo(obj, scale, scaleSpeed);
        iTween.MoveTo(obj, iTween.Hash("position", offset, "islocal", true, "time", rotationSpeed));
    }

    /// <summary>
    /// Returns the child whose local position is closest to _center; the list must not be empty.
    /// </summary>
    GameObject CenterDistanceCheck()
    {
        GameObject closestChild = _childList[0];
        float distance = Mathf.Abs(Vector3.Distance(_childList[0].transform.localPosition, _center));
        float closestDistance = distance;

        for (int a = 1; a < _childList.Count; a++ )
        {
            distance = Mathf.Abs(Vector3.Distance(_childList[a].transform.localPosition, _center));

            if(distance < closestDistance)
            {
                closestChild = _childList[a];
                closestDistance = distance;
            }
        }
        Debug.Log(closestChild.name + " is center");

        return closestChild;
    }

    void UpdateBoundaries(float percentScale = 1)
    {
        // Depth for projecting back to world space: the z distance between the camera and the
        // first child.
        float distanceModifier = Mathf.Abs(mainCamera.transform.position.z - _childList[0].transform.position.z);

        Rect boundaries = ColliderToCenterScreenCoords(percentScale);
        // Turns the centred screen rectangle back into world-space corners at that depth.
        _maxBounds = mainCamera.ScreenToWorldPoint(new Vector3(boundaries.xMax, boundaries.yMax, distanceModifier));
        _minBounds = mainCamera.ScreenToWorldPoint(new Vector3(boundaries.xMin, boundaries.yMin, distanceModifier));

    }

    void ToggleActive(bool toggle)
    {
        foreach(GameObject obj in _childList)
        {
            obj.SetActive(toggle);
        }
    }

    Rect ColliderToCenterScreenCoords(float percentScale = 1f)
    {
        // Uses the first BoxCollider on the focused book, and throws if the book has none.
        BoxCollider boundaryArea = _focusedBook.gameObject.GetComponents<BoxCollider>()[0];

        Vector3 boundingBoxMinWorld = mainCamera.WorldToScreenPoint(boundaryArea.bounds.min);
        Vector3 boundingBoxMaxWorld = mainCamera.WorldToScreenPoint(boundaryArea.bounds.max);

        float rectWidth = (boundingBoxMaxWorld.x - boundingBoxMinWorld.x) * percentScale;
        float rectHeight = (boundingBoxMaxWorld.y - boundingBoxMinWorld.y) * percentScale;

        // Centres the scaled rectangle on screen. Example: a 1024×768 screen and a projected box
        // of 200×300 px give Rect(412, 234, 200, 300) at percentScale 1, and Rect(462, 309, 100,
        // 150) at 0.5.
        float xFinal = (Screen.width / 2f) - (rectWidth / 2);
        float yFinal = (Screen.height / 2f) - (rectHeight / 2);

        return new Rect(xFinal, yFinal, rectWidth, rectHeight);
    }

    void OnGUI()
    {
        // Debug-only box showing the focused range scaled by scaleBoundaryRange.
        if (!debug) return;
        GUI.Box(ColliderToCenterScreenCoords(scaleBoundaryRange), "Selected Range");
    }
}
