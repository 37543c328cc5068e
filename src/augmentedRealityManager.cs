/*
 * Drives product scanning through Vuforia object tracking. Once Vuforia initializes, LoadDataSet
 * loads the MagicTimer data set, attaches a DefaultTrackableEventHandler to each trackable and
 * gives it a Character chosen from the trackable's name. TurnOnCamera shows the AR object and
 * starts CheckForTracked, which polls the handlers every half second until one reports a marker.
 * It then logs product-scan analytics to Swrve when a Swrve instance exists, stores the scan time
 * and raises OnMarkerFound. isMarkerFound and trackableList are the state those coroutines share,
 * and TurnOffCamera stops polling and hides the AR object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SwrveManager = ALVOVIA.Platforms.SwrveManager;
using UnityEngine;
using Vuforia;


public class AugmentedRealityManager : Singleton<AugmentedRealityManager>
{
    public VuforiaBehaviour VuforiaComponent;
    public CameraSettings FocusComponent;
    /// <summary>
    /// Raised once per camera session with the Character of the first marker found, and also by
    /// DebugMarkerEvent.
    /// </summary>
    public event Action<Character> OnMarkerFound;
    /// <summary>
    /// Root object shown while the camera is on; LoadDataSet hides it after loading.
    /// </summary>
    public GameObject ARGO;

    /// <summary>
    /// Franchise groups whose markers resolve to a randomly chosen Character in getMultiCharacter.
    /// </summary>
    private enum MultiCharacter
    {
        Avengers,
        MickeyMouseClubHouse,
        Princesses,
        Frozen,
        Starwars,
        CarsPlanes
    }


    /// <summary>
    /// Ends the polling loop once set; only TurnOnCamera clears it.
    /// </summary>
    private bool isMarkerFound = false;
    /// <summary>
    /// Awake creates this enumerator without starting it. TurnOnCamera replaces it with a fresh one
    /// each time, since a finished iterator cannot be run again.
    /// </summary>
    private IEnumerator trackingRoutine;
    /// <summary>
    /// Name of the Vuforia data set passed to DataSet.Load.
    /// </summary>
    private string brushSetName = "MagicTimer";
    /// <summary>
    /// Filled by LoadDataSet; CheckForTracked and TurnOnCamera walk it.
    /// </summary>
    List<DefaultTrackableEventHandler> trackableList = new List<DefaultTrackableEventHandler>();

    /// <summary>
    /// Time of the last product scan, persisted as text in a fixed invariant-culture format so the
    /// round trip does not depend on the device locale. Whole seconds are the finest unit kept.
    /// </summary>
    DateTime LastProductScan
    {
        get
        {
            string dateTimeString = "yyyy-MM-dd HH:mm:ss";
            System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
            DateTime DTsaved = DateTime.Now;

            try
            {
                DTsaved = DateTime.ParseExact(Data.Persistent.LastProductScanned, dateTimeString, provider);
            }
            catch
            {
                // A missing or malformed stored value falls back to now, so the measured gap since
                // the last scan comes out near zero.
                Debug.LogError("Error parsing time");
            }

            return DTsaved;
        }
        set
        { 
            string dateTimeString = "yyyy-MM-dd HH:mm:ss";
            System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;

            Data.Persistent.LastProductScanned = value.ToString(dateTimeString, provider);
        }
    }

    private void Awake()
    {
        RegisterSingleton(this);
        trackingRoutine = CheckForTracked();
        // Data set loading waits until Vuforia reports it is initialized.
        VuforiaARController.Instance.RegisterVuforiaInitializedCallback(FirstRun);
        VuforiaComponent.enabled = true;
    }

    private void FirstRun()
    {
        // trackableList is passed in and filled in place by the coroutine.
        StartCoroutine(LoadDataSet(trackableList, brushSetName));
    }

    /// <summary>
    /// Polls all handlers every half second. The first one reporting IsFound sets isMarkerFound, so
    /// later handlers in the same pass are ignored and the loop ends after one more wait.
    /// </summary>
    private IEnumerator CheckForTracked()
    {
        while (!isMarkerFound)
        {
            foreach (var handler in trackableList)
            {
                if (!isMarkerFound)
                {
                    if (handler.IsFound)
                    {
                        isMarkerFound = true;
                        Debug.Log("Augmentedrealitymanager Marker Found: " + handler.Character);

                        if (SwrveManager.SwrveManager.instance != null)
                        {
                            Dictionary<string, object> payload = new Dictionary<string, object>();
                            payload.Add("product_scanned", handler.TrackableName);

                            // The trackable name's prefix before the first underscore selects the
                            // brush type. Example: a name starting with TP_ gives Toothpaste, and
                            // an unknown prefix gives NA.
                            string[] chunks = handler.TrackableName.Split('_');
                            if (chunks.Length > 0)
                            {
                                string brushType = "NA";
                                switch (chunks[0])
                                {
                                    case "TB" :
                                        brushType = "Toothbrush";
                                        break;
                                    case "TP":
                                        brushType = "Toothpaste";
                                        break;
                                    case "MW":
                                        brushType = "Mouthwash";
                                        break;
                                    case "PB":
                                        brushType = "Powerbrush";
                                        break;
                                    case "RF":
                                        brushType = "Refill";
                                        break;
                                }

                                payload.Add("brush_type", brushType);
                            }

                            SwrveManager.SwrveManager.instance.LogGenericAction("product_scanned", payload);

                            // The timing event is sent only when an earlier scan time is stored;
                            // it reports whole seconds since that scan.
                            if (!string.IsNullOrEmpty(Data.Persistent.LastProductScanned))
                            {
                                int deltaScanTime = (int)((DateTime.Now - LastProductScan).TotalSeconds);
                                SwrveManager.Analytics.TimingAnalytics ta = new SwrveManager.Analytics.TimingAnalytics(deltaScanTime, "product_scanned");
                                SwrveManager.SwrveManager.instance.LogTimingAction(ta);
                            }
                        }
                        // Stored whether or not Swrve is present, so the next scan's gap is
                        // measured from this one.
                        LastProductScan = DateTime.Now;
                        if (OnMarkerFound != null)
                        {
                            OnMarkerFound(handler.Character);
                        }
                        break;
                    }
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Picks a Character for a group marker with Unity's integer Random.Range, whose upper bound is
    /// excluded. Avengers gives raw values 5 to 8, the clubhouse group 9 or 10, Princesses 11 to 14
    /// and CarsPlanes 0 or 1. Frozen and Starwars each pick one of three named characters with
    /// equal chance.
    /// </summary>
    Character getMultiCharacter(MultiCharacter multi)
    {
        int rnd = 0;
        switch (multi)
        {
            case MultiCharacter.Avengers:
                rnd = UnityEngine.Random.Range(5,9);
                break;
            case MultiCharacter.MickeyMouseClubHouse:
                rnd = UnityEngine.Random.Range(9, 11);
                break;
            case MultiCharacter.Princesses:
                rnd = UnityEngine.Random.Range(11, 15);
                break;
            case MultiCharacter.Frozen:
                rnd = UnityEngine.Random.Range(0, 3);
                if(rnd == 0)
                {
                    rnd = (int)Character.ELSA;
                }
                else if (rnd == 1)
                {
                    rnd = (int)Character.ANNA_NoSticker;
                }
                else
                {
                    rnd = (int)Character.OLAF_NoSticker;
                }
                break;
            case MultiCharacter.Starwars:
                rnd = UnityEngine.Random.Range(0, 3);
                if (rnd == 0)
                {
                    rnd = (int)Character.VADER;
                }
                else if (rnd == 1)
                {
                    rnd = (int)Character.YODA_NoSticker;
                }
                else
                {
                    rnd = (int)Character.STORMTROOPER_NoSticker;
                }
                break;
            case MultiCharacter.CarsPlanes:
                rnd = UnityEngine.Random.Range(0, 2);
                break;
        }
        return (Character)rnd;
    }

    /// <summary>
    /// Maps a trackable name to a Character by case-insensitive substring tests taken in order, so
    /// the first match wins; names matching nothing give MICKEY.
    /// </summary>
    public Character AssignCharacter(string name)
    {
        

        // Group names are tested before single characters, so a name containing both StarWars and
        // Vader gets a random Star Wars character, not VADER. Short keys such as Rey or Anna match
        // anywhere in the name.
        if (name.IndexOf("StarWars", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return getMultiCharacter(MultiCharacter.Starwars);
        }
        else if (name.IndexOf("Yoda", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.YODA_NoSticker;
        }
        else if (name.IndexOf("Vader", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.VADER;
        }
        else if (name.IndexOf("StormTrooperNew", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            // StormTrooperNew must come before StormTrooper, which it contains, or it would never
            // be reached.
            return Character.STORMTROOPER;
        }
        else if (name.IndexOf("StormTrooper", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.STORMTROOPER_NoSticker;
        }
        else if (name.IndexOf("Rey", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.REY;
        }

        else if (name.IndexOf("BB8", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.BB8;
        }


        else if (name.IndexOf("Princesses", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return getMultiCharacter(MultiCharacter.Princesses);
        }
        else if (name.IndexOf("Belle", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.PRINCESS_BELLE;
        }
        else if (name.IndexOf("Rapunzel", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.PRINCESS_RAPUNZEL;
        }
        else if (name.IndexOf("Ariel", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.PRINCESS_ARIEL;
        }
        else if (name.IndexOf("Cinderella", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.PRINCESS_CINDERELLA;
        }


        else if (name.IndexOf("Frozen", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return getMultiCharacter(MultiCharacter.Frozen);
        }
        else if (name.IndexOf("Olaf", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.OLAF_NoSticker;
        }
        else if (name.IndexOf("Anna", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.ANNA_NoSticker;
        }
        else if (name.IndexOf("Elsa", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.ELSA;
        }

        else if (name.IndexOf("Tinkerbell", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.TINK;
        }
        else if (name.IndexOf("Nemo", 0, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                 name.IndexOf("Dory", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.DORY;
        }

        else if (name.IndexOf("Avengers", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return getMultiCharacter(MultiCharacter.Avengers);
        }

        else if (name.IndexOf("Thor", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.THOR;
        }
        else if (name.IndexOf("Hulk", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.HULK;
        }
        else if (name.IndexOf("CaptainAmerica", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.CAPTAIN_AMERICA;
        }
        else if (name.IndexOf("IronMan", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.IRON_MAN;
        }
        else if (name.IndexOf("Antman", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.ANTMAN;
        }
        else if (name.IndexOf("MickeyMouseClubHouse", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return getMultiCharacter(MultiCharacter.MickeyMouseClubHouse);
        }
        else if (name.IndexOf("Mickey", 0, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                 name.IndexOf("Pluto", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.MICKEY;
        }
        else if (name.IndexOf("Minnie", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.MINNIE;
        }
        else if (name.IndexOf("LightningMcQueen", 0, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                 name.IndexOf("Cars", 0, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                 name.IndexOf("Planes", 0, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                 name.IndexOf("Dusty", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            // Any of the four keys, including the short Cars, routes to the two-way CarsPlanes
            // pick.
            return getMultiCharacter(MultiCharacter.CarsPlanes);
        }
        else if (name.IndexOf("DocMcStuffins", 0, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                 name.IndexOf("Stuffy", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.DOC;
        }
        else if (name.IndexOf("Incredibles", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            return Character.INCREDIBLES;
        }

        return Character.MICKEY;
    }

    /// <summary>
    /// Raises OnMarkerFound for a raw Character value without scanning, analytics or storing the
    /// scan time.
    /// </summary>
    public void DebugMarkerEvent(int character)
    {
        if (OnMarkerFound != null)
        {
            OnMarkerFound((Character)character);
        }
    }

    /// <summary>
    /// Starts a fresh scanning session. IsFound is reset on every handler so a detection left from
    /// a previous session does not fire at once, then any running poll is stopped and a new one
    /// started.
    /// </summary>
    public void TurnOnCamera()
    {
        foreach (var handler in trackableList)
        {
            handler.IsFound = false;
        }
        ARGO.SetActive(true);
        FocusComponent.SwitchAutofocus(true);

        isMarkerFound = false;
        if(trackingRoutine != null)
        {
            StopCoroutine(trackingRoutine);
            trackingRoutine = null;
        }
        trackingRoutine = CheckForTracked();
        StartCoroutine(trackingRoutine);        
    }

    /// <summary>
    /// Stops polling and hides the AR object; isMarkerFound is left as it is until the next
    /// TurnOnCamera.
    /// </summary>
    public void TurnOffCamera()
    {
        StopCoroutine(trackingRoutine);
        trackingRoutine = null;
        ARGO.SetActive(false);
    }

    /// <summary>
    /// Load Data Set
    /// </summary>
    private IEnumerator LoadDataSet(List<DefaultTrackableEventHandler> trackingList, string dataSetName)
    {
        // Without an object tracker nothing is loaded, but ARGO is still hidden after the wait.
        var objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        if (objectTracker != null)
        {
            DataSet dataSet = objectTracker.CreateDataSet();
            if (dataSet.Load(dataSetName))
            {
#pragma warning disable 618
                // The tracker is stopped while the data set is activated and started again
                // afterwards. Failures at either step are only logged, and loading continues.
                objectTracker.Stop();
#pragma warning restore 618

                if (!objectTracker.ActivateDataSet(dataSet))
                {
                    Debug.Log("Failed to Activate DataSet: " + dataSetName);
                }

                if (!objectTracker.Start())
                {
                    Debug.Log("Tracker Failed to Start.");
                }
                // Every trackable behaviour known to the state manager is set up here, not only
                // those from this data set.
                IEnumerable<TrackableBehaviour> tbs = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();

                foreach (TrackableBehaviour tb in tbs)
                {
                    //set GameObject name to trackable name
                    tb.gameObject.name = tb.TrackableName;

                    // Each trackable is renamed to its trackable name and gets a TurnOffBehaviour.
                    // It is then parented under this manager before its event handler is added.
                    tb.gameObject.AddComponent<TurnOffBehaviour>();

                    // Add DefaultTrackableEvent handler to all blueprint game objects.
                    tb.transform.parent = transform;
                    DefaultTrackableEventHandler tbEventHandler = tb.gameObject.AddComponent<DefaultTrackableEventHandler>();
                    
                    if (tbEventHandler != null)
                    {
                        // The Character is chosen once here, so a group marker keeps the same
                        // random pick for the rest of the session.
                        tbEventHandler.Character = AssignCharacter(tb.TrackableName);
                        tbEventHandler.TrackableName = tb.TrackableName;
                    }
                    trackingList.Add(tbEventHandler);
                }
            }
            else
            {
                Debug.LogError("Failed to load dataset: " + dataSetName);
            }
        }
        // After a one-second wait the AR object is hidden whatever the load result, so the camera
        // stays off until TurnOnCamera.
        yield return new WaitForSeconds(1f);
        ARGO.SetActive(false);
    }
}
