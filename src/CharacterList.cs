/*
 * A ScriptableObject asset that holds the character list. When enabled, it creates an empty list
 * if none is present and sorts the entries by LegacyId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterList : ScriptableObject
{
    public List<CharacterData> Characters;

    void OnEnable()
    {
        if (Characters == null)
            Characters = new List<CharacterData>();

        // After sorting, list position follows LegacyId order, which GetCharacterByLegacyId relies
        // on.
        Characters.Sort((first, second) => first.LegacyId.CompareTo(second.LegacyId));
    }
}
