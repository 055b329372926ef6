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

        // As after an app restart: objects gone, PlayerPrefs read again from the same folder, and the
        // game's static state that a world reset leaves behind (sales, timers, store subscribers) fresh.
        public void Restart()
        {
            EngineHost.Reset(Dir);
            SetStatic(typeof(CoinEventsManager).Assembly.GetType("Welrinor.WelrinorSingletonState"), "quitting", false);
            Host.Game.FreshLaunchStatics();
            foreach (var f in typeof(OnePF.OpenIABEventManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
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

        public bool Logged(string part) => Log.Any(l => l.Contains(part));

        void Collect(string line) { lock (Log) Log.Add(line); }

        public void Dispose()
        {
            EngineHost.Logged -= Collect;
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
