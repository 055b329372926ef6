using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace SelfieGame.Tests
{
    // A fresh engine world per test: its own persistentDataPath, the log collected, static leftovers of earlier tests cleared.
    public sealed class TestWorld : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "selfie-test-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Log = new List<string>();

        public TestWorld()
        {
            EngineHost.Logged += Collect;
            OnePF.OpenIAB.ClearTestPurchases();
            Restart();
        }

        // As after an app restart: the app quits (its objects destroyed, so they unsubscribe), PlayerPrefs are read
        // again from the same folder, and the game's static state is fresh.
        public void Restart()
        {
            if (!EngineHost.HasQuit) EngineHost.Quit();
            EngineHost.Reset(Dir);
            FreshLaunchStatics();
        }

        // A launch starts as a new process does (tests run several games in one): not quitting, the lazily built
        // coin event tables and the list of active sales empty.
        public static void FreshLaunchStatics()
        {
            SetStatic(typeof(CoinEventsManager).Assembly.GetType("Welrinor.WelrinorSingletonState"), "quitting", false);
            foreach (var name in new[] { "playEventState", "purchaseIncreasingEventInfo", "bonusEventInfo" })
                SetStatic(typeof(CoinEventsManager), name, null);
            ((System.Collections.IList)typeof(Welrinor.DailySale).GetField("sales", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        }

        public static void SetStatic(Type t, string field, object value) =>
            t.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);

        // A GameObject with T; when inactive, T gets no Awake until the object is activated.
        public static T Add<T>(string name = null, bool active = true, Transform parent = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.SetActive(active);
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        public static void Steps(int frames) { for (int i = 0; i < frames; i++) EngineHost.Step(); }

        // Steps until that much game time has passed.
        public static void Run(float seconds) { float end = Time.unscaledTime + seconds - 0.0001f; do EngineHost.Step(); while (Time.unscaledTime < end); }

        public bool Logged(string part) => Log.Any(l => l.Contains(part));

        void Collect(string line) { lock (Log) Log.Add(line); }

        public void Dispose()
        {
            if (!EngineHost.HasQuit) EngineHost.Quit();
            EngineHost.Logged -= Collect;
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
