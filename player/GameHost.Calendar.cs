// The host's set-up of what the Main scene holds for the calendar: the FingerGestures object, the calendar's panels, and the 3D book prefab "[CALENDAR]".
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public partial class GameHost
	{
		void SetUpCalendar()
		{
			var logic = Root<CalendarLogic>();
			if (logic == null) return;
			// The FingerGestures object with the swipe and tap recognizers the 3D books take.
			var gestures = Root<FingerGestures>() ?? (FingerGestures)AddRoot("FingerGestures");
			Ensure<TapRecognizer>(gestures);
			Ensure<SwipeRecognizer>(gestures);
			// The book comes from the prefab at run time; the scene holds none.
			Object.DestroyImmediate(logic.calendarManager.gameObject);
			logic.calendarManager = null;

			// The month arrows sit in the normal and the parent view, which a popup switches off as their parents; one title.
			var panel = logic.calendarPanel;
			foreach (var b in new[] { panel.prevMonthButton, panel.nextMonthButton }) b.transform.SetParent(panel.normalView.transform, false);
			foreach (var b in new[] { panel.parentPrevMonth, panel.parentNextMonth, panel.chooseBrusher }) b.transform.SetParent(panel.parentView.transform, false);
			panel.titles = new[] { AddChild<UILabel>(panel, "title") };
			// The parent view shows the album chosen in the edit by its icon.
			panel.albumDisplay.transform.SetParent(panel.parentView.transform, false);
			panel.albumIcon.transform.SetParent(panel.albumDisplay.transform, false);

			// The edit's star buttons by their index, its albums (book ids 0 to 25 after its mapping) hidden until shown, and the grid it recentres.
			var edit = logic.calendarEdit;
			edit.halfStar.index = 1;
			edit.fullStar.index = 2;
			edit.albums = Enumerable.Range(0, 26).Select(i => { var b = AddChild<GuiButton>(edit.buttonContainer, "Album" + i); b.index = i; b.gameObject.SetActive(false); return b; }).ToArray();
			Ensure<UICenterOnChild>(edit.grid);
			// The album the edit highlights for a brusher without stickers: the characters in their order.
			Root<CharacterManager>().progressionList = System.Enum.GetValues(typeof(Character)).Cast<Character>().ToList();

			// The achievements popup clones the dentist reward slot; the parent's brusher list clones a brusher button.
			Set(logic.achieveDisplay, "dentistRewardSlotPrefab", Get(Root<DentistRewardsPanel>(), "dentistRewardSlotPrefab"));
			logic.brushSelect.brusherButton = Asset<BrusherButton>("BrusherButton", typeof(BoxCollider)).gameObject;

			Resources.Registered["[CALENDAR]"] = CalendarBook();
		}

		/// <summary>
		/// The 3D calendar book: the manager with its clicker, page logic, textures, page-turn clips and day listener on one
		/// object. camera3d looks at the book's page, which shows what the render-texture camera sees: page A or B, each a month
		/// of six weeks. Both cameras are orthographic and aligned, so a point of the page is the same point of the month; the
		/// book sits far from the scene's UI.
		/// </summary>
		GameObject CalendarBook()
		{
			bool was = Engine.creatingAssets;
			Engine.creatingAssets = true;
			var book = new GameObject("[CALENDAR]", typeof(Ui3dClicker), typeof(Ui3dBookPageLogic), typeof(Ui3dBookTextureController), typeof(Ui3dBookAnimationController), typeof(UiDayListener));
			book.transform.position = new Vector3(0f, 0f, 1000f);
			var manager = book.AddComponent<Ui3dBookManager>();
			manager.clicker = book.GetComponent<Ui3dClicker>();
			manager.pageLogic = book.GetComponent<Ui3dBookPageLogic>();
			manager.textureController = book.GetComponent<Ui3dBookTextureController>();
			manager.animationController = book.GetComponent<Ui3dBookAnimationController>();
			manager.dayListener = book.GetComponent<UiDayListener>();

			manager.camera3d = AddChild<Camera>(book.transform, "camera3d");
			manager.camera2d = AddChild<Camera>(book.transform, "camera2d");
			manager.camera2d.gameObject.AddComponent<UICamera>();
			var renderCamera = AddChild<Camera>(book.transform, "RenderTextureCamera");
			renderCamera.transform.localPosition = new Vector3(0f, 0f, 20f);
			var zoom = manager.camera3d.gameObject.AddComponent<CameraZoom>();
			zoom.zoomTween = manager.camera3d.gameObject.AddComponent<TweenPosition>();
			zoom.zoomRotation = manager.camera3d.gameObject.AddComponent<TweenRotation>();
			manager.camera3d.gameObject.AddComponent<ScreenRaycaster>();
			foreach (var cam in new[] { manager.camera3d, renderCamera }) cam.orthographic = true;
			// The page camera3d sees, filling its view (orthographic size 5, aspect 4:3).
			var page = AddChild<BoxCollider>(book.transform, "BookPage");
			page.transform.localPosition = new Vector3(0f, 0f, 10f);
			page.transform.localScale = new Vector3(20f / 3f * 2f, 10f, 1f);
			manager.clicker.MainUserCamera = manager.camera3d;
			manager.clicker.RenderTextureCamera = manager.textureController.RenderTextureCamera = renderCamera;
			manager.textureController.RenderTexturePageA = new RenderTexture(1024, 1024, 0) { name = "RenderTexturePageA" };
			manager.textureController.RenderTexturePageB = new RenderTexture(1024, 1024, 0) { name = "RenderTexturePageB" };

			var days = new List<CalendarDayPanel>();
			manager.dayListener.pages = new[] { "PageA", "PageB" }.Select(name =>
			{
				var bookPage = AddChild<Ui3dBookPage>(book.transform, name);
				bookPage.transform.localPosition = new Vector3(0f, 0f, 30f);
				var month = AddChild<CalendarPage>(bookPage, "Calendar");
				month.monthLabel = AddChild<UILabel>(month, "monthLabel");
				month.calendarGrid = AddChild<UIGrid>(month, "Grid");
				month.calendarGrid.transform.localPosition = new Vector3(-4.2f, 3f, 0f);
				month.calendarGrid.maxPerLine = 7;
				month.calendarGrid.cellWidth = 1.4f;
				month.calendarGrid.cellHeight = 1.2f;
				for (int i = 0; i < 42; i++)
				{
					var day = AddChild<CalendarDayPanel>(month.calendarGrid, "Day" + i.ToString("00"));
					day.transform.localScale = new Vector3(1.3f, 1.1f, 1f);
					day.dayNumber = AddChild<UILabel>(day, "dayNumber");
					Fill(day, 2);
					day.halfStar.spriteName = "HalfStar";
					day.fullStar.spriteName = "FullStar";
					days.Add(day);
				}
				month.calendarGrid.Reposition();
				return month;
			}).ToArray();
			manager.pageLogic.PageA = manager.dayListener.pages[0].GetComponentInParent<Ui3dBookPage>();
			manager.pageLogic.PageB = manager.dayListener.pages[1].GetComponentInParent<Ui3dBookPage>();
			manager.dayListener.days = days.ToArray();
			// The day's background colours in and out of the month.
			manager.dayListener.inMonth = Color.white;
			manager.dayListener.outMonth = Color.gray;

			// The page logic's background panel may be none.
			manager.pageLogic.pageFlipSFX = "";
			foreach (var c in book.GetComponents<MonoBehaviour>().Where(c => c != manager.pageLogic)) Fill(c, 1);
			Fill(zoom, 1);
			// The page turn's clips, forwards and back.
			foreach (var clip in new[] { "page_forward", "page_back" }) manager.animationController.PageTurn.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
			Engine.creatingAssets = was;
			return book;
		}

		/// <summary>The 3D book's page on show (the render-texture camera draws it onto the book), with its texts and sprites.</summary>
		static IEnumerable<string> BookScreen(bool detailed)
		{
			foreach (var page in Object.FindObjectsOfType<Ui3dBookPage>())
			{
				var label = page.GetComponentInChildren<UILabel>();
				yield return "book page: " + page.name + (label != null ? ": " + label.text : "");
				if (!detailed) continue;
				foreach (var l in Describe(page.gameObject)) yield return "  " + l;
			}
		}
	}
}
