/*
 * Start-up screen for Android expansion files. OnGUI draws the background, checks for the main OBB
 * through GooglePlayDownloader and, if it is missing, asks for it to be fetched once. LoadLevel
 * polls every half second until the main OBB path appears, then loads it through WWW and switches
 * to nextScene on success. Log lines collect in logtxt, which debug builds draw on screen.
 */
using System.Collections;
using UnityEngine;

public class DownloadObb : MonoBehaviour
{
    public string nextScene = "Loading";
    public Texture2D background;

    private string expPath;
    private string logtxt;
    private bool alreadyLogged = false;
    private bool downloadStarted = false;
    private bool _isStarted = false;

    void log(string t)
    {
        // Appends each line to the on-screen log and also prints it to the console.
        logtxt = logtxt + t + "\n";
        print(">> OBB Log: " + t);
    }

    void OnGUI()
    {
        if (background != null) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
        }
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
            return;
        }

        // Queried on every OnGUI call; LoadLevel reads this field each time it polls.
        expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
            GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "External storage is not available!");
        }
        else
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

            // OnGUI can run several times per frame, so this flag limits the logging and the
            // direct LoadLevel start to the first pass.
            if (!alreadyLogged)
            {
                alreadyLogged = true;
                log("exp = " + expPath);
                if (mainPath == null)
                {
                    log("main still downloading");
                }
                else
                {
                    log("main = " + mainPath);

                    // Logs the main path with the expansion directory prefix cut off.
                    log("main = " + mainPath.Substring(expPath.Length));
                }

                if (mainPath != null)
                {
                    StartCoroutine(LoadLevel());
                }
            }

            if (Debug.isDebugBuild)
            {
                GUI.Label(new Rect(10, 10, Screen.width - 10, Screen.height - 10), logtxt);
            }

            if (mainPath == null)
            {
                if (Debug.isDebugBuild)
                {
                    GUI.Label(new Rect(Screen.width - 600, Screen.height - 230, 430, 60),
                        "Please wait while additional content downloads...");
                }
                BeginDownload();
            }
        }
    }

    void BeginDownload()
    {
        // Keeps the fetch from starting again on each OnGUI pass while mainPath is still null.
        if (_isStarted) return;

        _isStarted = true;

        GooglePlayDownloader.FetchOBB();
        StartCoroutine(LoadLevel());
    }

    protected IEnumerator LoadLevel()
    {
        string mainPath;
        do
        {
            yield return new WaitForSeconds(0.5f);

            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

            log("waiting mainPath " + mainPath);
        }
        while (mainPath == null);

        // Only one LoadLevel coroutine goes on to load the file if more than one was started.
        if (!downloadStarted)
        {
            downloadStarted = true;
            string uri = "file://" + mainPath;
            log("downloading " + uri);
            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;

            // On error the message is only logged and the scene does not change.
            if (www.error != null)
            {
                log("wwww error " + www.error);
            }
            else
            {
                Application.LoadLevel(nextScene);
            }
        }
    }
}
