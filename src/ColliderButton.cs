/*
 * Turns the NGUI OnClick message on this object into a plain OnClicked event.
 */
using UnityEngine;
using System;

public class ColliderButton : MonoBehaviour {

    public event Action OnClicked;

    void OnClick()
    {
        if (OnClicked != null)
            OnClicked();
    }
}
