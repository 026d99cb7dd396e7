// The Playblazer SDK's demo scenes and the play-service demo: each holds its script on one object. The SDK's
// manager (PBManager) makes its own object on first use and keeps it across scenes, as its prefab would.
using UnityEngine;

public static partial class Scenes {

	static partial void RegisterDemoScenes() {
		Demo<WelcomeScene>("Welcome");
		Demo<DashboardScene>("Dashboard");
		Demo<LeaderboardScene>("Leaderboards");
		Demo<MatchmakingScene>("Matchmaking");
		Demo<CoreGameScene>("CoreGame");
		Demo<ChallengeScene>("Challenge");
		Runtime.RegisterScene("JSUseExample", () => {
			GameObject go = Obj("JSUseExample");
			go.AddComponent<JSUseExample>();
			go.AddComponent<PlayService>();
		});
	}

	/// <summary>A scene of one object, named after the scene, carrying its script.</summary>
	static void Demo<T>(string scene) where T : Component {
		Runtime.RegisterScene(scene, () => Obj(scene).AddComponent<T>());
	}
}
