/*
 * Tests that drive the game's own sale, coin-event, pack, purchase, help and share code and check
 * the results it gives. Each test opens a TestWorld first, which gives it its own PlayerPrefs
 * folder and log and clears the static sale list and coin-event tables that all tests share.
 * Calling w.Restart() acts like a relaunch, so values that survive it were persisted. Game objects
 * are often created inactive, then wired by hand before activation, because a component only runs
 * Awake once its object is active. TestWorld.Steps and TestWorld.Run then advance frames or game
 * time so coroutines and timers can run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using Xunit;
using SaleInfo = Welrinor.DailySale.SaleInfo;
using Price = CelebrityIconInfo.PriceCategory;

namespace SelfieGame.Tests
{
    // The rules, branches and error paths the jobs rest on, each called through the game's own code.
    public class RuleTests
    {
        /// <summary>
        /// Builds a sale whose window is given in minutes relative to now. For example, -1,1 is
        /// running, 1,2 is still waiting and -2,-1 has ended. A null item gives no
        /// ItemDiscountInfo; any other id gets one in the FREE price category.
        /// </summary>
        static SaleInfo Sale(float value, SaleInfo.Type type, double startMin, double endMin, string item = null) =>
            new SaleInfo(value, type, DateTime.UtcNow.AddMinutes(startMin), DateTime.UtcNow.AddMinutes(endMin),
                item == null ? null : new SaleInfo.ItemDiscountInfo(item, Price.FREE));

        /// <summary>
        /// A 2x2 sprite with its pivot at the corner, for components that only need some sprite to
        /// hold.
        /// </summary>
        static Sprite Pixel() => Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);

        /// <summary>
        /// Builds a zip archive in memory, one entry per name and byte array. The tests use these
        /// bytes both as the content passed to AssetBundle.CreateFromMemoryImmediate and as cached
        /// pack files on disk.
        /// </summary>
        static byte[] Zip(params (string name, byte[] data)[] entries)
        {
            var ms = new MemoryStream();
            // leaveOpen is true so the stream stays usable after the archive is disposed.
            // Disposing the archive is what writes its closing directory, so the bytes are read
            // only after this block ends.
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var (name, data) in entries)
                    using (var s = zip.CreateEntry(name).Open()) s.Write(data, 0, data.Length);
            return ms.ToArray();
        }

        static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        [Fact]
        public void DailySale_ValidityAndTimeWindow()
        {
            // The world is disposed when the test ends, which quits the engine and deletes its
            // data folder.
            using var w = new TestWorld();
            // A default sale has no type or window: it is not valid and counts as expired, not
            // waiting.
            var none = new SaleInfo();
            Assert.False(none.IsValid());
            Assert.True(none.IsExpired());
            Assert.False(Sale(0, SaleInfo.Type.ITEM_DISCOUNT, -1, 1).IsValid());            // no item
            Assert.False(Sale(0, SaleInfo.Type.ITEM_DISCOUNT, -1, 1, "").IsValid());        // empty item id
            Assert.True(Sale(0, SaleInfo.Type.ITEM_DISCOUNT, -1, 1, "srk").IsValid());      // the value is not needed
            // For the in-app and multiplier types the value matters: 0 and -2 are refused, while 2
            // passes.
            Assert.False(Sale(0, SaleInfo.Type.IN_APP_BONUS, -1, 1).IsValid());
            Assert.False(Sale(-2, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1).IsValid());
            Assert.True(Sale(2, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1).IsValid());

            // A window from one minute ago to one minute ahead is active. The remaining time is
            // checked in a range because some time passes between building the sale and reading
            // it.
            var running = Sale(2, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1);
            Assert.True(running.IsActive());
            Assert.False(running.IsWaiting() || running.IsExpired());
            Assert.InRange(running.TimeRemaining().TotalSeconds, 55, 60);
            // A sale that has not started reports zero remaining time, not the time until it
            // starts.
            var waiting = Sale(2, SaleInfo.Type.BONUS_MULTIPLIER, 1, 2);
            Assert.True(waiting.IsWaiting());
            Assert.False(waiting.IsActive() || waiting.IsExpired());
            Assert.Equal(TimeSpan.Zero, waiting.TimeRemaining());
            var ended = Sale(2, SaleInfo.Type.BONUS_MULTIPLIER, -2, -1);
            Assert.True(ended.IsExpired());
            Assert.False(ended.IsActive() || ended.IsWaiting());
            Assert.False(Sale(0, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1).IsActive());       // in time but invalid
        }

        [Fact]
        public void DailySale_KeepsActiveSalesAndFindsTheLargest()
        {
            // The sale store is static; TestWorld clears it, so it starts empty here.
            using var w = new TestWorld();
            // With nothing stored, the largest sale is null and the max value is 0.
            Assert.Null(DailySale.GetLargestSale(SaleInfo.Type.BONUS_MULTIPLIER));          // empty store
            // AddActive refuses null, waiting and ended sales and returns false for them.
            Assert.False(DailySale.AddActive(null));
            Assert.False(DailySale.AddActive(Sale(7, SaleInfo.Type.BONUS_MULTIPLIER, 1, 2)));
            Assert.False(DailySale.AddActive(Sale(9, SaleInfo.Type.BONUS_MULTIPLIER, -2, -1)));
            Assert.Equal(0, DailySale.GetMaxSaleValue(SaleInfo.Type.BONUS_MULTIPLIER));

            // Kept so Assert.Same can show that, of two sales worth 3, the one added first wins
            // the tie.
            var three = Sale(3, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1);
            Assert.True(DailySale.AddActive(Sale(2, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1)));
            Assert.True(DailySale.AddActive(three));
            Assert.True(DailySale.AddActive(Sale(3, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1)));   // a tie added later
            Assert.True(DailySale.AddActive(Sale(50, SaleInfo.Type.IN_APP_BONUS, -1, 1)));
            // Add stores without the checks, so the store can hold waiting and ended sales. The
            // lookups below still ignore them.
            DailySale.Add(Sale(7, SaleInfo.Type.BONUS_MULTIPLIER, 1, 2));                       // waiting, stored unchecked
            DailySale.Add(Sale(9, SaleInfo.Type.BONUS_MULTIPLIER, -2, -1));                     // ended
            // The stored waiting 7 and ended 9 do not raise the result: only running sales count.
            Assert.Equal(3, DailySale.GetMaxSaleValue(SaleInfo.Type.BONUS_MULTIPLIER));
            Assert.Same(three, DailySale.GetLargestSale(SaleInfo.Type.BONUS_MULTIPLIER));
            Assert.Equal(50, DailySale.GetMaxSaleValue(SaleInfo.Type.IN_APP_BONUS));
            // No item discount has been stored yet at this point, so the lookup gives null.
            Assert.Null(DailySale.GetLargestSale(SaleInfo.Type.ITEM_DISCOUNT));

            // Item discounts in three windows; GetActiveSale filters by both type and running
            // window.
            var now = Sale(0, SaleInfo.Type.ITEM_DISCOUNT, -1, 1, "now");
            DailySale.Add(Sale(0, SaleInfo.Type.ITEM_DISCOUNT, 1, 2, "soon"));
            DailySale.Add(now);
            DailySale.Add(Sale(0, SaleInfo.Type.ITEM_DISCOUNT, -2, -1, "gone"));             // ended: not returned
            Assert.Equal(new[] { now }, DailySale.GetActiveSale(SaleInfo.Type.ITEM_DISCOUNT).ToArray());
            // The sale's value is read back through its sale field.
            Assert.Equal(50, Assert.Single(DailySale.GetActiveSale(SaleInfo.Type.IN_APP_BONUS)).sale);
            // Adding item discounts leaves the multiplier maximum unchanged.
            Assert.Equal(3, DailySale.GetMaxSaleValue(SaleInfo.Type.BONUS_MULTIPLIER));
        }

        [Fact]
        public void DailySale_NotificationTexts()
        {
            // Item-discount texts look up the item's public name through a PopulateCelebIconGrid's
            // dictionary. The icon stays inactive, so only its data is used.
            using var w = new TestWorld();
            var grid = TestWorld.Add<PopulateCelebIconGrid>();
            var icon = TestWorld.Add<CelebrityIcon>(active: false);
            icon.celebrityIconInfo = new CelebrityIconInfo { id = "srk", publicName = "Shahrukh Khan", price = Price.GOLD };
            grid.celebrityIconDict["srk"] = icon;
            // The window starts at a fixed time in the past. The hours and days in the messages
            // below can therefore only come from the window's length, not from the current time.
            var t = new DateTime(2015, 3, 1, 10, 0, 0, DateTimeKind.Utc);
            SaleInfo S(float v, SaleInfo.Type type, double hours, string item = null) =>
                new SaleInfo(v, type, t, t.AddHours(hours), item == null ? null : new SaleInfo.ItemDiscountInfo(item, Price.FREE));

            // Multiplier titles show the value with an x, and in-app titles show it as a percent.
            Assert.Equal("2x Bonus Now", S(2, SaleInfo.Type.BONUS_MULTIPLIER, 1).NotificationTitle());
            Assert.Equal("20% FREE SALE !!!!", S(20, SaleInfo.Type.IN_APP_BONUS, 1).NotificationTitle());
            // An item-discount title is the icon's public name. An unknown id, and the NONE type,
            // both fall back to the game's title.
            Assert.Equal("Shahrukh Khan", S(0, SaleInfo.Type.ITEM_DISCOUNT, 1, "srk").NotificationTitle());
            Assert.Equal("Bollywood Selfie", S(0, SaleInfo.Type.ITEM_DISCOUNT, 1, "unknown").NotificationTitle());
            Assert.Equal("Bollywood Selfie", S(2, SaleInfo.Type.NONE, 1).NotificationTitle());

            // 47 hours stays in hours, 48 hours is shown as 2 days, and 1.5 hours is shown as 1
            // hour. The trailing space in the item message is part of the expected text.
            Assert.Equal("3x Bonus coins. 47 hours remaining.", S(3, SaleInfo.Type.BONUS_MULTIPLIER, 47).NotificationMessage());
            Assert.Equal("20 percent Extra coins for 2 days...", S(20, SaleInfo.Type.IN_APP_BONUS, 48).NotificationMessage());
            Assert.Equal("Shahrukh Khan is now FREE for 1 hour !!!!! ", S(0, SaleInfo.Type.ITEM_DISCOUNT, 1.5, "srk").NotificationMessage());
            Assert.Equal("You are looking good today, get a selfie !!!!", S(2, SaleInfo.Type.NONE, 1).NotificationMessage());
        }

        [Fact]
        public void SaleManager_BonusAndInAppValuesRoundUp()
        {
            // SaleManager reads the same static sale store that DailySale.AddActive fills.
            using var w = new TestWorld();
            var sm = TestWorld.Add<SaleManager>();
            // With no sales, both values are 0.
            Assert.Equal(0, sm.GetBonusSaleValue(10));
            Assert.Equal(0, sm.GetIAPSaleValue(99));
            // The return value of AddActive is ignored here; a 0.5 multiplier is still a valid
            // sale.
            DailySale.AddActive(Sale(0.5f, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1));
            Assert.Equal(0, sm.GetBonusSaleValue(10));                  // x1 or less adds nothing
            DailySale.AddActive(Sale(2.5f, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1));
            // Extra coins are (multiplier - 1) * coins rounded up: (2.5 - 1) * 3 = 4.5, which
            // becomes 5.
            Assert.Equal(5, sm.GetBonusSaleValue(3));                   // 1.5 * 3 = 4.5, up
            DailySale.AddActive(Sale(3, SaleInfo.Type.BONUS_MULTIPLIER, -1, 1));
            Assert.Equal(20, sm.GetBonusSaleValue(10));                 // the largest multiplier, extra coins only
            // Two in-app sales are stored; only the larger, 20 percent, is applied.
            DailySale.AddActive(Sale(5, SaleInfo.Type.IN_APP_BONUS, -1, 1));
            DailySale.AddActive(Sale(20, SaleInfo.Type.IN_APP_BONUS, -1, 1));
            // The in-app extra is percent / 100 * amount rounded up: 19.8 becomes 20, and 500
            // gives exactly 100.
            Assert.Equal(20, sm.GetIAPSaleValue(99));                   // 20 % of 99 = 19.8, up
            Assert.Equal(100, sm.GetIAPSaleValue(500));
        }

        [Fact]
        public void CoinEvents_BonusWaitsSixHoursAcrossRestarts()
        {
            // The start bonus timer is kept in PlayerPrefs, so it survives a relaunch.
            using var w = new TestWorld();
            var bonus = CoinEventsManager.BonusEvents.StartBonus;
            // With no stored time, re-initializing makes the bonus visible at once with one of
            // three coin amounts.
            CoinEventsManager.ReInitializeBonusEvents();
            Assert.True(CoinEventsManager.CheckVisibility(bonus));      // never taken: ready at once
            Assert.Contains((int)CoinEventsManager.BonusEventInfo[(int)bonus].numCoins, new[] { 80, 100, 120 });

            // Taking the bonus moves its next fire time six hours ahead; the range allows for
            // elapsed time.
            CoinEventsManager.ResetTime(bonus);
            var next = CoinEventsManager.GetNextFireTime(bonus);
            Assert.InRange((next - DateTime.UtcNow).TotalHours, 5.99, 6);
            Assert.False(CoinEventsManager.CheckVisibility(bonus));

            // After the relaunch, the time read back from PlayerPrefs is within a second of the
            // one saved.
            w.Restart();
            CoinEventsManager.ReInitializeBonusEvents();
            Assert.False(CoinEventsManager.CheckVisibility(bonus));
            Assert.InRange((CoinEventsManager.GetNextFireTime(bonus) - next).Duration().TotalSeconds, 0, 1);

            // A stored time that has already passed makes the bonus visible again after
            // re-initialization.
            PlayerPrefs.SetString(CoinEventsManager.PlayerPrefsKeys.START_BONUS_TIME_KEY, DateTime.UtcNow.AddMinutes(-1).ToString());
            CoinEventsManager.ReInitializeBonusEvents();
            Assert.True(CoinEventsManager.CheckVisibility(bonus));
        }

        [Fact]
        public void CoinEvents_PlayBonusTimers()
        {
            using var w = new TestWorld();
            // Play-time checks take seconds of play as an argument rather than reading the clock.
            var play = CoinEventsManager.PlayEvents.PlayTimeBonus;
            // First session: every 75 s, the first after a quarter of that.
            Assert.False(CoinEventsManager.CheckVisibility(play, 18.7f));
            // 18.75 is a quarter of 75, the first-session interval.
            Assert.True(CoinEventsManager.CheckVisibility(play, 18.75f));
            // Resetting at 20 s makes the next bonus due at 20 + 75 = 95 s.
            var state = CoinEventsManager.PlayEventStateInfo[(int)play];
            state.ResetTime(20);
            Assert.False(CoinEventsManager.CheckVisibility(play, 94.9f));
            Assert.True(CoinEventsManager.CheckVisibility(play, 95f));
            Assert.Equal(75f, state.RemainingSeconds(10));              // time went back: the full wait again
            // Asking with the earlier time 10 restarted the wait from 10, so the bonus now shows
            // at 10 + 75 = 85 s.
            Assert.False(CoinEventsManager.CheckVisibility(play, 84.9f));
            Assert.True(CoinEventsManager.CheckVisibility(play, 85f));
            // A new interval of 30 s counts from the last reset at 10, so the bonus is due at 40
            // s.
            CoinEventsManager.SetPlayBonusRefreshTime(30);
            Assert.False(CoinEventsManager.CheckVisibility(play, 39.9f));
            Assert.True(CoinEventsManager.CheckVisibility(play, 40f));
            // The video-ad bonus is visible from 0 s and is worth 10 coins.
            Assert.True(CoinEventsManager.CheckVisibility(CoinEventsManager.PlayEvents.VideoAdBonus, 0f));
            Assert.Equal(10, CoinEventsManager.PlayEventStateInfo[(int)CoinEventsManager.PlayEvents.VideoAdBonus].numCoins);

            // From the second session on: every 125 s, the first after 31.25 s.
            w.Restart();
            // The session count is set after the relaunch, because the cleared event tables are
            // built lazily on the next check and read it then. 31.25 is a quarter of 125.
            PlayerPrefs.SetFloat("LocalAnalytics.SessionCount", 2);
            Assert.False(CoinEventsManager.CheckVisibility(play, 31.2f));
            Assert.True(CoinEventsManager.CheckVisibility(play, 31.25f));
        }

        [Fact]
        public void CelebCsv_SkipsHeaderBadRowsAndDuplicates()
        {
            using var w = new TestWorld();
            // The holder stays inactive, so the grid never runs Awake; SpawnObjects is called
            // directly instead.
            var holder = new GameObject("Holder");
            holder.SetActive(false);
            var grid = TestWorld.Add<PopulateCelebIconGrid>(parent: holder.transform);
            Transform Tab(string n) => new GameObject(n).transform;
            // One parent per price tab; each icon is placed under the tab for its price.
            grid.freeParent = Tab("Free"); grid.bronzeParent = Tab("Bronze"); grid.silverParent = Tab("Silver"); grid.goldParent = Tab("Gold");
            foreach (var tab in new[] { grid.freeParent, grid.bronzeParent, grid.silverParent, grid.goldParent }) tab.SetParent(holder.transform, false);
            grid.freeIconBg = Pixel(); grid.bronzeIconBg = Pixel(); grid.silverIconBg = Pixel(); grid.goldIconBg = Pixel();
            // The prefab stays inactive, and its two images are assigned by hand.
            var prefab = TestWorld.Add<CelebrityIcon>("IconPrefab", active: false);
            prefab.backgroundImage = TestWorld.Add<Image>("Bg", parent: prefab.transform);
            prefab.iconImage = TestWorld.Add<Image>("Icon", parent: prefab.transform);
            grid.celebIconPrefab = prefab.gameObject;

            byte[] png = new Texture2D(2, 2).EncodeToPNG();
            // A pack is a zip holding CelebrityInfo.csv plus icon-imgH to icon-imgG as PNGs. There
            // is no file for imgNone, so the row that names it has no sprite.
            AssetBundle Pack(string csv) => AssetBundle.CreateFromMemoryImmediate(Zip(
                new[] { ("CelebrityInfo.csv", Encoding.UTF8.GetBytes(csv)) }
                .Concat("HABCDEFG".Select(c => ("icon-img" + c + ".png", png))).ToArray()));

            // Rows hold id, image name, celebrity number, price number and public name. The blank
            // line, non-numeric or zero numbers, a repeated id and a missing sprite each cause a
            // row to be skipped. Both CRLF and LF line ends are read.
            grid.SpawnObjects(null, Pack(
                "ID,imgH,1,1,Header\r\n" +          // the header row, even when its fields would parse
                "a1,imgA,3,2,First\r\n\r\n" +
                "a2,imgB,x,2,BadCeleb\n" +
                "a3,imgC,0,2,NoCeleb\n" +
                "a4,imgD,2,y,BadPrice\n" +
                "a5,imgE,2,0,NoPrice\n" +
                "a1,imgF,1,4,Duplicate\n" +
                "a6,imgNone,1,3,NoIconSprite\n" +
                "a7,imgG,1,4,Gold"), new BundleManager.BundleRef());

            // Only the first a1 and a7 survive; the later a1 row is dropped, not merged.
            Assert.Equal(new[] { "a1", "a7" }, grid.celebrityIconDict.Keys.OrderBy(k => k).ToArray());
            var a1 = grid.celebrityIconDict["a1"];
            // The first a1 row's values are kept, so its celebrity and price columns map to the
            // asserted enum values.
            Assert.Equal(("imgA", CelebrityDb.CelebrityId.SHAHRUKHKHAN, Price.BRONZE, "First"),
                (a1.celebrityIconInfo.celebrityImageName, a1.celebrityIconInfo.celebrityId, a1.celebrityIconInfo.price, a1.celebrityIconInfo.publicName));
            // The price picks both the parent tab and the background sprite.
            Assert.Same(grid.bronzeParent, a1.transform.parent);
            Assert.Same(grid.bronzeIconBg, a1.backgroundImage.sprite);
            Assert.Same(grid.goldParent, grid.celebrityIconDict["a7"].transform.parent);

            // A later pack with a known id updates that icon instead of adding another.
            var a7 = grid.celebrityIconDict["a7"];
            // Price 1 reads as FREE, so the icon moves to the free category in this update.
            grid.SpawnObjects(null, Pack("a7,imgA,2,1,Renamed"), new BundleManager.BundleRef());
            Assert.Same(a7, grid.celebrityIconDict["a7"]);
            Assert.Equal(("Renamed", Price.FREE), (a7.celebrityIconInfo.publicName, a7.celebrityIconInfo.price));
            // The update reuses the info object as well: only one object with that name exists.
            Assert.Single(EngineHost.AllGameObjects(), g => g.name == "a7[CelebIconInfo]");
        }

        [Fact]
        public void UILib_BinaryIntsAndResizeMax()
        {
            using var w = new TestWorld();
            // Gives the largest power of two not above n: 3 gives 2 and 255 gives 128, while a
            // power of two is returned as it is.
            Assert.Equal(2, WelrinorUILib.GetLowerBinaryInt(2));
            Assert.Equal(2, WelrinorUILib.GetLowerBinaryInt(3));
            Assert.Equal(128, WelrinorUILib.GetLowerBinaryInt(255));
            Assert.Equal(256, WelrinorUILib.GetLowerBinaryInt(256));

            (int, int) Resize(int width, int height, int max)
            {
                var tex = new Texture2D(width, height);
                // ResizeMax takes the texture by ref, so the helper reads the size from whatever
                // texture it leaves there.
                WelrinorUILib.ResizeMax(ref tex, max);
                return (tex.width, tex.height);
            }
            Assert.Equal((60, 40), Resize(60, 40, 100));                   // within the limit: not enlarged
            // The longer side is scaled to max and the other side keeps the ratio: 1000x500
            // becomes 100x50, and 300 to 100 turns 200 into 66.
            Assert.Equal((100, 50), Resize(1000, 500, 100));
            Assert.Equal((66, 100), Resize(200, 300, 100));                // 66.7 truncated
            Assert.Equal((100, 100), Resize(200, 200, 100));
        }

        [Fact]
        public void Bundles_CachePathVersionFallbackAndBadCacheDeleted()
        {
            using var w = new TestWorld();
            // The pack name comes from the URL's file name without its extension, here pack1.
            var bm = TestWorld.Add<BundleManager>();
            const string url = "http://127.0.0.1:9/packs/pack1.bytes";
            var info = new BundleManager.BundleInfo { Url = url, Version = "3" };
            Assert.Null(bm.GetLocalVersion(info));                         // nothing cached yet
            // The cache layout is persistentDataPath/CelebrityBundles/<pack name>/<version>.
            string dir = Path.Combine(w.Dir, "CelebrityBundles", "pack1");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "3"), Zip(("v3.txt", new byte[] { 1 })));
            File.WriteAllBytes(Path.Combine(dir, "1"), Zip(("v1.txt", new byte[] { 1 })));
            var cached = bm.GetLocalVersion(info);
            Assert.Equal("pack1", cached.name);
            // The requested version's file is the one loaded, as its v3 entry shows.
            Assert.NotNull(cached.Load("v3"));
            // A version that is not a number loads the file named 1 here.
            Assert.NotNull(bm.GetLocalVersion(new BundleManager.BundleInfo { Url = url, Version = "beta" }).Load("v1"));
            Assert.Equal(1, new BundleManager.BundleInfo { Url = url }.GetVersion());

            // A cached pack is used without the network; one that holds no pack is deleted.
            var keep = ConfigDownloader.Config.Bundles.BundlesToLoad;
            try
            {
                ConfigDownloader.Config.Bundles.BundlesToLoad = new List<BundleManager.BundleInfo> { info };
                bm.HandleConfigDownloaded();
                // Three frames let the manager's work after the config event run.
                TestWorld.Steps(3);
            }
            finally { ConfigDownloader.Config.Bundles.BundlesToLoad = keep; }
            // Only the requested version's file is removed; the version 1 file is left, and no
            // download is running afterwards.
            Assert.False(File.Exists(Path.Combine(dir, "3")));
            Assert.True(File.Exists(Path.Combine(dir, "1")));
            Assert.False(bm.isDownloading);
        }

        [Fact]
        public void Bundles_CleanupDeletesLongUnreadFilesAtMostEveryFiveDays()
        {
            using var w = new TestWorld();
            // Same cache folder as the pack tests; file ages are set through the last access time.
            string dir = Path.Combine(w.Dir, "CelebrityBundles", "pack1");
            Directory.CreateDirectory(dir);
            string Aged(string name, int days)
            {
                var f = Path.Combine(dir, name);
                File.WriteAllText(f, "x");
                File.SetLastAccessTimeUtc(f, DateTime.UtcNow.AddDays(-days));
                return f;
            }
            // 31 days unread is old enough to delete, while 29 is not.
            var old = Aged("1", 31);
            var recent = Aged("2", 29);
            TestWorld.Add<BundleManager>();
            // Just before the 30 s start delay, nothing has been deleted yet.
            TestWorld.Run(29f);
            Assert.True(File.Exists(old));                                  // the check waits 30 s after start
            TestWorld.Run(1.1f);
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
            // Each cleanup stores its own time under CleanupTime.
            Assert.InRange((DateTime.UtcNow - WelrinorPlayerPrefs.GetDate("CleanupTime", DateTime.MinValue)).TotalMinutes, 0, 1);

            // Backdates the last cleanup, relaunches with a new manager and runs past the start
            // delay.
            void Pass(int hoursSinceLast)
            {
                WelrinorPlayerPrefs.SetDate("CleanupTime", DateTime.UtcNow.AddHours(-hoursSinceLast));
                w.Restart();
                TestWorld.Add<BundleManager>();
                TestWorld.Run(30.1f);
            }
            old = Aged("3", 31);
            // 119 hours is under five days (120 hours), so the cleanup is skipped and the old file
            // stays.
            Pass(119);
            Assert.True(File.Exists(old));
            Pass(121);
            Assert.False(File.Exists(old));
        }

        /// <summary>
        /// The shop is wired while inactive, so its references are set before it wakes; the
        /// purchase tests create it first.
        /// </summary>
        static ShoppingPanelUI Shop()
        {
            var row = TestWorld.Add<ShoppingItemUI>("RowPrefab", active: false);
            var shop = TestWorld.Add<ShoppingPanelUI>("Shop", active: false);
            shop.shoppingItemUIPrefab = row.gameObject;
            shop.parentObject = new GameObject("Rows").transform;
            shop.easytouchParent = new GameObject("Touch");
            shop.gameObject.SetActive(true);
            return shop;
        }

        [Fact]
        public void DeveloperPayload_OnlyTheLatestTokenOrTheFixedStringPasses()
        {
            using var w = new TestWorld();
            Shop();
            // Each consumable payload is new: 16 random-looking bytes in Base64.
            string first = DeveloperPayload.generatePayload(true), latest = DeveloperPayload.generatePayload(true);
            Assert.NotEqual(first, latest);
            Assert.Equal(16, Convert.FromBase64String(latest).Length);
            // The non-consumable payload is a fixed string instead of a token.
            string fixedPayload = DeveloperPayload.generatePayload(false);
            Assert.Equal("DEVELOPER_PAYLOAD_PLACEHOLDER", fixedPayload);
            // The purchase is registered with the test billing layer and then checked by the
            // game's verifier.
            bool Verify(string sku, string payload) => DeveloperPayload.verifyPayload(OpenIAB.AddTestPurchase(sku, "1.8.1", payload));
            Assert.True(Verify("coins.100", latest));
            // Only the latest consumable token passes, not an earlier one.
            Assert.False(Verify("coins.100", first));                      // an older consumable token
            Assert.True(Verify("remove.ads", fixedPayload));
            Assert.False(Verify("remove.ads", latest));
        }

        [Fact]
        public void OpenIAB_UnverifiedAndFakeOrdersAreRefused()
        {
            using var w = new TestWorld();
            Shop();
            // The listener is wired while inactive so googlePlay is set before its Awake.
            var iab = TestWorld.Add<OpenIABListener>(active: false);
            iab.googlePlay = new OpenIABListener.GooglePlay();
            iab.gameObject.SetActive(true);
            TestWorld.Steps(3);                                             // billing set up, inventory queried
            // The setting is static config, so it is saved here and restored in finally.
            bool block = ConfigDownloader.Config.Setting.BLOCK_FAKE_PURCHASE_ANDROID;
            // Queues one purchase, clears the log, buys, and gives one frame for the result, whose
            // log is returned. The purchases are then cleared and two more frames run, so nothing
            // left over reaches the next call.
            string Buy(string orderId, string payload = null, bool blockFake = true)
            {
                ConfigDownloader.Config.Setting.BLOCK_FAKE_PURCHASE_ANDROID = blockFake;
                OpenIAB.AddTestPurchase(OpenIABListener.Items.COINS_100, orderId, payload);
                w.Log.Clear();
                iab.PurchaseItem(OpenIABListener.Items.COINS_100);
                TestWorld.Steps(1);
                string log = string.Join("\n", w.Log);
                OpenIAB.ClearTestPurchases();                               // the follow-up consume then fails: no award
                TestWorld.Steps(2);
                return log;
            }
            try
            {
                const string real = "12999763169054705758.1371079406387615";
                // A well-formed order id with a payload the game never made is refused before any
                // award.
                var log = Buy(real, "forged");
                Assert.Contains("Purchase is not verified", log);
                Assert.DoesNotContain("[Toast] Purchased", log);
                // The listener treats this order id as fake; with blocking on, the buyer only gets
                // a refusal toast.
                log = Buy("GPA.1234-5670");
                Assert.Contains("[Toast] Sorry, no free gift", log);
                Assert.DoesNotContain("[Toast] Purchased", log);
                // With blocking off, the same order is awarded, and the logged sku gains a fake
                // suffix.
                log = Buy("GPA.1234-5670", blockFake: false);
                Assert.Contains("[Toast] Clever guy, enjoy the gift ;)", log);
                Assert.Contains("[Toast] Purchased: Pyaasa", log);
                Assert.Contains("coins.100.fake", log);
                log = Buy(real);
                Assert.Contains("[Toast] Purchased: Pyaasa", log);
                Assert.DoesNotContain("Clever guy", log);
                Assert.DoesNotContain("coins.100.", log);
                // This order id is logged with a test suffix instead.
                log = Buy("12999763169054705758.y-1");
                Assert.Contains("coins.100.test", log);
            }
            finally { ConfigDownloader.Config.Setting.BLOCK_FAKE_PURCHASE_ANDROID = block; }
        }

        [Fact]
        public void HelpSteps_OutOfOrderCallsAreIgnored()
        {
            using var w = new TestWorld();
            // Everything hangs under an inactive root, so each Awake runs only after all links are
            // set.
            var root = new GameObject("Root");
            root.SetActive(false);
            var panel = TestWorld.Add<HelpPanelButton>("HelpPanel", parent: root.transform);
            panel.gameObject.AddComponent<CanvasGroup>();
            panel.gameObject.AddComponent<Image>();
            // Each hint is an Image with an Animator, so the help code can show and animate it.
            Image Hint(string n) { var i = TestWorld.Add<Image>(n, parent: root.transform); i.gameObject.AddComponent<Animator>(); return i; }
            panel.selectPhoto = Hint("SelectPhoto"); panel.addCeleb = Hint("AddCeleb"); panel.clickSelfie = Hint("ClickSelfie");
            panel.freeCoins = Hint("FreeCoins"); panel.buyCoins = Hint("BuyCoins");
            var header = TestWorld.Add<HeaderHelpUI>("Header", parent: root.transform);
            header.text = TestWorld.Add<Text>("HeaderText", parent: header.transform);
            // The header starts empty, so the first call, made before any step, must leave it
            // empty.
            header.text.text = "";
            var help = TestWorld.Add<HelpPanelUI>(parent: root.transform);
            help.helpPanel = panel;
            help.headerHelpUI = header;
            root.SetActive(true);

            // Each call is paired with the header text expected after it. An out-of-order call
            // leaves the text as it was, a failed face add goes back one step, and after the last
            // step nothing changes.
            var steps = new (Action call, string hint)[]
            {
                (help.OpenCelebPlane, ""),                                  // before the first step
                (help.SelectPhoto, "Select your photo"),
                (help.EditCeleb, "Select your photo"),                      // skips a step
                (help.OpenCelebPlane, "Add bollywood celebrity"),
                (help.AddCelebFace, "Tap face to unlock and add"),
                (help.AddCelebFaceFailed, "Add bollywood celebrity"),       // one step back, shown again
                (help.ResizeFace, "Add bollywood celebrity"),
                (help.EditCeleb, "Tap celebrity face to edit"),
                (help.ResizeFace, "Resize, rotate face for best fit"),
                (help.ClickSelfie, "Click your selfie"),
                (help.ShareSelfie, "Share your selfie with #BollywoodSelfie"),
                (help.SelfieFinished, "Save heroine, tap Free Coins"),
                (help.BonusPlaneHelp, "Tap heart to save heroine"),
                (help.LotteryPlaneHelp, "Tap on card to show"),
                (help.FreeCoinsFinished, "Tap on card to show"),
                (help.SelectPhoto, "Tap on card to show"),                  // finished: no restart
            };
            // Runs the calls in order; the message names the step and shows the text it left.
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i].call();
                Assert.True(steps[i].hint == header.text.text, "step " + i + ": " + header.text.text);
            }
            // By the end, the free-coins and add-celebrity hints are switched off.
            Assert.True(panel.freeCoins.enabled == false && panel.addCeleb.enabled == false);
        }

        [Fact]
        public void ShareText_NamesCelebritiesPerNetwork()
        {
            using var w = new TestWorld();
            // The messenger reads the celebrities placed under celebrityPanel.
            var pm = TestWorld.Add<PostingMessenger>();
            pm.celebrityPanel = new GameObject("Panel");
            var sprite = Pixel();
            // Places one initialized CelebrityImage under the panel for the given celebrity.
            void Place(CelebrityDb.CelebrityId id)
            {
                var img = TestWorld.Add<CelebrityImage>("Celeb", parent: pm.celebrityPanel.transform);
                img.fullImage = img.gameObject.AddComponent<Image>();
                img.Initialize(new CelebrityIconInfo { id = id.ToString(), celebrityImageName = "x", celebrityId = id }, sprite);
            }
            // One frame so the messenger's start-up code runs before messages are built.
            TestWorld.Steps(1);
            // The list of placed celebrities is refreshed before each message, so new placements
            // count.
            string Text(PostingMessenger.MessageMode mode) { pm.RefreshActiveCelebInfoList(); return pm.GetMessage(mode); }

            // With no celebrities, the message still has the game hashtag and ends with the
            // download link from config.
            var none = Text(PostingMessenger.MessageMode.GENERAL);
            Assert.Contains("#BollywoodSelfie", none);
            Assert.EndsWith(" . Download - " + ConfigDownloader.Config.GameUrl, none);

            Place(CelebrityDb.CelebrityId.SHAHRUKHKHAN);
            Place(CelebrityDb.CelebrityId.SHAHRUKHKHAN);                  // twice in the photo, named once
            // Twitter names each celebrity by handle and Facebook by hashtag, never both.
            var twitter = Text(PostingMessenger.MessageMode.TWITTER);
            Assert.Equal(1, Count(twitter, "@iamsrk"));
            Assert.DoesNotContain("#ShahrukhKhan", twitter);
            var facebook = Text(PostingMessenger.MessageMode.FACEBOOK);
            Assert.Equal(1, Count(facebook, "#ShahrukhKhan"));
            Assert.DoesNotContain("@iamsrk", facebook);

            Place(CelebrityDb.CelebrityId.SALMANKHAN);
            // Names follow placement order, each followed by a space.
            Assert.Contains("#ShahrukhKhan #SalmanKhan ", Text(PostingMessenger.MessageMode.GENERAL));
            Assert.Contains("@iamsrk @BeingSalmanKhan ", Text(PostingMessenger.MessageMode.TWITTER));
        }

        [Fact]
        public void PurchasedCelebs_SavedListIsReadBack()
        {
            using var w = new TestWorld();
            // Instance creates the list; one frame lets it load what was saved.
            var list = PurchasedCelebrityList.Instance;
            TestWorld.Steps(1);
            list.Add("srk");
            list.Add("deepika");
            // Quitting saves the list, and the relaunch reads it back.
            EngineHost.Quit();                                              // saved on quit
            w.Restart();
            list = PurchasedCelebrityList.Instance;
            TestWorld.Steps(1);
            Assert.True(list.HasPurchased("srk") && list.HasPurchased("deepika"));
            Assert.False(list.HasPurchased("salman"));

            list.Add("salman");
            // Pausing also saves, so a later relaunch finds the added entry along with the earlier
            // ones.
            EngineHost.Pause(true);                                         // saved on pause; then the app is killed
            w.Restart();
            list = PurchasedCelebrityList.Instance;
            TestWorld.Steps(1);
            Assert.True(list.HasPurchased("salman") && list.HasPurchased("srk"));

            // An empty string stored under CELEBS reads back as no purchases.
            PlayerPrefs.SetString("CELEBS", "");
            w.Restart();
            list = PurchasedCelebrityList.Instance;
            TestWorld.Steps(1);
            Assert.False(list.HasPurchased("srk"));
        }
    }
}
