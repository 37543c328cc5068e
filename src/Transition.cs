/*
 * Runs screen transitions between fsm states. Go records the destination and plays either a
 * particle effect or a white screen fade; the state change happens later, from a timer coroutine
 * or a fade-completion callback. isTransition makes Go skip the effect part while a transition
 * runs, and it is cleared by ResetNow, DoneTransit, DoneTransitTimer, SkipTo and TransitionFalse.
 * Start sets the static handle says, so other code can call Transition.says.Go without holding a
 * reference.
 */
using UnityEngine;
using System.Collections;


//This is controller for FX animaitons. We need this class to set state which will perform this anonamotion.
//And Transition is holder of AR Camera.
public class Transition : MonoBehaviour
{
    public DalvarenFSM fsm;
    public Camera transitionCamera;

    //FX Particles
    public FXTrigger[] fxTransitions;
    public FXTrigger backWhiteOut;
    public FXEmit fxEmit;

    //The duration of each transition
    public float[] transitionTimes;


    //Sound for transitions
    public string[] transitionSounds;

    //check transition
    private bool isTransition = false;
    private string destination;


    public bool testFX = false;
    public int testWhich;


    //transitional delay (mainly for slow fading...)
    private float nonPartTransTime;
    /// <summary>
    /// The delay before the fade back starts; Go sets it to 0 and raises it to 0.5 s only for the
    /// -10 transition.
    /// </summary>
    private float fadeBackDelay;

    public GameObject arCamera;

    // for transition check 
    //We need to know when we are in calendar state to play FX.
    public static bool inCalendar;
     
    //This is static methos. To access any method nonstaitc. You need to access object with the method. So,
    //now you can call Transition.says.Go();
    public static Transition says = null;

    void Start()
    {     
        //with static method you can access objects method notstaticly
        says = gameObject.GetComponent<Transition>();

        if (testFX)
        {
            // Plays the effect at testWhich once, so testWhich must be a valid index into
            // fxTransitions.
            fxTransitions[testWhich].PlayFX();
        }
       
        //false -> Anonamotions can't be showen
        transitionCamera.enabled = false;
    }

    //Rest once it is done
    IEnumerator SlowReset()
    {
        // Called after the state has changed, so the effect keeps playing for 5 s on the new
        // screen before ResetNow clears it.
        yield return new WaitForSeconds(5);
        ResetNow();
    }

    public void ResetNow()
    {

        //ResetNow will stop and clear the transition animation for all fx triggers except for index 10.
        for (int i = 0; i < fxTransitions.Length; i++)
        {
            // Index 10 is skipped because Go plays fxEmit instead of fxTransitions[10] for that
            // number.
            if (i != 10)
            {
                fxTransitions[i].StopFX();
                fxTransitions[i].ClearFX();
            }
        }

        isTransition = false;

        //false -> Anonamotions can't be showen
        transitionCamera.enabled = false;
    }
    
    //whereTo: we came to know that transition will be for Another state in all change state method
    public void Go(string whereTo, int which = -1, float dur = 0)
    {
        // Remembers which state to come back to when Settings is opened outside parent mode; this
        // runs even when the transition itself is skipped.
        if (whereTo == "Settings" && !Data.Runtime.parentMode)
        {
            Data.Runtime.stateBeforeParent = fsm.current.name;
        }
  
        // While a transition is running, only the Settings record above and the inCalendar update
        // below still take effect.
        if (!isTransition)
        {
            //stop other coroutine and all coutines
            StopAllCoroutines();

            //fade to 0 and reset      
            fadeBackDelay = 0;
            Resources.UnloadUnusedAssets();
          
            this.destination = whereTo;
            

            //The transition number 10 uses an alternate teleportation efffect
            //every other transition number plays the effect corresponding to it's index number
            if (which >= 0)
            {
                //true -> Anonamotions can be showen                
                transitionCamera.enabled = true;

                // which is used as an index into transitionSounds, fxTransitions and
                // transitionTimes, so each array needs at least which + 1 entries; an empty sound
                // name plays no audio.
                if (transitionSounds[which] != string.Empty)
                {
                    AudioController.Play(transitionSounds[which]);
                }

          
                Debug.Log("PLAYING TRANSITION: "+which);
                if (which != 10)
                {
                    //Play FE corespoing with index
                    fxTransitions[which].PlayFX();
                    
                }
                // index -> 10
                else
                {                  
                    fxEmit.EmitFX();
                }

                isTransition = true;
                
                //want to play slow migth play diff
                if (which == 3 || which == 7)
                {
                    // Numbers 3 and 7 change state from SpecialFadeTo, so their transitionTimes
                    // entries are not read and SlowReset is not started for them.
                    StartCoroutine(SpecialFadeTo());
                }
                else
                {
                    // For example, transitionTimes[2] = 1.5 changes state 1.5 s after the effect
                    // starts, and ResetNow then follows 5 s later.
                    StartCoroutine(TransitionTimer(transitionTimes[which]));
                }

                
            }
            //less than -1: Sepecil Transitions  
            else if (which == -10) 
            {
                // The -10 transition is a plain fade whose fade back waits an extra 0.5 s.
                nonPartTransTime = dur;
                fadeBackDelay = .5f;
                NonParticleTransition();
            }
                
            else if (which == -20) { //Fade Up
                nonPartTransTime = dur;
                // FadeUp uses its own fixed 0.3 s fade, so the dur stored here is not read on this
                // path.
                FadeUp();
            }
            
                //special set of transitions that use fades instead of particles 
            else //-1: Fade. 
            {
                // Any other negative number, -1 included, takes this plain fade path.
                nonPartTransTime = dur;
                NonParticleTransition();
            }
        }


        //Debug for troubleshot
        Debug.Log("WHERETO: " + whereTo);

        // inCalendar tracks the most recently requested destination, even when the transition was
        // skipped.
        if (whereTo == "Calendar")
        {
            inCalendar = true;
           
        }
        else
        {
            inCalendar = false;
        }     
    }
    
    
    //timer for transition
    IEnumerator TransitionTimer(float duration)
    {       
        yield return new WaitForSeconds(duration);
        // The state changes only after the effect has played for its full duration.
        this.fsm.ChangeState(destination);       
        StartCoroutine(SlowReset());
    }

