/*
 * Holds a base attach transform and the bubble bone transforms for other code to read.
 */
using UnityEngine;

public class FoamMeshScript : MonoBehaviour {

	public Transform boneBaseAttach;
	public Transform[] bubbleBones;

}
