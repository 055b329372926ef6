/*
 * Holds device capability flags computed once in Awake from memory size and screen resolution. It
 * also passes through coin and lottery state read from other managers, and other code sets billing
 * support through SetBillingSupported.
 */
using Welrinor;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class AppData : WelrinorSingleton<AppData> {
    public bool CanAnimate { get; private set; }
    public bool NeedHdResources { get; private set; }
    public int MaxImageSize { get; private set; }
    public bool IsBillingSupported { get; private set; }

    public ObscuredBool InfiniteCoins { 
        get {
        return CoinManager.Instance.hasInfiniteCoins;
        }
    }

    public ObscuredInt DeewanaLottery {
        get { 
            return DeewanaLotteryManager.Instance.DeewanaLottery; 
        }
    }

    public ObscuredBool InfiniteLottery {
        get
        {
            return  DeewanaLotteryManager.Instance.InfiniteLottery;
        }
    }

    public bool KeepRotationFixed () {
        return false;
    }

    public void SetBillingSupported(bool value)
    {
        IsBillingSupported = value;
    }

    void Awake() {
        base.Awake();

        CanAnimate = true;
        NeedHdResources = false;

        SetCanPlayAnimation ();
        SetNeedHdGraphics ();
        SetMaxImageSize ();
    }

    void SetCanPlayAnimation() {
		// Animation needs at least 300 MB of system memory, as Unity reports memory in megabytes.
		CanAnimate = SystemInfo.systemMemorySize >= 300;
    }

	void SetNeedHdGraphics() {
		// The shorter screen side decides, so a 1080x1920 screen gets HD resources and a 720x1280
		// screen does not.
		if (Mathf.Min (Screen.height, Screen.width) >= 1000) 
			NeedHdResources = true;
        else
			NeedHdResources = false;
	}

	void SetMaxImageSize() {
		// The cap is the smaller of the RAM tier and the longest screen side passed through
		// GetLowerBinaryInt. For example, 1500 MB of RAM caps it at 1024 whatever the screen.
		int screenSideMax = Welrinor.WelrinorUILib.GetLowerBinaryInt(Mathf.Max(Screen.width, Screen.height));
		MaxImageSize = Mathf.Min (GetMaxImageSizeBasedOnRam (), screenSideMax);
	}

	int GetMaxImageSizeBasedOnRam() {
		// A zero or negative reading means the size is unknown, so 512 is used instead of one of
		// the tiers below.
		if (SystemInfo.systemMemorySize <= 0) {
			WelrinorLog.Error ("Cannot retrieve System memory size");
			return 512;
		}

		if (SystemInfo.systemMemorySize >= 2000) 
			return 2048;

		if (SystemInfo.systemMemorySize >= 850) 
			return 1024;

		if (SystemInfo.systemMemorySize >= 650)
			return 512;

		if (SystemInfo.systemMemorySize >= 400)
			return 256;

		if (SystemInfo.systemMemorySize >= 300)
			return 160;

		if (SystemInfo.systemMemorySize >= 200)
			return 128;

		return 64;
	}
}