    //skip fading while transition.Jump to the assinged state
    public void SkipTo(string whereTo)
    {
        //block out fades in case they are happening when we skip...
        isTransition = false;
        // Clears the flag first, so a Go call made right afterwards is not ignored.
        fsm.ChangeState(whereTo);
    }
    
    //transition fade to the null fade
    public void NonParticleTransition()
    {
        // The fade uses an opaque white colour.
        ScreenFade.ChangeColor(new Color(1,1,1,1), false);

        // A duration of 0 falls back to 0.3 s.
        if (nonPartTransTime == 0) nonPartTransTime = .3f; 

        // The fade to white takes 30% of the duration: with dur 1, the screen whitens in 0.3 s and
        // FadeBack then fades out over 1 s.
        ScreenFade.Fade(0f, 1f, nonPartTransTime * .3f,0, false,null,null,FadeBack);
    }

    //fade back from the null fade
    public void FadeBack()
    {
        fsm.ChangeState(destination);
        // The state is changed while the screen is fully white, so the switch is hidden;
        // DoneTransit clears the flag when the fade out ends.
        ScreenFade.Fade(1f, 0f, nonPartTransTime,fadeBackDelay,false,null, null, DoneTransit);
    }

    //special transition with fade delay
    IEnumerator SpecialFadeTo()
    {
        // The screen reaches full white about 2.05 s after Go: a 0.1 s wait, then a 1.65 s fade
        // delay, then a 0.3 s fade.
        yield return new WaitForSeconds(.1f);

        ScreenFade.ChangeColor(new Color(1, 1, 1, 1), false);
        ScreenFade.Fade(0f, 1f, .3f, 1.65f, false, null, null, SpecialFadeBack);

    }

    //special transition fade back
    public void SpecialFadeBack()
    {              
        fsm.ChangeState(destination);
        ScreenFade.Fade(1f, 0f, .3f, 0f);
        // The flag is cleared after the same 0.3 s that the fade out takes.
        StartCoroutine(DoneTransitTimer(.3f));
    }

    //delay fading
    IEnumerator DoneTransitTimer(float time = .3f)
    {
        yield return new WaitForSeconds(time);
        isTransition = false;
    }

    //stop transition
    public void DoneTransit()
    {
        isTransition = false;
    }

    public void PauseTransition()
    {
        // Toggles the flag rather than setting it, so two calls leave it where it started.
        isTransition = !isTransition;
    }


    //check whether we are in the transition
    public bool IsInTransition()
    {
        return isTransition;      
    }

    //stop all transitions 
    public void TransitionFalse()
    {
        this.isTransition = false;
    }

    //fade up
    public void FadeUp()
    {
        ScreenFade.ChangeColor(new Color(1, 1, 1, 1), false);
        // Once the screen is white, the state changes, and the screen stays white until FadeDown
        // is called.
        ScreenFade.Fade(0f, 1f, .3f, 0f, true, null, null, ChangeStateAfterFadeUp);
    }

    void ChangeStateAfterFadeUp()
    {
         fsm.ChangeState(destination);
    }

    //fade down
    public void FadeDown()
    {
        ScreenFade.Fade(1f, 0f, .3f,0, true);
    }

    //For special variants, will finish the anim in the middle of the action
    public void FinishTransitionAnimation(int which)
    {
        // which is an index into fxTransitions.
        fxTransitions[which].FinishAnim();
    }
}
