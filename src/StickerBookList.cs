/*
 * Fills a character's sticker name list from a hash text file and records whether its images
 * already exist in persistent storage. CreateNameArray copies the file out of streaming assets and
 * parses it in the copy callback, InitAndroidNameArray parses an already copied file, and CleanUp
 * resets the state so parsing can run again.
 */
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using Dalvaren.Utils.Android.FileOps;

public class StickerBookList : MonoBehaviour
{
    public Character character;

	private string hashFile;

	public List<string> stickerList;

	public bool isDownloaded = false;

	public int numUnlocked = 0;

    public void CleanUp()
    {
        stickerList.Clear();
        numUnlocked = 0;
        isDownloaded = false;
    }

    /// <summary>
    /// Returns early when names are already loaded, so CleanUp must run first to reload.
    /// </summary>
    public void CreateNameArray(string what)
	{
		if (stickerList.Count > 0)
		{
			Debug.LogWarning("<><><> Hash file already parsed <><><>");
			return;
		}

		hashFile = what;

        string sourcePath = Application.streamingAssetsPath + "/hash/" + hashFile + ".txt";
        string destPath = Application.persistentDataPath + "/" + hashFile + ".txt";

		// The callback receives the written path and parses it.
		ExtractFileFromAPK.ExtractAndWrite(sourcePath, destPath, (string outPath) =>
		{
			ReadHashFile(outPath);
		}, true, true);
	}

    public void InitAndroidNameArray(string hash)
    {
        ReadHashFile(Application.persistentDataPath + "/" + hash + ".txt");
        return;
    }

    /// <summary>
    /// Keeps the text before the first colon on a line, then reads and discards the next line, so
    /// only the first, third, fifth and later odd lines contribute; "abc:xyz" yields "abc". The
    /// download check looks for a jpg named after the eleventh entry.
    /// </summary>
    private void ReadHashFile(string imageSetToGrab)
    {
        if (File.Exists(imageSetToGrab))
        {
            char[] separator = new char[1] { ':' };
            using (StreamReader streamReader = new StreamReader(imageSetToGrab))
            {
                stickerList = new List<string>();
                string item;
                while ((item = streamReader.ReadLine()) != null)
                {
                    string[] fields = item.Split(separator);
                    stickerList.Add(fields[0]);
                    streamReader.ReadLine();
                }
            }

            if (File.Exists(Application.persistentDataPath + "/" + stickerList[10] + ".jpg"))
            {
                isDownloaded = true;
                Debug.Log(character.ToString() + " images have been downloaded");
            }
            else
            {
                isDownloaded = false;
                Debug.Log(character.ToString() + " images have not been downloaded");
            }
        }
        else
        {
            // A missing file leaves the list and download flag unchanged.
            Debug.LogError("Hash File Does Not Exist: " + imageSetToGrab);
        }
    }
}
