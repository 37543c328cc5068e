// The host's set-up of what the Main scene holds for the sticker book: the download indicator and progress popup, the bundled stickers, the state's page slots and arrows, and the [STICKERBOOK] prefab StickerBookLogic loads from Resources.
using System.Linq;
using UnityEngine;

namespace Player
{
	public partial class GameHost
	{
		void SetUpStickerBook()
		{
			var logic = Root<StickerBookLogic>();
			if (logic == null) return;
			// StickerBookLogic shows and hides the download indicator by this index; its alert shows when a download fails.
			var overlay = Root<DownloadingOverlay>();
			overlay.index = 99;
			var alert = AddChild<UISprite>(overlay, "alert");
			alert.spriteName = "Alert";
			alert.gameObject.SetActive(false);
			// The progress popup's buttons under the view each belongs to.
			var progress = Root<ProgressPanel>();
			foreach (var b in new Component[] { progress.buttonRetry, progress.buttonCloseRetry }) b.transform.SetParent(progress.displayFailed.transform, false);
			foreach (var b in new Component[] { progress.progressBar, progress.buttonCloseProgress }) b.transform.SetParent(progress.displayProgress.transform, false);
			progress.buttonCloseSuccess.transform.SetParent(progress.displaySuccess.transform, false);
			// The stickers the game bundles: each book's prefetched ones, blank.
			foreach (var sticker in Resources.Load<CharacterList>("CharacterList").Characters.SelectMany(d => d.Book.PrefetchedStickersList))
				Resources.Registered["Prefetched/" + sticker.BigImageName] = new Texture2D(2, 2) { name = sticker.BigImageName };
			// The book's parts come from the prefab, so the scene leaves them empty; it holds the two page slots, and
			// the arrows on the book panel, hidden until a book opens.
			foreach (var f in new[] { "bookManager", "bookSelectionManager", "coverFlowController" }) { Object.DestroyImmediate(((Component)Get(logic, f)).gameObject); Set(logic, f, null); }
			logic.pages = new StickerPage[2];
			foreach (var b in new[] { logic.backButton, logic.forwardButton }) { b.transform.SetParent(logic.bookPanel.transform, false); b.gameObject.SetActive(false); }
			Resources.Registered["[STICKERBOOK]"] = StickerBookPrefab();
		}

		/// <summary>
		/// The book's manager, page logic and animation controller on the root (gestures go to the manager's object), the
		/// leaves PageA and PageB with eight sticker buttons each, and the shelf: its camera with the raycaster the
		/// recognizers pick with, looking at a cover flow of one cover per book of the character list, each holding its
		/// book (named as in the list) with the four clips, four cover materials and two page materials the code uses.
		/// The shelf stands away from the scene's objects at the origin.
		/// </summary>
		GameObject StickerBookPrefab()
		{
			bool was = Engine.creatingAssets;
			Engine.creatingAssets = true;
			var manager = new GameObject("[STICKERBOOK]").AddComponent<Ui3dBookManager>();
			manager.pageLogic = manager.gameObject.AddComponent<Ui3dBookPageLogic>();
			manager.animationController = manager.gameObject.AddComponent<Ui3dBookAnimationController>();
			Ensure<UICamera>(manager.camera2d = AddChild<Camera>(manager, "camera2d"));
			var pages = new[] { "PageA", "PageB" }.Select(n =>
			{
				var page = AddChild<StickerPage>(manager, n);
				page.stickerButton = Enumerable.Range(0, 8).Select(i =>
				{
					var b = AddChild<Ui3dButton>(page, "Sticker" + (i + 1));
					b.index = i;
					b.tweenScale = b.GetComponent<TweenScale>();
					Fill(b, 1);
					return b;
				}).ToArray();
				return Ensure<Ui3dBookPage>(page);
			}).ToArray();
			manager.pageLogic.PageA = pages[0];
			manager.pageLogic.PageB = pages[1];

			var shelf = AddChild<BookSelectionManager>(manager, "Shelf");
			shelf.transform.localPosition = new Vector3(0, 0, 100);
			shelf.mainCamera = AddChild<Camera>(shelf, "mainCamera");
			shelf.mainCamera.transform.localPosition = new Vector3(0, 0, -10);
			Ensure<ScreenRaycaster>(shelf.mainCamera);
			shelf.coverFlowController = Ensure<CoverFlowController>(shelf);
			shelf.coverFlow = shelf.coverFlowController.coverFlow = AddChild<CoverFlow>(shelf, "Covers");
			foreach (var data in Resources.Load<CharacterList>("CharacterList").Characters.GroupBy(d => d.Book.IndexInTheStickerBookList).OrderBy(g => g.Key).Select(g => g.First()))
			{
				var cover = new GameObject("Cover").transform;
				cover.SetParent(shelf.coverFlow.transform, false);
				var book = AddChild<BookObject>(cover, data.Book.Name);
				book.id = data.Book.IndexInTheStickerBookList;
				book.character = (Character)data.LegacyId;
				Ensure<BoxCollider>(book);
				var clips = Ensure<Animation>(book);
				foreach (var clip in new[] { "closed", "cover_open", "page_forward", "page_back" }) clips.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
				Fill(book, 1);
				book.actualCover.AddComponent<MeshRenderer>();
				book.coverObject.AddComponent<MeshRenderer>().sharedMaterials = Enumerable.Range(0, 4).Select(i => new Material((Shader)null)).ToArray();
				book.pageObject.AddComponent<MeshRenderer>().sharedMaterials = Enumerable.Range(0, 2).Select(i => new Material((Shader)null)).ToArray();
			}
			foreach (var c in manager.GetComponentsInChildren<MonoBehaviour>(true)) Fill(c, 1);
			// The sticker book has no calendar days and no background panel of its own.
			foreach (var part in new Component[] { manager.dayListener, manager.pageLogic.backgroundPanel }) Object.DestroyImmediate(part.gameObject);
			manager.dayListener = null;
			manager.pageLogic.backgroundPanel = null;
			Engine.creatingAssets = was;
			return manager.gameObject;
		}
	}
}
