// The host's set-up of the Main scene: the game's root objects, as the scene file would hold them.
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
	public partial class GameHost
	{
		/// <summary>The scene's managers, each a root object of its own.</summary>
		static readonly string[] MainManagers =
		{
			"Data", "GuiManager", "ButtonBar", "PopUpLogic", "Transition", "CharacterManager", "ImageManager",
			"AchievementManager", "FXManager", "DownloadManager", "DownloadProgressLogic",
			"AugmentedRealityManager", "CharIntroRoots", "PosePicker", "AudioController", "UICamera",
			"LanguageSet", "FontManager", "LocalizationToggle", "AnalyticsManager",
			// A development build's overlays (Debug.isDebugBuild is true here).
			"DrawVersion", "InGameBuilderInfo", "DevCon", "PersistantDataUser"
		};

		/// <summary>The languages in the order FontManager reads its font names.</summary>
		static readonly string[] FontLanguages = { "English", "French", "Spanish", "Chinese", "Portuguese", "Italian", "German", "Russian", "Thai", "Korean", "ChineseSimplified", "ChineseTraditional" };

		void SetUpMain()
		{
			var fsm = (DalvarenFSM)AddRoot("DalvarenFSM");
			foreach (var t in GameAssembly.GetTypes().Where(t => typeof(StateBase).IsAssignableFrom(t) && t != typeof(StateBase) && !t.IsAbstract))
			{
				string state = t.Name.EndsWith("Logic") ? t.Name.Substring(0, t.Name.Length - 5) : t.Name;
				if (state.EndsWith("Panel")) state = state.Substring(0, state.Length - 5);
				AddRoot(t.Name, state, fsm.transform);
			}
			foreach (var name in MainManagers) AddRoot(name);
			foreach (var t in GameAssembly.GetTypes().Where(t => typeof(GuiPanel).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(GuiPanel) && t != typeof(GenericPanel)))
				AddRoot(t.Name);
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();

			var characters = Root<CharacterManager>();
			if (characters != null) Set(characters, "_characters", Resources.Load<CharacterList>("CharacterList"));

			// The language files shipped in Resources, which the L key steps through.
			Localization.instance.languages = new[] { "English", "French" }.Select(l => Resources.Load<TextAsset>(l)).ToArray();

			// A regular and a title font per language, each a blank placeholder font in Resources/Fonts.
			var fonts = Root<FontManager>();
			fonts.regularFonts = FontLanguages.Select(l => l + "Regular").ToArray();
			fonts.titleFonts = FontLanguages.Select(l => l + "Title").ToArray();
			foreach (var font in fonts.regularFonts.Concat(fonts.titleFonts)) Prefab<UIFont>("Fonts/" + font);

			// The gallery asset's prefabs: a thumbnail quad (its collider comes with UniflowThumbnail) and the zoom background quad.
			Prefab<MeshRenderer>(UniflowGallery.mc_oThumbnailPrefabPath).gameObject.AddComponent<UniflowThumbnail>();
			Prefab<MeshRenderer>(UniflowGallery.mc_oBackgroundPrefabPath).gameObject.AddComponent<UniflowZoomBackground>();

			var transition = Root<Transition>();
			if (transition != null)
			{
				// The transition numbers the game passes (character effect indexes 0 to 10).
				Set(transition, "transitionTimes", Enumerable.Repeat(1f, 11).ToArray());
				Set(transition, "transitionSounds", Enumerable.Repeat("", 11).ToArray());
				Set(transition, "fxTransitions", Enumerable.Range(0, 11).Select(i => { var fx = AddChild<FXTrigger>(transition, "FX" + i); Fill(fx, 1); return fx; }).ToArray());
			}
		}

		void AfterFill(string scene)
		{
			SetUpBrushing();
			SetUpAR();
			SetUpCelebrate();
			SetUpStickerBook();
			// ButtonBar shows each button's icon on its "Icon" child.
			var bar = Root<ButtonBar>();
			if (bar != null)
				foreach (var b in new[] { bar.leftButton, bar.rightButton, bar.middleButton }) AddChild<UISprite>(b, "Icon");
			// The brusher list recenters through its drag panel's UICenterOnChild.
			var select = Root<SelectBrusherPanel>();
			if (select != null)
			{
				Ensure<UICenterOnChild>(select.dragPanel);
				select.brusherPanel.gameObject.SetActive(false); // the template the list clones
			}
			SetUpCharacters();
			// The age gate's number buttons 1 to 9, each named by its number.
			var gate = Root<AgeGatePanel>();
			if (gate != null)
				gate.numButtons = Enumerable.Range(1, 9).Select(i => { var b = AddChild<GuiButton>(gate, i.ToString()); b.index = i; return b; }).ToArray();
			// Settings' pages: the main page's buttons (each with its label) in its grid, and the sub-pages, hidden until
			// opened: help with its drag panel, and the how-to videos, whose thumbnails take touches through their colliders.
			// Each video player has its file's URL, and the video camera holds the skip button.
			var settings = Root<SettingsLogic>();
			if (settings != null)
			{
				var page = settings.settingsPanel;
				page.buttonGrid.transform.SetParent(page.mainPanel.transform, false);
				foreach (var b in new Component[] { page.musicButton, page.trainingModeButton, page.legalDisclaimerButton, page.termsOfUseButton, page.appHelpButton, page.emailCaptureButton, page.introVideoButton, page.editCalendarButton, page.dentistRewardsButton })
					b.transform.SetParent(page.buttonGrid.transform, false);
				page.musicButtonText.transform.SetParent(page.musicButton.transform, false);
				page.trainingButtonText.transform.SetParent(page.trainingModeButton.transform, false);
				page.helpDrag.transform.SetParent(page.appHelpPanel.transform, false);
				foreach (var v in new[] { page.videoA, page.videoB, page.videoC }) { v.transform.SetParent(page.howToVideosPanel.transform, false); Ensure<BoxCollider>(v.transform); }
				foreach (var sub in new[] { page.legalDisclaimerPanel, page.appHelpPanel, page.emailCapturePanel, page.howToVideosPanel }) sub.SetActive(false);
				settings.VideoA.url = "https://videos.example/HowToVideoA.mp4";
				settings.VideoB.url = "https://videos.example/HowToVideoB.mp4";
				settings.VideoC.url = "https://videos.example/HowToVideoC.mp4";
				SetUpVideoCamera(settings.VideoCameraObj, settings.VideoSkip);
			}
			var intro = Root<CharacterIntroLogic>();
			if (intro != null) SetUpVideoCamera(intro.VideoCameraObj, intro.VideoSkip);
			// The popup's buttons (each with its label) in front of it, where PopUpLogic finds CancelButton on Escape.
			var popup = Root<PopupPanel>();
			if (popup != null) SetUpPopup(popup);
			// The debug build's marker preview on the brush detection panel: the button that shows it, and one button per
			// character (its index the character's number, its collider as the scene's), hidden until shown.
			var detection = Root<BrushDetectionLogic>();
			if (detection != null)
			{
				foreach (var part in new Component[] { detection.showAnimButton, detection.previewButtons.transform }) part.transform.SetParent(detection.brushDetectionPanel.transform, false);
				detection.characterPreviewButtons = Enum.GetValues(typeof(Character)).Cast<Character>().Select(c => { var b = AddChild<GuiButton>(detection.previewButtons.transform, "Preview_" + c); Ensure<BoxCollider>(b); b.index = (int)c; return b; }).ToArray();
				detection.previewButtons.SetActive(false);
			}
			// The slot prefab the dentist rewards panel clones, its label the "DisplayText" child it scales.
			var rewards = Root<DentistRewardsPanel>();
			if (rewards != null)
			{
				var slot = Prefab("DentistRewardSlot", typeof(DentistRewardSlot)).GetComponent<DentistRewardSlot>();
				Engine.creatingAssets = true;
				Set(slot, "labelText", AddChild<UILabel>(slot, "DisplayText"));
				Fill(slot, 1);
				Engine.creatingAssets = false;
				Set(rewards, "dentistRewardSlotPrefab", slot.gameObject);
			}
			// The menu music loops until it is stopped.
			AudioController.Items["Main Menu"] = new AudioItem { Category = "Music", Loop = true };
			// The effects FXManager spawns by name, each a particle system.
			foreach (var fx in new[] { "FX_StarBurst", "FX_SquareButton_Single", "FX_WideButton01_Single", "FX_CircleFlash_Small", "FX_CircleFlash_Large", "FX_FullParticle_Star", "FX_FullParticle_Streeks", "FX_HalfParticle" })
				PathologicalGames.PoolManager.Pools["FX"].prefabs[fx] = Prefab(fx, typeof(ParticleSystem));
			SetUpCalendar();
			// The panels' labels take the language's font: titles and button labels the title font, body texts the regular
			// one. GuiManager, before LanguageSet in the scene, hides the panels before LanguageSet's first OnLocalize.
			if (Root<FontManager>() != null)
				foreach (var label in Resources.FindObjectsOfTypeAll<UILabel>().Where(l => l.GetComponentInParent<GuiPanel>() != null))
					Ensure<LocalizeFont>(label).style = label.name.IndexOf("title", StringComparison.OrdinalIgnoreCase) >= 0 || label.GetComponentInParent<GuiButton>() != null ? FontManager.FontType.Title : FontManager.FontType.Regular;
		}

		/// <summary>
		/// The content the scene holds for each character: the carousel's buttons, the pose cut-outs
		/// (three poses each) with their atlases and materials, and the pooled cut-out prefabs.
		/// </summary>
		void SetUpCharacters()
		{
			var characters = Enum.GetValues(typeof(Character)).Cast<Character>().ToList();
			var panelA = Root<EditBrusherPanelA>();
			if (panelA != null)
			{
				var slider = panelA.slider;
				Ensure<Rigidbody>(slider);
				slider.logos = new[] { "DisneyLogo", "AvengersLogo", "StarWarsLogo" }.Select(n => AddChild<UISprite>(panelA, n)).ToArray();
				foreach (var c in characters)
				{
					var button = AddChild<ImageSliderButton>(slider, Utilities.ToAvatarString(c) + "Button");
					Fill(button, 1);
					button.character = c;
					button.frontSprite.spriteName = AvatarHelper.GetCharacterCircleSpriteName(Utilities.ToAvatarString(c), 0);
					button.lockImage.spriteName = "Lock";
					Ensure<BoxCollider>(button);
					slider.Buttons.Add(button);
				}
				var flyOut = slider.flyOut;
				foreach (var b in new[] { flyOut.button1, flyOut.button2, flyOut.button3 }) Ensure<UISprite>(b);
			}
			var picker = Root<PosePicker>();
			if (picker == null) return;
			picker.curPose = null; // no pose is shown until one is picked
			var avatars = characters.Select(Utilities.ToAvatarString).Distinct().ToList();
			picker.atlas = avatars.Select(a => a + "_Atlas").ToArray();
			picker.poseMaterials = picker.atlas.Select(a => new Material((Shader)null) { name = a }).ToArray();
			picker.textures = new Texture2D[picker.atlas.Length];
			picker.cutPoses = avatars.SelectMany(a => new[] { a + "A", a + "B", a + "C" }).ToArray();
			picker.poseHolder.poses = picker.cutPoses.Select(n => (Renderer)AddChild<MeshRenderer>(picker.poseHolder, n)).ToArray();
			foreach (var pose in picker.poseHolder.poses) Ensure<RenderQueueSetter>(pose);
			foreach (var a in avatars)
				foreach (var cut in new[] { "A_Cut", "B_Cut", "C_Cut" })
					PathologicalGames.PoolManager.Pools["CutPose"].prefabs[a + cut] = Prefab(a + cut, typeof(MeshRenderer), typeof(RenderQueueSetter));
		}

		static T Ensure<T>(Component c) where T : Component { return c.GetComponent<T>() ?? c.gameObject.AddComponent<T>(); }
	}
}
