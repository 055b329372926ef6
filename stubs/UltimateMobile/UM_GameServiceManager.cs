// Stand-in for Stan's Ultimate Mobile: UM_GameServiceManager (sign-in connects a local player; achievements kept, scores and shown screens logged). A plain stand-in, no game service.
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class GameServicePlayerTemplate
{
	public string PlayerId { get; private set; }
	public string Name { get; private set; }
	public GameServicePlayerTemplate(string id, string name) { PlayerId = id; Name = name; }
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	/// Game seconds from Connect until connected (the account chooser's time).
	const float ConnectDelay = 0.5f;

	/// The service side's achievements (they outlive a restart of the game).
	static readonly List<string> UnlockedAchievements = new List<string>();

	public UM_ConnectionState ConnectionSate { get; private set; }
	public bool IsConnected { get { return ConnectionSate == UM_ConnectionState.CONNECTED; } }
	public GameServicePlayerTemplate player { get; private set; }

	public void Connect()
	{
		if (ConnectionSate == UM_ConnectionState.CONNECTED || ConnectionSate == UM_ConnectionState.CONNECTING) return;
		SetState(UM_ConnectionState.CONNECTING);
		Later(ConnectDelay, () =>
		{
			player = new GameServicePlayerTemplate("local-player", "Local Player");
			SetState(UM_ConnectionState.CONNECTED);
		});
	}

	void SetState(UM_ConnectionState s)
	{
		ConnectionSate = s;
		Debug.Log("[UM_GameServiceManager] " + s);
	}

	public void ShowAchievementsUI() { Show("achievements"); }
	public void ShowLeaderBoardUI(string leaderboardId) { Show("leaderboard " + leaderboardId); }

	void Show(string what)
	{
		if (!IsConnected) { Debug.Log("[UM_GameServiceManager] not connected: " + what + " not shown"); return; }
		Debug.Log("[UM_GameServiceManager] showing " + what + " (unlocked: " + string.Join(", ", UnlockedAchievements) + ")");
	}

	public void UnlockAchievement(string id)
	{
		if (!IsConnected) { Debug.Log("[UM_GameServiceManager] not connected: achievement " + id + " not sent"); return; }
		if (!UnlockedAchievements.Contains(id)) UnlockedAchievements.Add(id);
		Debug.Log("[UM_GameServiceManager] achievement unlocked: " + id);
	}

	/// Percent done: 100 once unlocked.
	public float GetAchievementProgress(string id) { return UnlockedAchievements.Contains(id) ? 100f : 0f; }

	public void SubmitScore(string leaderboardId, long score)
	{
		if (!IsConnected) { Debug.Log("[UM_GameServiceManager] not connected: score not sent"); return; }
		Debug.Log("[UM_GameServiceManager] score " + score + " submitted to " + leaderboardId);
	}
}
