/*
 * Plays a 3-2-1-Go countdown. For each step, the label's tweens are rewound and re-enabled, the
 * label is shown and a sound plays. The step then holds for one second of accumulated frame time.
 * After Go, ResetCountDown hides all labels. Setting isPaused from outside freezes the count until
 * it is cleared. StartCountDown stops any running countdown first, so calling it again restarts
 * from three.
 */
using UnityEngine;
using System.Collections;

public class BubbleCountDown : MonoBehaviour
{
    public UILabel one, two, three, go;
    public UITweener[] oneTweens;
    public UITweener[] twoTweens;
    public UITweener[] threeTweens;
    public UITweener[] goTweens;

    public string countdownNumberSFX;
    public string countdownGoSFX;

    /// <summary>
    /// Seconds elapsed in the current step; it is reset to zero at the start of each of the four
    /// steps.
    /// </summary>
    private float curTime;

    public bool isPaused;

    public void StartCountDown()
    {
        StopAllCoroutines();
        curTime = 0;
        StartCoroutine(Countdown());
    }

    /// <summary>
    /// Stops the coroutine, rewinds every tween and hides all four labels. It runs at the end of
    /// Countdown too, so nothing stays visible after Go.
    /// </summary>
    public void ResetCountDown()
    {
        StopAllCoroutines();

        for (int i = 0; i < oneTweens.Length; i++)
        {
            oneTweens[i].Reset();
        }
        one.gameObject.SetActive(false);

        for (int i = 0; i < twoTweens.Length; i++)
        {
            twoTweens[i].Reset();
        }
        two.gameObject.SetActive(false);

        for (int i = 0; i < threeTweens.Length; i++)
        {
            threeTweens[i].Reset();
        }
        three.gameObject.SetActive(false);

        for (int i = 0; i < goTweens.Length; i++)
        {
            goTweens[i].Reset();
        }
        go.gameObject.SetActive(false);
    }

    IEnumerator Countdown()
    {
        for (int i = 0; i < threeTweens.Length; i++)
        {
            threeTweens[i].Reset();
            threeTweens[i].enabled = true;
        }
        three.gameObject.SetActive(true);
        AudioController.Play(countdownNumberSFX);
        curTime = 0;
        // The loop ends once the summed deltaTime reaches 1, which takes about 60 frames at 60
        // fps. Earlier labels are not hidden here, so they stay active until the reset.
        while (curTime < 1)
        {
            // While paused, curTime does not grow, so the remaining time of the step is kept.
            while (isPaused) { yield return new WaitForFixedUpdate(); }
            curTime += Time.deltaTime;
            yield return null;
        }

        for (int i = 0; i < twoTweens.Length; i++)
        {
            twoTweens[i].Reset();
            twoTweens[i].enabled = true;
        }
        two.gameObject.SetActive(true);
        AudioController.Play(countdownNumberSFX);
        curTime = 0;
        while (curTime < 1)
        {
            while (isPaused) { yield return new WaitForFixedUpdate(); }
            curTime += Time.deltaTime;
            yield return null;
        }

        for (int i = 0; i < oneTweens.Length; i++)
        {
            oneTweens[i].Reset();
            oneTweens[i].enabled = true;
        }
        one.gameObject.SetActive(true);
        AudioController.Play(countdownNumberSFX);
        curTime = 0;
        while (curTime < 1)
        {
            while (isPaused) { yield return new WaitForFixedUpdate(); }
            curTime += Time.deltaTime;
            yield return null;
        }

        for (int i = 0; i < goTweens.Length; i++)
        {
            goTweens[i].Reset();
            goTweens[i].enabled = true;
        }
        go.gameObject.SetActive(true);
        AudioController.Play(countdownGoSFX);
        curTime = 0;
        while (curTime < 1)
        {
            while (isPaused) { yield return new WaitForFixedUpdate(); }
            curTime += Time.deltaTime;
            yield return null;
        }

        ResetCountDown();
        yield return null;
    }
}
