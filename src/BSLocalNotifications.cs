/*
 * Schedules Android local notifications and reports which notification launched the app. Callers
 * schedule either a random "miss you" message after a delay or a daily sale at its start time.
 * Both paths go through ScheduleInternal, which adds a random sound, the small heart icon and a
 * large icon, and returns the scheduled ID. Both return -1 when the notification controller is
 * destroyed. CheckOpenNotificationId registers a one-shot handler that sends an analytics event
 * for the matching pending notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Welrinor;

public class BSLocalNotifications : WelrinorSingleton<BSLocalNotifications> {
	/// <summary>
	/// When set, delays are divided by 3600 before scheduling, so 7200 seconds becomes 2 for quick
	/// testing.
	/// </summary>
	public bool isTest = false;

	/// <summary>
	/// One sound is picked at random from these for each scheduled notification.
	/// </summary>
	static string[] notificationSoundNames = new string[] {
		 "notification_coin_added"
		,"notification_dumroo"
		,"notification_horn"
		,"notification_tumbi"
	};

	/// <summary>
	/// Built on the first read of MissYouNotifications and reused after that.
	/// </summary>
	NotificationMessage[] missYouNotifications = null;

	/// <summary>
	/// IconName is the large-icon resource and may stay null; ScheduleInternal then uses the
	/// default icon.
	/// </summary>
	public class NotificationMessage {
		public string Title;
		public string Message;
		public string IconName;

		public NotificationMessage() {}
		public NotificationMessage(string title, string message) {
			Title = title;
			Message = message;
		}

		public NotificationMessage(string title, string message, string iconName) {
			Title = title;
			Message = message;
			IconName = iconName;
		}
	}

	public NotificationMessage[] MissYouNotifications { 
		get { 
			if (missYouNotifications == null)
			{
				missYouNotifications = new NotificationMessage[] {
					 new NotificationMessage ("Deepika Padukone Style", "Deepika Padukone loves to have a selfie with you !!! Click now", "notification_deepika")
					,new NotificationMessage ("King Khan Selfie", "King Khan looking for his favourite fan", "notification_shahrukh")
					,new NotificationMessage ("Dabang Selfie", "Dabang Salman style, Selfie Time !!!!", "notification_salman")
					,new NotificationMessage ("Priyanka Love", "Priyanka Chopra finds you very charming, come get a selfie", "notification_priyanka")
					,new NotificationMessage ("Bebo Selfie", "Bebo me Bebo, click me a selfie...", "notification_kareena")
					,new NotificationMessage ("Katrina Kaif", "Katrina is missing you, come back for a selfie !!!", "notification_katrina")
					,new NotificationMessage ("Ranbir Kapoor", "Dance with me in bollywood style", "notification_ranbir")
					,new NotificationMessage ("Baby Doll", "Hey you, get a selfie in Sunny's style", "notification_sunny")
					,new NotificationMessage ("Sunny Leone", "Pink lips waiting for a selfie", "notification_sunny")
					,new NotificationMessage ("Kapil Sharma Selfie", "Gutthi, Daadi, Bhua all waiting for you in Bollywood Selfie !!!", "notification_kapil")
					,new NotificationMessage ("Bollywood Selfie", "Bollywood is feeling lonely without you, come back..")
				};
			}
			return missYouNotifications; 
		} 
	}

	public int Schedule(int pendingSeconds) {
		if (!SA_Singleton<UM_NotificationController>.IsDestroyed) 
		{
			NotificationMessage nextMsg = WelrinorRandom.pickRandom<NotificationMessage>(MissYouNotifications);
			return ScheduleInternal (nextMsg.Title, nextMsg.Message, pendingSeconds, nextMsg.IconName);
		} else {
			return -1;
		}
	}

    public int Schedule(Welrinor.DailySale.SaleInfo sale)
    {
        if (!SA_Singleton<UM_NotificationController>.IsDestroyed)
        {
            // The delay runs from now to the sale start and is cut to whole seconds. A sale that
            // has already started gives zero or a negative delay, which is passed on unchanged.
            int pendingSeconds = (int)sale.start.Subtract(DateTime.UtcNow).TotalSeconds;

            return ScheduleInternal(
                sale.NotificationTitle(),
                sale.NotificationMessage(),
                pendingSeconds,
                sale.NotificationLargeIcon()
            );
        }
        else
        {
            return -1;
        }
    }

	int ScheduleInternal(string title, string message, int pendingSeconds, string iconName = "") {
		if (isTest) {
			// Integer division turns any delay under an hour into 0, which the check below then
			// logs as a warning.
			pendingSeconds /= 3600;
			Debug.Log ("--Testing local notifications: " + pendingSeconds + " : " + title);
		}

		if (pendingSeconds == 0) {
			Debug.LogWarning ("[" + pendingSeconds + "] : " + title + " , " + message);
		}

		// Randomly wraps the title in star characters, with odds set by the weight 75.
		if (WelrinorRandom.getRandomWeightageBool (75)) {
			title = "★" + title + "★";
		}

		AndroidNotificationBuilder builder = new AndroidNotificationBuilder (SA_Singleton<AndroidNotificationManager>.instance.GetNextId, title, message, pendingSeconds);
		builder.SetSoundName (WelrinorRandom.pickRandom<string>(notificationSoundNames));

		// A null or empty icon name falls back to the default large icon.
		if (String.IsNullOrEmpty (iconName))
			iconName = GetDefaultNotificationIcon ();

        builder.SetIconName(GetSmallIcon());
		builder.SetLargeIcon (iconName);

		return SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification (builder);
	}

    void Start()
    {
        SA_Singleton<GoogleCloudMessageService>.instance.InitPushNotifications(
                GetDefaultNotificationIcon(), "notification_flute", true);
	}
		
	public string GetCoinNotificationLargeIcon() {
		return "_notification_coins";
	}

	public string GetDefaultNotificationIcon() {
		return "_notification_icon";
	}

    public string GetSmallIcon()
    {
        return "_notification_small_icon_heart";
    }

	/// <summary>
	/// Maps a celebrity to its large-icon resource. A celebrity without a case is logged and gets
	/// the default icon.
	/// </summary>
	public string GetNotificationLargeIconCeleb (CelebrityDb.CelebrityId celeb) {
		switch (celeb) {
		case CelebrityDb.CelebrityId.AAMIRKHAN:
			return "notification_aamir";
		case CelebrityDb.CelebrityId.AKSHAYKUMAR:
			return "notification_akshay";
		case CelebrityDb.CelebrityId.ALLUARJUN:
			return "notification_allu";
		case CelebrityDb.CelebrityId.AMITABHBHACHAN:
			return "notification_amitabh";
		case CelebrityDb.CelebrityId.DEEPIKAPADUKONE:
			return "notification_deepika";
		case CelebrityDb.CelebrityId.GENELIADSOUZA:
			return "notification_genelia";
		case CelebrityDb.CelebrityId.ILEANA:
			return "notification_ileana";
		case CelebrityDb.CelebrityId.KAPILSHARMA:
			return "notification_kapil";
		case CelebrityDb.CelebrityId.KAREENAKAPOOR:
			return "notification_kareena";
		case CelebrityDb.CelebrityId.KATRINAKAIF:
			return "notification_katrina";
		case CelebrityDb.CelebrityId.MAHESHBABU:
			return "notification_mahesh";
		case CelebrityDb.CelebrityId.PRIYANKACHOPRA:
			return "notification_priyanka";
		case CelebrityDb.CelebrityId.RAJNIKANTH:
			return "notification_rajnikanth";
		case CelebrityDb.CelebrityId.RANBIRKAPOOR:
			return "notification_ranbir";
		case CelebrityDb.CelebrityId.SAIFALIKHAN:
			return "notification_saif";
		case CelebrityDb.CelebrityId.SALMANKHAN:
			return "notification_salman";
		case CelebrityDb.CelebrityId.SHAHRUKHKHAN:
			return "notification_shahrukh";
		case CelebrityDb.CelebrityId.SUNNYLEONE:
			return "notification_sunny";
		default:
			WelrinorLog.Info ("NotificationLargeIcon: No icon specified: " + celeb);
			return GetDefaultNotificationIcon ();
		}
	}

	/// <summary>
	/// Subscribes before requesting the launch ID so the handler receives the result even if it is
	/// reported at once.
	/// </summary>
	public void CheckOpenNotificationId() { 
		SA_Singleton<AndroidNotificationManager>.instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
		SA_Singleton<AndroidNotificationManager>.instance.LocadAppLaunchNotificationId();
	}

	void OnNotificationIdLoaded(int id) {
		WelrinorLog.Info ("Opened application from notification ID: " + id);
		// Unsubscribing here keeps repeated CheckOpenNotificationId calls from stacking copies of
		// this handler.
		SA_Singleton<AndroidNotificationManager>.instance.OnNotificationIdLoaded -= OnNotificationIdLoaded;

		// An ID of -1 is skipped. Otherwise the first pending notification with that ID is
		// reported with its title, message and the app session count.
		if (id != -1) {
			List<LocalNotificationTemplate> notifications = SA_Singleton<AndroidNotificationManager>.instance.LoadPendingNotifications (true);
			foreach(LocalNotificationTemplate n in notifications) {
				if (n.id == id) {
					GoogleAnalytics.Client.SendEventHit("Notifications", n.title, n.message, WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount());
					break;
				}
			}
		}
	}

}
