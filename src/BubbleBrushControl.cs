using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs one bubble-brushing session for BubbleBrushingLogic: initCountDown seconds after Init the
/// 3-2-1 countdown plays, then the stopwatch runs (two minutes, one in training mode) and the clock
/// moves aside for each quarter of the brushing, to the left, the right, the left and the right.
/// When the watch runs out, or the brushing is skipped, the brushing is recorded on the current
/// brusher with its sticker and any achievement of the day, the watch leaves, the fireworks show
/// starts and the end panel follows. Pausing holds the countdown and the watch; RestartThis starts
/// the session over.
/// </summary>
public class BubbleBrushControl : MonoBehaviour
{
	public static float initCountDown;

	public event Action OnStartTimer;
	public event Action OnTimerComplete;
	public event Action OnBrushingComplete;
	public event Action OnShowCelebPanel;
	public event Action OnMoveClockLeft;
	public event Action OnMoveClockRight;
	public event Action OnResetClock;

	public WatchHandler watch;
	public BubbleCountDown countDown;
	public FireWorkSpawner fireWorkShow;

	const float CelebPanelDelay = 3f;

	public void Init()
	{
		watch.OnFinishedTimer += HandleOnFinishedTimer;
		StartSession();
	}

	public void DeInit()
	{
		watch.OnFinishedTimer -= HandleOnFinishedTimer;
		StopSession();
		EndTheShow();
	}

	public void RestartThis()
	{
		ResumeAnim();
		StopSession();
		if (OnResetClock != null)
		{
			OnResetClock();
		}
		StartSession();
	}

	public void PauseAnim()
	{
		countDown.isPaused = true;
		if (watch.watchOn && !watch.isPaused)
		{
			watch.PauseTimer();
		}
	}

	public void ResumeAnim()
	{
		countDown.isPaused = false;
		if (watch.watchOn && watch.isPaused)
		{
			watch.PauseTimer();
		}
	}

	public void SkipBrushing()
	{
		StopSession();

		Data.Runtime.currentBrusher.Brush();
		ImageManager.says.GetNextImage();
		Data.Runtime.currentBrusher.AddUnlockedSticker(ImageManager.says.brushAward);
		Singleton<AchievementManager>.Instance.CheckDaysAchievement(DateTime.Now);

		if (OnBrushingComplete != null)
		{
			OnBrushingComplete();
		}
		fireWorkShow.showOff = true;
		StartCoroutine(ShowCelebPanel());
	}

	public void EndTheShow()
	{
		StopAllCoroutines();
		fireWorkShow.ClearFireWorks();
	}

	void StartSession()
	{
		countDown.isPaused = false;
		watch.Init();
		StartCoroutine(RunSession());
	}

	void StopSession()
	{
		StopAllCoroutines();
		countDown.ResetCountDown();
		watch.watchOn = false;
		watch.DeInit();
	}

	IEnumerator RunSession()
	{
		float delay = initCountDown;
		while (delay > 0)
		{
			if (!countDown.isPaused)
			{
				delay -= Time.deltaTime;
			}
			yield return null;
		}

		countDown.StartCountDown();
		while (countDown.three.gameObject.activeSelf)
		{
			yield return null;
		}

		watch.StartTimer();
		watch.watchOn = true;
		if (OnStartTimer != null)
		{
			OnStartTimer();
		}

		for (int quarter = 0; quarter < 4; quarter++)
		{
			while (watch.curTime < watch.endTime * quarter / 4)
			{
				yield return null;
			}
			Action move = quarter % 2 == 0 ? OnMoveClockLeft : OnMoveClockRight;
			if (move != null)
			{
				move();
			}
		}
	}

	void HandleOnFinishedTimer()
	{
		if (OnTimerComplete != null)
		{
			OnTimerComplete();
		}
		SkipBrushing();
	}

	IEnumerator ShowCelebPanel()
	{
		yield return new WaitForSeconds(CelebPanelDelay);
		if (OnShowCelebPanel != null)
		{
			OnShowCelebPanel();
		}
	}
}
