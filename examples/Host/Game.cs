// The game as the engine runs it: data folder, server, levels, frames, and the typed commands of a user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using CodeStage.AntiCheat.Detectors;
using GameServerStub;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

namespace Host
{
	public sealed class Game : IDisposable
	{
		/// Frames run after each command so its effects show (0.25 s of game time).
		public const int FramesAfterCommand = 5;

		public string DataDir { get; private set; }
		/// The server stand-in, null when offline.
		public GameServer Server { get; private set; }
		/// True after quit (typed, or the game's own Application.Quit).
		public bool HasQuit { get; private set; }

		readonly List<string> output = new List<string>();
		bool capturing;

		/// Fresh engine with persistentDataPath = dataDir; the server on port (0: a free one) unless offline; registers
		/// the levels and loads "Loader" (its first frame runs; the main level follows after the loading delay).
		public Game(string dataDir, bool offline = false, int port = GameServer.DefaultPort, string resources = null, WelrinorLog.LoggingLevel logging = WelrinorLog.LoggingLevel.INFO,
			string www = null)
		{
			DataDir = Path.GetFullPath(dataDir);
			EngineHost.Reset(DataDir);
			EngineHost.Logged += Capture;
			EngineHost.ResourcesPath = Path.GetFullPath(resources ?? Path.Combine(AppContext.BaseDirectory, "Resources"));
			EngineHost.InternetReachable = !offline;
			string baseUrl = "http://127.0.0.1:" + port;
			if (!offline)
			{
				Server = new GameServer(port, www == null ? null : Path.GetFullPath(www));
				Server.Start();
				baseUrl = Server.BaseUrl;
			}
			string configUrl = baseUrl + "/config.json";
			EngineHost.RegisterLevel(Levels.LoaderLevel, () => Levels.BuildLoader(configUrl));
			EngineHost.RegisterLevel(Levels.MainLevel, () => Levels.BuildMain(logging));
			Say("Data: " + DataDir + (offline ? ", offline" : ", server " + baseUrl));
			EngineHost.LoadLevel(Levels.LoaderLevel);
			EngineHost.Step();
		}

		void Capture(string line)
		{
			if (capturing)
				output.Add(line);
		}

		/// A line of the host's own, to stdout and to the command's output.
		void Say(string line)
		{
			Console.WriteLine(line);
			Capture(line);
		}

		/// Runs one command line and returns what it printed (log lines included); it is written to stdout as well.
		public string Execute(string commandLine)
		{
			output.Clear();
			capturing = true;
			try
			{
				Run((commandLine ?? string.Empty).Trim());
			}
			catch (Exception e)
			{
				Say("Error: " + e.GetType().Name + ": " + e.Message);
			}
			finally
			{
				capturing = false;
			}
			return string.Join("\n", output);
		}

		void Run(string line)
		{
			if (line.Length == 0 || line.StartsWith("#"))
				return;
			if (HasQuit)
			{
				Say("The game has quit.");
				return;
			}
			var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			string cmd = parts[0].ToLowerInvariant(), arg = parts.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : null;
			switch (cmd)
			{
				case "wait":
					float seconds;
					if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
					{
						Say("Usage: wait SECONDS");
						return;
					}
					for (float end = Time.unscaledTime + seconds - EngineHost.TimeStep * 0.001f; Time.unscaledTime < end && !EngineHost.QuitRequested; )
						Frame();
					break;
				case "click": Click(arg); break;
				case "toggle": SetToggle(parts); break;
				case "pick":
					if (arg == null) { Say("Usage: pick FILE"); return; }
					UM_Camera.NextPickedFile = Path.GetFullPath(arg);
					Say("The picker returns " + UM_Camera.NextPickedFile + " next" + (File.Exists(UM_Camera.NextPickedFile) ? "" : " (no such file)"));
					return;
				case "tap":
					if (arg == null) { Say("Usage: tap NAME|none"); return; }
					GameObject picked = null;
					if (arg != "none" && (picked = Active(arg)) == null)
						return;
					EasyTouch.RaiseSimpleTap(picked);
					Frames();
					break;
				case "drag":
					float x, y;
					if (parts.Length != 4 || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					{
						Say("Usage: drag NAME X Y");
						return;
					}
					var dragged = Active(parts[1]);
					if (dragged == null)
						return;
					EasyTouch.RaiseDrag(dragged, new Vector2(x, y));
					Frames();
					break;
				case "pinch":
					float amount;
					if (parts.Length != 3 || (parts[1] != "in" && parts[1] != "out") || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
					{
						Say("Usage: pinch in|out AMOUNT");
						return;
					}
					EasyTouch.RaisePinch(parts[1] == "in", amount);
					Frames();
					break;
				case "twist":
					float degrees;
					if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out degrees))
					{
						Say("Usage: twist DEGREES");
						return;
					}
					EasyTouch.RaiseTwist(degrees);
					Frames();
					break;
				case "back":
					EngineHost.PressBack();
					Frames();
					break;
				case "pause":
					EngineHost.Pause(true);
					Say("Paused");
					EngineHost.Step();
					break;
				case "resume":
					EngineHost.Pause(false);
					Say("Resumed");
					Frames();
					break;
				case "dump":
					Dump(arg);
					return;
				case "device": Device(parts); break;
				case "prefs": Prefs(arg); return;
				case "quit":
					Quit();
					return;
				case "help":
					Say("Commands: wait SECONDS | click NAME | toggle NAME on|off | pick FILE | tap NAME|none | drag NAME X Y | pinch in|out AMOUNT | twist DEGREES"
						+ " | back | pause | resume | dump [NAME] | prefs [KEY] | quit | device ...");
					return;
				default:
					Say("Unknown command: " + cmd + " (help lists them)");
					return;
			}
			if (EngineHost.QuitRequested)
			{
				Say("The game asked to quit");
				Quit();
			}
		}

