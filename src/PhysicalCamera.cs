/*
 * Rotates the attached transform every frame from the device sensors. If the device reports a
 * gyroscope, a coroutine slerps toward the gyro attitude. Otherwise it lerps toward a pitch taken
 * from the accelerometer and a yaw taken from the compass heading. Each loop step raises
 * OnRotationWasUpdated and then clamps the pitch with EnforceLimits, so listeners see the rotation
 * before it is clamped. Awake caches _transform, which every loop uses, so the loops depend on
 * Awake having run first.
 */
using UnityEngine;
using System.Collections;
using System;

public class PhysicalCamera : MonoBehaviour
{
    public event System.Action OnRotationWasUpdated;

	/// <summary>
	/// Only for level of our player camera. Irrelevant if used for moving platform.
	/// </summary>
	public bool startOnAwake = false;
	
	private RotationDirection direction;
	
	private Vector3 targetForward;

    private Transform _transform;

	private Vector3 baseForward;
	
	private bool hasGyro;
	
    void Awake()
    {
        _transform = transform;

	    if (startOnAwake)
	        Start();
    }

    void OnApplicationFocus(bool focus) {
	}
	
    /// <summary>
    /// Starts the coroutines by name, so the StopAllCoroutines call in Stop ends whichever one is
    /// running.
    /// </summary>
    public void Start(){
        StopAllCoroutines();
        if(SystemInfo.supportsGyroscope){
            StartCoroutine("UseGyro");
		}
		else{
			StartCoroutine("UseCompass");
		}
	}

    public void Stop(){
        StopAllCoroutines();
    }
	
	
	/// <summary>
	/// For editor only.
	/// </summary>
	private IEnumerator UseKeys() {
        while (true) {
            // Turns at 100 degrees per second at full axis input: with a full Horizontal axis, a
            // 0.02 s frame yaws 2 degrees.
            _transform.Rotate(new Vector3(-Input.GetAxis("Vertical") * (Time.deltaTime * 100), Input.GetAxis("Horizontal") * (Time.deltaTime * 100), 0));
            Vector3 currentCameraRotation = _transform.eulerAngles;
            // Roll is zeroed after each step so that combined pitch and yaw input never leaves the
            // view tilted.
            currentCameraRotation.z = 0;
            _transform.eulerAngles = currentCameraRotation;

            FireEvent(OnRotationWasUpdated);
            EnforceLimits();

			yield return null;
		}
    }
	
    public float gyroSmoothingAmount = 1000.0f;
    private IEnumerator UseGyro() {
		Quaternion unity4Fix = Quaternion.Euler(new Vector3(0, 0, 90));
		Input.gyro.enabled = true;

        Quaternion rotationBase;
        Quaternion rotationFix;
		// The screen orientation is read only once, when the coroutine starts, so rotating the
		// screen later keeps the first pair of quaternions.
		if ((Screen.orientation == ScreenOrientation.LandscapeLeft ||
		    Screen.orientation == ScreenOrientation.LandscapeRight)) { 						//Horizontal
			rotationBase = new Quaternion(0.5f, 0.5f, -0.5f, 0.5f);
			rotationFix = new Quaternion(0, 0, 0.7f, 0.7f);
		} else {																					//Vertical
			rotationBase = new Quaternion(0, 0.7f, -0.7f, 0);
			rotationFix = new Quaternion(0, 0, 1, 0);
		}
		
		while (true) {
			// Slerp clamps t to 1, so with the default 1000 any frame longer than 1 ms snaps
			// straight to the target (0.016 × 1000 = 16, clamped to 1); only much smaller values
			// give visible smoothing.
			_transform.localRotation = Quaternion.Slerp(_transform.localRotation,
                                                   rotationBase * Input.gyro.attitude * rotationFix * unity4Fix,
                                                   Time.deltaTime * gyroSmoothingAmount);

            FireEvent(OnRotationWasUpdated);
            EnforceLimits();

            yield return null;
        }
    }
    
	public float compassSmoothingAmount = 7.0f;
	private IEnumerator UseCompass() {
		Compass compass = Input.compass;
		compass.enabled = true;

        float tiltTarget = 0;
        while (true) {
            Vector3 currentAcceleration = Input.acceleration;
            // Normalizing only readings above 1 keeps z within -1..1, so the tilt target stays
            // within -90..90 degrees.
            if (currentAcceleration.magnitude > 1) {
                currentAcceleration.Normalize();
            }
            // The tilt eases toward its target at a rate of 3 per second; for example, z = -1
            // gives a target of 90.
            tiltTarget = Mathf.Lerp(tiltTarget, -currentAcceleration.z * 90, Time.deltaTime * 3);
            _transform.localRotation = Quaternion.Lerp(_transform.localRotation,
                Quaternion.Euler(new Vector3(tiltTarget, compass.magneticHeading, 0)),
                Time.deltaTime * compassSmoothingAmount
            );

            FireEvent(OnRotationWasUpdated);
            EnforceLimits();

            yield return null;
		}
    }

    public float maxVerticalTilt = 90f;
    private void EnforceLimits() {
        Vector3 currentCameraRotation = _transform.eulerAngles;
        // eulerAngles.x runs from 0 to 360. With maxVerticalTilt 60, x = 75 clamps to 60 and x =
        // 290 clamps to 300. With the default 90, neither range can match, so nothing is clamped.
        if (currentCameraRotation.x < 90 && currentCameraRotation.x > maxVerticalTilt) {
            currentCameraRotation.x = maxVerticalTilt;
        } else if (currentCameraRotation.x > 270 && currentCameraRotation.x < 360 - maxVerticalTilt) {
            currentCameraRotation.x = 360 - maxVerticalTilt;
        }
        _transform.eulerAngles = currentCameraRotation;
    }
    private void FireEvent(System.Action action)
    {
        if (action != null)
            action();
    }
}
