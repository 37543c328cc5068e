/*
 * Fetches a zip content pack from PlayFab content storage and unpacks it. StartDownload runs
 * DownloadFile, which either unzips a file already at localPath or asks PlayfabHelper for a
 * download URL, logging in first when needed. It then fetches the URL with WWW, writes the bytes
 * to localPath and unzips them. Extraction runs on a worker thread that reads the paths from
 * shared fields, deletes the zip, raises OnDownloadFinished on that thread and then sets the
 * status back to Idle. CurrentProgress reports WWW progress from 0 to 1 during the fetch only.
 */
using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using PlayFab;
using PlayFab.ClientModels;
using System.Threading;
using UnityEngine;

public class Downloader : MonoBehaviour
{
    #region Events
    public System.Action OnDownloadFinished;
    public System.Action OnDownloadFailed;
    #endregion Events

    #region Progress
    public float CurrentProgress { get; private set; }
    #endregion Progress

    #region Downloader Status and Properties
    private DownloadStatus downloadStatus = DownloadStatus.Idle;
    private IEnumerator downloadFileIEnumerator;

    public void OnDestroy()
    {
        // Clearing the delegates stops a running extraction or fetch from calling back into
        // destroyed listeners.
        OnDownloadFinished = null;
        OnDownloadFailed = null;
    }
    #endregion Downloader Status and Properties

    #region Local Variables
    private string _unZipLocation;
    private string _localPath;
    private volatile bool _unZipFailed;
    #endregion Local Variables

    private void Update()
    {
        if (_unZipFailed)
        {
            _unZipFailed = false;
            if (OnDownloadFailed != null)
                OnDownloadFailed();
            downloadStatus = DownloadStatus.EncounteredError;
        }
    }

    public DownloadStatus DownloaderStatus { get { return downloadStatus; } }

    public void StartDownload(string playfabKey, string localPath, string unzipLocation)
    {
        // A call made while a download is InProgress is ignored.
        if (downloadStatus != DownloadStatus.InProgress)
        {
            downloadFileIEnumerator = DownloadFile(playfabKey, localPath, unzipLocation);
            StartCoroutine(downloadFileIEnumerator);
        }
    }

    public void StopDownload()
    {
        if (downloadFileIEnumerator != null)
        {
            StopAllCoroutines();
            if (downloadStatus == DownloadStatus.InProgress)
                downloadStatus = DownloadStatus.Idle;
        }
    }

    private IEnumerator DownloadFile(string playfabKey, string localPath, string unZipLocation)
    {
        // The status stays InProgress until UnZip or one of the failure paths changes it.
        downloadStatus = DownloadStatus.InProgress;

        if (!File.Exists(localPath))
        {
            //If the file does not exist, then we should download it
            DownloadFromPlayfab(playfabKey, localPath, unZipLocation);
        }
        else
        {
            //The file exists, then we need to unzip the files
            UnZipFiles(localPath, unZipLocation);
        }

        // All work is handed off in the first step, so this coroutine finishes at once.
        yield break;
    }

    private void DownloadFromPlayfab(string playfabKey, string localPath, string unZipLocation)
    {
        //If there's already a connection to PlayFab, then we need to send a get url request
        if (PlayfabHelper.IsClientLoggedIn())
        {
            var request = new GetContentDownloadUrlRequest { Key = playfabKey };
            PlayfabHelper.PlayFabContentUrl(request, (result) =>
            {
                StartCoroutine(DownloadFromUrl(result.URL, localPath, unZipLocation));

            }, (PlayFabError error) =>
            {
                // On NotAuthenticated, the client logs in again and the whole request is retried.
                switch (error.Error)
                {
                    //handle the case where the user's been logged out while using the app
                    case PlayFabErrorCode.NotAuthenticated:
                        {
                            PlayfabHelper.PlayfabLogin((LoginResult) =>
                            {
                                DownloadFromPlayfab(playfabKey, localPath, unZipLocation);
                            }, OnLoginFailed);
                            break;
                        }
                    default:
                        OnLoginFailed(error);
                        break;
                }
            }); 
        }
        else //Login to PlayFab and restart the download process
        {
            // After logging in, the method calls itself, and the IsClientLoggedIn check then takes
            // the URL path.
            PlayfabHelper.PlayfabLogin((LoginResult) =>
            {
                DownloadFromPlayfab(playfabKey, localPath, unZipLocation);
            }, OnLoginFailed);
        }
    }

