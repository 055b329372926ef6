/*
 * Sends analytics events to Parse. When the singleton starts it sends one app-open event, and it
 * later sends "Celebrity" and "Shared" events whose string dimensions describe what the player
 * did. The app-open call is run through WelrinorQuick's Execute with a callback that only logs how
 * it ended. The event calls start their tasks and never wait on or inspect them.
 */
using System;
using System.Collections.Generic;
using Parse;
using System.Threading.Tasks;

public class RemoteAnalytics : Welrinor.WelrinorSingleton<RemoteAnalytics> {
	public enum CelebrityAction {
		UNLOCK, ADDED, SELFIE
	}

	// Use this for initialization
	void Start () {

		Welrinor.WelrinorSingleton<Welrinor.WelrinorQuick>.Instance.Execute (ParseAnalytics.TrackAppOpenedAsync (),
			delegate(Task t) {
				// A task counts as success only when it completed with no fault and no
				// cancellation; otherwise both flags are logged, e.g. "False , True" for a
				// cancelled call.
				if (t.IsCompleted && !t.IsFaulted && !t.IsCanceled) {
					WelrinorLog.Info ("ParseAnalytics tracked successfully");
				} else {
					WelrinorLog.Info ("ParseAnalytics failed to start : " + t.IsFaulted + " , " + t.IsCanceled);	
				}
			}
     	);
	
	}

	#region celeb code

	public void TrackCelebrity (CelebrityAction action, CelebrityIcon celeb)
	{
		string eventName = "Celebrity";
		var eventDimension = new Dictionary<string, string> ();
		// The enum name is lowercased, so SELFIE is sent as "selfie".
		eventDimension.Add ("action", action.ToString ().ToLower ());
		eventDimension.Add ("id", celeb.celebrityIconInfo.id);
		eventDimension.Add ("price", celeb.ActualPrice.ToString ());
		// onSale is "True" whenever ActualPrice differs from the listed price, e.g. listed 100
		// with an actual price of 50.
		eventDimension.Add ("onSale", (celeb.celebrityIconInfo.price != celeb.ActualPrice).ToString ());

		eventDimension.Add ("celeb", CelebrityDb.GetCelebrityInfo (celeb.celebrityIconInfo.celebrityId).celebrityName);
		ParseAnalytics.TrackEventAsync (eventName, eventDimension);
	}

	public void TrackCelebrity (CelebrityAction action, CelebrityImage celeb)
	{
		string eventName = "Celebrity";
		var eventDimension = new Dictionary<string, string> ();
		eventDimension.Add ("action", action.ToString ().ToLower ());
		eventDimension.Add ("id", celeb.iconId);

		eventDimension.Add ("celeb", celeb.GetCelebInfo ().celebrityName);
		ParseAnalytics.TrackEventAsync (eventName, eventDimension);
	}

	#endregion

	#region share code

	public void TrackShare (string network, string action)
	{
		string eventName = "Shared";
		var eventDimension = new Dictionary<string, string> ();
		eventDimension.Add ("network", network.ToString ());
		eventDimension.Add ("result", action);
		ParseAnalytics.TrackEventAsync (eventName, eventDimension);
	}

	#endregion
}
