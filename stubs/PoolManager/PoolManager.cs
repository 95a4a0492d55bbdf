// Stand-in for PoolManager (PathologicalGames): named pools that spawn prefabs from Resources, reuse despawned instances and send OnSpawned/OnDespawned.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		/// <summary>The pool of that name, made on first use (again if the engine destroyed or dropped it).</summary>
		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				// a pool left from a world the engine has reset (tests) is not among the live objects: make it again
				if (!pools.TryGetValue(poolName, out pool) || pool == null || System.Array.IndexOf(Object.FindObjectsOfType(typeof(SpawnPool)), pool) < 0)
				{
					GameObject go = new GameObject(poolName);
					pool = go.AddComponent<SpawnPool>();
					pool.poolName = poolName;
					pools[poolName] = pool;
				}
				return pool;
			}
		}
	}

	/// <summary>Keeps the instances of each prefab: spawned ones are active, despawned ones wait inactive under the pool.</summary>
	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
		readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
		readonly Dictionary<Transform, int> spawnCount = new Dictionary<Transform, int>();

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefabName, pos, rot, null);
		}

		/// <summary>Reuses a despawned instance of the prefab or makes one from Resources.Load(prefabName); places it, activates it and sends OnSpawned.</summary>
		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
		{
			List<Transform> free;
			if (!despawned.TryGetValue(prefabName, out free)) despawned[prefabName] = free = new List<Transform>();
			Transform inst = null;
			while (inst == null && free.Count > 0)
			{
				inst = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
			if (inst == null)
			{
				GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
				if (prefab == null)
				{
					Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
					return null;
				}
				inst = ((GameObject)Instantiate(prefab, pos, rot)).transform;
			}
			inst.parent = parent != null ? parent : transform;
			inst.position = pos;
			inst.rotation = rot;
			spawned[inst] = prefabName;
			int count;
			spawnCount.TryGetValue(inst, out count);
			spawnCount[inst] = count + 1;
			inst.gameObject.SetActive(true);
			inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		/// <summary>Sends OnDespawned, deactivates the instance and keeps it under the pool for reuse.</summary>
		public void Despawn(Transform instance)
		{
			string prefabName;
			if (instance == null || !spawned.TryGetValue(instance, out prefabName))
			{
				if (instance != null) Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " is not spawned by this pool");
				return;
			}
			spawned.Remove(instance);
			instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			despawned[prefabName].Add(instance);
		}

		/// <summary>Despawns after the given seconds (scaled time), unless the instance was despawned and spawned again meanwhile.</summary>
		public void Despawn(Transform instance, float seconds)
		{
			if (instance == null) return;
			int count;
			spawnCount.TryGetValue(instance, out count);
			StartCoroutine(DespawnLater(instance, seconds, count));
		}

		IEnumerator DespawnLater(Transform instance, float seconds, int count)
		{
			yield return new WaitForSeconds(seconds);
			int now;
			if (instance == null) { spawned.Remove(instance); spawnCount.Remove(instance); yield break; }
			if (spawnCount.TryGetValue(instance, out now) && now == count && spawned.ContainsKey(instance)) Despawn(instance);
		}
	}
}
