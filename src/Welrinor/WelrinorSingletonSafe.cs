namespace Welrinor
{
	/// <summary>
	/// A singleton that is not made again while the app quits: from OnApplicationQuit on, Instance
	/// still gives the live one but gives null instead of creating one, so shutdown code cannot
	/// leave a new object behind.
	/// </summary>
	public class WelrinorSingletonSafe<T> : WelrinorSingleton<T> where T : UnityEngine.MonoBehaviour
	{
		public static new T Instance
		{
			get
			{
				if (IsQuitting && !HasInstance)
				{
					WelrinorLog.Warn("App is quitting, no new " + typeof(T).Name);
					return null;
				}
				return WelrinorSingleton<T>.Instance;
			}
		}
	}
}
