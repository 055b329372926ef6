/*
 * Shows the lottery count as text, refreshed each frame, and asks the lottery manager to recheck
 * its count on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Text))]
public class SetLotteryCounter : MonoBehaviour {
	Text lotteryCount;

	void Awake() {
		lotteryCount = GetComponent<Text>();
	}

	// Use this for initialization
	void OnEnable () {
		WelrinorSingleton< DeewanaLotteryManager>.Instance.CheckDeewanaLottery();
		
	}
	
	// Update is called once per frame
	void Update () {
		// A zero or negative count leaves the label blank.
		if(WelrinorSingleton<AppData>.Instance.DeewanaLottery > 0)
		{
			lotteryCount.text = WelrinorSingleton< DeewanaLotteryManager>.Instance.DeewanaLottery.ToString();
		}
		else
		{
			lotteryCount.text = string.Empty;
		}
	}
}
