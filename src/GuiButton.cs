/*
 * Turns NGUI press and click messages into C# events and plays child tween animations on press and
 * release. It can also work as a toggle that flips on each press. The Escape key acts as a click
 * for the back button and for objects named ResumeButton or SingleButton. Each message is also
 * relayed to child objects, so nested widgets react along with the button.
 */
using UnityEngine;
using System;

public class GuiButton : MonoBehaviour {
  public static string defaultSoundID = "DefaultClick";

  // check "is back button"
  public bool isBackButton = false;
  public int index;

  public string data;

  /// <summary>
  /// When true, the first click disables the collider so no further input arrives.
  /// </summary>
  public bool fireOnce;

  public string pressedSound;
  public string releasedSound;

  public bool mute;

  //if true, this button will toggle instead of just clicking
  public bool isToggle;
  [HideInInspector]
  public bool audioCapable;

  /// <summary>
  /// Shared by every button; while it is true, Update ignores Escape.
  /// </summary>
  public static bool isPaused = false;

  public event Action <GuiButton> OnPressed;
  public event Action <GuiButton> OnReleased;
  public event Action <GuiButton> OnClicked;
  public event Action <GuiButton, bool> OnToggled;

  /// <summary>
  /// Reads and writes the collider's enabled flag; with the collider off, NGUI delivers no more
  /// input here.
  /// </summary>
  public bool IsInteractive {
    get {
      return GetComponent <Collider> ().enabled;
    }
    set {
      GetComponent <Collider> ().enabled = value;
    }
  }

  void Awake () {
    _collider = GetComponent <Collider> ();

    if (_collider == null) {
      _collider = NGUITools.AddWidgetCollider (gameObject);
    }

    // Passing true includes inactive children. Tweens on any object that carries a GuiButton,
    // including this one, are dropped, so a nested button's animations are left to that button.
    tweens = GetComponentsInChildren <UITweener> (true);
    for (int i = 0; i < tweens.Length; i ++) {
      tweens[i].enabled = false;
      if (tweens[i].GetComponent <GuiButton> () != null) {
        tweens[i] = null;
      }
    }
  }

  void LateUpdate() {
    // Cleared each frame, so a true value lasts only until the end of the frame it was set in.
    audioCapable = false;
  }

  void Update() {
    if (Transition.inCalendar || isPaused) {
      return;
    }
    if(isBackButton){
      if(Input.GetKeyDown(KeyCode.Escape)){
        // Escape is ignored while an object named PopupPanel exists or PopUpLogic.closedPopup is
        // true.
        if(GameObject.Find("PopupPanel") == null && !PopUpLogic.closedPopup){
          Debug.Log("Exiting MENU");
          // Broadcasting from each direct child reaches the children and their descendants but not
          // this object, so this button's own OnClick isn't re-entered.
          foreach (Transform child in transform) {
                child.BroadcastMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
          }

          //fire clicked unless this is a toggle button
          if (isToggle) {
                  return;
          }

          if(OnClicked != null) {
                OnClicked(this);
          }

          if (fireOnce) {
                  IsInteractive = false;
          }
        }
      }
    }

    else if (name == "ResumeButton" || name == "SingleButton") {
      if(Input.GetKeyDown(KeyCode.Escape)){
            foreach (Transform child in transform) {
                child.BroadcastMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        //fire clicked unless this is a toggle button
        if (isToggle) {
          return;
        }

        if(OnClicked != null) {
          OnClicked(this);
        }

        if (fireOnce) {
          IsInteractive = false;
        }
      }
    }
  }

  void OnPress(bool isDown) {
    foreach (Transform child in transform) {
      child.BroadcastMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
    }

    if (isDown) {
      if (isToggle) {
        _toggled = !_toggled;

        // Toggling on plays every cached tween forward; toggling off plays them back.
        foreach (var animator in tweens) {
          if (animator != null) {
            animator.Play(_toggled);
          }
        }

        if (_toggled) {
          BroadcastMessage("Pressed", SendMessageOptions.DontRequireReceiver);
        }
        else {
          BroadcastMessage("Released", SendMessageOptions.DontRequireReceiver);
        }

        if (OnToggled != null) {
          OnToggled(this, _toggled);
        }
      }
      else {
        BroadcastMessage("Pressed", SendMessageOptions.DontRequireReceiver);
        foreach (var animator in tweens) {
          if (animator != null) {
            // A group 1 tween restarts from the beginning on each press; groups 0 and 1 play
            // forward, and higher groups are left alone.
            if (animator.tweenGroup == 1) {
              animator.Reset();
            }
            if (animator.tweenGroup <= 1) {
            animator.Play(true);
            }
          }
        }

        if (OnPressed != null) {
          OnPressed(this);
        }
      }
    }

    if (!isDown) {
      if (isToggle) {
        return;
      }
      BroadcastMessage("Released", SendMessageOptions.DontRequireReceiver);

      foreach (var animator in tweens) {
        // Only group 0 plays back on release, so a group 1 tween runs to its end.
        if (animator != null && animator.tweenGroup == 0) {
          animator.Play(false);
        }
      }

      if (OnReleased != null) {
        OnReleased(this);
      }
    }
  }

  void OnClick() {
    foreach (Transform child in transform) {
            child.BroadcastMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    //fire clicked unless this is a toggle button
    if (isToggle) {
      return;
    }

    if(OnClicked != null) {
      OnClicked(this);
    }

    if (fireOnce) {
      IsInteractive = false;
    }
  }

  public void SetActive (bool value) {
    gameObject.SetActive (value);
  }

  // private members

  private bool _toggled;
  private Collider _collider;
  private UITweener[] tweens; //cache animators at start
}
