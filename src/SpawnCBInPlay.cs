/*
 * Awake queues this object's destruction. Start, for a user who is not premium, puts one ad prefab
 * instance under a random spawn position and sets its location string.
 */
using UnityEngine;
using Welrinor;

public class SpawnCBInPlay : MonoBehaviour 
{
	public Transform[] spawningPositions;

	public GameObject cbInPlayPrefab;

	public string cbLocation;

	void Awake() 
	{
		Destroy(gameObject);
	}

	void Start () 
	{
		if (!WelrinorSingletonSafe<AdvManager>.Instance.IsPremiumUser())
		{
			WelrinorLog.Info("Spawning CB In play advertisement");
			Transform parent = WelrinorRandom.pickRandom(spawningPositions);
	        GameObject cb = (GameObject)Instantiate(cbInPlayPrefab);
	        cb.transform.SetParent(parent, false);
	        cb.GetComponent<InPlayAdButton>().myLocation = cbLocation;
		}
	}
}
