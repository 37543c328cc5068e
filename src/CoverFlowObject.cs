/*
 * Read-only record of a cover flow child: its GameObject, its index and whether it was created
 * focused, all fixed when it is constructed.
 */
using UnityEngine;

public class CoverFlowObject : Object {

    int _index;
    bool _focused;
    GameObject _child;

    /// <summary>
    /// Parameterless form leaves the index at 0, focus false and the child null.
    /// </summary>
    public CoverFlowObject()
    {

    }

    public CoverFlowObject(GameObject obj, int idx, bool focus = false)
    {
        _index      = idx;
        _child      = obj;
        _focused    = focus;
    }

    public int Index
    {
        get{return _index;}
    }

    public bool Focused
    {
        get {return _focused;}
    }

    public GameObject Child
    {
        get { return _child; }
    }
}
