/*
 * Builds sprite names and resource paths for character poses by joining a character name with a
 * pose letter, and parses circle sprite names back into a name and a pose.
 */
using UnityEngine;

public class AvatarHelper 
{
	//! Suffixes for sprite names
	private const string CIRCLE_SUFFIX = "Circle";
	private const string BACK_SUFFIX = "Back";

	//! Returns the string segment that represents the avatar for the given parameters
	public static string GetCharacterCircleSpriteName(string characterName, int characterPose) 
	{
		char characterPoseChar = ConvertPoseIndexToChar(characterPose);
		return characterName + characterPoseChar + CIRCLE_SUFFIX;
	}

	//! Returns the resource path for the specified character and pose
	public static string GetCharacterResourceName(string characterName, int characterPose) 
	{
		//Find pose character based on the pose index
		char characterPoseChar = ConvertPoseIndexToChar(characterPose);
		//Create character resource name
		return "Pose/"+characterName+"/"+characterName+characterPoseChar;
	}

	//! Returns the resource path for the back image of the specified character
	public static string GetCharacterBackResourceName(string characterName)
	{
		return "Pose/" + characterName+ "/" + characterName + BACK_SUFFIX;
	}

	//! Converts a pose index to a character
	public static char ConvertPoseIndexToChar(int characterPose)
	{
		// Pose indices map to capital letters starting at 'A': pose 0 gives 'A' and pose 2 gives
		// 'C', so "Mickey" with pose 1 yields "MickeyBCircle" and "Pose/Mickey/MickeyB".
		return (char)(65 + characterPose);
	}

	//! Splits a given avatar sprite name and splits it into the character name and the pose index
	public static void ExtractCharacterNameAndPoseFromString(string inputString, out string characterName, out int characterPose)
	{
		int suffixLength = CIRCLE_SUFFIX.Length;
		// Assumes the input ends with the circle suffix plus one pose letter. For "MickeyBCircle"
		// (13 characters) the name is the first 13 - 6 - 1 = 6 characters, "Mickey", and the pose
		// is 'B' - 65 = 1. Input shorter than seven characters throws.
		characterName = inputString.Substring(0, inputString.Length - suffixLength - 1);
		characterPose = inputString[characterName.Length] - 65;
	}

    public static string GetStickerBookCoverLocation(string characterName)
    {
        return "Sticker/StickerBookCovers/" + characterName + "_cover";
    }
}
