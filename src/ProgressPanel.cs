/*
 * While shown, the panel polls DownloadManager.Instance.GetProgress each frame to fill the slider.
 * Once progress reaches 1, it swaps the progress view for the success view. It enables the
 * colliders of all four buttons when shown and again 0.4 seconds later, and hiding stops both
 * coroutines.
 */
using System.Collections;
using UnityEngine;

public class ProgressPanel : GuiPanel
{
    public UISlider progressBar;
    public GuiButton buttonCloseSuccess;
    public GuiButton buttonCloseProgress;
    public GuiButton buttonRetry;
    public GuiButton buttonCloseRetry;
    public GameObject displayProgress;
    public GameObject displayFailed;
    public GameObject displaySuccess;

    protected override void OnShown()
    {
        base.OnShown();
        StartCoroutine(UpdateProgress());
        buttonRetry.GetComponent<Collider>().enabled = true;
        buttonCloseSuccess.GetComponent<Collider>().enabled = true;
        buttonCloseProgress.GetComponent<Collider>().enabled = true;
        buttonCloseRetry.GetComponent<Collider>().enabled = true;
        // Started by name, so StopAllCoroutines in OnHidden cancels it if the panel hides within
        // 0.4 seconds.
        StartCoroutine("InsureColliderEnabled");
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        StopAllCoroutines();
    }
    
    IEnumerator UpdateProgress()
    {
        // Progress is read as a fraction. If it is already 1 or more, the loop never runs and
        // success is shown at once.
        while (DownloadManager.Instance.GetProgress() < 1f)
        {
            progressBar.value = DownloadManager.Instance.GetProgress();
            yield return null;
        }
        displayProgress.SetActive(false);
        displaySuccess.SetActive(true);

        yield return null;
    }
    
    IEnumerator InsureColliderEnabled()
    {
        yield return new WaitForSeconds(.4f);
        buttonRetry.GetComponent<Collider>().enabled = true;
        buttonCloseSuccess.GetComponent<Collider>().enabled = true;
        buttonCloseProgress.GetComponent<Collider>().enabled = true;
        buttonCloseRetry.GetComponent<Collider>().enabled = true;
        yield return null;
    }
}
