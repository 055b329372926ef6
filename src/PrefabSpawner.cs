/*
 * Instantiates prefabs under one or more parent transforms and keeps the created objects so they
 * can be reused, hidden or destroyed. Spawn decides whether to create new objects or reactivate
 * the stored ones. Stop destroys or deactivates them according to the kill type. Each created
 * object gets a SelfDestroy with that kill type and lifetime. With autoSpawnStopWithEnable set,
 * enabling the component spawns and disabling it stops.
 */
using Welrinor;
using System;
using UnityEngine;
[RequireComponent(typeof(Transform))]
public class PrefabSpawner : MonoBehaviour
{
	/// <summary>
	/// ALL spawns every prefab at every position; ANY picks one random prefab and spawns it at
	/// every position.
	/// </summary>
	public enum SpawnType
	{
		ALL,
		ANY
	}
	
	public PrefabSpawner.SpawnType spawnType;
	public GameObject[] prefabToSpawn;
	public float maxLife = 5f;
	public SelfDestroy.KillType killType;
	public bool autoSpawnStopWithEnable;
	public Transform[] spawnPositions;
	/// <summary>
	/// Objects from the last spawn, in prefab-major order; null until the first Spawn.
	/// </summary>
	private GameObject[] myObjs;
	
	private void OnEnable()
	{
		if (this.autoSpawnStopWithEnable)
		{
			this.Spawn();
		}
	}
	
	private void OnDisable()
	{
		if (this.autoSpawnStopWithEnable)
		{
			this.Stop();
		}
	}
	
	public void Spawn()
	{
		// True when new objects must be created instead of reactivating the stored ones.
		bool flag = false;
		if (this.myObjs == null || this.myObjs.Length == 0)
		{
			flag = true;
		}
		else if (this.killType == SelfDestroy.KillType.DESTROY)
		{
			// With DESTROY the old objects may already be gone, so every Spawn creates a fresh
			// set.
			flag = true;
		}
		else if (this.killType == SelfDestroy.KillType.DEACTIVATE)
		{
			GameObject[] array = this.myObjs;
			for (int i = 0; i < array.Length; i++)
			{
				GameObject gameObject = array[i];
				// One stored object was destroyed, so the rest are destroyed too and the whole set
				// is respawned.
				if (gameObject == null)
				{
					this.Clear();
					flag = true;
					break;
				}
			}
		}
		if (flag)
		{
			if (this.spawnType == SpawnType.ALL)
			{
				// Without spawn positions, the spawner's own transform is the single parent.
				if (this.spawnPositions == null || this.spawnPositions.Length == 0)
				{
					this.myObjs = PrefabSpawner.SpawnPrefabs(this.prefabToSpawn, new Transform[]
					{
						base.transform
					}, this.killType, this.maxLife);
				}
				else
				{
					this.myObjs = PrefabSpawner.SpawnPrefabs(this.prefabToSpawn, this.spawnPositions, this.killType, this.maxLife);
				}
			}
			else if (this.spawnType == SpawnType.ANY)
			{
				if (this.spawnPositions == null || this.spawnPositions.Length == 0)
				{
					this.myObjs = PrefabSpawner.SpawnPrefabs(new GameObject[]
					{
						WelrinorRandom.pickRandom(this.prefabToSpawn)
					}, new Transform[]
					{
						base.transform
					}, this.killType, this.maxLife);
				}
				else
				{
					this.myObjs = PrefabSpawner.SpawnPrefabs(new GameObject[]
					{
						WelrinorRandom.pickRandom(this.prefabToSpawn)
					}, this.spawnPositions, this.killType, this.maxLife);
				}
			}
		}
		else
		{
			// Nothing needs respawning, so the existing objects are reactivated in place.
			GameObject[] array2 = this.myObjs;
			for (int j = 0; j < array2.Length; j++)
			{
				GameObject gameObject2 = array2[j];
				if (gameObject2 != null)
				{
					gameObject2.SetActive(true);
				}
			}
		}
	}
	
	public void Stop()
	{
		if (this.killType == SelfDestroy.KillType.DESTROY)
		{
			GameObject[] array = this.myObjs;
			for (int i = 0; i < array.Length; i++)
			{
				GameObject gameObject = array[i];
				if (gameObject != null)
				{
					UnityEngine.Object.Destroy(gameObject);
				}
			}
		}
		else if (this.killType == SelfDestroy.KillType.DEACTIVATE) 
		{
			GameObject[] array2 = this.myObjs;
			for (int j = 0; j < array2.Length; j++)
			{
				GameObject gameObject2 = array2[j];
				if (gameObject2 != null)
				{
					gameObject2.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys the stored objects but leaves the array itself in place.
	/// </summary>
	public void Clear()
	{
		GameObject[] array = this.myObjs;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			if (gameObject != null)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
	
	public static GameObject SpawnPrefab(GameObject prefabToSpawn, Transform parent, SelfDestroy.KillType killType = SelfDestroy.KillType.DESTROY, float maxLife = 5f)
	{
		// Created at the world origin; SetParent with worldPositionStays false then keeps that
		// zero as the local position, so the object sits at the parent's origin.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(prefabToSpawn, Vector3.zero, Quaternion.identity);
		gameObject.transform.SetParent(parent, false);
		SelfDestroy selfDestroy = gameObject.AddComponent<SelfDestroy>();
		selfDestroy.life = maxLife;
		gameObject.AddComponent<SetParticleSortingLayer>();
		selfDestroy.killType = killType;
		
		return gameObject;
	}
	
	public static GameObject[] SpawnPrefabs(GameObject[] prefabsToSpawn, Transform[] parents, SelfDestroy.KillType killType = SelfDestroy.KillType.DESTROY, float maxLife = 5f)
	{
		// One slot per prefab-parent pair: for example, 2 prefabs and 3 parents give 6 objects,
		// with prefab 0 under parents 0-2 and then prefab 1.
		GameObject[] array = new GameObject[prefabsToSpawn.Length * parents.Length];
		int num = 0;
		GameObject[] array2 = prefabsToSpawn;
		
		for (int i = 0; i < array2.Length; i++)
		{
			GameObject prefabToSpawn = array2[i];
			Transform[] array3 = parents;
			
			for (int j = 0; j < array3.Length; j++)
			{
				Transform parent = array3[j];
				array[num++] = PrefabSpawner.SpawnPrefab(prefabToSpawn, parent, killType, maxLife);
			}
		}
		return array;
	}
}
