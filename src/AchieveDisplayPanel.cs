/*
 * Shows achievements one at a time as slots in a grid that slides sideways, with next and previous
 * buttons. SetData builds one slot per achievement and must run before the panel is shown, since
 * OnShown reads the slot at the current index. Hiding the panel destroys the slots and resets the
 * index, so each showing needs fresh data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchieveDisplayPanel : GuiPanel
{
	[SerializeField]
	private GameObject dentistRewardSlotPrefab;

	public UISprite achieveToShow;

	public UILabel achieveName;

	public UILabel achieveDescript;

	[SerializeField]
	private UIGrid achievementGrid;

	[SerializeField]
	private GuiButton nextAchieve;

	[SerializeField]
	private GuiButton prevAchieve;

	public GuiButton clearButton;

	private bool didInit;

	private int achieveIdx;

	private List<DentistRewardSlot> achievementSlots;

	private void Start()
	{
		nextAchieve.OnReleased += HandleOnNextAchieve;
		prevAchieve.OnReleased += HandleOnPrevAchieve;
		achieveToShow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Slides the grid left by whole cells to bring the slot at index into view; for index 2 and a
	/// cell width of 300, the grid's x becomes -600.
	/// </summary>
	private void CalculateScrolledPosition(UIGrid grid, int index)
	{
		Vector3 localPosition = grid.transform.localPosition;
		localPosition.x = -1 * index * grid.cellWidth;
		grid.transform.localPosition = localPosition;
	}

	private void UpdateUI()
	{
		CalculateScrolledPosition(achievementGrid, achieveIdx);
		achieveDescript.text = achievementSlots[achieveIdx].Achievement.description;
		achievementGrid.Reposition();
	}

	private void ClearData()
	{
		foreach (Transform item in achievementGrid.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		didInit = false;
		achieveIdx = 0;
		achievementSlots = new List<DentistRewardSlot>();
	}

	public void SetData(Achievement[] achievements)
	{
		didInit = true;
		achieveIdx = 0;
		achievementSlots = new List<DentistRewardSlot>();
		// The arrow buttons appear only when there are at least two achievements to step between.
		nextAchieve.gameObject.SetActive(achievements.Length > 1);
		prevAchieve.gameObject.SetActive(achievements.Length > 1);
		foreach (Achievement achievement in achievements)
		{
			GameObject slotObject = NGUITools.AddChild(achievementGrid.gameObject, dentistRewardSlotPrefab);
			DentistRewardSlot slot = slotObject.GetComponent<DentistRewardSlot>();
			slot.SetData(achievement, true);
			achievementSlots.Add(slot);
		}
		achievementGrid.Reposition();
	}

	protected override void OnShown()
	{
		UpdateUI();
	}

	protected override void OnHidden()
	{
		if (didInit)
		{
			ClearData();
		}
	}

	private void HandleOnNextAchieve(GuiButton obj)
	{
		achieveIdx++;
		// Clamping holds the index at the last slot instead of running past it.
		achieveIdx = Mathf.Clamp(achieveIdx, 0, achievementSlots.Count - 1);
		achievementSlots[achieveIdx].PopVisuals();
		UpdateUI();
	}

	private void HandleOnPrevAchieve(GuiButton obj)
	{
		achieveIdx--;
		achieveIdx = Mathf.Clamp(achieveIdx, 0, achievementSlots.Count - 1);
		achievementSlots[achieveIdx].PopVisuals();
		UpdateUI();
	}
}
