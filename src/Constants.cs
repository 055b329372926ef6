/*
 * Groups keys, analytics labels and numeric indices as constants in nested classes. The two
 * PlayerSettings flags are the only mutable values; they are static, start as true and are shared
 * program-wide.
 */
using UnityEngine;

public class Constants
{
	/// <summary>
	/// Inside Constants this nested name hides UnityEngine.PlayerPrefs, so code here must qualify
	/// the Unity class to reach it.
	/// </summary>
	public class PlayerPrefs
	{
		public const string PURCHASED_CELEBS = "CELEBS";
		public const string UNLOCKED_ACHIEVEMENTS = "ACHIEV";
	}
	
	public class Analytics
	{
		public class CustomDefinitions
		{
			public const int GS_ID = 1;
			public const int GS_NAME = 2;
			public const int GS_OTHERS = 3;
			public const int DEVICE_ID = 4;
			public const int ADVERTISER_ID = 5;
			public const int GS_EMAIL = 6;
			public const int ADVERTISER_ID_SMALL = 7;
		}
		
		public class CelebrityIcon
		{
			public const string CATEGORY = "CelebIcon";
			public const string UNLOCKED = "Unlocked";
			public const string ADDED = "Added";
			public const string SELFIE = "Selfie";
		}
		
		public class Shopping
		{
			public const string CATEGORY = "Shopping";
			public const string BAZAAR = "Bazaar";
			public const string DIALOG = "Dialog:";
		}
		
		public class Security
		{
			public const string CATEGORY = "Security";
		}
	}
	
	public class PlayerSettings
	{
		public static  bool AutoInviteFbFriends = true;
		public static  bool AutoSaveImage = true;
	}
}
