namespace Gartaro.RiseUp2 {
	using UnityEngine;

	/// <summary>
	/// The player's progress, kept in PlayerPrefs from one start to the next.
	/// </summary>
	public class PlayerData {
		public int BestDistance;
		public int BestLevel;
		public int CurDistance;
		public int CurrentLevel;
		public int DifficultLevel;
		public int LoseRemain;
		public int ChallengeModeLevel = 1;

		public void Load() {
			BestDistance = PlayerPrefs.GetInt ("BestDistance", BestDistance);
			BestLevel = PlayerPrefs.GetInt ("BestLevel", BestLevel);
			CurDistance = PlayerPrefs.GetInt ("CurDistance", CurDistance);
			CurrentLevel = PlayerPrefs.GetInt ("CurrentLevel", CurrentLevel);
			DifficultLevel = PlayerPrefs.GetInt ("DifficultLevel", DifficultLevel);
			LoseRemain = PlayerPrefs.GetInt ("LoseRemain", LoseRemain);
			ChallengeModeLevel = PlayerPrefs.GetInt ("ChallengeModeLevel", ChallengeModeLevel);
		}

		/// <summary>
		/// The bests are raised to the current values when these pass them, then all is written.
		/// </summary>
		public void SaveData() {
			if (CurDistance > BestDistance) {
				BestDistance = CurDistance;
			}
			if (CurrentLevel > BestLevel) {
				BestLevel = CurrentLevel;
			}
			PlayerPrefs.SetInt ("BestDistance", BestDistance);
			PlayerPrefs.SetInt ("BestLevel", BestLevel);
			PlayerPrefs.SetInt ("CurDistance", CurDistance);
			PlayerPrefs.SetInt ("CurrentLevel", CurrentLevel);
			PlayerPrefs.SetInt ("DifficultLevel", DifficultLevel);
			PlayerPrefs.SetInt ("LoseRemain", LoseRemain);
			PlayerPrefs.SetInt ("ChallengeModeLevel", ChallengeModeLevel);
			PlayerPrefs.Save ();
		}
	}
}
