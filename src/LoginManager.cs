using Welrinor;

/// <summary>
/// Sign-in to the game services (achievements and leaderboard).
/// </summary>
public class LoginManager : WelrinorSingleton<LoginManager>
{
	public bool IsConnected
	{
		get { return SA_Singleton<UM_GameServiceManager>.instance.IsConnected; }
	}

	/// <summary>
	/// Starts signing in unless signed in already; the service answers later.
	/// </summary>
	public void Connect()
	{
		if (IsConnected)
			return;
		WelrinorLog.Info("LoginManager: signing in to game services");
		SA_Singleton<UM_GameServiceManager>.instance.Connect();
	}
}
