namespace Gartaro.RiseUp2 {
	using System.Collections.Generic;

	/// <summary>
	/// Endless mode's difficulty levels, from MinLevel to MaxLevel, and the pattern names of each
	/// difficulty and of the other pool.
	/// </summary>
	[System.Serializable]
	public class LevelRandomData {
		public int MinLevel;
		public int MaxLevel;
		public int CurDiffDefault;
		public List<LevelData> Levels;
		public List<PatternListData> Patterns;
		public List<string> OtherPool;

		public LevelData GetLevelData(int level) {
			return Levels[level - MinLevel];
		}

		public List<string> GetLevelListByDiff(int difficulty, List<string> recent) {
			return LeaveOut (Patterns.Find (p => p.Difficulty == difficulty).Names, recent);
		}

		public List<string> GetOtherPoolList(List<string> recent) {
			return LeaveOut (OtherPool, recent);
		}

		/// <summary>
		/// The names not in recent; all of them when every one is recent.
		/// </summary>
		private static List<string> LeaveOut(List<string> names, List<string> recent) {
			var fresh = names.FindAll (n => !recent.Contains (n));
			return fresh.Count > 0 ? fresh : names;
		}
	}

	[System.Serializable]
	public class LevelData {
		public List<int> DifficultyList;
		public int DiffPassToUpdrage;
		public int WinToUpdrage;
		public int LoseToDowndrage;
	}

	[System.Serializable]
	public class PatternListData {
		public int Difficulty;
		public List<string> Names;
	}
}