		void Frames(int n = FramesAfterCommand)
		{
			for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
				Frame();
		}

		/// One frame, once the downloads in flight have arrived: game time is simulated and runs ahead of the network.
		static void Frame()
		{
			WWW.WaitForPending(10);
			EngineHost.Step();
		}

		/// The named object: exact name first, then a name the game decorated ("deepika[CelebIconInfo]", "deepika [CelebrityImage]"),
		/// then a button showing that label (dialog buttons); the newest active one wins.
		public GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			var all = EngineHost.AllGameObjects().Where(g => g != null).ToList();
			var tests = new Func<GameObject, bool>[]
			{
				g => g.name == name,
				g => g.name.StartsWith(name + "[", StringComparison.Ordinal) || g.name.StartsWith(name + " [", StringComparison.Ordinal),
				g => g.activeInHierarchy && g.GetComponent<Button>() != null && g.GetComponentsInChildren<Text>().Any(t => t.text == name),
			};
			foreach (var test in tests)
			{
				var found = all.Where(test).ToList();
				if (found.Count > 0)
					return found.LastOrDefault(g => g.activeInHierarchy) ?? found.Last();
			}
			return null;
		}

		GameObject Active(string name)
		{
			var go = Find(name);
			if (go == null)
				Say("No object named " + name);
			else if (!go.activeInHierarchy)
				Say(go.name + " is inactive");
			else if (HiddenCanvas(go))
				Say(go.name + " is hidden (its canvas is off)");
			else
				return go;
			return null;
		}

		static bool HiddenCanvas(GameObject go)
		{
			for (var t = go.transform; t != null; t = t.parent)
			{
				var canvas = t.GetComponent<Canvas>();
				if (canvas != null && !canvas.enabled)
					return true;
			}
			return false;
		}

		void Click(string name)
		{
			if (name == null) { Say("Usage: click NAME"); return; }
			var go = Active(name);
			if (go == null)
				return;
			var button = go.GetComponent<Button>();
			if (button == null)
				Say(go.name + (go.GetComponent<Toggle>() != null ? " is a toggle (toggle NAME on|off)" : " is not a button"));
			else if (!button.enabled || !button.IsInteractable())
				Say(go.name + " is not interactable");
			else
			{
				Say("Clicked " + go.name);
				button.onClick.Invoke();
				Frames();
			}
		}

		void SetToggle(string[] parts)
		{
			if (parts.Length != 3 || (parts[2] != "on" && parts[2] != "off")) { Say("Usage: toggle NAME on|off"); return; }
			var go = Active(parts[1]);
			if (go == null)
				return;
			var toggle = go.GetComponent<Toggle>();
			if (toggle == null)
				Say(go.name + " is not a toggle");
			else if (!toggle.enabled || !toggle.IsInteractable())
				Say(go.name + " is not interactable");
			else
			{
				toggle.isOn = parts[2] == "on";
				Say(go.name + " is " + (toggle.isOn ? "on" : "off"));
				Frames();
			}
		}

		/// What the device does outside the game's screen: a cheat tool caught by a detector, the +1 button, billing or
		/// ads switched off, a launch from a notification (the last three take effect when the game next asks).
		void Device(string[] p)
		{
			string what = p.Length > 1 ? p[1] : "", value = p.Length > 2 ? p[2] : "";
			switch (what)
			{
				case "cheat":
					if (!(value == "obscured" ? ObscuredCheatingDetector.Detected() : SpeedHackDetector.Detected()))
						Say("No detector is running");
					break;
				case "plusone":
					if (AN_PlusButton.Last == null) Say("There is no +1 button"); else AN_PlusButton.Last.Click();
					break;
				case "billing": OnePF.OpenIAB.BillingAvailable = value != "off"; Say("Billing " + (value != "off" ? "on" : "off")); break;
				case "ads":
					string network = p.Length > 3 ? value : "all";
					bool on = (p.Length > 3 ? p[3] : value) != "off";
					if (network == "all" || network == "chartboost") ChartboostSDK.Chartboost.AdsAvailable = on;
					if (network == "all" || network == "unityads") UnityEngine.Advertisements.Advertisement.AdsAvailable = on;
					if (network == "all" || network == "iad") iAdBannerController.AdsAvailable = on;
					Say("Ads from " + network + (on ? " available" : " unavailable"));
					break;
				case "notification":
					int id;
					if (!int.TryParse(value, out id)) { Say("Usage: device notification ID"); return; }
					AndroidNotificationManager.LaunchNotificationId = id;
					Say("Launched from notification #" + id);
					break;
				default:
					Say("Usage: device cheat [speed|obscured] | device plusone | device billing on|off | device ads [chartboost|unityads|iad] on|off | device notification ID");
					return;
			}
			Frames();
		}

