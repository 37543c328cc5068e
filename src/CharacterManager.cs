/*
 * A registered singleton that looks up characters from the assigned CharacterList by legacy id and
 * steps through progressionList in a loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : Singleton<CharacterManager>
{
    [SerializeField]
    private CharacterList _characters;

    public List<Character> progressionList; 

    public CharacterData GetCharacterByLegacyId(int legacyId)
    {
        // Ids from 24 upward are moved down by 2, so id 25 reads list index 23.
        if (legacyId >= 24)
            legacyId -= 2;

        // Ids beyond the end of the list return the last character.
        if (legacyId >= _characters.Characters.Count)
            legacyId = _characters.Characters.Count - 1;

        return _characters.Characters[legacyId];
    }

    public CharacterList GetCharacterList()
    {
        return _characters;
    }

    /// <summary>
    /// Returns the next entry and wraps from the last one back to index 0. A character that is not
    /// in the list also gets index 0.
    /// </summary>
    public Character GetNextCharacterInProgressionLoop(Character inputCharacter)
    {
        int progressionIndex = GetProgressonListIndex(inputCharacter);

        if (progressionIndex > -1)
        {
            progressionIndex += 1;
            if (progressionIndex >= progressionList.Count)
            {
                progressionIndex -= progressionList.Count;
            }

            return progressionList[progressionIndex];
        }
                

        return progressionList[0];
    }

    public int GetProgressonListIndex(Character inputCharacter)
    {
        //if the progression list contains the input character then return the index
        if (progressionList.Contains(inputCharacter))
        {
            // The Contains check above guarantees a match, so this never returns -1.
            return progressionList.FindIndex(x => x.Equals(inputCharacter));
        }

        //the progression list does not contain the input character then return -1
        return -1;
    }

    /// <summary>
    /// Without an assigned list, Awake logs an error, pauses the editor and skips registering the
    /// singleton.
    /// </summary>
    private void Awake()
    {
        if (_characters == null)
        {
            Debug.LogError("Please assign characters list", gameObject);
            Debug.Break();
        }
        else
        {
            RegisterSingleton(this);
            Debug.Log(string.Format("Character Manager is here, has {0} characters loaded ", _characters.Characters.Count));
        }
    }
}
