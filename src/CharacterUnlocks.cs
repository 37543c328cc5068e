/*
 * Pairs a character with per-pose unlock flags; the parameterless constructor leaves poses null.
 */
using UnityEngine;

public class CharacterUnlocks
{
    public Character    character;
    public bool[]       poses;

    public CharacterUnlocks()
    {
        
    }

    public CharacterUnlocks(Character newChar, bool[] unlockedPoses)
    {
        character = newChar;
        poses = unlockedPoses;
    }
}
