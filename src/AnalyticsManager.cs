/*
 * Makes sure a SwrveManager exists, loading one from Resources if there is no instance yet. It
 * then initialises analytics with an app id and key chosen by the running platform.
 */
using ALVOVIA.Platforms.SwrveManager;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {
    
    public GameObject swrveManager;
    
    private int appId = 0;
    private string apiKey = "ANDROID_API_KEY";

    // Use this for initialization
	void Start ()
    {
        if (SwrveManager.instance == null)
        {
            // Loads the prefab named SwrveManager from a Resources folder and keeps the spawned
            // clone in this field.
            swrveManager = (GameObject) GameObject.Instantiate(Resources.Load("SwrveManager"));
        }
        
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                appId = 0;
                apiKey = "ANDROID_API_KEY";
                break;

            // Any platform other than Android, the editor included, falls into this branch.
            case RuntimePlatform.IPhonePlayer:
            default:
                appId = 0;
                apiKey = "IOS_API_KEY";
                break;
        }

        SwrveManager.instance.InitWithAnalyticsKeySecret(appId, apiKey);
    }
	
	// Update is called once per frame
	void Update ()
    {
	}
    
}
