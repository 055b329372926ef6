/*
 * Keeps the set of purchased celebrity ids, loaded from the ObscuredPrefs key "CELEBS" on Start
 * and written back only after Add has changed it, on destroy, on pause, or on quit when not
 * already paused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Welrinor;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class PurchasedCelebrityList : WelrinorSingleton<PurchasedCelebrityList> {

	private HashSet<string> purchasedCelebs= new HashSet<string>();
	/// <summary>
	/// The saved form puts this delimiter after each id, e.g. "a|||b|||"; Read drops the trailing
	/// empty piece.
	/// </summary>
	private string delim = "|||";
    bool pauseStatus = false;
    bool isDirty = false;

    string purchasedCelebsString
    {
        get
        {
            string result = string.Empty;
            foreach (string s in purchasedCelebs)
            {
                result += s + " , ";
            }
            return result;
        }
    }
	// Use this for initialization
	void Start () {
		Read();
	}
	
	void OnDestroy () {
        if (isDirty)
        {
			Save();
        }
	}

    void OnApplicationQuit()
    {
        base.OnApplicationQuit();
        // Skipped while paused, since pausing already saved pending changes.
        if (!(pauseStatus) && isDirty)
        {
            Save();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        this.pauseStatus = pauseStatus;
        if (pauseStatus && isDirty)
        {
            Save();
        }
    }

	public void Add(string id)
	{
		// A repeated id is logged and ignored, leaving the set and dirty flag unchanged.
		if (purchasedCelebs.Contains (id)) {
			WelrinorLog.Error("[Rejecting] Adding again to purchasedCelebs: " + id);
			return;
		}

		purchasedCelebs.Add (id);
        isDirty = true;

		WelrinorLog.Dbg ("Added to purchaseCeleb = " + id);
	}

	public bool HasPurchased(string id)
	{
		return purchasedCelebs.Contains (id);
	}

	void Read()
	{
		// With no stored key the set stays as it is; either way it starts clean.
		if (ObscuredPrefs.HasKey ("CELEBS")) {
			string temp = ObscuredPrefs.GetString ("CELEBS",string.Empty);
			string[] celebsArray = temp.Split(new string[]{delim},StringSplitOptions.RemoveEmptyEntries);

			purchasedCelebs = new HashSet<string> (celebsArray);
		}
        isDirty = false;
	}

	void Save()
	{
		StringBuilder tempSb = new StringBuilder (1000);
		foreach (var c in purchasedCelebs) {
			tempSb.Append (c);
			tempSb.Append (delim);
		}
		ObscuredPrefs.SetString ("CELEBS", tempSb.ToString ());
        isDirty = false;

		WelrinorLog.Dbg ("Saved = " + purchasedCelebsString);
	}
}
