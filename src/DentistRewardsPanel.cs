/*
 * Lets the user pick one brusher and one achievement by stepping through two horizontal grids of
 * DentistRewardSlot instances, then reports the pair through OnOkPressed. SetData must run before
 * the panel is shown: it builds the slots, OnShown lays them out and selects the slots at the
 * current indices, and OnHidden destroys them and resets both indices. Each prev/next handler
 * moves and clamps one index, pops the newly selected slot and refreshes the layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DentistRewardsPanel : GuiPanel {

	public event Action<Brusher, Achievement> OnOkPressed;

	public string settingItemSFX;

	[SerializeField]
	GameObject dentistRewardSlotPrefab;
	[SerializeField]
	GuiButton okButton;
	[SerializeField]
	UIGrid brusherGrid;
	[SerializeField]
	GuiButton prevBrusherButton;
	[SerializeField]
	GuiButton nextBrusherButton;
	[SerializeField]
	UIGrid achievementGrid;
	[SerializeField]
	GuiButton prevAchieveButton;
	[SerializeField]
	GuiButton nextAchieveButton;

	DentistRewardSlot selectedBrusherSlot;
	DentistRewardSlot selectedAchievementSlot;

	int brusherIdx;
	List<DentistRewardSlot> brusherSlots;
	int achieveIdx;
	List<DentistRewardSlot> achievementSlots;


	void Start ()
	{
		this.okButton.OnReleased += HandleOnOkPressed;
		this.nextBrusherButton.OnReleased += HandleOnNextBrusher;
		this.prevBrusherButton.OnReleased += HandleOnPrevBrusher;
		this.nextAchieveButton.OnReleased += HandleOnNextAchieve;
		this.prevAchieveButton.OnReleased += HandleonPrevAchieve;
	}

	/// <summary>
	/// Brushers with an empty name or avatar get no slot, so a slot index need not match the
	/// brusher's position in the array.
	/// </summary>
	public void SetData (Brusher[] brushers, Achievement[] achievements)
	{
		this.brusherIdx = 0;
		this.achieveIdx = 0;
		this.brusherSlots = new List<DentistRewardSlot> ();
		this.achievementSlots = new List<DentistRewardSlot> ();

		foreach (var brusher in brushers) {

			if (string.IsNullOrEmpty (brusher.name) || string.IsNullOrEmpty (brusher.avatar)) {
				continue;
			} else {
				GameObject instance = NGUITools.AddChild (brusherGrid.gameObject, dentistRewardSlotPrefab);
				DentistRewardSlot slot = instance.GetComponent<DentistRewardSlot> ();
				slot.SetData (brusher);
				this.brusherSlots.Add (slot);

				// Brusher labels are scaled to 0.8 and achievement labels to 0.38; the prefab
				// needs a "DisplayText" child, or Find returns null.
				Transform displayText = instance.transform.Find ("DisplayText");
				displayText.localScale = Vector3.one * 0.8f;
			}
		}

		foreach (var achievement in achievements) {

			GameObject instance = NGUITools.AddChild (achievementGrid.gameObject, dentistRewardSlotPrefab);
			DentistRewardSlot slot = instance.GetComponent<DentistRewardSlot> ();
			slot.SetData (achievement);
			this.achievementSlots.Add (slot);

			Transform displayText = instance.transform.Find ("DisplayText");
			displayText.localScale = Vector3.one * 0.38f;
		}
	}

	protected override void OnShown ()
	{
		UpdateUI ();
	}

	protected override void OnHidden ()
	{
		ClearData ();
	}

	/// <summary>
	/// Shifts the grid left by whole cells so the chosen slot sits at the grid's origin: index 2
	/// with a cellWidth of 300 puts the grid at x = -600.
	/// </summary>
	void CalculateScrolledPosition (UIGrid grid, int index)
	{
		Vector3 localPos = grid.transform.localPosition;
		localPos.x = -1 * index * grid.cellWidth;
		grid.transform.localPosition = localPos;
	}

	/// <summary>
	/// Reposition runs before the offset is applied. Both slot lists are indexed directly, so each
	/// needs at least one slot when the panel is shown.
	/// </summary>
	void UpdateUI ()
	{
		this.achievementGrid.Reposition ();
		this.brusherGrid.Reposition ();

		this.CalculateScrolledPosition (this.achievementGrid, this.achieveIdx);
		this.CalculateScrolledPosition (this.brusherGrid, this.brusherIdx);

		this.selectedBrusherSlot = this.brusherSlots [this.brusherIdx];
		this.selectedAchievementSlot = this.achievementSlots [this.achieveIdx];
	}

	void ClearData ()
	{
		// Destroy takes effect at the end of the frame, so the children are still present when
		// this method returns.
		foreach (Transform child in this.brusherGrid.transform) 
			Destroy (child.gameObject);
		foreach (Transform child in this.achievementGrid.transform) 
			Destroy (child.gameObject);

		this.brusherIdx = 0;
		this.achieveIdx = 0;

		this.brusherSlots = new List<DentistRewardSlot> ();
		this.achievementSlots = new List<DentistRewardSlot> ();
	}

	void HandleOnOkPressed (GuiButton obj)
	{
		if (this.OnOkPressed != null) {
			// Sends the pair selected at the last UpdateUI.
			this.OnOkPressed (this.selectedBrusherSlot.Brusher, this.selectedAchievementSlot.Achievement);
		}
	}

	void HandleOnNextBrusher (GuiButton obj)
	{
		AudioController.Play (settingItemSFX);
		this.brusherIdx += 1;
		// At the last slot, next leaves the index unchanged but still plays the sound and pops
		// that slot again; the other three handlers clamp the same way.
		this.brusherIdx = Mathf.Clamp (this.brusherIdx, 0, this.brusherSlots.Count - 1);
		this.brusherSlots [this.brusherIdx].PopVisuals ();
		UpdateUI ();
	}

	void HandleOnPrevBrusher (GuiButton obj)
	{
		AudioController.Play (settingItemSFX);
		this.brusherIdx -= 1;
		this.brusherIdx = Mathf.Clamp (this.brusherIdx, 0, this.brusherSlots.Count - 1);
		this.brusherSlots [this.brusherIdx].PopVisuals ();
		UpdateUI ();
	}

	void HandleOnNextAchieve (GuiButton obj)
	{
		AudioController.Play (settingItemSFX);
		this.achieveIdx += 1;
		this.achieveIdx = Mathf.Clamp (this.achieveIdx, 0, this.achievementSlots.Count - 1);
		this.achievementSlots [this.achieveIdx].PopVisuals ();
		UpdateUI ();
	}

	void HandleonPrevAchieve (GuiButton obj)
	{
		AudioController.Play (settingItemSFX);
		this.achieveIdx -= 1;
		this.achieveIdx = Mathf.Clamp (this.achieveIdx, 0, this.achievementSlots.Count - 1);
		this.achievementSlots [this.achieveIdx].PopVisuals ();
		UpdateUI ();
	}
}
