/*
 * Shows, hides and enables GuiPanel objects, searching every GuiPanel Unity has loaded, active or
 * not. Shown panels are tracked in an active list and the most recently shown one is remembered.
 * This lets SoloPanel hide all active panels before showing one, and lets HideLastPanel hide the
 * last. The index, group and "All" overloads search all panels again on each call through
 * CatalogAllPanels. The instance is made on first use, or replaced by whichever GuiManager was
 * enabled last.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiManager : MonoBehaviour {

  public GameObject fxPanel;  //Insert Gui_Panel_Fx for Painted Wood screen transition

  /// <summary>
  /// If none exists, a new GameObject is created; AddComponent runs OnEnable at once, so
  /// _activePanels is ready before use.
  /// </summary>
  public static GuiManager Instance
  {
      get
      {
          if (_instance == null) {
              GameObject go = new GameObject ("GuiManager");
              _instance = go.AddComponent <GuiManager>();
          }

          return _instance;
      }
  }

  // initialization

  void OnEnable () {
    // Re-enabling clears the active list, and every panel found, inactive ones too, is initialized
    // here.
    _instance = this;
    _activePanels = new List <GuiPanel>();

    //forces panel initialization earlier
    foreach (var panel in CatalogAllPanels ()) {
      panel.Initialize ();
    }
  }

  // public interface

  public static void ShowPanel (GuiPanel panel) {
      // Adds without checking, so showing a panel twice lists it twice; HidePanel's Remove takes
      // out one entry per call.
      Instance._lastPanel = panel;
      Instance._activePanels.Add (panel);
      panel.IsActive = true;
  }

  /// <summary>
  /// Shows the panel first, then starts the show tween for the given group.
  /// </summary>
  public static void ShowPanel (GuiPanel panel, int tweenGroup) {
    ShowPanel (panel);
    panel.Tween (tweenGroup, Visibility.Shown, TweenDirection.None);
  }

  public static void ShowPanel (GuiPanel panel, int tweenGroup, TweenDirection direction) {
    ShowPanel (panel);
    panel.Tween (tweenGroup, Visibility.Shown, direction);
  }

  /// <summary>
  /// Every panel with that index is shown, and the last match becomes the last panel.
  /// </summary>
  public static void ShowPanel (int index) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.index == index) {
        ShowPanel (panel);
      }
    }
  }

  public static void ShowPanel (int index, int tweenGroup) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.index == index) {
        ShowPanel (panel, tweenGroup);
      }
    }
  }

  public static void ShowPanel (int index, int tweenGroup, TweenDirection direction) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.index == index) {
        ShowPanel (panel, tweenGroup, direction);
      }
    }
  }


  public static void HidePanel (GuiPanel panel) {
    Instance._activePanels.Remove (panel);
    panel.IsActive = false;
  }

  /// <summary>
  /// Only starts the hide tween; the panel stays in the active list and IsActive is not changed
  /// here.
  /// </summary>
  public static void HidePanel (GuiPanel panel, int tweenGroup) {
    panel.Tween (tweenGroup, Visibility.Hidden, TweenDirection.None);
  }

  public static void HidePanel (GuiPanel panel, int tweenGroup, TweenDirection direction) {
    panel.Tween (tweenGroup, Visibility.Hidden, direction);
  }

  public static void HidePanel (int index) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.index == index) {
        HidePanel (panel);
      }
    }
  }

  public static void HidePanel (int index, int tweenGroup) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.index == index) {
        HidePanel (panel, tweenGroup);
      }
    }
  }

  public static void HidePanel (int index, int tweenGroup, TweenDirection direction) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.index == index) {
        HidePanel (panel, tweenGroup, direction);
      }
    }
  }

  public static void SoloPanel (GuiPanel panel) {
    // Walks backward because HidePanel removes from the list being walked; the other overloads
    // iterate over a copy for the same reason.
    for (int i = Instance._activePanels.Count - 1; i >= 0; i --) {
      HidePanel (Instance._activePanels[i]);
    }
    ShowPanel (panel);
  }

  public static void SoloPanel (GuiPanel panel, int tweenGroup) {
    foreach (var p in new List <GuiPanel> (Instance._activePanels)) {
      HidePanel (p);
    }
    ShowPanel (panel, tweenGroup);
  }

  public static void SoloPanel (GuiPanel panel, int tweenGroup, TweenDirection direction) {
    foreach (var p in new List <GuiPanel> (Instance._activePanels)) {
      HidePanel (p);
    }
    ShowPanel (panel, tweenGroup, direction);
  }

  public static void HideLastPanel () {
    HidePanel (Instance._lastPanel);
  }

  public static void HideLastPanel (GuiPanel panel, int tweenGroup) {
    HidePanel (Instance._lastPanel, tweenGroup);
  }

  public static void HideLastPanel (GuiPanel panel, int tweenGroup, TweenDirection direction) {
    HidePanel (Instance._lastPanel, tweenGroup, direction);
  }

  /// <summary>
  /// Hides every catalogued panel, not only the active ones.
  /// </summary>
  public static void HideAllPanels () {
    List <GuiPanel> all = CatalogAllPanels ();
    for (int i = 0; i < all.Count; i ++) {
      HidePanel (all[i]);
    }
  }

  public static void HideAllPanels (int tweenGroup) {
    List <GuiPanel> all = CatalogAllPanels ();
    for (int i = 0; i < all.Count; i ++) {
      HidePanel (all[i], tweenGroup);
    }
  }

  public static void HideAllPanels (int tweenGroup, TweenDirection direction) {
    List <GuiPanel> all = CatalogAllPanels ();
    for (int i = 0; i < all.Count; i ++) {
      HidePanel (all[i], tweenGroup, direction);
    }
  }

  public static void ActivatePanel (GuiPanel panel) {
    panel.IsInteractive = true;
  }

  public static void DeactivatePanel (GuiPanel panel) {
    panel.IsInteractive = false;
  }

  public static void ActivateAllPanels () {
    foreach (var panel in CatalogAllPanels ()) {
      panel.IsInteractive = true;
    }
  }

  public static void DeactivateAllPanels () {
    foreach (var panel in CatalogAllPanels ()) {
      panel.IsInteractive = false;
    }
  }

  public static void ActivatePanelIndex (int index) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.index == index) {
        panel.IsInteractive = true;
      }
    }
  }

  public static void DeactivatePanelIndex (int index) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.index == index) {
        panel.IsInteractive = false;
      }
    }
  }

  /// <summary>
  /// Matches group by exact, case-sensitive string equality.
  /// </summary>
  public static void ActivatePanelGroup (string group) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.group == group) {
        panel.IsInteractive = true;
      }
    }
  }

  public static void DeactivatePanelGroup (string group) {
    foreach (var panel in CatalogAllPanels ()) {
      if (panel.group == group) {
        panel.IsInteractive = false;
      }
    }
  }

  public static List <GuiPanel> CatalogAllPanels () {
    List <GuiPanel> all = new List <GuiPanel>();

    // FindObjectsOfTypeAll also returns inactive objects and loaded assets, so panels on disabled
    // objects are included.
    GameObject[] ro = Resources.FindObjectsOfTypeAll (typeof(GameObject)) as GameObject[];
    foreach (GameObject go in ro) {
      // Only these exact flag values are skipped; an object with other or combined flags passes.
      if (go.hideFlags == HideFlags.HideAndDontSave || go.hideFlags == HideFlags.NotEditable) {
        continue;//test case to get rid of all editor resources in THIS project
      }

      GuiPanel gp = go.GetComponent <GuiPanel>();
      if (gp == null) {
        continue;
      }
      all.Add (gp);
    }

    return all;
  }

  // private members

  private static GuiManager _instance;

  /// <summary>
  /// Set by each ShowPanel call; null until the first one.
  /// </summary>
  private GuiPanel _lastPanel;

  /// <summary>
  /// Panels that were shown and not yet hidden via HidePanel(GuiPanel).
  /// </summary>
  private List <GuiPanel> _activePanels;
}
