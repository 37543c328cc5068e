/*
 * Exercises the sticker-book download pipeline: DownloadManager's priority queue, the fetch from
 * the host's content folder, the unzip on a separate thread into the save folder, and the
 * DownloadingOverlay and ProgressPanel that show status and offer retry. MakeZip places a small
 * zip where a task's source path points, and Queue adds a task the way Home does. WaitFor advances
 * simulated time while also sleeping, so the unzip thread can finish. A book counts as arrived
 * once its second sticker exists in the save folder. The manager is a singleton, so each test
 * starts it explicitly and reads TasksCount and DownloaderStatus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DownloadTests
	{
		/// <summary>Puts Stickers/&lt;book&gt;.zip with three sticker images in the content folder.</summary>
		internal static void MakeZip(TestGame g, string book)
		{
			// The path under the content folder matches the source path "Stickers/<book>.zip" that
			// Queue gives the task.
			string path = Path.Combine(g.ContentDir, "Stickers", book + ".zip");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
				foreach (var n in new[] { "01", "02", "03" })
					using (var s = zip.CreateEntry(book + "_Sticker" + n + ".jpg").Open()) s.WriteByte(1);
		}

		/// <summary>Queues the book as HomeLogic does.</summary>
		static void Queue(string book, int priority)
		{
			// The arguments are the priority, the source relative to the content folder, the zip's
			// destination and the folder to extract into.
			Singleton<DownloadManager>.Instance.AddDownloadTask(new DownloadTask(priority, "Stickers/" + book + ".zip", Application.persistentDataPath + "/" + book + ".zip", Application.persistentDataPath + "/"));
		}

		static bool Has(TestGame g, string book) { return File.Exists(Path.Combine(g.SaveDir, book + "_Sticker02.jpg")); }

		/// <summary>Runs simulated time (and real time for the unzip thread) until the condition holds.</summary>
		internal static void WaitFor(TestGame g, Func<bool> done, Action eachStep = null)
		{
			// At most 200 steps run, which is 20 simulated seconds and at least 2 real seconds.
			// eachStep lets a caller sample state at every step, and the final assert fails the
			// test if the condition never held.
			for (int i = 0; i < 200 && !done(); i++) { g.Host.Run(0.1f); Thread.Sleep(10); if (eachStep != null) eachStep(); }
			Assert.True(done());
		}

		/// <summary>
		/// Resources.FindObjectsOfTypeAll also finds inactive objects, so hidden children such as
		/// the alert can be reached.
		/// </summary>
		static GameObject Part<T>(string name) where T : Component { return Resources.FindObjectsOfTypeAll<T>()[0].transform.Find(name).gameObject; }

		static bool Shown(TestGame g, string panel) { return g.Host.ShownPanels().Any(p => p.name == panel); }

		/// <summary>
		/// Only Mickey's (the selected character's) zip is in the content folder, and Home queues every book: a book fetched
		/// before Mickey's would fail three times and stop the queue, so Mickey's book arrives only when it is fetched first.
		/// </summary>
		[Fact]
		public void HomeFetchesTheSelectedCharactersBookFirst()
		{
			var g = new TestGame();
			MakeZip(g, "Book_MICKEY");
			g.AddBrusher().Do("tap Home");
			Assert.Equal("Home", g.State);
			WaitFor(g, () => Has(g, "Book_MICKEY"));
		}

		[Fact]
		public void QueuedBookIsFetchedAndUnzipped_AndASecondBatchRuns()
		{
			var g = new TestGame();
			var manager = Singleton<DownloadManager>.Instance;
			foreach (var book in new[] { "Book_DUSTY", "Book_POOH" })
			{
				MakeZip(g, book);
				// The highest priority puts this book at the front of the queue.
				Queue(book, int.MaxValue);
				manager.StartDownload();
				// One frame lets the overlay appear before it is checked.
				g.Host.Run(0.1f);
				Assert.True(Shown(g, "DownloadingOverlay"));
				WaitFor(g, () => manager.TasksCount == 0 && !Shown(g, "DownloadingOverlay"));
				Assert.True(File.Exists(Path.Combine(g.SaveDir, book + "_Sticker01.jpg")) && Has(g, book));
				// The downloaded zip is deleted once it has been unzipped.
				Assert.False(File.Exists(Path.Combine(g.SaveDir, book + ".zip")));
			}
		}

		[Fact]
		public void MissingZipFailsWithAlert_AndRetryFromTheOverlayWorks()
		{
			var g = new TestGame();
			// No zip exists yet, so the fetch fails; the zip is created only after the error, and
			// tapping the overlay retries.
			Queue("Book_SULLY", 1);
			Singleton<DownloadManager>.Instance.StartDownload();
			WaitFor(g, () => Singleton<DownloadManager>.Instance.DownloaderStatus == DownloadStatus.EncounteredError && Part<DownloadingOverlay>("alert").activeSelf);
			MakeZip(g, "Book_SULLY");
			g.Do("tap downloading");
			WaitFor(g, () => Has(g, "Book_SULLY") && !Shown(g, "DownloadingOverlay"));
		}

		[Fact]
		public void TappingTheOverlayWhileABookDownloadsShowsTheProgress()
		{
			var g = new TestGame();
			MakeZip(g, "Book_IRON_MAN");
			Queue("Book_IRON_MAN", 1);
			Singleton<DownloadManager>.Instance.StartDownload();
			g.Host.Run(0.1f);
			// Tapping during a download opens ProgressPanel on its progress view, not the failed
			// view.
			g.Do("tap downloading");
			Assert.True(Shown(g, "ProgressPanel") && !Part<ProgressPanel>("displayFailed").activeSelf);
			WaitFor(g, () => Has(g, "Book_IRON_MAN") && Part<ProgressPanel>("displaySuccess").activeSelf);
		}

		/// <summary>A content-URL request that fails once logged in (here: the connection drops), and a zip that does not unzip, each fail with the alert; a retry then fetches the book.</summary>
		[Fact]
		public void AFailedContentUrlOrACorruptZipFailsWithAlert_AndARetryFetchesTheBook()
		{
			var g = new TestGame();
			var manager = Singleton<DownloadManager>.Instance;
			MakeZip(g, "Book_POOH");
			Queue("Book_POOH", 1);
			manager.StartDownload();
			// One successful download runs first, so the failure cases start with a manager that
			// has already finished a task.
			WaitFor(g, () => Has(g, "Book_POOH") && manager.DownloaderStatus == DownloadStatus.Idle);
			g.Host.Run(0.1f); // the unzip thread ends the task; the manager's coroutine sees it on its next frame
			foreach (bool offline in new[] { true, false })
			{
				string zip = Path.Combine(g.ContentDir, "Stickers", "Book_ELSA.zip");
				// In the offline round the zip is valid but the network is unreachable; in the
				// other round the network is up but the file is not a zip.
				if (offline) MakeZip(g, "Book_ELSA"); else File.WriteAllText(zip, "not a zip");
				Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				Queue("Book_ELSA", 1);
				manager.StartDownload();
				WaitFor(g, () => manager.DownloaderStatus == DownloadStatus.EncounteredError && Part<DownloadingOverlay>("alert").activeSelf);
				// Neither failure leaves a zip in the save folder.
				Assert.False(File.Exists(Path.Combine(g.SaveDir, "Book_ELSA.zip")));
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				File.Delete(zip);
				MakeZip(g, "Book_ELSA");
				g.Do("tap downloading");
				WaitFor(g, () => Has(g, "Book_ELSA") && manager.TasksCount == 0);
				// Deleting the marker makes the next round's Has check wait for a fresh unzip.
				File.Delete(Path.Combine(g.SaveDir, "Book_ELSA_Sticker02.jpg"));
			}
		}

		[Fact]
		public void Offline_ProgressPanelShowsFailedView_AndRetryDownloadsOnceOnline()
		{
			// The host is offline from the start, so the first attempt fails.
			var g = new TestGame(setUp: h => h.Offline = true);
			MakeZip(g, "Book_THOR");
			Queue("Book_THOR", 1);
			Singleton<DownloadManager>.Instance.StartDownload();
			WaitFor(g, () => Part<DownloadingOverlay>("alert").activeSelf);
			g.Do("tap downloading");
			Assert.True(Shown(g, "ProgressPanel") && Part<ProgressPanel>("displayFailed").activeSelf && !Part<ProgressPanel>("displayProgress").activeSelf);
			// Only reachability is restored before buttonRetry is tapped.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			g.Do("tap buttonRetry");
			WaitFor(g, () => Has(g, "Book_THOR"));
		}

		[Fact]
		public void BooksDownloadInPriorityOrder()
		{
			var g = new TestGame();
			var books = new[] { "Book_HULK", "Book_MICKEY", "Book_DOC" };
			// A higher number downloads first, so the expected order is priority 3, then 2, then
			// 1.
			int[] priorities = { 1, 3, 2 };
			for (int i = 0; i < books.Length; i++) { MakeZip(g, books[i]); Queue(books[i], priorities[i]); }
			var order = new List<string>();
			Singleton<DownloadManager>.Instance.StartDownload();
			// Books are recorded as their marker appears, so the list reflects arrival order;
			// books that appear in the same step are added in array order.
			WaitFor(g, () => order.Count == 3, () => order.AddRange(books.Where(b => Has(g, b) && !order.Contains(b))));
			Assert.Equal(new[] { "Book_MICKEY", "Book_DOC", "Book_HULK" }, order);
		}
	}
}
