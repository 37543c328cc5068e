/*
 * Declares a GuiPanel subclass holding two public GuiButton fields, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NoMarkerScannedPanel : GuiPanel {
	public GuiButton retryButton;
	public GuiButton continueButton;
}
