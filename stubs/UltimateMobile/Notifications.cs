// Stand-in for Stan's Ultimate Mobile / Android Native notifications: UM_NotificationController, AndroidNotificationManager (pending notifications kept in the data folder, toasts logged), GoogleCloudMessageService. A plain stand-in, no device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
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
	/// Host hook: the notification the app was launched from (-1: a plain launch); reported once per start.
	public static int LaunchNotificationId = -1;

	/// The device's side, kept as a phone keeps it until a notification is cancelled: the scheduled notifications and the last id.
	class Store { public List<LocalNotificationTemplate> pending = new List<LocalNotificationTemplate>(); public int lastId; }
	static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };
	Store store;
	string StorePath { get { return Path.Combine(Application.persistentDataPath, "notifications.json"); } }

	void Awake()
	{
		store = File.Exists(StorePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(StorePath), Fields) : new Store();
	}

	void Keep() { File.WriteAllText(StorePath, JsonSerializer.Serialize(store, Fields)); }

	public event Action<int> OnNotificationIdLoaded = delegate { };

	public int GetNextId { get { store.lastId++; Keep(); return store.lastId; } }

	public int ScheduleLocalNotification(AndroidNotificationBuilder b)
	{
		store.pending.RemoveAll(n => n.id == b.Id);
		store.pending.Add(new LocalNotificationTemplate { id = b.Id, delay = b.Time, title = b.Title, message = b.Message, sound = b.SoundName, icon = b.IconName, largeIcon = b.LargeIcon, fireDate = DateTime.Now.AddSeconds(b.Time) });
		Keep();
		Debug.Log("[AndroidNotificationManager] scheduled #" + b.Id + " in " + b.Time + " s: " + b.Title + " - " + b.Message);
		return b.Id;
	}

	public void CancelAllLocalNotifications()
	{
		Debug.Log("[AndroidNotificationManager] cancelled all (" + store.pending.Count + ")");
		store.pending.Clear();
		Keep();
	}

	/// includeAll false leaves out those whose time has passed.
	public List<LocalNotificationTemplate> LoadPendingNotifications(bool includeAll)
	{
		return store.pending.FindAll(n => includeAll || n.fireDate > DateTime.Now);
	}

	public void LocadAppLaunchNotificationId()
	{
		int id = LaunchNotificationId;
		LaunchNotificationId = -1;
		Later(0, () => OnNotificationIdLoaded(id));
	}

	public void ShowToastNotification(string text)
	{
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
	public event Action<UM_PushRegistrationResult> OnPushIdLoaded = delegate { };

	public void CancelAllLocalNotifications() { AndroidNotificationManager.instance.CancelAllLocalNotifications(); }

	/// The device's push id: made once per data folder and kept in PlayerPrefs.
	public void RetrieveDevicePushId()
	{
		string id = PlayerPrefs.GetString("UM_PushId", "");
		if (id == "") { id = "local-" + Guid.NewGuid().ToString("N"); PlayerPrefs.SetString("UM_PushId", id); }
		Debug.Log("[UM_NotificationController] push id: " + id);
		Later(0, () => OnPushIdLoaded(new UM_PushRegistrationResult(id)));
	}

	public void ShowNotificationPoup(string title, string message)
	{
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
