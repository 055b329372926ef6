/*
 * Downloads encrypted celebrity asset bundles listed in the config, caches them under the
 * persistent data folder and passes their contents to the icon grid. HandleConfigDownloaded fills
 * a queue. Update starts one download whenever isDownloading is clear, and every end of Download,
 * DownloadPersistent, BundleDownloaded and BundleDownloadedFailed calls Reset to clear the flag
 * again, so bundles are handled one after another. Each downloaded bundle is a wrapper. Its
 * TextAsset, named like the bundle, holds the encrypted bytes of the real bundle, which
 * GetInnerBundleFromParent decrypts and loads. Cached files not accessed for over 30 days are
 * deleted, at most once per 120 hours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using Welrinor;

public class BundleManager : WelrinorSingleton<BundleManager> {

	/// <summary>
	/// Last progress reported by the running WWW download, from 0 to 1. It is not reset between
	/// bundles, or when a bundle comes from the cache.
	/// </summary>
	public float DownloadPercent { get; private set; }

	/// <summary>
	/// Files whose last access is more than this many days old are deleted by DoCleanUp. Awake also
	/// passes this value to Invoke as the delay in seconds before DoCleanUp runs.
	/// </summary>
	const int CLEAN_DAYS = 30;
	/// <summary>
	/// Minimum number of hours between two cleanups, compared against the date stored under
	/// CLEAN_TIME_KEY.
	/// </summary>
	const int CLEAN_SCHEDULE_HOURS = 120;
	const string CLEAN_TIME_KEY = "CleanupTime";
    const string FOLDER_NAME = "CelebrityBundles";
	
	/// <summary>
	/// When true, DownloadPersistent ignores any cached file and always fetches the bundle again.
	/// </summary>
	bool downloadAlways = false;
	
	/// <summary>
	/// Guard read by Update. It is true from the moment a bundle is dequeued until Reset runs, so
	/// only one bundle is in progress at a time.
	/// </summary>
	public bool isDownloading = false;

	Queue<BundleInfo> bundlesToDownload = new Queue<BundleInfo>();
	/// <summary>
	/// Bundles that were spawned successfully this session. IsAlreadyDownloaded checks this list to
	/// skip repeats.
	/// </summary>
	List<BundleInfo> downloadedList = new List<BundleInfo>();

    /// <summary>
    /// Points to an outer bundle in one of two ways: a cached download through bundleInfo, or a
    /// TextAsset under Resources whose bytes are the outer bundle. When both are set, bundleInfo
    /// wins.
    /// </summary>
    public class BundleRef {
        public BundleInfo bundleInfo {
            get;
            set;
        }
        public string resourceTextAssetPath {
            get;
            set;
        }

        /// <summary>
        /// Loads the outer bundle, extracts the decrypted inner bundle, then unloads the outer one
        /// together with its assets, and returns only the inner bundle. The caller owns the result
        /// and must unload it. Null means a step failed and was logged.
        /// </summary>
        public AssetBundle GetBundle() {
            AssetBundle origDownloadedBundle = null;
            if(bundleInfo != null) {
				origDownloadedBundle = WelrinorSingleton<BundleManager>.Instance.GetLocalVersion(bundleInfo);
                if(origDownloadedBundle == null) {
                    WelrinorLog.Error("GetBundle: bundleInfo:Orig downloaded bundle is null");
                    return null;
				}
                // The inner lookup loads a TextAsset by the outer bundle's name, so the name must
                // be set before extraction.
                origDownloadedBundle.name = bundleInfo.GetName();
            } else if(!string.IsNullOrEmpty(resourceTextAssetPath)) {
                TextAsset textAsset = Resources.Load<TextAsset>(resourceTextAssetPath);
                if(textAsset == null) {
                    WelrinorLog.Error("No text asset found at:" + resourceTextAssetPath);
                    return null;
                }
                origDownloadedBundle = AssetBundle.CreateFromMemoryImmediate(textAsset.bytes);
                if(origDownloadedBundle == null) {
                    WelrinorLog.Error("GetBundle: resourceTextAssetPath:Orig downloaded bundle is null");
                    return null;
                }
                origDownloadedBundle.name = textAsset.name;
            } else {
                WelrinorLog.Error("Please initialize either: " + ToString());
                return null;
            }
            AssetBundle innerBundle = WelrinorSingleton<BundleManager>.Instance.GetInnerBundleFromParent(origDownloadedBundle);
            // The outer bundle is no longer needed once the inner one exists. Passing true also
            // frees the TextAsset that was loaded from it.
            origDownloadedBundle.Unload(true);
            return innerBundle;
        }

        public override string ToString() {
            return string.Format("[BundleRef: bundleInfo={0}, resourceTextAssetPath={1}]", bundleInfo, resourceTextAssetPath);
        }
    }


	public class BundleInfo
	{
		
		public BundleInfo(){
		}

		public string Url{ get; set; }

        public string Version { get; set; }

		/// <summary>
		/// Parses Version as an int. Null, empty or non-numeric text gives 1, so "7" maps to 7 and
		/// "v7" maps to 1.
		/// </summary>
		public int GetVersion(){
			int versionCode = 1;
            if (Int32.TryParse(Version, out versionCode)) {
				return versionCode;
			}
            return 1;
		}

		/// <summary>
		/// File name of Url without its extension: a Url ending in /packs/gold.unity3d gives
		/// "gold". It is used as the cache folder name and as the name of the TextAsset inside the
		/// bundle.
		/// </summary>
		public string GetName(){
			return Path.GetFileNameWithoutExtension(Url);
		}

		public override string ToString ()
		{
			return string.Format ("[BundleInfo: Url={0}, Version={1}, Name={2}, ]", Url, Version, GetName());
		}
	}

	/// <summary>
	/// Compares the raw Url and Version strings. So Version "07" counts as different from "7", even
	/// though both map to the same cache file.
	/// </summary>
	bool IsAlreadyDownloaded(BundleInfo bundleInfo){
		foreach(BundleInfo info in downloadedList){
			if(info.Url.Equals(bundleInfo.Url) && info.Version.Equals(bundleInfo.Version)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each early exit calls Reset so that Update can move on to the next queued bundle. Otherwise
	/// the coroutine takes over and resets when it finishes.
	/// </summary>
	void Download(BundleInfo bundleInfo){
		if(string.IsNullOrEmpty(bundleInfo.Url)){
			WelrinorLog.Error("Asking me to download empty bundle path");
			Reset();
			return;
		}

		if(IsAlreadyDownloaded(bundleInfo)){
            WelrinorLog.Warn(Path.GetFileNameWithoutExtension(bundleInfo.Url) + " : This bundle is already downloaded.");
			Reset();
			return;
		}

		StartCoroutine(DownloadPersistent(bundleInfo));
	}


	/// <summary>
	/// Reads the cached file into memory and builds a bundle from it, named after the bundle so
	/// that the inner TextAsset can be found. Returns null when the file is missing, cannot be
	/// parsed, or Unity throws. GetPersistentFilePath creates the bundle's folder as a side effect,
	/// even on a lookup.
	/// </summary>
	public AssetBundle GetLocalVersion(BundleInfo bundleInfo){
		WelrinorLog.Dbg("[BundleManager] Trying to read local cached bundle: " + bundleInfo);
        String filePath = GetPersistentFilePath(bundleInfo);
		if(File.Exists(filePath))
		{
			AssetBundle deployedBundle = null;
			try
			{
				deployedBundle = AssetBundle.CreateFromMemoryImmediate(File.ReadAllBytes(filePath));
				if(deployedBundle == null) {
					return null;
				}
                deployedBundle.name = bundleInfo.GetName();
				WelrinorLog.Info("[BundleManager] Loaded local cached bundle: " + bundleInfo);
				return deployedBundle;
			}
			catch(UnityException e){
		        WelrinorLog.Exception(e, this); 
			}
		}
		else{
			WelrinorLog.Error("[BundleManager] Local cached bundle does not exist:" + bundleInfo.ToString() + " at " + filePath) ;
		}
		return null;
	}


    /// <summary>
    /// The stored date defaults to DateTime.MinValue, so the first run always proceeds. Example: a
    /// last cleanup 100 hours ago stops here because 100 &lt; 120, while one 130 hours ago goes on
    /// to scan.
    /// </summary>
    void DoCleanUp() {
        DateTime lastCleanupTime = Welrinor.WelrinorPlayerPrefs.GetDate(CLEAN_TIME_KEY, DateTime.MinValue);
        TimeSpan diff = DateTime.UtcNow.Subtract(lastCleanupTime);
        if(diff.TotalHours < CLEAN_SCHEDULE_HOURS) {
            WelrinorLog.Info("[BundleCleanup] Not running the cleanup..");
            return;
        }
        string path = Application.persistentDataPath + "/" + FOLDER_NAME;
        WelrinorLog.Info("[BundleCleanup] Starting the cleanup :" + path);
        if(!Directory.Exists(path)) {
            WelrinorLog.Dbg("Directory does not exist");
            return;
        }

        // Scans every file under the folder, including each bundle's version files in its
        // subfolder.
        var files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
        foreach(var file in files) {
            // Age is measured from the last access time. A file last accessed 31 days ago is
            // deleted; one accessed exactly 30 days ago is kept.
            DateTime lastAccessTime = File.GetLastAccessTimeUtc(file);
            TimeSpan fileLifetime = DateTime.UtcNow.Subtract(lastAccessTime);
            if(fileLifetime.TotalDays > CLEAN_DAYS) {
                WelrinorLog.Info("Deleting: " + file);
                File.Delete(file);
            }
        }
        // The date is saved only after a full scan. When the folder is missing the method returns
        // earlier, so the check repeats on the next run.
        WelrinorPlayerPrefs.SetDate(CLEAN_TIME_KEY, DateTime.UtcNow);
    }

    /// <summary>
    /// Builds persistentDataPath/CelebrityBundles/&lt;name&gt;/&lt;parsed version&gt; and creates
    /// the name folder if needed. Example: a Url ending in gold.unity3d with Version "3" gives
    /// .../CelebrityBundles/gold/3. Different versions of one bundle sit side by side in the same
    /// folder.
    /// </summary>
    string GetPersistentFilePath(BundleInfo bundleInfo) {
		string dirPath = Application.persistentDataPath + "/" + FOLDER_NAME +"/" +  bundleInfo.GetName();
		if (!Directory.Exists (dirPath)) {
			Directory.CreateDirectory(dirPath);
   		}
        return  dirPath + "/" + bundleInfo.GetVersion();
	}

	IEnumerator DownloadPersistent(BundleInfo bundleInfo) {
            // Waits until Unity's caching system reports ready, and then for the end of the frame,
            // before touching any files.
            while(!Caching.ready) {
                yield return null;
            }
            yield return new WaitForEndOfFrame();

		var url = bundleInfo.Url;
		var version = bundleInfo.GetVersion();
        var filePath = GetPersistentFilePath(bundleInfo);

        // Any existing file for this name and version is reused without a network request.
        if(File.Exists (filePath) && !downloadAlways) {
            WelrinorLog.Info(String.Format("[{0}] Loading assetbundle from Persistent cache, [{1}] {2} from {3}",gameObject.name, version, Path.GetFileNameWithoutExtension(url), filePath));
            BundleDownloaded(GetLocalVersion(bundleInfo), bundleInfo);
		}
        else {
            WelrinorLog.Info(String.Format("[{0}] Downloading assetbundle [{1}] {2}", gameObject.name, version, Path.GetFileNameWithoutExtension(url)));
            using (WWW bundleDownload = new WWW(url)) {
                // Copies the request's progress into DownloadPercent once per frame while the
                // request runs.
                while (!bundleDownload.isDone) {
                    if (bundleDownload.progress != DownloadPercent) {
                        DownloadPercent = bundleDownload.progress;
                    }
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();

                // A transport error and a response that is not a bundle both end in
                // BundleDownloadedFailed, which only logs and resets. Nothing is written to disk
                // in these cases.
                if (bundleDownload.error != null) {
                    WelrinorLog.Error("Asset Bundle loaded error: " + bundleDownload.error);
                    BundleDownloadedFailed(url, version);
                }
                else if (bundleDownload.assetBundle == null) {
                    WelrinorLog.Error("Asset www download error: Cannot reach destination or returned back null");
                    BundleDownloadedFailed(url, version);
                }
                else {
                    bundleDownload.assetBundle.name = bundleInfo.GetName();
                    // The raw outer bundle bytes are written before use, so the next launch loads
                    // them from disk, and a bundle that cannot be used has its file deleted again.
                    File.WriteAllBytes(filePath, bundleDownload.bytes);
                    BundleDownloaded(bundleDownload.assetBundle, bundleInfo);
                }

                bundleDownload.Dispose();
            }
        }
	}

    /// <summary>
    /// Passes the outer bundle to UseDownloadedBundle. On failure the cached file is deleted so
    /// that the next attempt downloads it again. On success the bundle is recorded so it is not
    /// processed twice. Reset runs last in both cases to release the queue.
    /// </summary>
    void BundleDownloaded(AssetBundle bundle, BundleInfo bundleInfo) {
        if(!UseDownloadedBundle(bundle, new BundleRef() {
            bundleInfo = bundleInfo
        })) {
            if(bundleInfo != null) {
                WelrinorLog.Error("Bundle " + (bundle != null ? bundle.name : bundleInfo.GetName()) + " corrupted. Deleting file: " + GetPersistentFilePath(bundleInfo));
                File.Delete(GetPersistentFilePath(bundleInfo));
            }
        }
        else {
            downloadedList.Add(bundleInfo);
        }
        Reset();
    }

    void BundleDownloadedFailed(string url, int version) {
        WelrinorLog.Warn(String.Format("DownloadFailed: Rejecting Downloading bundle [{0}] {1} ", version, url));
 		Reset();
 	}

	void Reset(){
		isDownloading = false;
	}

	// Update is called once per frame
	void Update () {
		// Starts at most one bundle per frame, and none while another is in progress.
		if(!isDownloading && bundlesToDownload.Count > 0){
			isDownloading = true;
			Download(bundlesToDownload.Dequeue());
		}
	}

    void Awake() {
        base.Awake();
        // Downloads begin only when the config arrives. Cleanup is scheduled CLEAN_DAYS seconds
        // after Awake, which is 30 seconds.
        ConfigDownloader.Instance.ConfigDownloaded += HandleConfigDownloaded;
        Invoke("DoCleanUp", CLEAN_DAYS);
    }

    void OnDestroy() {
        // Only unsubscribes while a ConfigDownloader still exists.
        if(ConfigDownloader.HasInstance) {
            ConfigDownloader.Instance.ConfigDownloaded -= HandleConfigDownloaded;
        }
    }

	/// <summary>
	/// Queues every bundle listed in the config. Repeated calls enqueue the list again; Download
	/// drops a repeat only if that bundle was already used successfully.
	/// </summary>
	public void HandleConfigDownloaded() {
		if(ConfigDownloader.Config.Bundles.BundlesToLoad != null)
          foreach(var info in ConfigDownloader.Config.Bundles.BundlesToLoad) {
              bundlesToDownload.Enqueue(info);
        }
    }

    /// <summary>
    /// Extracts the inner bundle and lets PopulateCelebIconGrid create objects from it. The inner
    /// bundle is unloaded with false, so assets already loaded from it stay usable, while the outer
    /// bundle is unloaded completely. On failure only the outer one is unloaded. Returns false for
    /// a null or unusable outer bundle.
    /// </summary>
    public bool UseDownloadedBundle(AssetBundle parentDownloadedBundle, BundleRef bundleRef) {
        AssetBundle downloadedBundle = GetInnerBundleFromParent(parentDownloadedBundle);
        if(downloadedBundle == null) {
            if(parentDownloadedBundle != null) {
                parentDownloadedBundle.Unload(true);
            }
            return false;
        }
        WelrinorSingletonScene<PopulateCelebIconGrid>.Instance.SpawnObjects(null, downloadedBundle, bundleRef);
        downloadedBundle.Unload(false);
        parentDownloadedBundle.Unload(true);
        return true;
    }

    /// <summary>
    /// Loads the TextAsset named like the outer bundle, decrypts its bytes with
    /// WelrinorCrypter.Decrypt and builds a bundle from them in memory. A missing asset, a failed
    /// decryption or a Unity exception gives null. The outer bundle is left loaded for the caller
    /// to unload.
    /// </summary>
    AssetBundle GetInnerBundleFromParent(AssetBundle parentDownloadedBundle) {
        if(parentDownloadedBundle == null) {
            WelrinorLog.Error("downloaded bundle is null");
            return null;
        }

        var data = parentDownloadedBundle.Load(parentDownloadedBundle.name, typeof(TextAsset));
        TextAsset textAsset = (TextAsset) data;
        if(textAsset == null) {
            WelrinorLog.Error(string.Format("Downloaded bundle {0} does not have any text asset .", parentDownloadedBundle.name));
            return null;
        }
        WelrinorLog.Dbg("Text asset extracted successfully from bundle");
        byte[] decryptedBytes = WelrinorCrypter.Decrypt(textAsset.bytes);
        if(decryptedBytes == null) {
            WelrinorLog.Error("Cannot decrypt downloaded bundle:" + parentDownloadedBundle.name);
            return null;
        }

        AssetBundle innerDownloadedBundle = null;
        try {
            innerDownloadedBundle = AssetBundle.CreateFromMemoryImmediate(decryptedBytes);
        }
        catch(UnityException e) {
            WelrinorLog.Exception(e, this);
            return null;
        }
        if(innerDownloadedBundle == null) {
            WelrinorLog.Error("Cannot create bundle from decrypted bytes of length: " + decryptedBytes.Length);
            return null;
        }
        return innerDownloadedBundle;
    }
}
