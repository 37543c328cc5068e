// Stand-in for PathologicalGames' PoolManager: named SpawnPools that spawn registered prefabs (else blank placeholders) and keep despawned instances for reuse.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	/// <summary>The pools by name; a pool that no scene made is made on first use.</summary>
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (pools.TryGetValue(poolName, out pool) && pool != null) return pool;
				// A pool name nobody made gives a new empty pool here, unlike PoolManager, whose
				// Pools lookup throws KeyNotFoundException for an unknown name.
				pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
				pool.poolName = poolName;
				pools[poolName] = pool;
				return pool;
			}
		}
		internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }
	}

	public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
	{
		public string poolName = "";
		/// <summary>The prefabs this pool spawns, by name, as the host registers them.</summary>
		public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
		readonly List<Transform> spawned = new List<Transform>();
		readonly Dictionary<Transform, string> prefabOf = new Dictionary<Transform, string>();
		readonly List<Transform> despawned = new List<Transform>();

		void Awake()
		{
			if (poolName == "") poolName = name.EndsWith("Pool") ? name.Substring(0, name.Length - 4) : name;
			PoolManager.Pools.Add(this);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			Transform t = Take(prefabName, transform);
			t.position = pos; t.rotation = rot;
			return t;
		}

		public Transform Spawn(string prefabName, Transform parent)
		{
			Transform t = Take(prefabName, parent);
			t.localPosition = Vector3.zero; t.localRotation = Quaternion.identity;
			return t;
		}

		Transform Take(string prefabName, Transform parent)
		{
			despawned.RemoveAll(d => d == null);
			Transform t = despawned.FirstOrDefault(d => prefabOf[d] == prefabName);
			if (t != null) despawned.Remove(t);
			else
			{
				Transform prefab;
				// A prefab name the host never registered spawns a blank GameObject here, unlike
				// PoolManager, whose prefabs lookup throws KeyNotFoundException.
				if (prefabs.TryGetValue(prefabName, out prefab) && prefab != null) t = Instantiate(prefab);
				else t = new GameObject(prefabName).transform;
				t.name = prefabName + "(Clone)";
				prefabOf[t] = prefabName;
			}
			t.SetParent(parent, false);
			spawned.Add(t);
			t.gameObject.SetActive(true);
			return t;
		}

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance))
			{
				Debug.LogWarning(poolName + " didn't spawn " + (instance == null ? "null" : instance.name) + ".");
				return;
			}
			instance.gameObject.SetActive(false);
			instance.SetParent(transform, false);
			despawned.Add(instance);
		}

		public void DespawnAll() { foreach (var t in spawned.ToList()) Despawn(t); }

		/// <summary>The spawned instances (a copy, so despawning while going through them is safe).</summary>
		public IEnumerator<Transform> GetEnumerator() { spawned.RemoveAll(s => s == null); return spawned.ToList().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
