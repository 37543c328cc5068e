using System;
using UnityEngine;


public class DownloadProgressLogic : MonoBehaviour
{
	[SerializeField]
	DownloadingOverlay _downloadOverlay;

	[SerializeField]
	ProgressPanel _progressPopUp;

	private bool _isShowingProgress;
	private bool _isShowingButtons;

	public event Action OnProgressShown;
	public event Action OnProgressHidden;

	// Use this for initialization
	void Start()
	{
		// Set-up the downloader status callbacks
		Singleton<DownloadManager>.Instance.OnDownloadStarted += HandleOnDownloadStarted;
		Singleton<DownloadManager>.Instance.OnDownloadFinished += HandleOnDownloadIdle;
		Singleton<DownloadManager>.Instance.OnDownloadFailed += HandleOnDownloadFailed;

		// Set-up the callbacks for popup buttons
		_progressPopUp.buttonRetry.OnClicked += HandleRetryOnClicked;
		_progressPopUp.buttonCloseRetry.OnClicked += HandleCloseOnClicked;
		_progressPopUp.buttonCloseProgress.OnClicked += HandleCloseOnClicked;
		_progressPopUp.buttonCloseSuccess.OnClicked += HandleCloseOnClicked;

		// Set-up the callback for the downloading button
		_downloadOverlay.downloading.OnClicked += HandleDownloadingOnClicked;
	}

	void OnDisable()
	{
		// Remove the downloader status callbacks
		Singleton<DownloadManager>.Instance.OnDownloadStarted -= HandleOnDownloadStarted;
		Singleton<DownloadManager>.Instance.OnDownloadFinished -= HandleOnDownloadIdle;
		Singleton<DownloadManager>.Instance.OnDownloadFailed -= HandleOnDownloadFailed;

		// Remove the callbacks for popup buttons
		_progressPopUp.buttonRetry.OnClicked -= HandleRetryOnClicked;
		_progressPopUp.buttonCloseRetry.OnClicked -= HandleCloseOnClicked;
		_progressPopUp.buttonCloseProgress.OnClicked -= HandleCloseOnClicked;
		_progressPopUp.buttonCloseSuccess.OnClicked -= HandleCloseOnClicked;

		// Remove the callback for the downloading button
		_downloadOverlay.downloading.OnClicked -= HandleDownloadingOnClicked;
	}


	// Callbacks
	void HandleOnDownloadStarted()
	{	
		// Reset the alert icon
		_downloadOverlay.HideAlert();

		// Activate the download overlay
		GuiManager.ShowPanel(_downloadOverlay, 5);
	}

	void HandleOnDownloadIdle()
	{
		// Hide the download overlay
		GuiManager.HidePanel(_downloadOverlay, 6);
	}

	void HandleOnDownloadFailed()
	{
		// Show an alert
		_downloadOverlay.ShowAlert();
	}

	void HandleDownloadingOnClicked(GuiButton obj = null)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (Singleton<DownloadManager>.Instance.DownloaderStatus == DownloadStatus.InProgress)
			{
				// Disable bottom nav buttons
				Singleton<ButtonBar>.Instance.gameObject.SetActive(false);

				// Deactivate all other panels
				GuiManager.DeactivatePanelGroup("Content");

				if (OnProgressShown != null)
				{
					// ARManager notification
					OnProgressShown();
				}

				// Show the progress bar popup with the correct message
				GuiManager.ShowPanel(_progressPopUp, 5);

				// Disable the download overlay so we don't interrupt
				GuiManager.HidePanel(_downloadOverlay, 6);

				// Enable the progress bar and disable the buttons
				_progressPopUp.displaySuccess.SetActive(false);
				_progressPopUp.displayProgress.SetActive(true);
				_progressPopUp.displayFailed.SetActive(false);
			}
			else
			{
				// Reattempt to start the download process
				Debug.Log("Reattempting to start the download process");
				Singleton<DownloadManager>.Instance.StartDownload();
			}
		}
		else
		{
			// Disable bottom nav buttons
			Singleton<ButtonBar>.Instance.gameObject.SetActive(false);

			// Deactivate all other panels
			GuiManager.DeactivatePanelGroup("Content");

			if (OnProgressShown != null)
			{
				// ARManager notification
				OnProgressShown();
			}

			// Show the progress bar popup with the correct message
			GuiManager.ShowPanel(_progressPopUp, 5);

			// Disable the download overlay so we don't interrupt
			GuiManager.HidePanel(_downloadOverlay, 6);

			// Show the failed display
			_progressPopUp.displaySuccess.SetActive(false);
			_progressPopUp.displayProgress.SetActive(false);
			_progressPopUp.displayFailed.SetActive(true);
		}
	}

	void HandleCloseOnClicked(GuiButton obj)
	{
		if (OnProgressHidden != null)
		{
			// ARManager notification
			OnProgressHidden();
		}

		// Reactivate all other panels
		GuiManager.ActivatePanelGroup("Content");

		// Re-enable bottom nav buttons
		Singleton<ButtonBar>.Instance.gameObject.SetActive(true);

		// Hide the progress bar popup
		GuiManager.HidePanel(_progressPopUp, 6);

		// Check if we should show the download overlay
		if (Singleton<DownloadManager>.Instance.DownloaderStatus != DownloadStatus.Idle)
		{
			// Show the download overlay
			GuiManager.ShowPanel(_downloadOverlay, 5);
		}
	}

	void HandleRetryOnClicked(GuiButton obj)
	{
		if (OnProgressHidden != null)
		{
			// ARManager notification
			OnProgressHidden();
		}

		// Re-enable bottom nav buttons
		Singleton<ButtonBar>.Instance.gameObject.SetActive(true);

		// Hide the progress bar popup
		GuiManager.HidePanel(_progressPopUp, 6);

		// Attempt to start the download again
		Singleton<DownloadManager>.Instance.StartDownload();
	}
}
