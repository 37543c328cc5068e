/*
 * A ScriptableObject asset that holds one character's settings: its sticker book, its legacy
 * identity, the skip-button sprite, an effect index, its animation or movie data, and its theme
 * music.
 */
using UnityEngine;

public class CharacterData : ScriptableObject
{
    public string Name;
    public StickerBookData Book;

    /// <summary>
    /// CharacterList sorts by this value and CharacterManager looks characters up by their position
    /// after that sort, so these values decide where each character sits in the list.
    /// </summary>
    [Tooltip("Crefully set to enum int values, used for serialization")]
    public int LegacyId;
    
    [Tooltip("Crefully set to enum name, used for serialization")]
    public string LegacyName;    

    #region Skip Button
    public string SkipButtonSpriteName;
    public UIAtlas SkipButtonSpriteAtlas;
    #endregion

    #region Effect
    public int EffectIndex;
    #endregion

    #region Character Animation
    public bool IsMovie;

    public string AnimationPrefab;
    public string AnimationWatchPrefab;
    public float AnimationDelay;

    public string MoviePath;
    public string MovieAudio;
    public float MovieTimeBeforeTransitionOut;
    #endregion

    #region Theme Music
    public string ThemeMusic;
    #endregion Theme Music

    void OnEnable()
    {        

    }
}
