/*
 * Runs each test against a new Game built on a temporary data folder. Launch disposes any running
 * game, resets static state of the ad, billing, notification, camera and plus-button classes, and
 * starts a Game that runs its before commands and then a wait. Do sends typed commands and appends
 * their output to log, which asserts search. Relaunching on the same folder tests what a restart
 * keeps, while NewDir gives a fresh folder; Dispose deletes every folder. The helpers read the
 * live game, so a test calls Launch before any of them, since game is null until then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using Xunit;

namespace SelfieGame.Tests
{
	// One test per job of shared/JOBS.md, run through the levels and typed commands of examples/Host.
	public sealed class JobTests : IDisposable
	{
		/// <summary>
		/// Every folder made by NewDir, including dir; Dispose deletes each one.
		/// </summary>
		readonly List<string> dirs = new List<string>();
		/// <summary>
		/// The test's own data folder, made in the constructor; Picture writes into it, and Launch
		/// uses it unless data is given.
		/// </summary>
		readonly string dir;
		/// <summary>
		/// Null until the first Launch; each Launch disposes it and replaces it.
		/// </summary>
		Game game;
		/// <summary>
		/// Output of every Do since the last Launch, which clears it, so an assert on log sees only
		/// the current launch, its before commands and its wait.
		/// </summary>
		string log = "";

		public JobTests()
		{
			dir = NewDir();
		}

		string NewDir()
		{
			string d = Path.Combine(Path.GetTempPath(), "selfie-job-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(d);
			dirs.Add(d);
			return d;
		}

		// A launch of the game on the data folder (the test's own unless given); the device's records start empty,
		// its pending notifications stay (the device keeps them). Runs the commands, then waits for the main level.
		void Launch(bool offline = true, string data = null, string resources = null, string www = null, float wait = 4, params string[] before)
		{
			// The previous game is disposed before the statics below are reset and the new one is
			// built.
			game?.Dispose();
			// Reset on every launch; Job16 passes "device notification 3" in before to launch from
			// a notification.
			AndroidNotificationManager.LaunchNotificationId = -1;
			AN_PlusButton.Last = null;
			UM_Camera.NextPickedFile = null;
			// All three ad networks are set to fill again, so an earlier launch's setting does not
			// carry over.
			ChartboostSDK.Chartboost.AdsAvailable = UnityEngine.Advertisements.Advertisement.AdsAvailable = iAdBannerController.AdsAvailable = true;
			OnePF.OpenIAB.ClearTestPurchases();
			log = "";
			TestWorld.FreshLaunchStatics();
			// With data left null the game reuses dir, which holds what a restart keeps (Job20
			// finds PlayerPrefs.json there).
			game = new Game(data ?? dir, offline, 0, resources, WelrinorLog.LoggingLevel.INFO, www);
			// The before commands run right after the game is built and ahead of the wait, so they
			// take effect during the launch, as "device billing off" does in Job13.
			Do(before);
			// InvariantCulture keeps 3.1f written as "3.1" and not "3,1" under a culture with a
			// decimal comma.
			Do("wait " + wait.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Runs the commands in order and returns their outputs joined by newlines, appending the
		/// same text plus a newline to log; with no commands it returns "" and log gains only a
		/// newline.
		/// </summary>
		string Do(params string[] commands)
		{
			var output = new List<string>();
			foreach (string c in commands)
				output.Add(game.Execute(c));
			log += string.Join("\n", output) + "\n";
			return string.Join("\n", output);
		}

		/// <summary>
		/// Returns whatever game.Find gives; Job01 shows it is null for a missing object.
		/// </summary>
		GameObject Go(string name) => game.Find(name);
		/// <summary>
		/// Throws when the object is missing, so use Shown or Go first where absence is possible.
		/// </summary>
		T Get<T>(string name) where T : Component => game.Find(name).GetComponent<T>();
		/// <summary>
		/// False both for a missing object and for one inactive in the hierarchy.
		/// </summary>
		bool Shown(string name) => game.Find(name) != null && game.Find(name).activeInHierarchy;
		/// <summary>
		/// Every Text below the object, joined with " | ", so a price can be found among a button's
		/// labels.
		/// </summary>
		string Texts(string name) => string.Join(" | ", Go(name).GetComponentsInChildren<Text>().Select(t => t.text));
		static int Coins => CoinManager.Instance.Coins;

		// The newest open dialog as "title: text" (empty when none).
		static string Dialog()
		{
			// Inactive dialogs are skipped, so a dialog that has been closed gives "".
			var d = EngineHost.AllGameObjects().Select(g => g.GetComponent<WelrinorDialogUI>()).LastOrDefault(x => x != null && x.gameObject.activeInHierarchy);
			return d == null ? "" : d.titleText.text + ": " + d.mainText.text;
		}

		// The rest of the last line of the text that holds the part, after the part.
		static string Line(string text, string part)
		{
			// Last throws when no line holds the part, failing the test there; IndexOf takes the
			// first match in that line, so Line("x\n[Tag] copied: hi", "copied: ") gives "hi".
			string line = text.Split('\n').Last(l => l.Contains(part));
			return line.Substring(line.IndexOf(part) + part.Length);
		}

		string Picture(string name, int width, int height)
		{
			// Writes a PNG of the given size into dir and returns its path for a "pick" command.
			string path = Path.Combine(dir, name);
			File.WriteAllBytes(path, new Texture2D(width, height).EncodeToPNG());
			return path;
		}

		/// <summary>
		/// The first click on a face does not add it and the second does, as Job06 checks, so
		/// salman is clicked twice.
		/// </summary>
		string AddFreeCeleb() => Do("click CelebrityButton", "toggle Tab_Free on", "click salman", "click salman");

		public void Dispose()
		{
			game?.Dispose();
			// An IOException while deleting is ignored, so one folder still in use does not fail
			// the test or stop the others.
			foreach (var d in dirs)
				try { Directory.Delete(d, true); } catch (IOException) { }
		}

		[Fact]
		public void Job01_Start_LoadingScreenFillsThenMainLevelWithManagers()
		{
			// At 3.1 seconds the loader is still up with its bar between 0.1 and 1; one more
			// second reaches the main level.
			Launch(wait: 3.1f);
			Assert.True(Shown("LoaderScene"));
			Assert.InRange(Get<Image>("Progress").fillAmount, 0.1f, 1f);
			Assert.Null(Go("Bollywood"));
			Do("wait 1");
			Assert.True(Shown("Bollywood"));
			Assert.Null(Go("LoaderScene"));
			Assert.Equal(1024, AppData.Instance.MaxImageSize);
			Assert.True(Setting.Instance.userSetting.soundOn);
			Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		}

		[Fact]
		public void Job02_Config_FetchedKeptAndUsedOffline()
		{
			Launch(offline: false, wait: 5);
			Assert.Contains("amitabh", PlayerPrefs.GetString(ConfigDownloader.PREFS_KEY));
			// The fetched config sets the celebrity interstitial threshold to 3.
			Assert.Equal(3, ConfigDownloader.Config.Advertisements.Thresholds[(int)ConfigDownloader.Config.Advertisements.INTERSTITIAL_THRESHOLD.CELEBRITY]);
			Assert.Contains(DailySale.GetActiveSale(DailySale.SaleInfo.Type.ITEM_DISCOUNT), s => s.itemDiscountInfo.itemId == "amitabh");
			Assert.True(Directory.Exists(Path.Combine(dir, "CelebrityBundles", "android_more")));
			// The offline relaunch on the same folder must keep the config and its sale from the
			// first launch.
			Launch(offline: true, wait: 5);
			Assert.Contains("Config download failed, keeping the current config", log);
			Assert.Contains(ConfigDownloader.Config.Sale.ITEM_DISCOUNT_SALE, s => s.itemDiscountInfo.itemId == "amitabh");
			Assert.Contains(DailySale.GetActiveSale(DailySale.SaleInfo.Type.ITEM_DISCOUNT), s => s.itemDiscountInfo.itemId == "amitabh");
		}

		[Fact]
		public void Job03_CelebrityGrid_TabsWithServerPackCachedAndNoInternetRetry()
		{
			Launch(offline: false, wait: 5);
			Do("click CelebrityButton", "toggle Tab_Gold on");
			var gold = Go("Grid_Gold").GetComponentsInChildren<CelebrityIcon>().ToDictionary(i => i.celebrityIconInfo.id);
			Assert.Contains("ranbir", gold.Keys);
			Assert.Contains("anushka", gold.Keys);
			Assert.True(gold["akshay"].lockImage.activeSelf);
			Assert.True(gold["amitabh"].saleImage.activeSelf);
			Launch(offline: true);
			Assert.Contains("Loading assetbundle from Persistent cache", log);
			Do("click CelebrityButton", "toggle Tab_Gold on");
			Assert.Contains(Go("Grid_Gold").GetComponentsInChildren<CelebrityIcon>(), i => i.celebrityIconInfo.id == "anushka");
			// A corrupt cached pack is deleted, so the launch after downloads it again.
			File.WriteAllText(Path.Combine(dir, "CelebrityBundles", "android_more", "1"), "corrupt");
			// The first online launch finds and deletes the corrupt pack; the second downloads it
			// again.
			Launch(offline: false, wait: 5);
			Launch(offline: false, wait: 5);
			Do("click CelebrityButton", "toggle Tab_Gold on");
			Assert.Contains(Go("Grid_Gold").GetComponentsInChildren<CelebrityIcon>(), i => i.celebrityIconInfo.id == "anushka");
			// Mistake: offline on a build without its default pack, so under 10 faces.
			string empty = NewDir();
			// A new data folder has no kept config or pack, and the empty resources folder has no
			// default pack either.
			Launch(data: NewDir(), resources: empty);
			Do("click CelebrityButton");
			Assert.StartsWith("No Internet:", Dialog());
			// Offline, Retry tries the config again and fails again.
			Assert.Contains("Config download failed", Do("click Retry"));
			// Online, Retry fetches the config again; the pack it names is not processed twice.
			Launch(offline: false, data: NewDir(), resources: empty, wait: 5);
			Do("click CelebrityButton");
			// Three seconds give the retried download time to finish before the output is checked.
			string retried = Do("click Retry", "wait 3");
			Assert.Contains("Config downloaded and kept", retried);
			Assert.DoesNotContain("[BundleManager] Loading assetbundle", retried);
		}

		[Fact]
		public void Job04_ImportPhoto_PickedPictureBecomesThePhoto()
		{
			File.WriteAllText(Path.Combine(dir, "notimage.txt"), "not a picture");
			Launch();
			// pick sets the file the import button receives; a text file must be refused with the
			// error sound and toast, leaving the photo empty.
			string output = Do("pick " + Path.Combine(dir, "notimage.txt"), "click ImportPhotoButton");
			Assert.Contains("errorSound", output);
			Assert.Contains("[Toast] Error - Please retry", output);
			Assert.Null(Get<Image>("Photo").sprite);
			Do("pick " + Picture("photo.png", 64, 96), "click ImportPhotoButton", "wait 1");
			var photo = Get<Image>("Photo").sprite;
			Assert.NotNull(photo);
			Assert.Equal(64, photo.texture.width);
			Assert.Equal(96, photo.texture.height);
		}

		[Fact]
		public void Job05_UnlockCelebrity_CoinsSpentLockGoneKeptAfterRestart()
		{
			Launch();
			int before = Coins;
			Do("click CelebrityButton", "toggle Tab_Bronze on");
			// A bronze face (25 coins) that no launch sale has made free.
			string id = Go("Grid_Bronze").GetComponentsInChildren<CelebrityIcon>().First(i => !i.saleImage.activeSelf).celebrityIconInfo.id;
			Do("click " + id);
			// Exactly one bronze price of 25 is taken.
			Assert.Equal(before - 25, Coins);
			Assert.False(Get<CelebrityIcon>(id).lockImage.activeSelf);
			Launch();
			// The coins and the unlock are read again after a relaunch on the same folder.
			Assert.Equal(before - 25, Coins);
			Do("click CelebrityButton", "toggle Tab_Bronze on");
			Assert.False(Get<CelebrityIcon>(id).lockImage.activeSelf);
			// Mistake: a gold face costs more than is left.
			Do("toggle Tab_Gold on", "click akshay");
			Assert.Equal(before - 25, Coins);
			Assert.True(Get<CelebrityIcon>("akshay").lockImage.activeSelf);
			Assert.StartsWith("Not enough coins:", Dialog());
		}

		[Fact]
		public void Job06_AddCelebrity_CutOutWithFullImageOnPhoto()
		{
			Launch();
			Do("click CelebrityButton", "toggle Tab_Bronze on", "click priyanka");
			// The first click only unlocks or selects the face; nothing is added yet.
			Assert.Empty(Go("CelebrityImages").GetComponentsInChildren<CelebrityImage>());
			Do("click priyanka");
			var cutout = Assert.Single(Go("CelebrityImages").GetComponentsInChildren<CelebrityImage>());
			Assert.Equal("priyanka [CelebrityImage]", cutout.name);
			Assert.Contains(cutout.GetComponentsInChildren<Image>(), i => i.sprite != null && i.sprite.name == "priyanka_chopra");
			Assert.False(Shown("CelebrityIconPanel"));
			Assert.True(Shown("DrawingCanvasPanel"));
		}

		[Fact]
		public void Job07_EditCutOut_SelectMoveScaleTurnFlipDeselectDelete()
		{
			Launch();
			AddFreeCeleb();
			Do("tap salman");
			Assert.True(Shown("FlipButton") && Shown("DeleteButton") && Shown("DoneButton"));
			// The drag, pinch, twist and flip all act on the selected cutout; the wait lets the
			// flip finish.
			Do("drag salman 100 200", "pinch out 100", "twist 90", "click FlipButton", "wait 1");
			var t = Go("salman [CelebrityImage]").transform;
			Assert.Equal(new Vector2(100, 200), new Vector2(t.position.x, t.position.y));
			// The third argument is xUnit's decimal precision, so 1.5 is compared to two places.
			Assert.Equal(1.5f, t.localScale.x, 2);
			Assert.Equal(45f, t.localEulerAngles.z, 1);
			// The flip is read on the foreground child's y rotation, not on the cutout's own
			// transform.
			Assert.Equal(180f, t.GetComponent<PhotoEditor>().foreground.transform.localEulerAngles.y, 1);
			Do("tap none");
			Assert.False(Shown("FlipButton") || Shown("DeleteButton"));
			Do("tap salman", "click DeleteButton");
			Assert.Empty(Go("CelebrityImages").GetComponentsInChildren<CelebrityImage>());
		}

		[Fact]
		public void Job08_Selfie_CaptureShownCountedAndSavedOrSaveButton()
		{
			Launch();
			string gallery = Path.Combine(dir, "Gallery");
			Do("pick " + Picture("tall.png", 300, 900), "click ImportPhotoButton", "wait 1", "click SelfieButton", "wait 2");
			Assert.True(Shown("ScreenshotImage"));
			// The 300 by 900 picture is 1:3, so a frame 1280 high is 1280 / 3 ≈ 426.7 wide, which
			// gives 426 or 427 after rounding.
			var shot = Get<Image>("ScreenshotImage").sprite.rect;                // the frame follows the picture's shape
			Assert.Equal(1280, shot.height);
			Assert.InRange(shot.width, 426, 427);
			Assert.Equal(1, LocalAnalytics.Instance.GetAppNumTimesLevelPlayed());
			Assert.Single(Directory.GetFiles(gallery, "*.png"));
			// With saving on, the capture is already in the gallery, so no SaveButton is offered.
			Assert.False(Shown("SaveButton"));
			// With Setting_SavePhoto off the selfie is still counted but not written, so the
			// gallery keeps one file until SaveButton is pressed.
			Do("click CloseScreenshotButton", "click SettingsButton", "toggle Setting_SavePhoto off", "click CloseSettingsButton", "click SelfieButton", "wait 2");
			Assert.Equal(2, LocalAnalytics.Instance.GetAppNumTimesLevelPlayed());
			Assert.Single(Directory.GetFiles(gallery, "*.png"));
			Do("click SaveButton", "wait 0.5");
			Assert.Equal(2, Directory.GetFiles(gallery, "*.png").Length);
			// Two presses in one frame take one capture, which is then saved.
			Do("click CloseScreenshotButton");
			var selfie = Get<Button>("SelfieButton");
			// Invoking onClick twice with no wait between puts both presses in one frame.
			selfie.onClick.Invoke();
			selfie.onClick.Invoke();
			Do("wait 2", "click SaveButton", "wait 0.5");
			Assert.Equal(3, Directory.GetFiles(gallery, "*.png").Length);
		}

		[Fact]
		public void Job09_Share_TextNamesCelebrityCopiedAndSharedWithPicture()
		{
			Launch();
			// Mistake: nothing to share before a selfie.
			Assert.Contains("Share: No screenshot", Do("click ShareButton"));
			Assert.DoesNotContain("[UM_ShareUtility]", log);
			AddFreeCeleb();
			// Line keeps the rest of the share line, which holds the text and then " | image: "
			// and a path.
			string share = Line(Do("click SelfieButton", "wait 2", "click ShareSelfieButton"), "[UM_ShareUtility] Share");
			Assert.Contains("#SalmanKhan", share);
			// The shared text must be exactly what the pasteboard copied.
			Assert.Contains(": " + Line(log, "[UniPasteBoard] copied: ") + " | image: ", share);
			Assert.True(File.Exists(Line(share, " | image: ")));
			Assert.Contains("@BeingSalmanKhan", Line(Do("click TwitterButton"), "[UM_ShareUtility] Twitter: "));
			string facebook = Do("click FacebookButton", "wait 1.5");
			Assert.Contains("[UM_ShareUtility] Facebook: ", facebook);
			Assert.Contains("#SalmanKhan", Line(facebook, "[UniPasteBoard] copied: "));
		}

		[Fact]
		public void Job10_WelcomeBonus_CoinsAddedNextIn6Hours()
		{
			Launch();
			int before = Coins;
			Do("click BonusButton", "click WelcomeBonusButton", "wait 3");
			Assert.True(Coins > before);
			// After the 3 second wait the six-hour timer reads 05:59 and some seconds.
			Assert.StartsWith("05:59:", Get<Text>("WelcomeBonusTimer").text);
			Assert.Equal("", Dialog());
			// Mistake: not ready again yet, coins are offered instead.
			int after = Coins;
			Do("click WelcomeBonusButton", "wait 3");
			Assert.Equal(after, Coins);
			// A second press before the timer runs out pays nothing and opens a dialog offering
			// coins.
			Assert.Contains("coins for", Dialog());
		}

		[Fact]
		public void Job11_Lottery_PickPaysLotteryCountDownScorePosted()
		{
			Launch(wait: 6);
			int before = Coins;
			Do("click BonusButton", "click LotteryButton", "click Card2", "wait 8");
			int paid = Coins - before;
			// A card pays 5 or 50 coins plus any bonus sale on that amount.
			Assert.Contains(paid, new[] { 5 + SaleManager.Instance.GetBonusSaleValue(5), 50 + SaleManager.Instance.GetBonusSaleValue(50) });
			Assert.Equal(2, (int)DeewanaLotteryManager.Instance.DeewanaLottery);
			Assert.Contains("submitted to lottery.longestrun", log);
			Assert.False(Shown("WinPanel"));
			// Each pick uses one lottery, so two more picks take the count from 2 to 0.
			for (int i = 0; i < 2; i++)
				Do("click BonusButton", "click LotteryButton", "click Card1", "wait 8");
			Assert.Equal(0, (int)DeewanaLotteryManager.Instance.DeewanaLottery);
			// Mistake: no lottery left, more lottery is offered.
			Do("click BonusButton", "click LotteryButton");
			Assert.False(Shown("WinPanel"));
			Assert.Contains("lottery for", Dialog());
		}

		[Fact]
		public void Job12_RewardedVideo_CoinsAddedAfterTheVideo()
		{
			Launch(offline: false);
			int before = Coins;
			Do("click BonusButton", "click VideoButton");
			// Nothing is paid until the video ends.
			Assert.Equal(before, Coins);
			Do("wait 5");
			// VideoCoins shows the reward, which is paid after the wait.
			Assert.Equal(before + int.Parse(Get<Text>("VideoCoins").text), Coins);
		}

		[Fact]
		public void Job13_Shop_ItemsBuyDialogUnpaidStoreAndTestPurchaseAwarded()
		{
			Launch(offline: false, wait: 5);
			Do("click ShopButton");
			Assert.Contains("INR 099", Texts("coins.100"));
			Assert.Contains("+20% SALE", Get<Text>("InAppSaleText").text);
			int before = Coins;
			Do("click coins.100");
			// 500 plus 100 free gives the 600 checked below once a purchase goes through.
			Assert.Contains("Get 500 + 100 free coins for INR 099", Dialog());
			// With no test purchase registered the store call fails and no coins change.
			Assert.Contains("Purchase failed", Do("click DialogButton(Clone)"));
			Assert.Equal(before, Coins);
			OnePF.OpenIAB.AddTestPurchase("coins.100", "GPA.8.1234");
			Do("click coins.100", "click DialogButton(Clone)", "wait 3");
			Assert.Equal(before + 600, Coins);
			OnePF.OpenIAB.AddTestPurchase("remove.ads", "GPA.8.5678");
			Do("click RemoveAdButton", "click DialogButton(Clone)", "click CloseShopButton");
			AddFreeCeleb();
			// After remove.ads, two adds, which would otherwise reach the threshold, must show no
			// interstitial, and the canvas stays enabled.
			Assert.DoesNotContain("showInterstitial", Do("click CelebrityButton", "click salman", "click CelebrityButton", "click salman", "wait 1"));
			Assert.True(Get<Canvas>("MainCanvas").enabled);
			// Mistake: billing switched off on the device.
			Launch(data: NewDir(), before: "device billing off");
			Do("click ShopButton", "click coins.100");
			Assert.Equal("Enable Billing: Please enable In App Purchase", Dialog());
		}

		[Fact]
		public void Job14_Ads_InterstitialAtThresholdHidesGameWithFallbackAndMoreApps()
		{
			Launch(offline: false, wait: 8);
			Assert.DoesNotContain("ShowInterstitial", log);                 // the config's OPEN 2: every second launch
			var canvas = Get<Canvas>("MainCanvas");
			AddFreeCeleb();
			Do("click CelebrityButton", "click salman");
			Assert.True(canvas.enabled);
			Do("click CelebrityButton", "click salman", "wait 0.5");
			// The second add reaches the threshold and the canvas is hidden while the interstitial
			// shows; four seconds later it is back.
			Assert.False(canvas.enabled);
			Do("wait 4");
			Assert.True(canvas.enabled);
			Do("click MoreAppsButton");
			Assert.False(canvas.enabled);
			Launch(offline: false, wait: 8);
			// The second launch on the same folder meets the OPEN setting and shows the Default
			// interstitial.
			Assert.Contains("showInterstitial Default", log);
			// Chartboost has nothing for this device: Unity Ads shows instead.
			Launch(offline: false, data: NewDir(), wait: 5, before: "device ads chartboost off");
			AddFreeCeleb();
			Do("click CelebrityButton", "click salman", "click CelebrityButton", "click salman");
			Assert.Contains("UnityAdsState.ShowAdvertisement: Result", Do("wait 4"));
		}

		[Fact]
		public void Job15_Sales_LaunchAndConfigSalesMarkedTextsCountDownSaved()
		{
			Launch(offline: false, wait: 5);
			// A launch sale, picked to be one other than the config's amitabh discount.
			var launch = DailySale.GetActiveSale(DailySale.SaleInfo.Type.ITEM_DISCOUNT).First(s => s.itemDiscountInfo.itemId != "amitabh");
			Do("click CelebrityButton");
			var onSale = Get<CelebrityIcon>(launch.itemDiscountInfo.itemId);
			Assert.True(onSale.saleImage.activeSelf);
			Assert.Equal(CelebrityIconInfo.PriceCategory.FREE, onSale.ActualPrice);
			var amitabh = Get<CelebrityIcon>("amitabh");
			Assert.True(amitabh.saleImage.activeSelf);
			// amitabh's discount lowers his price to SILVER, not to FREE.
			Assert.Equal(CelebrityIconInfo.PriceCategory.SILVER, amitabh.ActualPrice);
			Do("click CloseCelebrityButton", "click ShopButton");
			string saleText = Get<Text>("InAppSaleText").text;
			Assert.Contains("SALE ending in", saleText);
			System.Threading.Thread.Sleep(1100); // the sale clock is the wall clock
			Do("wait 1.5");
			Assert.NotEqual(saleText, Get<Text>("InAppSaleText").text);
			// The wait lets the sale times be saved to the obscured prefs.
			Do("wait 20");
			Assert.Contains("ITEM_DISCOUNT", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SALE_TIME"));
		}

		[Fact]
		public void Job16_Notifications_ScheduledLaunchReportedNoneWhenOff()
		{
			Launch(wait: 25);
			var pending = AndroidNotificationManager.instance.LoadPendingNotifications(true);
			Assert.Contains(pending, n => n.message.Contains("is now FREE"));
			Assert.Contains(pending, n => n.delay > 600000);
			var third = pending.Single(n => n.id == 3);
			// The device kept them: launched from #3, the game finds it and reports it, then schedules anew.
			Launch(wait: 25, before: "device notification 3");
			Assert.Contains("Opened application from notification ID: 3", log);
			Assert.Contains("event\tNotifications\t" + third.title + "\t" + third.message, log);
			// All pending notifications are cancelled, and the next is numbered after them: with N
			// pending, the new one is #N+1.
			Assert.Contains("cancelled all (" + pending.Count + ")", log);
			Assert.Contains("scheduled #" + (pending.Count + 1) + " ", log);
			Assert.Contains("[Success]Saved parse installation id", log);
			Do("click SettingsButton", "toggle Setting_Notification off");
			Launch(wait: 25);
			// With notifications off, nothing is left pending and nothing is scheduled.
			Assert.Empty(AndroidNotificationManager.instance.LoadPendingNotifications(true));
			Assert.DoesNotContain("scheduled #", log);
		}

		[Fact]
		public void Job17_Settings_KeptAfterRestartSoundOffSilences()
		{
			Launch();
			// Clicks play sound while it is on, so "[Audio]" shows in the output.
			Assert.Contains("[Audio]", Do("click SettingsButton"));
			Do("toggle Setting_Sound off", "toggle Setting_Animation off");
			Assert.DoesNotContain("[Audio]", Do("click CloseSettingsButton", "click CelebrityButton", "click CloseCelebrityButton"));
			Launch();
			Do("click SettingsButton");
			Assert.False(Get<Toggle>("Setting_Sound").isOn);
			Assert.False(Get<Toggle>("Setting_Animation").isOn);
			Assert.True(Get<Toggle>("Setting_Notification").isOn);
			Assert.False(Setting.Instance.userSetting.soundOn);
			Assert.DoesNotContain("[Audio]", Do("click CloseSettingsButton", "click BonusButton"));
		}

		[Fact]
		public void Job18_Help_HintsStepThroughToFreeCoinsNoneForSeasonedPlayer()
		{
			Launch();
			Func<string> hint = () => Shown("HeaderHelp") ? Get<Text>("HeaderHelpText").text : "(closed)";
			var seen = new List<string>();
			foreach (var step in new[] { "click HelpPanel", "pick " + Picture("photo.png", 64, 96), "click ImportPhotoButton", "click CelebrityButton", "toggle Tab_Free on",
				"click salman", "click salman", "tap salman", "click DoneButton", "click SelfieButton", "wait 2", "click CloseScreenshotButton", "click BonusButton",
				"click LotteryButton", "click Card3", "wait 8" })
			{
				Do(step);
				// A hint is recorded only when it changes, so repeated hints collapse into one
				// entry.
				if (seen.Count == 0 || seen[seen.Count - 1] != hint()) seen.Add(hint());
			}
			Assert.Equal(new[] { "Select your photo", "Add bollywood celebrity", "Tap face to unlock and add", "Tap celebrity face to edit", "Resize, rotate face for best fit", "Click your selfie",
				"Share your selfie with #BollywoodSelfie", "Save heroine, tap Free Coins", "Tap heart to save heroine", "Tap on card to show", "(closed)" }, seen);
			// A seasoned player: two selfies, two sessions.
			Do("click SelfieButton", "wait 2", "click CloseScreenshotButton", "pause", "resume");
			Launch();
			// A player with two selfies over two sessions gets no hint.
			Do("click HelpPanel");
			Assert.False(Shown("HeaderHelp"));
		}

		[Fact]
		public void Job19_AchievementsLeaderboard_FirstTapSignsInNextShows()
		{
			Launch(wait: 3.3f);
			Assert.False(LoginManager.Instance.IsConnected);
			Assert.DoesNotContain("showing", Do("click AchievementsButton"));
			// The first AchievementsButton click only starts a sign-in; this wait lets it finish
			// before the second click.
			Do("wait 0.6");                                                 // MainCam's own sign-in is 1.2 s after the level starts
			Assert.True(LoginManager.Instance.IsConnected);
			string shown = Do("click AchievementsButton", "click LeaderboardButton");
			Assert.Contains("[UM_GameServiceManager] showing achievements", shown);
			Assert.Contains("[UM_GameServiceManager] showing leaderboard", shown);
		}

		[Fact]
		public void Job20_BackKey_ClosesPanelExitDialogMoreAndYesQuits()
		{
			Launch();
			Do("click SettingsButton");
			Assert.True(Shown("SettingsPanel"));
			// The first back closes the open panel without quitting.
			Do("back");
			Assert.False(Shown("SettingsPanel"));
			Assert.False(game.HasQuit);
			Do("back");
			Assert.Equal("Bollywood Selfie: Do you want to exit?", Dialog());
			// More opens the store page and closes the exit dialog.
			Assert.Contains("Application.OpenURL: market://", Do("click More"));
			Assert.Equal("", Dialog());
			Do("back", "click Yes");
			Assert.True(game.HasQuit);
			// Quitting writes the prefs to PlayerPrefs.json in the data folder.
			Assert.Contains("LocalAnalytics.SessionCount", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
		}

		[Fact]
		public void Job21_UploadSticker_NeedsTermsAndPictureMailedHiddenByConfig()
		{
			Launch(offline: false, wait: 5);
			Do("click UploadStickerButton");
			var upload = Get<Button>("UploadButton");
			// Upload needs both the accepted terms and a picked picture.
			Assert.False(upload.IsInteractable());
			Do("toggle TermsToggle on");
			Assert.False(upload.IsInteractable());
			Do("pick " + Picture("sticker.png", 32, 32), "click UploadImportButton", "wait 1");
			Assert.True(upload.IsInteractable());
			// The inner Line takes the mail line and the outer one the image path after " | image:
			// ".
			Assert.True(File.Exists(Line(Line(Do("click UploadButton"), "[UM_ShareUtility] Mail to "), " | image: ")));
			string www = NewDir();
			foreach (var f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "GameServer", "www")))
				File.Copy(f, Path.Combine(www, Path.GetFileName(f)));
			File.WriteAllText(Path.Combine(www, "config.json"), File.ReadAllText(Path.Combine(www, "config.json")).Replace("\"ALLOW_UPLOAD\": true", "\"ALLOW_UPLOAD\": false"));
			Launch(offline: false, data: NewDir(), www: www, wait: 5);
			Assert.False(Shown("UploadStickerButton"));
		}

		[Fact]
		public void Job22_Analytics_SessionsAndPlayTimeKeptSystemInfoOnce()
		{
			Launch();
			Do("wait 30", "pause");
			Assert.Equal(1f, PlayerPrefs.GetFloat("LocalAnalytics.SessionCount"));
			Assert.InRange(PlayerPrefs.GetFloat("LocalAnalytics.TotalPlayTime"), 0.4f, 1f);
			Do("resume");
			Launch();
			Assert.Equal(2, LocalAnalytics.Instance.GetAppSessionCount());
			// Two launches on one folder log the system info line only once.
			Assert.Single(File.ReadAllLines(Path.Combine(dir, "analytics.log")), l => l.Contains("SystemInfo\tDevice"));
		}

		[Fact]
		public void Job23_Cheat_DetectorReportSendsInfoShowsNoticeAndQuits()
		{
			Launch();
			Assert.Contains("[Popup] Quitting: Please restart", Do("device cheat"));
			Assert.Contains(File.ReadAllLines(Path.Combine(dir, "analytics.log")), l => l.Contains("Security\tOnSpeedHackDetected\tModel="));
			// The notice shows first, and the quit comes after a delay that the 3.5 second wait
			// covers.
			Assert.False(game.HasQuit);
			Do("wait 3.5");
			Assert.True(game.HasQuit);
		}

		[Fact]
		public void Job24_PlusOne_ShownFromSecondSessionClicksCounted()
		{
			Launch();
			// The first session shows no plus button.
			Assert.Null(AN_PlusButton.Last);
			Do("pause", "resume");
			Launch();
			Assert.True(AN_PlusButton.Last.IsShown);
			Do("device plusone");
			// A click on the button raises PlusOneIndex from 0 to 1.
			Assert.Equal(1, PlayerPrefs.GetInt("PlusOneIndex", 0));
		}

		[Fact]
		public void Job25_Toasts_OneAtATimeDuplicatesDropped()
		{
			Launch();
			Do("pick " + Picture("land.png", 120, 60), "click ImportPhotoButton", "click SelfieButton", "wait 2",
				"click FacebookButton", "click FacebookButton", "click FacebookButton");
			var shown = new List<string>();
			// 240 samples 0.05 seconds apart cover 12 seconds of game time, and only changes of
			// text are recorded.
			for (int i = 0; i < 240; i++)
			{
				string text = Shown("Toast") ? Get<Text>("ToastText").text : "";
				if (shown.Count == 0 || shown[shown.Count - 1] != text) shown.Add(text);
				Do("wait 0.05");
			}
			// Empty entries between toasts are dropped; the import gives one toast, and three
			// Facebook clicks give a single copied message.
			Assert.Equal(new[] { "Rotate device", "Message copied. Paste into facebook textbox" }, shown.Where(s => s != "").ToArray());
		}
	}
}
