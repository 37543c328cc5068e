/*
 * Passes each audio buffer from this object's filter callback to VUController for mixing.
 */
using UnityEngine;

public class VUMeter : MonoBehaviour {
    public float currentLevel;

    void Start() {
    }

    void Update() {
    }

    void OnAudioFilterRead(float[] audioData, int channels) {
        VUController.AddAudioSourceData(audioData);
    }
}
