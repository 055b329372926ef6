using System;
using System.Text;

namespace Welrinor
{
	public static class WelrinorStringLib
	{
		/// <summary>
		/// Wraps each line at spaces so none is longer than maxCharPerLine (a longer word keeps its
		/// own line). Wrapped text comes back unchanged, so calling it again is harmless.
		/// </summary>
		public static string Break(string text, int maxCharPerLine)
		{
			if (string.IsNullOrEmpty(text) || maxCharPerLine <= 0)
				return text;
			var result = new StringBuilder();
			string[] lines = text.Split('\n');
			for (int l = 0; l < lines.Length; l++)
			{
				if (l > 0)
					result.Append('\n');
				int lineLength = 0;
				foreach (string word in lines[l].Split(' '))
				{
					if (lineLength > 0 && lineLength + 1 + word.Length > maxCharPerLine)
					{
						result.Append('\n');
						lineLength = 0;
					}
					else if (lineLength > 0)
					{
						result.Append(' ');
						lineLength++;
					}
					result.Append(word);
					lineLength += word.Length;
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Hours, minutes and seconds of a countdown, e.g. 5:59:59 as "05:59:59" and 2 days as
		/// "48:00:00"; a negative span shows "00:00:00".
		/// </summary>
		public static string GetTimeString(TimeSpan time)
		{
			if (time < TimeSpan.Zero)
				time = TimeSpan.Zero;
			return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
		}

		/// <summary>
		/// The amount in a displayed price without its currency, e.g. "INR 099" gives "099" and
		/// "$1,99" gives "1,99".
		/// </summary>
		public static string getCurrencyString(string price)
		{
			if (string.IsNullOrEmpty(price))
				return string.Empty;
			var amount = new StringBuilder();
			foreach (char c in price)
			{
				if (char.IsDigit(c) || ((c == '.' || c == ',') && amount.Length > 0))
					amount.Append(c);
			}
			return amount.ToString().TrimEnd('.', ',');
		}
	}
}
