using UnityEngine;
using System;
using System.Collections;

/// <summary>
///     This script is a FingerGestures specialisation that rotates a transform
///     in response to 1-finger drags. It features a configurable inertial rotation,
///     whose rotation speed decays over time after the finger was released.
///     It also has the ability to snap the closest sub-object of this object to the screen
/// </summary>
public class DragSpinner : MonoBehaviour
{
    public bool enabledOnAwake = true;
    /// <summary>
    ///     The local-space axis that will rotate with the drag and inertia
    /// </summary>
    public Axis spinAxis = Axis.Y;


    /// <summary>
    /// ScreenAxis option for DragSpinner, Sets what controlls turning axis
    /// </summary>
    public ScreenAxis controllingDragAxis;
   
    /// <summary>
    ///     Multiplier for the drag value. Allows you to accentuate or reduce the rotation speed obtained from drags
    /// </summary>
    public float dragMultiplier = 1.0f;

    /// <summary>
    ///     The inertial rotation will stop once the angular speed reaches (or goes under) this value
    /// </summary>
    public float minVelocityBeforeSnap = 0.10f;

    /// <summary>
    /// Time it takes until snapping is finished
    /// </summary>
    public float snapTime = 0.4f;

    /// <summary>
    ///     The camera thats used for rendering  (will default to the cam tagged as 'MainCamera')
    ///     Used when snapping to nearest option is on
    /// </summary>
    public Camera renderingCamera;

    /// <summary>
    ///     When enabled, the object will do a snap to the closest child
    /// </summary>
    public bool snapToNearest = false;

    /// <summary>
    /// Current closest transform 
    /// </summary>
    public Transform closestToCamera;

    /// <summary>
    ///     The friction applied to the inertial rotation.
    ///     This value is multiplied with the angular speed every frame,
    ///     so its best to specify this as a value very close to 1.0, ex: 0.95f, 0.96f, ...
    /// </summary>
    public float friction = 0.87f;

    /// <summary>
    ///     Maximum angular speed allowed for the inertial rotation, in degrees/second
    /// </summary>
    public float maxAngularVelocity = 50.0f;

    private float _angularVelocity = 0f;
    private float _releasedDeltaMove = 0;
    private Transform _renderingCameraTransform; //camera used for rendering, cache its Transform


    
    private Transform _transform;
    private Quaternion startRotation;
    private Quaternion _transformRotation;

    // Events
    public event Action OnDragBegin, OnDragEnd;
    public event Action OnSpinOutBegin, OnSpinOutEnd;
    public event Action OnSnapBegin, OnSnapEnd;

    private void Awake()
    {
        //if no camera is explicitly set, defautl to main camera
        if (renderingCamera == null)
        {
            renderingCamera = Camera.main;
        }
        _renderingCameraTransform = renderingCamera.transform; //cache Transform

        _transform = transform;
        startRotation = _transform.localRotation;

        if (enabledOnAwake)
        {
            Enable();

        }
    }

    public void Enable()
    {

        FingerGestures.OnGestureEvent += HandleFingerGesturesOnGestureEvent;

    }

    public void Disable()
    {

        FingerGestures.OnGestureEvent -= HandleFingerGesturesOnGestureEvent;
    }

    private void OnDestroy()
    {
        Disable();
    }

    private void HandleFingerGesturesOnGestureEvent( Gesture gesture )
    {
        DragGesture drag = gesture as DragGesture; //instead of input, we can listen for gestures and access their data
        if (drag != null)
        {
            switch (drag.Phase)
            {

                case ContinuousGesturePhase.Started:
                    // notify script of drag start if needed
                    if (OnDragBegin != null)
                        OnDragBegin();
                    _transformRotation = _transform.localRotation; //store rotation of object
                    StopCoroutine("SpinOut");// stop spin out coroutine
                    StopCoroutine("Snap"); // stop snap coroutine
                    StartCoroutine("SpinTo"); // start spin to coroutine

                    break;

                case ContinuousGesturePhase.Updated:
                    float delta = 0;
                    switch (controllingDragAxis)
                    {
                        case ScreenAxis.X:
                            delta = -drag.DeltaMove.x * dragMultiplier; // invert the delta 'cause the user expects the image to follow the movement of his finger
                            break;
                        case ScreenAxis.Y:
                            delta = -drag.DeltaMove.y * dragMultiplier; // invert the delta 'cause the user expects the image to follow the movement of his finger
                            break;
                    }

                    switch (spinAxis)
                    {
                        case Axis.X:
                            _transformRotation *= Quaternion.Euler(new Vector3(delta, 0, 0)); //add rotation during drag
                            break;
                        case Axis.Y:
                            _transformRotation *= Quaternion.Euler(new Vector3(0, delta, 0)); //add rotation during drag
                            break;
                        case Axis.Z:
                            _transformRotation *= Quaternion.Euler(new Vector3(0, 0, delta)); //add rotation during drag
                            break;
                    }

                   
                    break;

                case ContinuousGesturePhase.Ended:
                    StopCoroutine("SpinTo");

                    switch (controllingDragAxis)
                    {
                        case ScreenAxis.X:
                            _releasedDeltaMove = -drag.DeltaMove.x * dragMultiplier; //rem. final drag info
                            break;
                        case ScreenAxis.Y:
                            _releasedDeltaMove = -drag.DeltaMove.y * dragMultiplier; //rem. final drag info
                            break;
                    }

                    // notify script of drag end if needed
                    if (OnDragEnd != null)
                        OnDragEnd();
                    StartCoroutine("SpinOut");
                    break; // spin out
                                   
            }
        }
    }

