/*
 * Reports via OnLogoChange the name of an object on layer 2 entering this trigger, only when it
 * differs from the last reported name.
 */
using UnityEngine;
using System;

public class WhichLogoTrigger : MonoBehaviour {
    string currentLogo = "disney";

    public event Action<string> OnLogoChange;

    void OnAwake() {
		OnLogoChange (currentLogo);
    }

    void OnTriggerEnter(Collider which) {
        if (which.gameObject.layer == 2  && which.gameObject.name != currentLogo) {
            Debug.Log("Triggered Entered: " + which.gameObject.name);
            this.OnLogoChange(which.gameObject.name);
            currentLogo = which.gameObject.name;
        }
    }
}
