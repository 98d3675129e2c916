namespace Gartaro.RiseUp2 {
	using UnityEngine;

	/// <summary>
	/// The level data, read once from Resources/GameConfig.json; made by Singleton.
	/// </summary>
	public class ConfigManager {
		public LevelRandomData ConfigLevelRandomData;
		public ChallengeModeData ConfigChallengeModeData;

		public ConfigManager() {
			var file = JsonUtility.FromJson<ConfigFile>(Resources.Load<TextAsset>("GameConfig").text);
			ConfigLevelRandomData = file.LevelRandom;
			ConfigChallengeModeData = file.ChallengeMode;
		}

		[System.Serializable]
		public class ConfigFile {
			public LevelRandomData LevelRandom;
			public ChallengeModeData ChallengeMode;
		}
	}
}
