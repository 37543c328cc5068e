/*
 * Drives the startup path end to end through TestGame. Each test seeds the content folder via
 * Start, boots from the build's first scene, and steps the host with typed commands or timed runs.
 * It then asserts on the printed screen, the current scene and the game state. The tests cover a
 * first and a second run, a failing download step with retry and cancel, and the Android splash
 * waiting for an expansion file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartupTests
	{
		/// <summary>
		/// Bundle path relative to the content folder, shared so a test can delete the same file
		/// and later write it back.
		/// </summary>
		const string Bundle = "AssetBundles/0.0.2/Android/resourcesbundle";

		static void Write(string dir, string path, string text)
		{
			// The path is relative to dir, and parent folders are created first so nested paths
			// work in a fresh temp folder.
			path = Path.Combine(dir, path);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		/// <summary>Starts at the build's first scene with the check file, both bundles and the intro video in the content folder.</summary>
		static TestGame Start(string save = null, Action<GameHost> setUp = null)
		{
			// A null startScene makes TestGame start at the build's first applicable scene instead
			// of "Main". The fixed files are written before the caller's setUp, so a setUp can
			// delete or replace them.
			return new TestGame(save, setUp: h =>
			{
				Write(h.ContentDir, "assets.example/api/downloadasset/sample/sample_001/sample_001_small.jpg", "");
				Write(h.ContentDir, "AssetBundles/0.0.2/Android/Android", "AssetBundleManifest\nresourcesbundle 0123456789abcdef0123456789abcdef");
				Write(h.ContentDir, Bundle, "assets/assetbundles/covers/cover1.png");
				Write(h.ContentDir, "videos.example/IntroLong.mp4", "");
				if (setUp != null) setUp(h);
			}, startScene: null);
		}

		[Fact]
		public void FirstRunShowsThePopupAndTheIntroThenDownloadsWithProgressIntoMain()
		{
			using (var game = Start())
			{
				Assert.Equal("Loading", Engine.CurrentScene);
				Assert.Contains("panel: popupPanel", game.Screen());
				game.Do("tap SingleButton");
				Assert.Contains("button VideoSkip", game.Screen());
				var loading = UnityEngine.Object.FindObjectOfType<Loading>();
				game.Host.Tap(GameHost.FindActive("VideoSkip"));
				var shown = new List<string>();
				// Samples the loading text every 0.03 s for at most 60 steps (about 1.8 s of game
				// time), stopping early once the scene leaves Loading, so both a middle percentage
				// and 100% can be caught.
				for (int i = 0; i < 60 && Engine.CurrentScene == "Loading"; i++) { shown.Add(loading.LoadingText.text); game.Host.Run(0.03f); }
				Assert.Contains(shown, t => t.StartsWith("Downloading - ") && t != "Downloading - 0%" && t != "Downloading - 100%");
				Assert.Contains("Downloading - 100%", shown);
				game.Do("wait 0.5");
				Assert.Equal("Initialize", game.State);
				Assert.NotNull(AssetBundleFileManager.Instance.LoadAsset<Texture2D>("Covers/cover1"));
			}
		}

		[Fact]
		public void SecondRunGoesToMainWithoutTheIntro()
		{
			string save;
			using (var first = Start())
			{
				// Only the first game's save folder is carried into the second start.
				first.Do("tap SingleButton", "tap VideoSkip", "wait 1", "quit");
				save = first.SaveDir;
			}
			using (var second = Start(save))
			{
				Assert.DoesNotContain("popupPanel", second.Screen());
				second.Do("wait 1");
				Assert.Equal("Initialize", second.State);
			}
		}

		[Fact]
		public void AFailedStepShowsNoInternetWhereOkRetriesAndCancelQuits()
		{
			string bundle = null;
			// The bundle is deleted after the default files are written, so the download step
			// keeps failing until the test writes the file back.
			using (var game = Start(setUp: h => File.Delete(bundle = Path.Combine(h.ContentDir, Bundle))))
			{
				game.Do("tap SingleButton", "tap VideoSkip", "wait 1");
				Assert.Contains("panel: NoInternetPopup", game.Screen());
				game.Host.Tap(GameHost.FindActive("OkButton"));
				Assert.Contains("Downloading - 0%", game.Screen());
				game.Do("wait 1");
				Assert.Contains("panel: NoInternetPopup", game.Screen());
				File.WriteAllText(bundle, "assets/assetbundles/covers/cover1.png");
				game.Do("tap OkButton", "wait 1");
				Assert.Equal("Initialize", game.State);
			}
			using (var game = Start(setUp: h => h.Offline = true))
			{
				game.Do("tap SingleButton", "tap OkButton");
				Assert.Contains("panel: NoInternetPopup", game.Screen());
				// Cancel is expected to make Execute return false, which the test name reads as
				// quitting.
				Assert.False(game.Host.Execute("tap CancelButton"));
			}
		}

		[Fact]
		public void OnAndroidTheSplashWaitsForTheExpansionFileThenLoads()
		{
			string obb = null;
			// The assignment both sets the host's expansion folder and keeps its path, so the .obb
			// named for Application.identifier can be written there later.
			using (var game = Start(setUp: h => h.ExpansionFolder = obb = Path.Combine(h.ContentDir, "obb")))
			{
				game.Do("wait 2");
				Assert.Equal("Splash", Engine.CurrentScene);
				Assert.True(Application.platform == RuntimePlatform.Android && PlayFab.PlayFabClientAPI.IsClientLoggedIn());
				Assert.Contains("panel: BackgroundPanel", game.Screen());
				Write(obb, "main.1." + Application.identifier + ".obb", "");
				game.Do("wait 1");
				Assert.Equal("Loading", Engine.CurrentScene);
				Assert.Contains("panel: popupPanel", game.Screen());
			}
		}
	}
}
