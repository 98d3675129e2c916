namespace Gartaro.RiseUp2 {
	using System.Collections.Generic;

	/// <summary>
	/// Challenge mode's levels, from 1, each a fixed list of pattern names.
	/// </summary>
	[System.Serializable]
	public class ChallengeModeData {
		public List<ChallengeLevelData> Levels;

		public int GetMaxLevel() {
			return Levels.Count;
		}

		public ChallengeLevelData GetChallengeParttenByLevel(int level) {
			return Levels[level - 1];
		}
	}

	[System.Serializable]
	public class ChallengeLevelData {
		public List<string> Patterns;
	}
}
