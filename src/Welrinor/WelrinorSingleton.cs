using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// One component of type T for the whole app. Instance gives the registered one, else the one in
	/// the scene, else a new GameObject carrying T. A root object is kept across level loads; the
	/// first one wins and a later duplicate component is destroyed.
	/// </summary>
	public class WelrinorSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		/// <summary>
		/// Set by OnApplicationQuit of any singleton.
		/// </summary>
		protected static bool IsQuitting
		{
			get { return WelrinorSingletonState.quitting; }
		}

		public static T Instance
		{
			get
			{
				if (!HasInstance)
				{
					WelrinorLog.Dbg("Creating singleton " + typeof(T).Name);
					var go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}

		/// <summary>
		/// True when one is registered or present in the scene; never creates one.
		/// </summary>
		public static bool HasInstance
		{
			get
			{
				// A destroyed instance compares equal to null, so it is looked up again.
				if (instance == null)
				{
					instance = (T)Object.FindObjectOfType(typeof(T));
				}
				return instance != null;
			}
		}

		protected virtual bool KeepAcrossLevels
		{
			get { return true; }
		}

		protected void Awake()
		{
			if (instance != null && instance != this && KeepAcrossLevels)
			{
				WelrinorLog.Warn("Duplicate singleton " + typeof(T).Name + " destroyed", this);
				Destroy(this);
				return;
			}
			instance = (T)(object)this;
			if (KeepAcrossLevels && transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}

		protected void OnDestroy()
		{
			if (instance == (object)this)
			{
				instance = null;
			}
		}

		protected void OnApplicationQuit()
		{
			WelrinorSingletonState.quitting = true;
			AppIsQuiting();
		}

		/// <summary>
		/// Last chance to save when the app quits.
		/// </summary>
		protected virtual void AppIsQuiting()
		{
		}
	}

	static class WelrinorSingletonState
	{
		internal static bool quitting;
	}
}
