// The two levels, built in code as their scene files would hold them: objects, components, field values, wiring.
using System;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using static Host.Build;
using PriceCategory = CelebrityIconInfo.PriceCategory;

namespace Host
{
	static class Levels
	{
		public const string LoaderLevel = "Loader", MainLevel = "Bollywood";

		/// "Loader": the loading screen; Loader fills its progress image and loads the main level. The config is fetched
		/// here (Loader waits for it on a first launch) by a root object that stays for the main level.
		public static void BuildLoader(string configUrl)
		{
			var config = new GameObject("Config");
			config.SetActive(false);
			C<ConfigDownloader>(config).url = configUrl;
			C<DownloadText>(config);
			config.SetActive(true);
			var root = Root("LoaderScene");
			var progress = Img("Progress", root, "loading_bar");
			progress.type = Image.Type.Filled;
			Txt("LoadingText", root, "Loading...");
			Add<Loader>(root).progressImg = progress;
			root.SetActive(true);
		}

		/// The main level (Loader's LEVEL_NAME): managers, the drawing canvas and every panel, wired as the inspector would.
		public static void BuildMain(WelrinorLog.LoggingLevel logging)
		{
			var root = Root(MainLevel);
			var prefabs = Off(Make("Prefabs", root));

			var camera = Make("Main Camera", root, typeof(Camera), typeof(MainCam));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
			camera.GetComponent<Camera>().orthographicSize = Screen.height / 2f;
			camera.GetComponent<MainCam>().logging = logging;

			// Managers first: later objects reach them while they awake.
			var m = Make("Managers", root);
			Add<LocalAnalytics>(m);
			Add<Setting>(m);
			Add<Security>(m);
			Add<WelrinorQuick>(m);
			Add<WelrinorEscape>(m);
			var audio = Add<AudioManager>(m);
			var clickSource = C<ClickSource>(Make("ClickSource", audio.gameObject, typeof(AudioSource)));
			var actionsSource = C<ActionsSoundSource>(Make("ActionsSoundSource", audio.gameObject, typeof(AudioSource)));
			Clips(clickSource);
			Clips(actionsSource);
			Set(audio, "clickSource", clickSource, "actionsSoundSource", actionsSource);
			var music = Add<BackgroundMusicSource>(m);
			music.music = new[] { Clip("music_bollywood1"), Clip("music_bollywood2") };
			Add<CoinManager>(m);
			Add<DeewanaLotteryManager>(m);
			Add<PurchasedCelebrityList>(m);
			Add<AchievementManager>(m);
			Add<LoginManager>(m);
			Add<RemoteAnalytics>(m);
			Add<Screenshot>(m);
			Add<BuyDialog>(m);
			var chartboost = Make("Chartboost", m, typeof(Chartboost));
			var adv = Add<AdvManager>(m);
			Add<ChartboostState>(m);
			Add<UnityAdsState>(m);
			Add<IAdState>(m);
			Add<OpenIABListener>(m).googlePlay = new OpenIABListener.GooglePlay { gpEkA = "LOCAL-", gpEkT = "STORE-", gpEkU = "KEY-", gpEkL = "PLACEHOLDER" };
			Add<BundleManager>(m);
			var grid = Add<PopulateCelebIconGrid>(m);
			Add<SaleManager>(m);
			Add<BSLocalNotifications>(m);
			Add<ParsePushRegistration>(m);
			var celebs = Add<CelebrityManager>(m);
			var posting = Add<PostingMessenger>(m);
			var help = Add<HelpPanelUI>(m);
			var selfieGo = Make("SelfieController", m, typeof(SelfieController), typeof(SavePhoto));
			var selfie = selfieGo.GetComponent<SelfieController>();
			var save = selfieGo.GetComponent<SavePhoto>();
			var toast = Add<WelrinorToast>(m);
			var easyTouch = Make("EasyTouch", m);

			var canvas = Make("MainCanvas", root, typeof(Canvas), typeof(CanvasGroup), typeof(QuitCanvasGroup), typeof(ChartboostHide));
			// Panels are made first (empty) so buttons can point at them; their contents follow.
			var draw = Make("DrawingCanvasPanel", canvas, typeof(CanvasGroup), typeof(DrawingCanvasPanelUI));
			var celebPanel = Off(Make("CelebrityIconPanel", canvas, typeof(CanvasGroup), typeof(CelebrityIconPanelUI)));
			var shotPanel = Off(Make("ScreenshotPanel", canvas, typeof(Animator), typeof(ScreenshotUI)));
			var bonusPanel = Off(Make("BonusPanel", canvas, typeof(CanvasGroup), typeof(BonusPanelUI)));
			var winPanel = Off(Make("WinPanel", canvas, typeof(CanvasGroup), typeof(WinPanelUI)));
			// The shop awakes with the level (its items are made then) and hides itself at Start.
			var shopPanel = Make("ShoppingPanel", canvas, typeof(CanvasGroup), typeof(ShoppingPanelUI), typeof(SetInActive), typeof(SetInAppSaleVisibility));
			shopPanel.GetComponent<SetInActive>().mode = SetInActive.Mode.START;
			var settingsPanel = Off(Make("SettingsPanel", canvas, typeof(CanvasGroup)));
			var uploadPanel = Off(Make("UploadPanel", canvas, typeof(CanvasGroup), typeof(UploadPanelUI)));
			var adBackground = Off(Img("AdBackground", canvas, "ad_background").gameObject);
			// The coin balance (with its shop button) sits on the main canvas, above the panels.
			var coins = Make("CoinsButton", canvas, typeof(Image), typeof(Button), typeof(GlobalCoinsUI));
			var coinsLabel = Make("CoinsLabelPrefab", prefabs, typeof(CoinsUI));
			Txt("CoinsLabelText", coinsLabel);
			Set(coins.GetComponent<GlobalCoinsUI>(), "coinsText", Txt("CoinsText", coins), "shoppingPanel", shopPanel, "coinsUIPrefab", coinsLabel.GetComponent<CoinsUI>());

			// Drawing canvas: the photo, the cut-outs on it, the frame, footer buttons, edit buttons and the help overlay.
			var photo = Make("Photo", draw, typeof(SetAspectRatio)).GetComponent<Image>();
			photo.GetComponent<AspectRatioFitter>().aspectMode = AspectRatioFitter.AspectMode.FitInParent;
			var cutouts = Make("CelebrityImages", draw);
			var frame = Img("Frame", draw, "frame1", false);
			var frameRatio = C<SetTargetAspectRatio>(frame.gameObject);
			frameRatio.targetImage = photo;
			frame.GetComponent<AspectRatioFitter>().aspectMode = AspectRatioFitter.AspectMode.FitInParent;
			var watermark = Off(Img("Watermark", draw, "watermark").gameObject);
			var footer = Make("Footer", draw);
			var import = Btn("ImportPhotoButton", footer, "Photo");
			var importPhoto = Set(C<ImportPhoto>(import.gameObject), "imageToSet", photo, "importButtonToDisable", import, "framePhotoRatio", frameRatio);
			Wire(import.onClick, importPhoto, "ImportFromGallery");
			Btn("CameraButton", footer, "Camera", importPhoto, "ImportFromCamera");
			Btn("CelebrityButton", footer, "Celebrity", celebPanel, "SetActive", true, draw, "SetActive", false, audio, "PlaneOpen");
			Btn("SelfieButton", footer, "Selfie", selfie, "DeSelectForScreenshot", audio, "ScreenshotClicked", save, "ClickPhotoPressed");
			Btn("ShareButton", footer, "Share", audio, "SocialShareClicked", save, "Share");
			var bonusButton = Btn("BonusButton", footer, "Free Coins", bonusPanel, "SetActive", true, audio, "PlaneOpen").gameObject;
			C<AnyBonusReady>(bonusButton).animatedObj = Img("BonusReadyMark", bonusButton, "bonus_ready").gameObject;
			Btn("ShopButton", footer, "Shop", shopPanel, "SetActive", true, audio, "PlaneOpen");
			Btn("SettingsButton", footer, "Settings", settingsPanel, "SetActive", true, audio, "PlaneOpen");
			C<UploadOnly>(Btn("UploadStickerButton", footer, "Upload", uploadPanel, "SetActive", true, audio, "PlaneOpen").gameObject);
			C<AchievementsButton>(Btn("AchievementsButton", footer, "Achievements").gameObject);
			C<LeaderboardButton>(Btn("LeaderboardButton", footer, "Leaderboard").gameObject);
			var moreApps = Btn("MoreAppsButton", footer, null).gameObject;
			C<MoreAppsAdButton>(moreApps).badgeCountText = Txt("MoreAppsBadge", moreApps);
			var inPlay = Btn("InPlayAd", canvas, null).gameObject;
			Txt("InPlayAdName", inPlay);
			Wire(C<InPlayAdButton>(inPlay).GetComponent<Button>().onClick, inPlay.GetComponent<InPlayAdButton>(), "InGameAdClicked");
			inPlay.GetComponent<InPlayAdButton>().myLocation = CBLocation.Default.ToString();
			var editBar = Make("EditBar", draw);
			var flip = Off(Btn("FlipButton", editBar, "Flip", selfie, "FlipButtonPressed").gameObject);
			var delete = Off(Btn("DeleteButton", editBar, "Delete", selfie, "RemoveButtonPressed").gameObject);
			var done = Off(Btn("DoneButton", editBar, "Done", selfie, "DeSelect").gameObject);
			var helpPanel = Make("HelpPanel", draw, typeof(Image), typeof(Button), typeof(CanvasGroup), typeof(HelpPanelButton), typeof(IsHelpOn));
			Txt("HelpPanelText", helpPanel, "Tap to start");
			var hints = new Image[5];
			string[] hintNames = { "SelectPhotoHint", "AddCelebHint", "ClickSelfieHint", "FreeCoinsHint", "BuyCoinsHint" };
			for (int i = 0; i < hints.Length; i++)
				C<Animator>((hints[i] = Img(hintNames[i], helpPanel, "hint_arrow", false)).gameObject).enabled = false;
			var helpButton = Set(helpPanel.GetComponent<HelpPanelButton>(), "selectPhoto", hints[0], "addCeleb", hints[1], "clickSelfie", hints[2], "freeCoins", hints[3], "buyCoins", hints[4]);
			// The hint bar sits on the main canvas, above every panel.
			var headerHelp = Make("HeaderHelp", canvas, typeof(HeaderHelpUI));
			var headerHelpUI = Set(headerHelp.GetComponent<HeaderHelpUI>(), "text", Txt("HeaderHelpText", headerHelp));
			Set(help, "helpPanel", helpButton, "headerHelpUI", headerHelpUI);
			Set(draw.GetComponent<DrawingCanvasPanelUI>(), "watermark", watermark, "footerButtons", footer, "coinsButtonWithPlus", coins, "helpScreen", helpPanel,
				"headerHelp", headerHelp, "frameImage", frame, "frameSprites", Sprites("frame1", "frame2", "frame3"));
			Set(selfie, "editModeObjects", new[] { flip, delete, done }, "playModeGameObject", footer, "playModeCoinUI", coins, "playModeHelpPanel", helpPanel, "headerHelpPanel", headerHelp);

			// Celebrity panel: four price tabs in a ToggleGroup, four grids, the download footer and its close button.
			var tabs = Make("Tabs", celebPanel, typeof(ToggleGroup), typeof(CelebrityIconHeader));
			var grids = new Transform[4];
			var prices = new[] { PriceCategory.FREE, PriceCategory.BRONZE, PriceCategory.SILVER, PriceCategory.GOLD };
			for (int i = 0; i < 4; i++)
			{
				string label = SelfieController.GetPriceLabel(prices[i]);
				var tab = Make("Tab_" + label, tabs, typeof(Image), typeof(HeaderToggle));
				Set(tab.GetComponent<HeaderToggle>(), "buggyGroup", tabs.GetComponent<ToggleGroup>(), "priceCategory", prices[i], "labelOn", Txt("Tab_" + label + "_On", tab, label),
					"labelOff", Txt("Tab_" + label + "_Off", tab, label), "numCoins", Txt("Tab_" + label + "_Coins", tab), "selectedGameObject", Off(Img("Tab_" + label + "_Selected", tab, "tab_selected").gameObject));
				if (i == 0)
					tabs.GetComponent<CelebrityIconHeader>().defaultToggle = tab.GetComponent<Toggle>();
				grids[i] = Make("Grid_" + label, celebPanel, typeof(CelebrityGridParent)).transform;
				grids[i].GetComponent<CelebrityGridParent>().gridPrice = prices[i];
			}
			var downloadFooter = Make("DownloadFooter", celebPanel, typeof(DownloadIconsFooter));
			downloadFooter.GetComponent<DownloadIconsFooter>().progressText = Txt("DownloadText", downloadFooter);
			C<WelrinorEscapeButton>(Btn("CloseCelebrityButton", celebPanel, "Close", celebs, "CloseIconPlane", true).gameObject);

			var icon = Make("CelebIconPrefab", prefabs, typeof(Image), typeof(Button), typeof(CelebrityIcon));
			var iconScript = Set(icon.GetComponent<CelebrityIcon>(), "backgroundImage", Img("Background", icon), "iconImage", Img("Icon", icon),
				"lockImage", Img("Lock", icon, "lock").gameObject, "saleImage", Off(Img("Sale", icon, "sale").gameObject));
			// A serializable field is never null in a scene or prefab; the inspector holds an empty one.
			iconScript.celebrityIconInfo = new CelebrityIconInfo { id = "", celebrityImageName = "", publicName = "" };
			iconScript.resourcePath = "";
			Wire(icon.GetComponent<Button>().onClick, iconScript, "IconPressed");
			Set(grid, "celebIconPrefab", icon, "freeParent", grids[0], "bronzeParent", grids[1], "silverParent", grids[2], "goldParent", grids[3],
				"freeIconBg", Sprite("bg_free"), "bronzeIconBg", Sprite("bg_bronze"), "silverIconBg", Sprite("bg_silver"), "goldIconBg", Sprite("bg_gold"));

			var cutout = Make("CelebrityImagePrefab", prefabs, typeof(CelebrityImage), typeof(PhotoEditor));
			var selected = Img("SelectedBackground", cutout, "selected_background", false);
			var full = Img("FullImage", cutout);
			Set(cutout.GetComponent<PhotoEditor>(), "selectedBackground", selected, "foreground", full);
			cutout.GetComponent<CelebrityImage>().fullImage = full;
			Set(celebs, "celebrityImagePrefab", cutout, "celebrityImageParent", cutouts, "celebrityIconPanel", celebPanel, "postingMessenger", posting,
				"drawingCanvasPanelUI", draw.GetComponent<CanvasGroup>());
			posting.celebrityPanel = cutouts;

			// Screenshot panel: the capture and its share, save and close buttons.
			var shot = Img("ScreenshotImage", shotPanel);
			var shotButtons = Make("ScreenshotButtons", shotPanel, typeof(CanvasGroup), typeof(SaveButtonUIVisibility));
			Btn("ShareSelfieButton", shotButtons, "Share", audio, "SocialShareClicked", save, "Share");
			Btn("FacebookButton", shotButtons, "Facebook", audio, "SocialShareClicked", save, "FbShare");
			Btn("TwitterButton", shotButtons, "Twitter", audio, "SocialShareClicked", save, "TwitterShare");
			var saveButton = Btn("SaveButton", shotButtons, "Save", save, "SaveToGallery").gameObject;
			C<WelrinorEscapeButton>(Btn("CloseScreenshotButton", shotButtons, "Close", shotPanel, "SetActive", false, draw, "SetActive", true, save, "ScreenshotPanelClosed").gameObject);
			shotButtons.GetComponent<SaveButtonUIVisibility>().saveButtonObj = saveButton;
			shotPanel.GetComponent<ScreenshotUI>().saveButtonObj = saveButton;
			Set(save, "canvasToCapture", draw.GetComponent<DrawingCanvasPanelUI>(), "targetScreenshotImage", shot, "targetScreenshotAnimator", shotPanel.GetComponent<Animator>(),
				"buttonsPanel", shotButtons.GetComponent<CanvasGroup>());

			// Bonus panel: welcome bonus, card lottery, video for coins, bonus sale.
			var bonusUI = bonusPanel.GetComponent<BonusPanelUI>();
			var welcome = Btn("WelcomeBonusButton", bonusPanel, "Welcome Bonus", bonusUI, "AddWelcomeBonus");
			Set(C<BonusFillUI>(welcome.gameObject), "bonusEvent", CoinEventsManager.BonusEvents.StartBonus, "image", Filled("WelcomeBonusFill", welcome.gameObject),
				"text", Txt("WelcomeBonusTimer", welcome.gameObject), "interactiveButton", welcome);
			var lottery = Btn("LotteryButton", bonusPanel, "Lottery", bonusUI, "AddPlayBonus");
			Set(C<BonusFillUI>(lottery.gameObject), "playBonusEvent", CoinEventsManager.PlayEvents.PlayTimeBonus, "image", Filled("LotteryFill", lottery.gameObject),
				"text", Txt("LotteryTimer", lottery.gameObject), "interactiveButton", lottery);
			C<SetLotteryCounter>(Make("LotteryCount", lottery.gameObject));
			var video = Btn("VideoButton", bonusPanel, "Watch Video").gameObject;
			Set(C<VideoAdButton>(video), "coins", new[] { 10, 15, 20 }, "coinsText", Txt("VideoCoins", video));
			C<SetBonusSaleUI>(Make("BonusSaleText", bonusPanel));
			C<WelrinorEscapeButton>(Btn("CloseBonusButton", bonusPanel, "Close", bonusPanel, "SetActive", false).gameObject);
			Set(bonusUI, "winPanelUI", winPanel.GetComponent<WinPanelUI>(), "welcomeBonusSpawner", Make("WelcomeBonusSpawn", bonusPanel).transform);

			// Win panel: three cards, the prize, the winner's star, the close button the lottery presses itself.
			var heart = Img("HeartPrefab", prefabs, "heart").gameObject;
			var skull = Img("SkullPrefab", prefabs, "skull").gameObject;
			var winUI = winPanel.GetComponent<WinPanelUI>();
			var cards = new CardUI[3];
			for (int i = 0; i < 3; i++)
			{
				var card = Make("Card" + (i + 1), winPanel, typeof(Image), typeof(CardUI));
				var rotator = Make("Card" + (i + 1) + "Rotator", card);
				var back = Img("Card" + (i + 1) + "Back", rotator);
				var front = Img("Card" + (i + 1) + "Front", rotator);
				cards[i] = Set(card.GetComponent<CardUI>(), "backImageGroup", C<CanvasGroup>(back.gameObject), "valueImageGroup", C<CanvasGroup>(front.gameObject),
					"backImage", back, "frontImage", front, "bonusSpawn", Make("Card" + (i + 1) + "BonusSpawn", card).transform, "winPanelUI", winUI, "virtualCardToRotate", rotator,
					"heartSpawn", Set(Add<PrefabSpawner>(card, "Card" + (i + 1) + "HeartSpawn"), "prefabToSpawn", new[] { heart }),
					"skullSpawn", Set(Add<PrefabSpawner>(card, "Card" + (i + 1) + "SkullSpawn"), "prefabToSpawn", new[] { skull }));
			}
			var winCoins = Make("WinCoins", winPanel, typeof(CoinsUI));
			Txt("WinCoinsText", winCoins);
			Set(winUI, "cards", cards, "cardBackBgSprites", Sprites("card_back1", "card_back2"), "hitStarSprite", Sprites("heroine1", "heroine2"), "flopStarSprite", Sprites("villain1", "villain2"),
				"myCloseButton", Btn("CloseWinButton", winPanel, "Close", winPanel, "SetActive", false), "coinsUIPrefab", coinsLabel.GetComponent<CoinsUI>(),
				"winCoinUI", winCoins.GetComponent<CoinsUI>(), "winnerIcon", Img("WinnerIcon", winPanel));

			// Shop: items made from the item prefab, the in-app sale footer, remove ads, close.
			var item = Make("ShoppingItemPrefab", prefabs, typeof(Image), typeof(Button), typeof(ShoppingItemUI));
			Set(item.GetComponent<ShoppingItemUI>(), "titleText", Txt("ItemTitle", item), "descriptionText", Txt("ItemDescription", item), "priceText", Txt("ItemPrice", item),
				"iconImage", Img("ItemIcon", item), "bestMark", Off(Img("ItemBest", item, "best_offer").gameObject));
			var shopItems = Make("ShopItems", shopPanel);
			Set(shopPanel.GetComponent<ShoppingPanelUI>(), "parentObject", shopItems.transform, "shoppingItemUIPrefab", item, "easytouchParent", easyTouch,
				"coins100Image", Texture("coins100"), "coins250Image", Texture("coins250"), "coins500Image", Texture("coins500"), "lottery50Image", Texture("lottery50"),
				"lottery500Image", Texture("lottery500"), "removeAdsImage", Texture("remove_ads"));
			var saleFooter = Make("InAppSaleFooter", shopPanel);
			C<SetInAppSaleUI>(Make("InAppSaleText", saleFooter));
			shopPanel.GetComponent<SetInAppSaleVisibility>().footer = saleFooter;
			var removeAdPanel = Make("RemoveAdPanel", shopPanel, typeof(SetRemoveAdPanelVisibility));
			C<RemoveAd>(Btn("RemoveAdButton", removeAdPanel, "Remove Ads").gameObject);
			C<WelrinorEscapeButton>(Btn("CloseShopButton", shopPanel, "Close", shopPanel, "SetActive", false).gameObject);

			// Settings: one SettingToggle per setting.
			foreach (var kind in new[] { SettingToggle.ToggleType.SOUND, SettingToggle.ToggleType.NOTIFICATION, SettingToggle.ToggleType.ANIMATION, SettingToggle.ToggleType.SAVE_PHOTO })
			{
				string name = "Setting_" + char.ToUpper(kind.ToString()[0]) + kind.ToString().Substring(1).ToLower().Replace("_photo", "Photo");
				var toggle = Make(name, settingsPanel, typeof(Image), typeof(Toggle));
				Txt(name + "Label", toggle, kind.ToString());
				C<SettingToggle>(toggle).toggleType = kind;
			}
			C<WelrinorEscapeButton>(Btn("CloseSettingsButton", settingsPanel, "Close", settingsPanel, "SetActive", false).gameObject);

			// Upload a sticker: terms, picture, upload.
			var upload = uploadPanel.GetComponent<UploadPanelUI>();
			var terms = Make("TermsToggle", uploadPanel, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
			Txt("TermsLabel", terms.gameObject, "I have the right to share this sticker");
			Wire(terms.onValueChanged, upload, "AcceptTermsCheckboxChange");
			Set(upload, "termsCheckBox", terms, "img", Img("UploadImage", uploadPanel), "uploadButton", Btn("UploadButton", uploadPanel, "Upload", upload, "UploadButtonPressed"));
			Btn("UploadImportButton", uploadPanel, "Pick Sticker", upload, "ImportButtonPressed");
			C<WelrinorEscapeButton>(Btn("CloseUploadButton", uploadPanel, "Close", uploadPanel, "SetActive", false).gameObject);

			// Toast, plus-one, the dialog prefab and what the managers point at.
			var toastGo = Make("Toast", canvas, typeof(CanvasGroup));
			Set(toast, "textUI", Txt("ToastText", toastGo), "canvasGroup", toastGo.GetComponent<CanvasGroup>());
			Make("PlusOne", canvas, typeof(PlusOneButton));
			// Dialogs without a parent panel go under this object, last on the main canvas (drawn on top).
			var dialogs = Add<WelrinorDialog>(canvas, "Dialogs");
			var dialog = Make("DialogPrefab", prefabs, typeof(Image), typeof(WelrinorDialogUI));
			var dialogButton = Make("DialogButton", prefabs, typeof(Image), typeof(Button));
			Txt("DialogButtonLabel", dialogButton);
			Set(dialog.GetComponent<WelrinorDialogUI>(), "buttonPrefab", dialogButton, "titleText", Txt("DialogTitle", dialog), "mainText", Txt("DialogText", dialog),
				"icon", Img("DialogIcon", dialog), "buttonParent", Make("DialogButtons", dialog).transform, "closeButton", C<WelrinorEscapeButton>(Btn("DialogClose", dialog, "X").gameObject).GetComponent<Button>());
			dialogs.dialogPrefab = dialog;
			Set(adv, "chartboost", chartboost, "adBackground", adBackground, "mainCanvas", (RectTransform)canvas.transform);

			root.SetActive(true);
		}

		static Image Filled(string name, GameObject parent)
		{
			var i = Img(name, parent, "fill");
			i.type = Image.Type.Filled;
			return i;
		}
	}
}
