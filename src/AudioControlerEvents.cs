/*
 * Thin wrappers that expose AudioController's static play and stop calls as instance methods, so a
 * component in the scene can trigger sounds by item name.
 */
using UnityEngine;

public class AudioControlerEvents : MonoBehaviour {

    public void Play(string name)
    {
        // Logs every Play call with its item name.
        UnityEngine.Debug.Log("Playing audio " + name);
        AudioController.Play(name); 
    }

    public void Stop(string name)
    {
        AudioController.Stop(name);
    }

    public void PlayMusic(string name)
    {
        AudioController.PlayMusic(name);
    }

    public void StopMusic()
    {
        AudioController.StopMusic();
    }

    public void StopAll()
    {
        AudioController.StopAll();
    }
}
