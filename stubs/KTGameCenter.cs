// Stand-in for the KTGameCenter plug-in (Game Center, a sign-in and leaderboard service): prints
// what it was asked and reaches no server.
using UnityEngine;

public class KTGameCenter {
	static readonly KTGameCenter shared = new KTGameCenter();

	public static KTGameCenter SharedCenter() { return shared; }

	public void Authenticate() { Debug.Log("Game Center: authenticate"); }
	public void SubmitScore(int score, string leaderboardId) { Debug.Log("Game Center: submit " + score + " to " + leaderboardId); }
	public void ShowLeaderboard() { Debug.Log("Game Center: show leaderboard"); }
	public void ShowAchievements() { Debug.Log("Game Center: show achievements"); }
}
