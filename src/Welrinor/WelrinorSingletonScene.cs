namespace Welrinor
{
	/// <summary>
	/// A singleton that belongs to one scene: it goes with its level, and the newest one to awake
	/// takes over, so a level loaded again gets its own.
	/// </summary>
	public class WelrinorSingletonScene<T> : WelrinorSingleton<T> where T : UnityEngine.MonoBehaviour
	{
		protected override bool KeepAcrossLevels
		{
			get { return false; }
		}
	}
}
