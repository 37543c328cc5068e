/*
 * Mixes buffers queued from other audio sources into this object's filter output and records the
 * peak sample, which a coroutine turns into decibels every 0.2 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VUController : MonoBehaviour {
    public float decibelLevelMeter;

    /// <summary>
    /// Static so any source can queue data without a reference; Start must run before
    /// AddAudioSourceData, or the list is null.
    /// </summary>
    static List<float[]> systemSamples;
    static float highestLevel;

    void Start(){
        systemSamples = new List<float[]>();
        highestLevel = 0f;
        decibelLevelMeter = 0f;
        StartCoroutine("LevelUpdater");
    }

    void Update() {
    }

    void OnAudioFilterRead(float[] audioData, int channels) {
        int l = 0;
        l = audioData.Length;
        foreach (float[] data in systemSamples) {
            for (int i = 0; i < data.Length; i++) {
                if (i < l) {
                    // Sums are clamped only at +1, and queued samples past this buffer's length
                    // are dropped.
                    audioData[i] += data[i];
                    if (audioData[i] > 1f) {
                        audioData[i] = 1f;
                    }
                    if (audioData[i] > highestLevel){
                        highestLevel = audioData[i];
                    }
                }
            }
        }
        // Replacing the list after each pass means each queued buffer is mixed once.
        systemSamples = new List<float[]>();
    }

    static public void AddAudioSourceData(float[] dataFromSource) {
        float[] data = new float[dataFromSource.Length];
        // The copy decouples stored samples from later changes to the caller's array.
        Array.Copy(dataFromSource, data, dataFromSource.Length);
        systemSamples.Add(data);
    }

    IEnumerator LevelUpdater()
    {
        float levelInDecibels = 0;
        while(true)
        {
            // A peak of 0.5 gives 20 * log10(0.5), about -6.02 dB; a peak of 0 gives negative
            // infinity.
            levelInDecibels = 20 * Mathf.Log(highestLevel, 10f);

            decibelLevelMeter = levelInDecibels;

            highestLevel = 0f;
            yield return new WaitForSeconds(0.2f);
        }
    }

}
