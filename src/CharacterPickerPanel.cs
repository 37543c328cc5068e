/*
 * Panel exposing an array of character picker buttons, with no behaviour here.
 */
using UnityEngine;

public class CharacterPickerPanel : GuiPanel {
	
	public GuiButton[] characterPickers;

}
