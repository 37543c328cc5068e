/*
 * Attaches one Character value to a GameObject for other code to read.
 */
using UnityEngine;

public class CharacterLinker : MonoBehaviour {
	public Character linkToCharacter;
}
