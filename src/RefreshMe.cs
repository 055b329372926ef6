using System.Collections;
using Welrinor;
using UnityEngine.UI;
using UnityEngine;

public class RefreshMe : WelrinorSingleton<RefreshMe>
{
    /// <summary>
    /// The object stays inactive until the end of the current frame, then its layout is rebuilt on
    /// re-enable.
    /// </summary>
    public void Refresh(GameObject go)
    {
        // Turn it off and on to make it refresh layout
        go.SetActive(false);
        StartCoroutine("RefreshMyselfCoroutine", go);
    }

    IEnumerator RefreshMyselfCoroutine(GameObject go)
    {
        WelrinorLog.Dbg("RefreshGridCoroutine is called.", null);
        yield return new WaitForEndOfFrame();
        go.SetActive(true);
        //let's wait for arranging its childer on new frame.
        yield return null;
        WelrinorLog.Dbg("RefreshGridCoroutine is finished.", null);
    }
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
