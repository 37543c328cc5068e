/*
 * Bursts numEmit particles from every inherited fxToTrigger system, then plays backSplat; with an
 * empty array, nothing emits or plays.
 */
using UnityEngine;

public class FXEmit : FXTrigger {

    public int numEmit;

    public ParticleSystem backSplat;
    public void EmitFX()
    {
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!");
        if (fxToTrigger.Length > 0)
        {
            for (int i = 0; i < fxToTrigger.Length; i++)
            {
                fxToTrigger[i].Emit(numEmit);
            }
            backSplat.Play();
        }

    }
	 
}
