/*
 * Debug overlay behind a "+"/"-" toggle that lists stored brusher names, flips the persistent
 * music and training flags, and can wipe users.
 */
using UnityEngine;

public class PersistantDataUser : MonoBehaviour 
{
	bool isShown;
    void OnGUI()
	{
        if(GUILayout.Button(isShown ? "-" : "+"))
		{
			isShown = !isShown;
		}

		if(!isShown)return;

		if(Data.Persistent.brushers != null)
        {
            foreach (Brusher brusher in Data.Persistent.brushers)
            {
                // Names are stored encrypted and are decrypted here only for display.
                GUILayout.Label(Utilities.DecryptData(brusher.name));
            }
        }

        if (GUILayout.Button("Music: " + Data.Persistent.isMusicPlaying))
        {
			Data.Persistent.isMusicPlaying = !Data.Persistent.isMusicPlaying;
        }
		if (GUILayout.Button("Training Mode: " + Data.Persistent.isTrainingMode))
        {
			Data.Persistent.isTrainingMode = !Data.Persistent.isTrainingMode;
        }
        
        // Clears the in-memory brusher list and deletes every PlayerPrefs key, not only the user
        // entries.
        if(GUILayout.Button("Clear Users"))
        {
            Data.Persistent.brushers.Clear();
			PlayerPrefs.DeleteAll ();
        }
	}
}