		/// The saved PlayerPrefs (the engine's file under the data folder): every key, or the one asked for.
		void Prefs(string key)
		{
			string file = Path.Combine(DataDir, "PlayerPrefs.json");
			var all = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
			foreach (var kv in all.OrderBy(kv => kv.Key, StringComparer.Ordinal))
				if (key == null || kv.Key == key)
				{
					string v = kv.Value.Length > 1 ? kv.Value[1].Replace("\n", " ") : "";
					Say(kv.Key + " = " + (key == null && v.Length > 100 ? v.Substring(0, 100) + "..." : v));
				}
			if (key != null && !all.ContainsKey(key))
				Say(key + " is not set");
		}

		/// Ends the game as the device does: OnApplicationQuit to all (data saved), then everything goes.
		public void Quit()
		{
			if (HasQuit)
				return;
			EngineHost.Quit();
			HasQuit = true;
			Say("Quit");
		}

		/// The active hierarchy under NAME (default: every active root with UI in it), one object a line, with
		/// texts, sprites, toggles, buttons and the cut-outs' placement.
		void Dump(string name)
		{
			var sb = new StringBuilder();
			if (name != null)
			{
				var go = Find(name);
				if (go == null) { Say("No object named " + name); return; }
				Dump(go, 0, sb);
			}
			else
				foreach (var root in EngineHost.AllGameObjects().Where(g => g.transform.parent == null && g.activeInHierarchy))
					if (root.GetComponentsInChildren<Graphic>().Length > 0)
						Dump(root, 0, sb);
			foreach (var l in sb.ToString().TrimEnd('\n').Split('\n'))
				Say(l);
		}

		static void Dump(GameObject go, int depth, StringBuilder sb)
		{
			sb.Append(' ', depth * 2).Append(go.name);
			if (!go.activeInHierarchy)
				sb.Append(" (inactive)");
			foreach (var c in go.GetComponents<Component>())
			{
				var text = c as Text;
				var image = c as Image;
				if (text != null && !string.IsNullOrEmpty(text.text))
					sb.Append(" \"").Append(text.text.Replace("\n", " | ")).Append('"');
				else if (image != null && (image.sprite != null || image.type == Image.Type.Filled))
				{
					sb.Append(" [image ").Append(image.sprite == null ? "none" : image.sprite.name == "" ? "(picture)" : image.sprite.name);
					if (image.type == Image.Type.Filled)
						sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
					sb.Append(image.enabled ? "]" : " off]");
				}
				else if (c is Toggle)
					sb.Append(((Toggle)c).isOn ? " [on]" : " [off]");
				else if (c is Button)
					sb.Append(((Button)c).IsInteractable() ? " [button]" : " [button, not interactable]");
				else if (c is Canvas && !((Canvas)c).enabled)
					sb.Append(" [canvas hidden]");
				else if (c is AspectRatioFitter)
				{
					var size = ((RectTransform)go.transform).rect.size;
					sb.AppendFormat(CultureInfo.InvariantCulture, " [{0:0}x{1:0}]", size.x, size.y);
				}
				else if (c is PhotoEditor)
				{
					var t = go.transform;
					sb.AppendFormat(CultureInfo.InvariantCulture, " [at {0:0},{1:0} scale {2:0.00} turned {3:0} flip {4:0}]", t.position.x, t.position.y, t.localScale.x,
						t.localEulerAngles.z, ((PhotoEditor)c).foreground.transform.localEulerAngles.y);
				}
			}
			sb.Append('\n');
			if (depth > 0 && go.GetComponentsInChildren<Graphic>(true).Length == 0 && go.transform.childCount > 0)
				sb.Append(' ', depth * 2 + 2).Append("(").Append(go.transform.childCount).Append(" objects without UI)\n");
			else foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					Dump(child.gameObject, depth + 1, sb);
		}

		public void Dispose()
		{
			if (!HasQuit)
				Quit();
			EngineHost.Logged -= Capture;
			if (Server != null)
				Server.Dispose();
			Server = null;
		}
	}
}
