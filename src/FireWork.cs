/*
 * One firework rocket. Its Start coroutine launches it with a random impulse and waits its
 * lifespan. It then plays the burst, freezes the body and stops ambient effects. After five more
 * seconds it disables the trail and raises `fireWorkDies`, which the spawner uses to return it to
 * the pool.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FireWork : MonoBehaviour {

	public float lifeSpan;

	public string burstSound;
	public string shotSound;

	public Vector3 initForce;
	
	public FXTrigger deathBurst;
	
	public ParticleSystem ambientFx;

	public TrailRenderer trail;
	
	private float _lifeOut;
	private Vector3 _initForceOut;	
	
	/// <summary>
	/// Raised once at the end of the Start coroutine; it is not raised if the coroutine is stopped
	/// first.
	/// </summary>
	public event Action<GameObject> fireWorkDies;

	IEnumerator Start() {
		
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().velocity = Vector3.zero;

		ambientFx.Play();
		
		// Example: with `initForce` (10, 20, z), the impulse x lies between -10 and 10 and y
		// between 15 and 25.
		_initForceOut.x = UnityEngine.Random.Range(-initForce.x, initForce.x);
		_initForceOut.y = UnityEngine.Random.Range(initForce.y - 5f, initForce.y + 5f);
		_initForceOut.z = UnityEngine.Random.Range(-initForce.z + 15f, -initForce.z);
					
		// Lifetime is `lifeSpan` plus up to one extra second, so rockets in a show burst at
		// different times.
		_lifeOut = lifeSpan + UnityEngine.Random.Range(0f, 1f);
		
		AudioController.Play(shotSound, transform);
		
		GetComponent<Rigidbody>().AddForce(_initForceOut, ForceMode.Impulse);
		
		trail.enabled = true;
		
		yield return new WaitForSeconds(_lifeOut);
		
		AudioController.Play(burstSound, transform);
		deathBurst.PlayFX();
		
		// Making the body kinematic stops it where it burst.
		GetComponent<Rigidbody>().isKinematic = true;
		
		ambientFx.Stop();
		
		// The five-second wait lets the trail and burst play out before the trail is turned off
		// and the death event fires.
		yield return new WaitForSeconds(5);
		
		trail.enabled = false;
        
        fireWorkDies?.Invoke(gameObject);
	}
	
}
