/*
 * Singleton popup controller that fills one shared PopupPanel either as an ok/cancel dialog or as
 * a single-button notice, storing the matching callbacks. Panel button events are wired in Awake
 * to OnOkClick, OnCancelClick and OnSingleClick, each of which hides and deinitializes the panel
 * before invoking its stored callback. Update maps Escape to cancelling: with no object named
 * PopupPanel found it runs the cancel callback and hides the popup, otherwise it sends OnClick to
 * that object's cancel button and raises closedPopup until the next fixed update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PopUpLogic : Singleton<PopUpLogic>
{
    public PopupPanel popPanel;
    public CharacterPickerPanel pickerPanel;

    /// <summary>
    /// Callbacks stay stored after a click. Show replaces both ok and cancel, so calling it without
    /// onCancel clears an earlier cancel callback; ShowSingle replaces only the single-button one.
    /// </summary>
    public Action m_onOkClick;
    public Action m_onCancelClick;
    public Action m_onSingleButtonClick;

    /// <summary>
    /// True from an Escape-triggered cancel click until the next fixed update, when delayCLicked
    /// clears it.
    /// </summary>
    public static bool closedPopup = false;

    void Awake()
    {
        RegisterSingleton(this);
        // Listeners are hooked before any popup can be shown; calling Init again without DeInit
        // would subscribe each handler a second time.
        Init();
        closedPopup = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (popPanel.IsActive)
            {

                // GameObject.Find matches active objects by name, so this branch relies on the
                // panel's object being named PopupPanel with its cancel button at
                // ZDepthFrontChild/CancelButton.
                GameObject popup = GameObject.Find("PopupPanel");

                if (popup == null)
                {
                    Debug.Log("Exiting MENU");
                    if (m_onCancelClick != null)
                    {
                        m_onCancelClick.Invoke();
                    }
                    HidePopUp();

                }
                else
                {
                    Debug.Log("Found Popup");

                    Transform cancelButton = popup.transform.Find("ZDepthFrontChild/CancelButton");
                    Debug.Log(cancelButton.name);
                    // DontRequireReceiver avoids an error when nothing on the button handles
                    // OnClick.
                    cancelButton.BroadcastMessage("OnClick", SendMessageOptions.DontRequireReceiver);

                    closedPopup = true;
                    StartCoroutine(delayCLicked());
                }

            }
        }
    }

    IEnumerator delayCLicked()
    {
        yield return new WaitForFixedUpdate();
        closedPopup = false;
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public void Init()
    {
        HookListeners();
    }

    /// <summary>
    /// Deinitializes the attach points.
    /// </summary>
    public void DeInit()
    {
        UnHookListeners();
    }

    /// <summary>
    /// Show the specified messageText, okText, cancelText, onOk and onCancel.
    /// </summary>
    /// <param name="messageText">Message text.</param>
    /// <param name="okText">Ok text.</param>
    /// <param name="cancelText">Cancel text.</param>
    /// <param name="onOk">On ok.</param>
    /// <param name="onCancel">On cancel.</param>
    public void Show(string messageText, string okText, string cancelText, Action onOk, Action onCancel = null)
    {
        popPanel.messageLabel.text = messageText;

        popPanel.OkLabel.text = okText;
        popPanel.CancelLabel.text = cancelText;

        popPanel.SingleButton.SetActive(false);
        popPanel.OkButton.SetActive(true);
        popPanel.CancelButton.SetActive(true);

        m_onOkClick = onOk;
        m_onCancelClick = onCancel;

        GuiManager.ShowPanel(popPanel, 1);

        popPanel.Init();
    }



    /// <summary>
    /// Show single button popup
    /// </summary>
    /// <param name="messageText"></param>
    /// <param name="singleText"></param>
    /// <param name="onSingle"></param>
	public void ShowSingle(string messageText, string singleText, Action onSingle)
	{
        popPanel.messageLabel.text = messageText;

        popPanel.SingleButtonLabel.text = singleText;

        popPanel.SingleButton.SetActive(true);
        popPanel.OkButton.SetActive(false);
        popPanel.CancelButton.SetActive(false);

        m_onSingleButtonClick = onSingle;

        GuiManager.ShowPanel(popPanel, 1);

        popPanel.Init();
	}

    /// <summary>
    /// Ons the ok click.
    /// </summary>
    public void OnOkClick()
    {
        GuiManager.HidePanel(popPanel);
        popPanel.DeInit();

        if (m_onOkClick != null)
        {
            m_onOkClick.Invoke();
        }
    }

    /// <summary>
    /// Ons the cancel click.
    /// </summary>
    public void OnCancelClick()
    {
        GuiManager.HidePanel(popPanel);
        popPanel.DeInit();

        if (m_onCancelClick != null)
        {
            m_onCancelClick.Invoke();
        }
    }

    public void OnSingleClick()
    {
        GuiManager.HidePanel(popPanel);
        popPanel.DeInit();

        if (m_onSingleButtonClick != null)
        {
            m_onSingleButtonClick.Invoke();
        }
    }

    /// <summary>
    /// Hides the pop up.
    /// </summary>
    public void HidePopUp()
    {
        // Unlike the click handlers, this also clears the runtime isShowingPopup flag and invokes
        // no callback.
        GuiManager.HidePanel(popPanel);
        Data.Runtime.isShowingPopup = false;
        popPanel.DeInit();

    }

    /// <summary>
    /// Hooks the listeners.
    /// </summary>
    private void HookListeners()
    {
        popPanel.OnCancelClick += OnCancelClick;
        popPanel.OnOkClick += OnOkClick;
        popPanel.OnSingleButtonClick += OnSingleClick;
    }

    /// <summary>
    /// Unhooks the listeners.
    /// </summary>
    private void UnHookListeners()
    {
        popPanel.OnCancelClick -= OnCancelClick;
        popPanel.OnOkClick -= OnOkClick;
        popPanel.OnSingleButtonClick -= OnSingleClick;
    }
}
