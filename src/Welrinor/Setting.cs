/*
 * A singleton that holds user preferences and stores them as one XML string under a single
 * PlayerPrefs key. Awake builds the defaults, with animation taken from AppData, then replaces
 * them with any stored copy. The settings are saved when the app pauses or quits, and callers
 * change userSetting directly between saves.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
	public class Setting : WelrinorSingleton<Setting>
	{
		private const string PLAYER_PREFS_SETTING_KEY = "SETTING";

		void Awake()
		{
			base.Awake();
			userSetting = new UserSetting
			{
				musicOn = false,
				soundOn = true,
				saveToGallery = true,
				notificationOn = true,
				animationOn = Welrinor.WelrinorSingleton<AppData>.Instance.CanAnimate
			};
			// Reading after the defaults means stored data replaces the whole object. If nothing
			// is stored, the defaults stay.
			ReadSetting();
		}

		protected override void AppIsQuiting()
		{
			SaveSetting();
		}

		void OnApplicationPause( bool value )
		{
			// True means the app is going to the background, the last reliable point to save on
			// mobile.
			if( value )
			{
				SaveSetting();
			}
		}

		private void ReadSetting()
		{
			string data = PlayerPrefs.GetString(PLAYER_PREFS_SETTING_KEY);
			if(!string.IsNullOrEmpty(data))
			{
				userSetting = WelrinorXmlSerializer.Deserialize<UserSetting>(data);
				WelrinorLog.Dbg("ReadSetting Setting = " + userSetting);
			}
		}

		private void SaveSetting()
		{
			string data = WelrinorXmlSerializer.Serialize<UserSetting>(userSetting);
			// An empty serialization result skips the write and leaves the previously stored
			// value.
			if(!string.IsNullOrEmpty(data))
			{
				PlayerPrefs.SetString(PLAYER_PREFS_SETTING_KEY, data);
				WelrinorLog.Dbg("Saving Setting = " + userSetting);
			}
		}


	    public UserSetting userSetting { get; set; }



	    public class UserSetting
	    {
	        public bool saveToGallery { get; set; }
	        public bool musicOn { get; set; }
	        public bool soundOn { get; set; }
	        public bool notificationOn { get; set; }
	        public bool animationOn { get; set; }

	        public override string ToString()
	        {
	            return string.Format("[UserSetting: saveToGallery={0}, musicOn={1}, soundOn={2}, notificationOn={3}, animationOn={4}]", saveToGallery, musicOn, soundOn, notificationOn, animationOn);
	        }
	    }
	}
}
