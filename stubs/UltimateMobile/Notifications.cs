// Stand-in for Stan's Ultimate Mobile / Android Native notifications: UM_NotificationController, AndroidNotificationManager (pending list, toasts), GoogleCloudMessageService. A plain stand-in, no device.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationTemplate
{
	public int id, delay;
	public string title, message, sound, icon, largeIcon;
	public DateTime fireDate;
}

public class AndroidNotificationBuilder
{
	public readonly int Id, Time;
	public readonly string Title, Message;
	public string SoundName, IconName, LargeIcon;

	public AndroidNotificationBuilder(int id, string title, string message, int time) { Id = id; Title = title; Message = message; Time = time; }
	public void SetSoundName(string name) { SoundName = name; }
	public void SetIconName(string name) { IconName = name; }
	public void SetLargeIcon(string name) { LargeIcon = name; }
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	/// Host/test records (they outlive a restart of the game, as the device keeps them): scheduled notifications not cancelled, toasts shown.
	public static readonly List<LocalNotificationTemplate> Pending = new List<LocalNotificationTemplate>();
	public static readonly List<string> Toasts = new List<string>();
	/// Host hook: the notification the app was launched from (-1: a plain launch); reported once per start.
	public static int LaunchNotificationId = -1;
	static int lastId;

	public event Action<int> OnNotificationIdLoaded = delegate { };

	public int GetNextId { get { return ++lastId; } }

	public int ScheduleLocalNotification(AndroidNotificationBuilder b)
	{
		Pending.RemoveAll(n => n.id == b.Id);
		Pending.Add(new LocalNotificationTemplate { id = b.Id, delay = b.Time, title = b.Title, message = b.Message, sound = b.SoundName, icon = b.IconName, largeIcon = b.LargeIcon, fireDate = DateTime.Now.AddSeconds(b.Time) });
		Debug.Log("[AndroidNotificationManager] scheduled #" + b.Id + " in " + b.Time + " s: " + b.Title + " - " + b.Message);
		return b.Id;
	}

	public void CancelLocalNotification(int id)
	{
		if (Pending.RemoveAll(n => n.id == id) > 0) Debug.Log("[AndroidNotificationManager] cancelled #" + id);
	}

	public void CancelAllLocalNotifications()
	{
		Debug.Log("[AndroidNotificationManager] cancelled all (" + Pending.Count + ")");
		Pending.Clear();
	}

	/// includeAll false leaves out those whose time has passed.
	public List<LocalNotificationTemplate> LoadPendingNotifications(bool includeAll)
	{
		return Pending.FindAll(n => includeAll || n.fireDate > DateTime.Now);
	}

	public void LocadAppLaunchNotificationId()
	{
		int id = LaunchNotificationId;
		LaunchNotificationId = -1;
		Later(0, () => OnNotificationIdLoaded(id));
	}

	public void ShowToastNotification(string text)
	{
		Toasts.Add(text);
		Debug.Log("[Toast] " + text);
	}
}

public class UM_PushRegistrationResult : UM_BaseResult
{
	public string deviceId { get; private set; }
	public UM_PushRegistrationResult(string deviceId) { this.deviceId = deviceId; IsSucceeded = !string.IsNullOrEmpty(deviceId); }
}

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
	/// Host hook: whether push registration succeeds.
	public static bool PushAvailable = true;
	/// Host/test record of native popups (title: message).
	public static readonly List<string> Popups = new List<string>();

	public event Action<UM_PushRegistrationResult> OnPushIdLoaded = delegate { };

	public void CancelAllLocalNotifications() { AndroidNotificationManager.instance.CancelAllLocalNotifications(); }

	/// The device's push id: made once per data folder and kept in PlayerPrefs.
	public void RetrieveDevicePushId()
	{
		string id = null;
		if (PushAvailable)
		{
			id = PlayerPrefs.GetString("UM_PushId", "");
			if (id == "") { id = "local-" + Guid.NewGuid().ToString("N"); PlayerPrefs.SetString("UM_PushId", id); }
		}
		Debug.Log("[UM_NotificationController] push id: " + (id ?? "registration failed"));
		Later(0, () => OnPushIdLoaded(new UM_PushRegistrationResult(id)));
	}

	public void ShowNotificationPoup(string title, string message)
	{
		Popups.Add(title + ": " + message);
		Debug.Log("[Popup] " + title + ": " + message);
	}
}

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
	public void InitPushNotifications(string smallIcon, string sound, bool vibration)
	{
		Debug.Log("[GoogleCloudMessageService] push notifications on: icon " + smallIcon + ", sound " + sound + ", vibration " + vibration);
	}
}
