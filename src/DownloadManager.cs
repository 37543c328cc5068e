/*
 * Queues download tasks and passes them one at a time to the Downloader component on the same
 * GameObject, highest Priority first. The coroutine starts a task, waits while the downloader
 * reports InProgress, and relies on the downloader's finish event to drop the head of the queue. A
 * failed task stays at the head, so the loop retries it until CheckForAbort reaches
 * failRetryAttempts and stops the queue. totalTasksCount keeps the number of tasks counted, so
 * GetProgress can compare it with the number still queued. Other code learns of start, stop,
 * finish and give-up through four events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;


[RequireComponent(typeof(Downloader))]
[XmlRoot("DownloadManager")]
public class DownloadManager : Singleton<DownloadManager>
{
    /// <summary>
    /// The number of retrys before stoping the routine.
    /// </summary>
    [Tooltip("Number of retrys before stoping the routine.")]
    public int failRetryAttempts = 3;

    [XmlArray("DownloadTasks"), XmlArrayItem("Task")]
    private List<DownloadTask> downloadTasks;
    /// <summary>
    /// Kept so StopDownload can stop the exact coroutine instance that StartDownload began.
    /// </summary>
    private IEnumerator startDownloadIEnumerator;
    private Downloader downloader;
    /// <summary>
    /// Tasks counted toward progress; finished tasks leave the list without lowering this number.
    /// </summary>
    private int totalTasksCount;
    private bool needsReordering = true;
    /// <summary>
    /// Failures counted since the last abort.
    /// </summary>
    private int failedAttempts;

    public event Action OnDownloadStarted;
    public event Action OnDownloadStoped;
    public event Action OnDownloadFinished;
    public event Action OnDownloadFailed;

    public int TasksCount
    {
        get
        {
            if(downloadTasks != null)
                return downloadTasks.Count;
            return 0;
        }
        // The setter discards values; the count always comes from the list.
        set 
        {
        }
    }

    public DownloadStatus DownloaderStatus
    {
        get
        {
            return downloader.DownloaderStatus;
        }
        set
        {
        }
    }

    private void Awake()
    {
        RegisterSingleton(this);
        downloader = GetComponent<Downloader>();
        // Assigned here and never cleared, so StopDownload's null check passes after Awake,
        // including when OnDisable calls it.
        startDownloadIEnumerator = StartDownloadCoroutine();
        downloader.OnDownloadFailed += CheckForAbort;
        downloader.OnDownloadFinished += DeleteFinishedTaskFromQueue;
    }

    void OnEnable()
    {
        // Takes the current queue length as the progress baseline each time the component is
        // enabled.
        totalTasksCount = TasksCount;
    }

    void OnDisable()
    {
        StopDownload();
    }

    public void StartDownload()
    {
        // Skipped while a download is running or the queue is empty; a fresh enumerator is made
        // each time because a finished one cannot be restarted.
        if(downloader.DownloaderStatus != DownloadStatus.InProgress && TasksCount > 0)
        {
            if (OnDownloadStarted != null)
                OnDownloadStarted.Invoke();
            UnityEngine.Debug.Log("Starting download...");
            startDownloadIEnumerator = StartDownloadCoroutine();
            StartCoroutine(startDownloadIEnumerator);
        }
    }

    public void StopDownload()
    {
        if (startDownloadIEnumerator != null)
        {
            if(OnDownloadStoped != null)
                OnDownloadStoped.Invoke();
            UnityEngine.Debug.Log("Stoping download.");
            StopCoroutine(startDownloadIEnumerator);
            downloader.StopDownload();
        }
    }

    public void AddDownloadTask(DownloadTask task)
    {
        if (downloadTasks == null)
            downloadTasks = new List<DownloadTask>();

        // IndexOf uses DownloadTask.Equals, which matches on PlayfabKey alone, so adding a known
        // key again only updates its priority and does not queue a duplicate.
        int index = downloadTasks.IndexOf(task);
        if (index == -1)
        {
            downloadTasks.Add(task);
            totalTasksCount++;
        }
        else
        {
            downloadTasks[index].Priority = task.Priority;
        }
        needsReordering = true;
    }

    public bool RemoveDownloadTask(DownloadTask task)
    {
        // Expects AddDownloadTask to have created the list first.
        int index = downloadTasks.IndexOf(task);
        if (index == -1)
        {
            return false;
        }
        else
        {
            downloadTasks.RemoveAt(index);
            totalTasksCount--;
            return true;
        }
    }

    public float GetProgress()
    {
        if (TasksCount <= 0)
            return 1.0f;
        // Example: 4 tasks counted with 1 left gives (4 - 1) / 4 = 0.75; an empty queue reports 1.
        return (float)(totalTasksCount - TasksCount) / totalTasksCount;
    }

    IEnumerator StartDownloadCoroutine()
    {
        while(downloadTasks.Count > 0)
        {
            DownloadTask task = GetTopPriorityTask();

            // A failed task is not removed, so the next pass of the loop starts it again.
            downloader.StartDownload(task.PlayfabKey, task.SaveDestination, task.UnZipLocation);

            // Polls once per frame until the downloader leaves InProgress.
            while (downloader.DownloaderStatus == DownloadStatus.InProgress)
                yield return null;
        }
        if (OnDownloadFinished != null)
            OnDownloadFinished.Invoke();
    }

    DownloadTask GetTopPriorityTask()
    {
        if (needsReordering)
        {
            // Sorts by descending priority through DownloadTaskPriorityCompare; List.Sort is not
            // stable, so tasks with equal priority may come back in any order.
            downloadTasks.Sort(new DownloadTaskPriorityCompare());
            needsReordering = false;
        }
        return downloadTasks[0];
    }

    void DeleteFinishedTaskFromQueue()
    {
        // Called by the downloader's finish event and assumes the running task is still at index
        // 0; AddDownloadTask only appends and defers sorting, so adding tasks keeps that true.
        downloadTasks.RemoveAt(0);
    }

    private void SaveDownloadQueue(string path)
    {
        // Writes the whole queue as XML and replaces any file already at path.
        XmlSerializer serializer = new XmlSerializer(typeof(System.Collections.Generic.List<DownloadTask>));
        FileStream stream = new FileStream(path, FileMode.Create);
        serializer.Serialize(stream, downloadTasks);
        stream.Close();
    }

    private List<DownloadTask> RestoreDownloadQueue(string path)
    {
        // Returns null, not an empty list, when the file is missing.
        if (File.Exists(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(System.Collections.Generic.List<DownloadTask>));
            FileStream stream = new FileStream(path, FileMode.Open);
            List<DownloadTask> tasks = serializer.Deserialize(stream) as List<DownloadTask>;
            stream.Close();
            return tasks;
        }
        else
        {
            UnityEngine.Debug.Log("No such file or directory. Path: " + path);
            return null;
        }
    }

    void CheckForAbort()
    {
        failedAttempts++;

        // Example: with the default of 3, the third failure resets the counter, raises
        // OnDownloadFailed and stops the queue.
        if(failedAttempts >= failRetryAttempts)
        {
            failedAttempts = 0;
            if (OnDownloadFailed != null)
                OnDownloadFailed.Invoke();
            UnityEngine.Debug.Log("Reached the failed retry attempts limit. Stoping download.");
            StopDownload();

        }
    }
}

/// <summary>
/// Equality goes by PlayfabKey only; Priority and the paths are ignored.
/// </summary>
public class DownloadTask : System.IEquatable<DownloadTask>
{
    public int Priority;
    public string PlayfabKey;
    public string SaveDestination;
    public string UnZipLocation;

    /// <summary>
    /// Parameterless constructor, which XmlSerializer needs to rebuild tasks.
    /// </summary>
    public DownloadTask()
    {
    }

    public DownloadTask(int priority, string playfabKey, string saveDestination, string unZipLocation)
    {
        Priority = priority;
        PlayfabKey = playfabKey;
        SaveDestination = saveDestination;
        UnZipLocation = unZipLocation;
    }

    public bool Equals(DownloadTask other)
    {
        if (other == null)
            return false;

        if (PlayfabKey == other.PlayfabKey)
            return true;
        else return false;
    }
}

public class DownloadTaskPriorityCompare : IComparer<DownloadTask>
{
    public DownloadTaskPriorityCompare()
    {
    }

    public int Compare(DownloadTask t1, DownloadTask t2)
    {
        // Negated so higher Priority sorts first: priorities 1 and 5 come out as 5, 1.
        int result = t1.Priority.CompareTo(t2.Priority);
        return -result;
    }
}
