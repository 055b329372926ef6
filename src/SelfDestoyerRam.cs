/*
 * Destroys its own game object at start when system memory in megabytes falls outside minRam to
 * maxRam.
 */
using Welrinor;
using UnityEngine;

public class SelfDestoyerRam : MonoBehaviour 
{
	public int minRam;
	public int maxRam = 1100;

	// Use this for initialization
	void Start () 
	{
		if(SystemInfo.systemMemorySize < minRam || SystemInfo.systemMemorySize > maxRam)
		{
			WelrinorLog.Info("[SelfDestoyerRam] Destroying: " + gameObject.name);
			Destroy(gameObject);
		}
	}
}