    private void OnLoginFailed(PlayFabError error)
    {
        Debug.LogError(error.GenerateErrorReport());
        if (OnDownloadFailed != null) OnDownloadFailed();
        downloadStatus = DownloadStatus.EncounteredError;
    }

    private IEnumerator DownloadFromUrl(string url, string localPath, string unZipLocation)
    {
        if (string.IsNullOrEmpty(url))
            yield break;

        var www = new WWW(url);

        while (!www.isDone)
        {
            // Polled once per frame; the value runs from 0 to 1.
            CurrentProgress = www.progress;
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("WWW download had an error: " + www.error);
            Debug.LogError("URL: " + url);
            if (OnDownloadFailed != null) OnDownloadFailed();
            downloadStatus = DownloadStatus.EncounteredError;
            yield break;
        }

        // Creates the parent folder so that the FileStream below can open the path.
        if (!Directory.Exists(Path.GetDirectoryName(localPath)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));
        }

        // FileMode.Create overwrites any earlier file at localPath.
        using(var stream = new MemoryStream(www.bytes, false))
        using (var file = new FileStream(localPath, FileMode.Create, FileAccess.Write))
        {
            stream.WriteTo(file);
        }

        UnZipFiles(localPath, unZipLocation);
    }

    private void UnZipFiles(string localPath, string unZipLocation)
    {
        // A missing zip is reported as a failure.
        if (!File.Exists(localPath))
        {
            if (OnDownloadFailed != null)
                OnDownloadFailed();
            downloadStatus = DownloadStatus.EncounteredError;
            return;
        }

        // Thread(UnZip) takes no arguments, so the paths are passed through these fields, which
        // are set before the thread starts.
        _localPath = localPath;
        _unZipLocation = unZipLocation;
        var thread = new Thread(UnZip);
        thread.Start();
    }

    private void UnZip()
    {
        // A corrupt zip or an IO error fails the download (reported from Update, on the main
        // thread), and the zip is dropped so that a retry fetches it again.
        try
        {
            ExtractZipFile(_localPath, _unZipLocation);
        }
        catch (Exception e)
        {
            Debug.LogError("Unzipping failed: " + e.Message);
            File.Delete(_localPath);
            _unZipFailed = true;
            return;
        }

        //At the end just delete the zip file
        File.Delete(_localPath);

        // This runs on the worker thread, so handlers run off Unity's main thread, where most of
        // the Unity API cannot be used.
        if (OnDownloadFinished != null)
            OnDownloadFinished();
        //Finished unzipping
        downloadStatus = DownloadStatus.Idle;
    }

    private void ExtractZipFile(string archiveFilenameIn, string outFolder)
    {
        ZipFile zf = null;
        try
        {
            // The base folder becomes a full path ending in a separator, so "out" does not match a
            // sibling folder such as "out2" in the prefix test below.
            var baseFolder = Path.GetFullPath(string.IsNullOrEmpty(outFolder) ? "." : outFolder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
                !baseFolder.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }

            var fs = File.OpenRead(archiveFilenameIn);
            zf = new ZipFile(fs);
            foreach (ZipEntry zipEntry in zf)
            {
                // Directory entries are skipped; the folders each file needs are created from its
                // own path further down.
                if (!zipEntry.IsFile)
                {
                    continue;           // Ignore directories
                }
                var entryFileName = zipEntry.Name;

                var fullZipToPath = Path.GetFullPath(Path.Combine(outFolder, entryFileName));
                // An entry whose resolved path leaves the output folder, for example through "..",
                // is skipped.
                if (!fullZipToPath.StartsWith(baseFolder, StringComparison.Ordinal))
                {
                    continue;           // Ignore entries outside the output folder
                }

                var buffer = new byte[4096];     // 4K is optimum
                var zipStream = zf.GetInputStream(zipEntry);
                var directoryName = Path.GetDirectoryName(fullZipToPath);
                if (directoryName.Length > 0)
                    Directory.CreateDirectory(directoryName);

                // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                // of the file, but does not waste memory.
                // The "using" will close the stream even if an exception occurs.
                using (FileStream streamWriter = File.Create(fullZipToPath))
                {
                    StreamUtils.Copy(zipStream, streamWriter, buffer);
                }
            }
        }
        finally
        {
            if (zf != null)
            {
                // Closing the ZipFile then also closes the FileStream it was opened on.
                zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                zf.Close(); // Ensure we release resources
            }
        }
    }
}
