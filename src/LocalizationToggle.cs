/*
 * Advances the current language to the next entry in the localization's language list when the
 * trigger key is pressed or a held-finger gesture fires.
 */
using UnityEngine;

public class LocalizationToggle : MonoBehaviour
{
	public HeldFingersDetector heldFingersDetector;

	public KeyCode triggerKey = KeyCode.L;

	private void OnEnable()
	{
		heldFingersDetector.OnFingersHeld += HeldFingersDetectorOnFingersHeld;
	}

	private void OnDisable()
	{
		heldFingersDetector.OnFingersHeld -= HeldFingersDetectorOnFingersHeld;
	}

	private void HeldFingersDetectorOnFingersHeld(int fingerCount)
	{
		ToggleLanguage();
	}

	private void Update()
	{
		if (Input.GetKeyDown(triggerKey))
		{
			ToggleLanguage();
		}
	}

	private void ToggleLanguage()
	{
		int index = 0;
		for (int i = 0; i < Localization.instance.languages.Length; i++)
		{
			if (Localization.instance.languages[i].name == Localization.instance.currentLanguage)
			{
				index = i;
				break;
			}
		}
		// If the current language isn't found, index stays 0 and the toggle moves to the second
		// entry; the modulo wraps the last entry back to the first.
		index = (index + 1) % Localization.instance.languages.Length;
		Localization.instance.currentLanguage = Localization.instance.languages[index].name;
	}
}
