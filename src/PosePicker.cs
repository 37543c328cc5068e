/*
 * Singleton that manages character pose visuals: it loads a character's atlas texture from an
 * asset bundle into one of several shared pose materials, enables one pose renderer on the
 * PoseHolder and spawns pooled cut poses. The material slot chosen by LoadAtlas in _cutMatIndex is
 * reused by ShowPose and UnloadPrevious, so LoadAtlas must run before ShowPose for the pose to get
 * the right material. Materials without an atlas hold emptyTexture, which Awake also publishes to
 * the runtime data.
 */
using UnityEngine;
using System.Collections.Generic;

using PathologicalGames;


public class PosePicker: Singleton<PosePicker> {
    public string[] atlas;
    public string[] cutPoses;

    public PoseHolder poseHolder;

    public Material[] poseMaterials;
	
	public Texture2D emptyTexture;


    public Texture2D[] textures;

    int _cutMatIndex = 0;
	
    public GameObject curPose;
	
	int _lastPose = -1;

    int _lastLoaded = -1;


    void Awake()
    {
        RegisterSingleton(this);
        Data.Runtime.emptyTexture = emptyTexture;
    }

    /// <summary>
    /// Uses the first atlas name containing the character string; with no match it keeps the
    /// default name and the previous _cutMatIndex.
    /// </summary>
    public void LoadAtlas(string character)
    {
        string atlasName = "Ariel_LightningMcQueen_Atlas";
        for (int i = 0; i < atlas.Length; i++)
        {
            if (atlas[i].Contains(character))
            {
                atlasName = atlas[i];
                _cutMatIndex = i; 
                break;
            }
        }

        Material poseMat = poseMaterials[_cutMatIndex];

        bool shouldLoad = false;

        // A material needs loading when it has no texture or holds the placeholder named Empty;
        // otherwise _lastLoaded becomes -1 so UnloadPrevious does nothing.
        if (poseMat.mainTexture == null)
        {
            shouldLoad = true;
        }
        else if (poseMat.mainTexture.name == "Empty")
        {
            shouldLoad = true;
        }
        else 
        {
            //already loaded
            _lastLoaded = -1;
        }



        if (shouldLoad)
        {
            _lastLoaded = _cutMatIndex;

            textures[_cutMatIndex] = AssetBundleFileManager.Instance.LoadAsset<Texture2D>("Pose/Atlases/" + atlasName);

            poseMat.mainTexture = textures[_cutMatIndex];
        }

    }

    public GameObject GetCurrentPose()
    {
        return curPose;
    }


    public void UnloadPrevious()
    {
        // Frees the atlas last loaded by LoadAtlas only when its material's name differs from the
        // current one, putting the placeholder back before unloading the texture.
        if(_lastLoaded >= 0 && (poseMaterials[_lastLoaded].name != poseMaterials[_cutMatIndex].name))
        {
            poseMaterials[_lastLoaded].mainTexture = emptyTexture;
            Resources.UnloadAsset(textures[_lastLoaded]);
            textures[_lastLoaded] = null;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Cleans up the all but the material.
    /// </summary>
    public void Cleanup()
    {
        // Keeps the atlas matching the current brusher's avatar, defaulting to material 0 when
        // none matches, and frees every other loaded atlas whose material name differs.
        int _charMaterial = 0;

        for (int i = 0; i < atlas.Length; i++)
        {
            if (atlas[i].Contains(Data.Runtime.currentBrusher.avatar))
            {
                _charMaterial = i;
                break;
            }
        }

        for (int i = 0; i < poseMaterials.Length; i++)
        {
            if ((poseMaterials[i].name != poseMaterials[_charMaterial].name) && (textures[i] != null))
            {
                poseMaterials[i].mainTexture = emptyTexture;
                Resources.UnloadAsset(textures[i]);
                textures[i] = null;
            }
        }
    }

    /// <summary>
    /// Spawns the cut.
    /// </summary>
    /// <param name="character">Character.</param>
    /// <param name="what">What.</param>
    /// <param name="where">Where.</param>
    public void SpawnCut(string character, int what, Transform where)
    {
        if (character != string.Empty)
        {

            // what selects the cut variant: 1 gives B, 2 gives C, any other value gives A; the
            // prefab name is the character string followed by that suffix.
            string whatCut = "A_Cut";
            switch (what)
            {
                case 1:
                    whatCut = "B_Cut";
                    break;
                case 2:
                    whatCut = "C_Cut";
                    break;
            }

            try
            {
                // Spawned under where, then reset to the parent's origin at unit scale with no
                // rotation. A KeyNotFoundException is caught and logged rather than passed on.
                Transform spawnPose = PoolManager.Pools["CutPose"].Spawn(character + whatCut, where);

                spawnPose.localPosition = Vector3.zero;
                spawnPose.localScale = new Vector3(1f,1f,1f);
				spawnPose.localRotation = Quaternion.identity;

                spawnPose.gameObject.GetComponent<RenderQueueSetter>().SetRenderQueue();
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                Debug.Log("Couldn't find pose with name " + character + whatCut);
            }

        }
    }

    /// <summary>
    /// Shows the pose.
    /// </summary>
    /// <param name="character">Character.</param>
    /// <param name="what">What.</param>
    public void ShowPose(string character, int what = -1)
    {
        // Hides the previously shown pose before enabling the new one.
        if (_lastPose >= 0)
        {
            poseHolder.poses[_lastPose].enabled = false;
        }

        if (what < 0)
        { what = 0; }

        // The pose index is the first cutPoses entry containing the character, or 0 when none
        // does, plus the variant offset; a match at 30 with what 2 shows pose 32.
        _lastPose = 0;

        for (int i = 0; i < cutPoses.Length; i++)
        {
            if (cutPoses[i].Contains(character))
            {
                _lastPose = i;
                break;
            }
        }

        _lastPose += what;
		if (_lastPose >= 90)
		{
			_lastPose--;
		}


        poseHolder.poses[_lastPose].enabled = true;

        // The pose renderer takes the material chosen by the last LoadAtlas call.
        poseHolder.poses[_lastPose].gameObject.GetComponent<Renderer>().material = poseMaterials[_cutMatIndex];

        poseHolder.poses[_lastPose].gameObject.GetComponent<RenderQueueSetter>().SetRenderQueue();

        curPose = poseHolder.poses[_lastPose].gameObject;
    }
    
    public void Reset()
    {
        _cutMatIndex = 0;
    }

    /// <summary>
    /// Cleans up all the spawns in a pools child.
    /// </summary>
    /// <param name="pool">Pool.</param>
    public void CleanSpawns(string pool)
    {
        var poolObject = PoolManager.Pools[pool];

        // Despawns each child transform of the named pool.
        foreach (Transform child in poolObject)
        {
            PoolManager.Pools[pool].Despawn(child);
        }
    }
}