    // needed for a more stable interuption during the drag
    IEnumerator SpinTo()
    {
        while (true)
        {
            _transform.localRotation = Quaternion.Lerp(_transform.localRotation, _transformRotation, Time.deltaTime * 20f);
            yield return null;

        }
    }

    // the spin out coroutine
    IEnumerator SpinOut()
    {
        _angularVelocity = _releasedDeltaMove; //adopt the drag final speed

        if (minVelocityBeforeSnap < 0.1f) //adjust minimum velocity if it is too low
        {
            minVelocityBeforeSnap = 0.1f;
        }
        // notify script of spin out start if needed
        if (OnSpinOutBegin != null)
            OnSpinOutBegin();

        while (true)
        {
            _angularVelocity *= friction; //friction

            _angularVelocity = Mathf.Clamp(_angularVelocity, -maxAngularVelocity, maxAngularVelocity);

     
            // rotate the object around its spin axis
            switch (spinAxis)
            {
                case Axis.X:
                    _transform.Rotate(new Vector3(_angularVelocity, 0, 0)); //local rotation
                    break;
                case Axis.Y:
                    _transform.Rotate(new Vector3(0, _angularVelocity, 0)); //local rotation
                    break;
                case Axis.Z:
                    _transform.Rotate(new Vector3(0, 0, _angularVelocity)); //local rotation
                    break;
            }

            // snap out when rotation speed reaches specified stop value
            if (Mathf.Abs(_angularVelocity) <= minVelocityBeforeSnap)
            {
                if (OnSpinOutEnd != null)
                    OnSpinOutEnd();

                if (snapToNearest)
                {
                    StartCoroutine("Snap");
                }
                yield break;
            }
            yield return null;
        }
    }

    // snap coroutine
    IEnumerator Snap()
    {
        // reset closest child
        closestToCamera = null;

        //locate closest Transform
        LocateNearest();

        // calculate the target angle to approach, in degrees
        Vector3 snapVector = closestToCamera.position - _transform.position; //direction of spin
        snapVector.y = 0; //ignore Y
        snapVector.Normalize();

        Vector3 cameraVector = _renderingCameraTransform.forward * -1;
        cameraVector.y = 0; // ignore Y
        cameraVector.Normalize();

        //store angle to center object
        float targetAngle = Vector3.Angle(cameraVector, snapVector);

        //store sign for angle to center object
        float snapVectorDot = Vector3.Dot(_renderingCameraTransform.right, snapVector);
        float spinDirection = snapVectorDot >= 0 ? 1 : -1; // sign of dot product

        float targetRotationValue = targetAngle * spinDirection; //how much we need to rotate

        Vector3 targetRotation = _transform.localEulerAngles; // store rotation of container

        switch (spinAxis)
        {
            case Axis.X:
                targetRotation.x += targetRotationValue; // add extra rotation
                break;
            case Axis.Y:
                targetRotation.y += targetRotationValue; // add extra rotation
                break;
            case Axis.Z:
                targetRotation.z += targetRotationValue; // add extra rotation
                break;
        }
        //store time since snap started
        float startTime = Time.realtimeSinceStartup;

        // notify script of snap start if needed
        if (OnSnapBegin != null)
            OnSnapBegin();

        //time based snap, no math causes weird results when snapping
        while (true)
        {
            // calc percentage
            float percentage = (Time.realtimeSinceStartup - startTime) / snapTime;

            _transform.localRotation = Quaternion.Lerp(
                 _transform.localRotation,
                 Quaternion.Euler(targetRotation),
                 percentage);

            if (percentage >= 1) // when close even a bit, snap to it
            {
                _transform.localEulerAngles = targetRotation; // final readjust
                if (OnSnapEnd != null)
                    OnSnapEnd();
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Locate nearest child to the rendering camera
    /// </summary>
    public void LocateNearest()
    {
        //for each child, calc distance to rendering camera
        //store closesd Transform
        float closestDistance = float.MaxValue;

        foreach (Transform t in _transform)
        {
            //targeting only direct children, not nested ones
            if (t.parent == _transform)
            {
                float d = Vector3.Distance(_renderingCameraTransform.position, t.position);
                if (d < closestDistance)
                {
                    closestDistance = d;
                    closestToCamera = t;
                }
            }
        }
    }
    /// <summary>
    /// Get Deltarelease for animation smoothing
    /// </summary>
    /// <returns></returns>
    public float GetDelta()
    {
        return _releasedDeltaMove;

    }
}

/// <summary>
/// Axis enum for rotation
/// </summary>
public enum Axis
{
    X, Y, Z
}
/// <summary>
/// ScreenAxis enum for static control
/// </summary>
public enum ScreenAxis
{
    X , Y
}
