// Stand-in for the Audio Toolkit's ObjectPoolController: nothing here is marked poolable, so it instantiates and destroys as Unity does.
using UnityEngine;

public static class ObjectPoolController
{
	public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation) { return Object.Instantiate(prefab, position, rotation); }
	public static void Destroy(GameObject obj) { Object.Destroy(obj); }
}
