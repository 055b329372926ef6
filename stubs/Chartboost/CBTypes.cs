// Stand-in for the Chartboost SDK (ChartboostSDK): CBLocation, CBImpressionError, CBInPlay, CBSettings. Not the real SDK.
using UnityEngine;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }

		public static readonly CBLocation Default = new CBLocation("Default");

		public static CBLocation locationFromName(string name) { return name == "Default" ? Default : new CBLocation(name); }
		public override string ToString() { return name; }
	}

	public enum CBImpressionError
	{
		Internal, InternetUnavailable, TooManyConnections, WrongOrientation, FirstSessionInterstitialsDisabled, NetworkFailure,
		NoAdFound, SessionNotStarted, ImpressionAlreadyVisible, NoHostActivity, UserCancellation, InvalidLocation,
		VideoUnAvailable, VideoIdMissing, ErrorPlayingVideo, BadServerResponse, AssetsDownloadFailure
	}

	// An in-play ad: an app icon (blank placeholder pixels, there is no ad server here) and a name.
	public class CBInPlay
	{
		readonly CBLocation location;
		internal CBInPlay(CBLocation location)
		{
			this.location = location;
			appIcon = new Texture2D(57, 57);
			appName = "In-play ad (" + location + ")";
		}

		public Texture2D appIcon { get; private set; }
		public string appName { get; private set; }

		public void show() { Debug.Log("[Chartboost stand-in] in-play ad shown at " + location); }
		public void click() { Debug.Log("[Chartboost stand-in] in-play ad clicked at " + location); }
	}

	public static class CBSettings
	{
		public static void enableLogging(bool enabled) { }
	}
}
