/*
 * Runs a firework show while `showOff` is set. It launches up to 14 rockets, 0.4 s apart, each
 * from a randomly chosen prefab at the spawner's position through ObjectPoolController. Live
 * rockets are tracked in `activeFireworks`, and each is returned to the pool when it reports its
 * death. ClearFireWorks stops everything and resets the counter and timer so the show can run
 * again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FireWorkSpawner : MonoBehaviour
{
    public bool showOff;
    /// <summary>
    /// Launch budget for one show; ClearFireWorks resets it to 14.
    /// </summary>
    private int numLaunch = 14;
    public GameObject[] fireWork;
    public float launchTimer;

    public List<GameObject> activeFireworks;

    private float curTimer;

    void Start()
    {
    }

    void Update()
    {
        if (showOff)
        {
            // `curTimer` starts at 0, so the first rocket launches on the first frame. Example: 14
            // rockets spaced 0.4 s apart launch over about 5.2 s.
            if (curTimer <= 0)
            {
                if (numLaunch > 0)
                {
                    int ind = UnityEngine.Random.Range(0, fireWork.Length);
                    GameObject newFirework = ObjectPoolController.Instantiate(fireWork[ind], transform.position, Quaternion.identity);
                    // The death handler is attached to each spawned rocket so it can be removed
                    // from the list and pooled.
                    newFirework.GetComponent<FireWork>().fireWorkDies += HandlefireWorkDies;
                    activeFireworks.Add(newFirework);
                    numLaunch--;
                    curTimer = 0.4f;
                }
            }
            else
            {
                curTimer -= Time.deltaTime;
            }
        }
    }

    private void HandlefireWorkDies(GameObject rocket)
    {
        if (activeFireworks.Contains(rocket))
        {
            activeFireworks.Remove(rocket);
        }
        ObjectPoolController.Destroy(rocket);
    }

    public void ClearFireWorks()
    {
        showOff = false;
        // Stopping the coroutines first keeps the rocket from raising its death event. Its burst,
        // ambient effect and trail are then cleared before it goes back to the pool.
        foreach (GameObject activeFW in activeFireworks)
        {
            if (activeFireworks.Contains(activeFW))
            {
                activeFW.GetComponent<FireWork>().StopAllCoroutines();
                activeFW.GetComponent<FireWork>().deathBurst.ClearFX();
                activeFW.GetComponent<FireWork>().ambientFx.Stop();
                activeFW.GetComponent<FireWork>().trail.enabled = false;
                ObjectPoolController.Destroy(activeFW);
            }
        }

        activeFireworks.Clear();
        numLaunch = 14;
        curTimer = 0;
    }
}
