/*
 * Builds the celebrity icon grid from a comma-separated table plus icon and full-size sprites,
 * taken either from an asset bundle or from a Resources folder. On Start, bundle files stored as
 * text assets under Resources are turned into in-memory asset bundles and handed to the bundle
 * manager, which is then told its config is ready. SpawnObjects parses the table, places one icon
 * per accepted row under the parent for its price tier, and records it in celebrityIconDict by row
 * id, which GetFromId later reads. Ids already in the dictionary are updated in place, so a later
 * load refreshes earlier icons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Welrinor;

//Instantiate celebrity prefabs
public class PopulateCelebIconGrid : WelrinorSingletonScene<PopulateCelebIconGrid>
{
    public const string DEFAULT_BUNDLE_PATH = "CelebrityBundle";
    public const string ICONS_FOLDER = "Icons";
    public const string IMAGES_FOLDER = "Images";
    public const string CSV_NAME = "CelebrityInfo";
    /// <summary>
    /// Prepended to a row's image name to find its small icon sprite, so image "abc" is looked up
    /// as "icon-abc".
    /// </summary>
    public const string ICON_PREFIX = "icon-";

    /// <summary>
    /// Either character ends a line, so Windows CRLF endings split cleanly once empty entries are
    /// dropped.
    /// </summary>
    const string LINE_SEPARATORS = "\n\r";
    const string COMMA_SEPARATORS = ",";

    public GameObject celebIconPrefab;
    public Transform freeParent;
    public Transform bronzeParent;
    public Transform silverParent;
    public Transform goldParent;
    public Sprite freeIconBg;
    public Sprite bronzeIconBg;
    public Sprite silverIconBg;
    public Sprite goldIconBg;

    /// <summary>
    /// Keyed by the table's id column; filled by SpawnObjects and read by GetFromId.
    /// </summary>
    public Dictionary<string, CelebrityIcon> celebrityIconDict = new Dictionary<string, CelebrityIcon>();

    public CelebrityIconInfo GetFromId(string id)
    {
        if (celebrityIconDict.ContainsKey(id))
        {
            return celebrityIconDict[id].celebrityIconInfo;
        }

        // An unknown id logs an error and yields null, so callers must handle a null result.
        WelrinorLog.Error(string.Format("Id {0} does not exist on client. Invalid id in PopulateCelebIconGrid.GetFromId", id));
        return null;
    }

    public Sprite GetBgSprite(CelebrityIconInfo.PriceCategory price)
    {
        // Maps each priced tier to its background; NONE or any other unlisted value logs an error
        // and falls back to the free background.
        switch (price)
        {
            case CelebrityIconInfo.PriceCategory.FREE:
                return freeIconBg;
            case CelebrityIconInfo.PriceCategory.BRONZE:
                return bronzeIconBg;
            case CelebrityIconInfo.PriceCategory.SILVER:
                return silverIconBg;
            case CelebrityIconInfo.PriceCategory.GOLD:
                return goldIconBg;
        }

        WelrinorLog.Error(gameObject.name + " Invalid price in GetBgSprite: " + price.ToString());
        return freeIconBg;
    }

    void Start()
    {
        WelrinorLog.Dbg("Populating celeb grid");


        //Load the bundle present in the resources folder and setup the bundle manager
        LoadDefaultBundleFromResources();
        WelrinorSingleton<BundleManager>.Instance.HandleConfigDownloaded();
    }

    void LoadDefaultBundleFromResources()
    {
        // Every text asset under Resources/CelebrityBundle is treated as raw bundle bytes.
        TextAsset[] bundleTextAsset = Resources.LoadAll<TextAsset>(PopulateCelebIconGrid.DEFAULT_BUNDLE_PATH);
        foreach (TextAsset t in bundleTextAsset)
        {
            WelrinorLog.Dbg("Reading from:" + t.name);


            string deviceTag = "dummy";

            deviceTag = "android";



            // Only assets whose names begin with "android" are loaded; any other is logged and
            // skipped.
            if (!t.name.StartsWith(deviceTag))
            {
                WelrinorLog.Error("Included wrong bundle in the build, replace it..:  " + t.name);
                continue;
            }

            // Builds the bundle synchronously from the text asset's bytes, then gives it the
            // asset's name so logs in SpawnObjects can identify it.
            var bundle = AssetBundle.CreateFromMemoryImmediate(t.bytes);
            bundle.name = t.name;
            WelrinorLog.Dbg("Created asset bundle in memory");

            // The reference records the Resources path, e.g. "CelebrityBundle/android_x" for an
            // asset named android_x.
            WelrinorSingleton<BundleManager>.Instance.UseDownloadedBundle(bundle, new BundleManager.BundleRef{ 
            					resourceTextAssetPath = PopulateCelebIconGrid.DEFAULT_BUNDLE_PATH + "/" + t.name
            });


            // The text asset is released once its bytes are in the bundle, and UnloadUnusedAssets
            // afterwards frees whatever is left unreferenced.
            Resources.UnloadAsset(t);
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// One source is used: a non-null bundle wins over resourceFolder, and with neither it logs and
    /// returns without spawning. resourceFolder is joined directly to file names, so it needs its
    /// trailing slash, e.g. "Celebs/" gives "Celebs/CelebrityInfo".
    /// </summary>
    public void SpawnObjects(string resourceFolder = null, AssetBundle bundle = null, BundleManager.BundleRef bundleRef = null)
    {
        TextAsset t = null;
        if (bundle != null)
        {
            if (bundleRef == null)
            {
                // A missing bundleRef is only logged; loading still continues from the bundle.
                WelrinorLog.Error(gameObject.name + " : Valid bundle but no bundleRef");
            }
            t = bundle.Load(CSV_NAME) as TextAsset;
        }
        else if (resourceFolder != null)
        {
            t = Resources.Load<TextAsset>(resourceFolder + CSV_NAME);
        }
        else
        {
            WelrinorLog.Error("Only one of resourceBundleFolder or bundle should be not null");
            return;
        }

        // Rows arrive already stripped of the header, invalid rows and repeated ids.
        List<CelebrityIconInfo> tempList = ParseCSV(t.text);

        //Set up the celeb list.
        for (int i = tempList.Count - 1; i >= 0; --i)
        {
			// Rows are walked from last to first.
			CelebrityIconInfo labelInfo = tempList[i];
            
            Sprite iconSprite = null;
            
            if (bundle != null)
            {
                iconSprite = bundle.Load(PopulateCelebIconGrid.ICON_PREFIX + labelInfo.celebrityImageName, typeof(Sprite)) as Sprite;
            }
            
            else
            {
                // Resource icons live in the Icons subfolder, e.g. "Celebs/Icons/icon-abc".
                iconSprite = Resources.Load<Sprite>(resourceFolder + ICONS_FOLDER+ "/" + PopulateCelebIconGrid.ICON_PREFIX + labelInfo.celebrityImageName);
            }
           
            // A row without its icon is skipped before any object is created or added to the
            // dictionary.
            if (iconSprite == null)
            {
                string bundleResource = (bundle != null) ? ("Bundle:" + bundle.name) : "Resource:" + resourceFolder;
                WelrinorLog.Error(bundleResource + " : Sprite is null for : " + labelInfo.ToString(), this );
                continue;
            }

            CelebrityIcon iconScript = null;

            // An id already in the dict reuses its existing icon object, so a later load
            // overwrites that icon's info, sprites and price parent instead of adding a second icon.
            if (celebrityIconDict.ContainsKey(labelInfo.id))
            {
                iconScript = celebrityIconDict[labelInfo.id];
                iconScript.transform.SetParent( GetIconParent(labelInfo) , false );
            }
            else
            {
                // New ids get a fresh prefab instance, named after the id and parented with
                // worldPositionStays false so it takes the grid's layout instead of keeping its
                // world position.
                GameObject iconLabel = (GameObject)Instantiate(celebIconPrefab);
                iconLabel.name = labelInfo.id + "[CelebIconInfo]";
                iconLabel.transform.SetParent( GetIconParent(labelInfo) , false );
                iconScript = iconLabel.GetComponent<CelebrityIcon>();

                celebrityIconDict.Add(labelInfo.id, iconScript);
            }

            if (iconScript == null)
            {
                WelrinorLog.Error("CelebIcon script is not present on prefab");
                continue;
            }

            // Info, tier background and icon sprite are overwritten on every load, whether the
            // icon is new or reused.
            iconScript.celebrityIconInfo = labelInfo;

            iconScript.backgroundImage.sprite = GetBgSprite(labelInfo.price);
            iconScript.iconImage.sprite = iconSprite;

            // From a bundle the full-size sprite is loaded now under the bare image name; from
            // Resources only its path is stored, e.g. "Celebs/Images/abc".
            if (bundle != null)
            {
                iconScript.fullImageSprite = bundle.Load(labelInfo.celebrityImageName, typeof(Sprite)) as Sprite;
            }
            else if (resourceFolder != null)
            {
                iconScript.resourcePath = resourceFolder + IMAGES_FOLDER + "/" + labelInfo.celebrityImageName;
            }
        }
    }

    /// <summary>
    /// Same tier mapping as GetBgSprite, but an unlisted price silently uses freeParent.
    /// </summary>
    Transform GetIconParent(CelebrityIconInfo celebIcon)
    {
        switch (celebIcon.price)
        {
            case CelebrityIconInfo.PriceCategory.FREE:
                return freeParent;
            case CelebrityIconInfo.PriceCategory.BRONZE:
                return bronzeParent;
            case CelebrityIconInfo.PriceCategory.SILVER:
                return silverParent;
            case CelebrityIconInfo.PriceCategory.GOLD:
                return goldParent;
        }

        return freeParent;
    }

    private List<CelebrityIconInfo> ParseCSV(string csvText)
    {
        HashSet<string> idHash = new HashSet<string>();

        // Blank lines vanish because empty entries are dropped.
        string[] lineEntries = csvText.Split(LINE_SEPARATORS.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        List<CelebrityIconInfo> labelList = new List<CelebrityIconInfo>();
        
        foreach (string lineEntry in lineEntries)
        {
            // Empty fields are dropped too, so a blank cell shifts every later column left;
            // columns are read by position, so each line needs at least five non-empty fields.
            string[] lineSplit = lineEntry.Split(COMMA_SEPARATORS.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            string id = lineSplit[0];
            string imageName = lineSplit[1];
            string celebIdString = lineSplit[2];
            string priceString = lineSplit[3];
            string publicName = lineSplit[4];

            //Skip the header line
            if (id == "ID")
            {
                continue;
            }

            // Rows with a bad celebrity id or price come back null and are skipped.
            CelebrityIconInfo celebIcon = newCelebrityIconInfo(id, imageName, celebIdString, priceString, publicName);
            if (celebIcon == null)
            {
                continue;
            }

            // The first row with an id wins; later ones are logged and dropped. Only accepted rows
            // enter idHash, so an invalid row does not block a later valid row with the same id.
            if (idHash.Contains(id))
            {
                WelrinorLog.Error(string.Format("Duplicated id found : {0}, Ignorning: {1} ", id, celebIcon));
                continue;
            }

            idHash.Add(id);
            labelList.Add(celebIcon);
        }

        return labelList;
    }

    /// <summary>
    /// Both numeric columns must parse as integers and differ from NONE; the integer is cast to the
    /// enum without checking that it names a declared member, so such a value is still accepted
    /// here and later meets the fallbacks in GetBgSprite and GetIconParent.
    /// </summary>
    CelebrityIconInfo newCelebrityIconInfo(string id, string imageName, string celebrityIdString, string priceString, string publicName)
    {
        int temp;
        CelebrityDb.CelebrityId celebId = CelebrityDb.CelebrityId.NONE;
        if (int.TryParse(celebrityIdString, out temp))
        {
            celebId = (CelebrityDb.CelebrityId)temp;
        }
        if (celebId == CelebrityDb.CelebrityId.NONE)
        {
            WelrinorLog.Error("Invalid celebrityId:" + celebrityIdString + " for Id: " + id);
            return null;
        }

        CelebrityIconInfo.PriceCategory priceCat = CelebrityIconInfo.PriceCategory.NONE;
        if (int.TryParse(priceString, out temp))
        {
            priceCat = (CelebrityIconInfo.PriceCategory)temp;
        }
        if (priceCat == CelebrityIconInfo.PriceCategory.NONE)
        {
            WelrinorLog.Error("Invalid Price:" + priceString + " for Id: " + id);
            return null;
        }

        CelebrityIconInfo info = new CelebrityIconInfo();
        info.id = id;
        info.celebrityImageName = imageName;
        info.celebrityId = celebId;
        info.price = priceCat;
        info.publicName = publicName;

        return  info;
    }
}
