/*
 * Holds UI, analytics and help text, grouped into nested classes by use.
 */
using UnityEngine;

/// <summary>
/// It derives from MonoBehaviour but holds only constants and nested classes, so it is used through
/// its static members.
/// </summary>
public class TextStrings : MonoBehaviour 
{
	//Game Name:
	public const string GAME_NAME = "Bollywood Selfie";

	/// <summary>
	/// These fields are static but not const, so they can be reassigned at runtime and callers read
	/// the current value; the const ones are fixed at compile time.
	/// </summary>
	public class Setting
	{
		public static string SETTING_TEXT = "Setting";
	}

	public class Bonus
	{
		public static string BONUS_TEXT = "Bonus";
	}

	public class Shopping
	{
		public static string SHOPPING_TEXT = "Shopping";
		public static string THANK_YOU = "Thank you";
	}

	public class Analytics
	{
		/// <summary>
		/// Category and label names for analytics events.
		/// </summary>
		public const string BUTTON_CATEGORY = "Button";
		public const string RATE_ME = "RateMe";
	}

	public class Share
	{
		public const string FB_MESSAGE = "Message copied. Paste into facebook textbox";
	}

	public class Help
	{
		public const string SELECT_PHOTO = "Select your photo";
		public const string OPEN_CELEB_PLANE = "Add bollywood celebrity";
		public const string ADD_CELEBRITY = "Tap face to unlock and add";
		public const string TAP_CELEBRITY_FACE = "Tap celebrity face to edit";
		public const string RESIZE_FACE = "Resize, rotate face for best fit";
		public const string CLICK_SELFIE = "Click your selfie";
		public const string SHARE_SELFIE = "Share your selfie with #BollywoodSelfie";
		public const string TAP_FREE_BUTTON = "Save heroine, tap Free Coins";
		public const string BONUS_HELP = "Tap heart to save heroine";
		public const string LOTTERY_HELP = "Tap on card to show";
	}
}
