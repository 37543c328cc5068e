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
		int num = 0;
		for (int i = 0; i < Localization.instance.languages.Length; i++)
		{
			if (Localization.instance.languages[i].name == Localization.instance.currentLanguage)
			{
				num = i;
				break;
			}
		}
		num = ++num % Localization.instance.languages.Length;
		Localization.instance.currentLanguage = Localization.instance.languages[num].name;
	}
}
