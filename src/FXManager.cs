/*
 * Plays particle effects spawned from the PathologicalGames "FX" pool, using a prefab name looked
 * up from the FX enum. Awake registers the instance as the singleton. The placement overloads
 * spawn at the origin, then parent and position the object before playing its ParticleSystem. The
 * Trails and EndFX overloads only look up a name into `fxString`.
 */
using UnityEngine;
using PathologicalGames;

public class FXManager : Singleton<FXManager> {
	
	string fxString;
	
	private void Awake ()
	{
		RegisterSingleton(this);
	} 

	/// <summary>
	/// The object is spawned at the origin, parented when a parent is given, and then moved to the
	/// world position `where`. The pooled prefab must carry a ParticleSystem.
	/// </summary>
	public void StartFX(FX which, Transform parent, Vector3 where)
	{	
		fxString = GetFX(which);
		Transform ob = PoolManager.Pools["FX"].Spawn(fxString, Vector3.zero, Quaternion.identity);

		if(parent != null)
		{
			ob.parent = parent;
		}

		ob.position = where;
		ob.GetComponent<ParticleSystem>().Play();
	}

	/// <summary>
	/// Both parent and position come from `where`; with null, the effect plays unparented at the
	/// origin.
	/// </summary>
	public void StartFX(FX which, Transform where)
	{	
		fxString = GetFX(which);
		Transform ob = PoolManager.Pools["FX"].Spawn(fxString, Vector3.zero, Quaternion.identity);
		
		if(where != null)
		{
			ob.parent = where;
		}
		
		if(where != null)
		{
			ob.position = where.position;
		}
		
		ob.GetComponent<ParticleSystem>().Play();
	}
	
	public void StartFX(Trails which, Transform where)
	{
		fxString = GetFX(which);
	}
	
	public void EndFX(FX which, Transform where)
	{
		fxString = GetFX(which);
	}
	
	public void EndFX(Trails which, Transform where)
	{
		fxString = GetFX(which);
	}

	/// <summary>
	/// Any FX value not listed falls back to FX_StarBurst.
	/// </summary>
	string GetFX(FX which)
	{
		string fxName = "FX_StarBurst";
		
		switch(which)
		{			
			default: fxName = "FX_StarBurst"; break;
			case FX.SquareFlash: fxName = "FX_SquareButton_Single"; break;
			case FX.RectangleFlash: fxName = "FX_WideButton01_Single"; break;
			case FX.StarBurst: fxName = "FX_StarBurst"; break;
			case FX.CircleFlashSmall: fxName = "FX_CircleFlash_Small"; break;
			case FX.CircleFlashLarge: fxName = "FX_CircleFlash_Large"; break;
			case FX.StarShowFull: fxName = "FX_FullParticle_Star"; break;
			case FX.StarShowStreaks: fxName = "FX_FullParticle_Streeks"; break;
			case FX.StarShowHalf: fxName = "FX_HalfParticle"; break;
		}

		return fxName;
	}
	
	/// <summary>
	/// Always yields an empty string for any Trails value.
	/// </summary>
	string GetFX(Trails which)
	{
		string fxName = string.Empty;
		
		return fxName;
	}
}
