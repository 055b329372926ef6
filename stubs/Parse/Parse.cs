// Stand-in for the Parse SDK (Parse): ParseObject and ParseAnalytics record what they would send (log line + persistentDataPath/parse.log); there is no Parse server. Not the real SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public class ParseObject
	{
		readonly string className;
		readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public ParseObject(string className) { this.className = className; }

		public object this[string key]
		{
			get { return data[key]; }
			set { data[key] = value; }
		}

		public string ObjectId { get; private set; }

		// Recorded at once; a first save gives the object its id, as the server would.
		public Task SaveAsync()
		{
			if (ObjectId == null)
				ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
			ParseRecord.Write("save " + this);
			return Task.CompletedTask;
		}

		public override string ToString()
		{
			return className + "(" + (ObjectId ?? "new") + ") {" + string.Join(", ", data.Select(kv => kv.Key + "=" + kv.Value)) + "}";
		}
	}

	public static class ParseAnalytics
	{
		public static Task TrackAppOpenedAsync()
		{
			ParseRecord.Write("appOpened");
			return Task.CompletedTask;
		}

		public static Task TrackEventAsync(string name, IDictionary<string, string> dimensions = null)
		{
			ParseRecord.Write("event " + name + (dimensions == null ? "" : " {" + string.Join(", ", dimensions.Select(kv => kv.Key + "=" + kv.Value)) + "}"));
			return Task.CompletedTask;
		}
	}

	static class ParseRecord
	{
		internal static void Write(string line)
		{
			Debug.Log("[Parse stand-in] " + line);
			EngineHost.AppendRecord("parse.log", line);
		}
	}
}
