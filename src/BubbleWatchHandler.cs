/*
 * ClockItems only holds a hand and an animation reference. WatchHandler is a GUI panel that counts
 * down the brushing timer. StartTimer sets the length (60 s in training mode, otherwise 120 s,
 * plus one), starts the loop sound and the watch animation, and runs WatchRunning. Each frame,
 * WatchRunning advances curTime, updates the labels and sets the hand angle that LateUpdate
 * applies. PauseTimer toggles the coroutine, the audio category and the animation speeds.
 */
using UnityEngine;
using System.Collections;

public class ClockItems : MonoBehaviour
{
		public Transform hand;
		public Animation watchAnim; 

		public ClockItems ()
		{
		}
}

public class WatchHandler : GuiPanel
{
		public Transform hand;
		public UILabel minLabel, secLabel;
		public float endTime = 120;

		public event System.Action OnFinishedTimer;

		public float curTime;
		public bool watchOn;
		public bool isPaused;

		private bool shouldRotate = false;
		private float angle;

		public Animation watchAnim;

		public string timerLoopSFX;
		public string timerLoopSFXCategory;
		public string alarmSFX;
		public string foamFlySFX;

		public void Init ()
		{
				curTime = 0;
				hand.transform.rotation = Quaternion.identity;
				isPaused = false;
				shouldRotate = false;

				if (Data.Persistent.isTrainingMode) {
						minLabel.text = "01";
						secLabel.text = "00";
				} else {
						minLabel.text = "02";
						secLabel.text = "00";
				}
		}

		/// <summary>
		/// The labels return to 02:00 whatever the mode.
		/// </summary>
		public void DeInit ()
		{
				shouldRotate = false;
				StopAllCoroutines ();

				AudioController.Stop (timerLoopSFX);
				minLabel.text = "02";
				secLabel.text = "00";
		}

		public void StartTimer ()
		{
				AudioController.Play (timerLoopSFX);
				watchAnim.Play ("Intro");
				watchAnim.PlayQueued ("Counting", QueueMode.CompleteOthers);
				
				if (Data.Persistent.isTrainingMode)
						endTime = 60;
				else
						endTime = 120;
				
				// The extra second makes the first frame show the full time: with endTime 121 and
				// curTime 0.016, secsLeft is 120, minLeft is 2, and 120 - 60 = 60 becomes 0,
				// giving 02:00.
				endTime++;

				shouldRotate = true;//as long as this watch object is active this will run
				StartCoroutine (WatchRunning ());
		}

		public void PauseTimer ()
		{
				if (watchAnim == null) {
						return;
				}

				// Resuming restarts WatchRunning from the stored curTime. StartCoroutine needs an
				// active game object, hence the check. Pausing stops every coroutine on this
				// panel.
				if (isPaused) {
						if (gameObject.activeSelf) {
								StartCoroutine (WatchRunning ());
						}
						AudioController.UnpauseCategory (timerLoopSFXCategory, 0f);
						isPaused = false;

						foreach (AnimationState state in watchAnim) {
								state.speed = 1;
						}
				} else {
						AudioController.PauseCategory (timerLoopSFXCategory, 0f);
						StopAllCoroutines ();
						isPaused = true;

						foreach (AnimationState state in watchAnim) {
								state.speed = 0;
						}
				}
		}

		private void LateUpdate ()
		{
				// shouldRotate stays true while paused, so the hand keeps its last angle.
				if (shouldRotate && hand != null) {
						Vector3 dir = new Vector3 (-1, 0, 0);
						hand.transform.localRotation = Quaternion.AngleAxis (angle, dir);
				}
		}

		private IEnumerator WatchRunning ()
		{
				while (curTime <= endTime) {
						// 6 degrees per whole second, so the hand ticks once a second and turns
						// fully every 60 s.
						angle = 6 * (int)curTime;
						curTime += Time.deltaTime;

						// With endTime 121 and curTime 30.5, secsLeft is 90 and minLeft is 1, and
						// subtracting 60 leaves 30, giving 01:30.
						int secsLeft = (int)(endTime - curTime);
						int minLeft = secsLeft / 60;

						minLabel.text = minLeft.ToString ("00");
						if (minLeft != 0) {
								secsLeft -= 60;
								if (secsLeft == 60)
								secsLeft = 0;
						}

						secLabel.text = secsLeft.ToString ("00");

						yield return null;
				}

				// The loop sound is stopped and the alarm played only when a listener is attached.
				if (OnFinishedTimer != null) {
						AudioController.Stop (timerLoopSFX);
						AudioController.Play (alarmSFX);
						OnFinishedTimer ();
				}

				yield return null;
		}
}
