/*
 * The in-game HUD. It shows mode-specific panels, distance, level and challenge progress, and
 * shows the config button only when GameManager allows config.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;
	using UnityEngine.UI;

	public class UIGamePlay : MonoBehaviour {
		public Text DistanceValueText;
		public Text LevelText;
		public Text ChallengeLevelStartText;
		public Text ChallengeLevelEndText;
		public Slider ChallengeModeProgressSlider;
		public GameObject ConfigButton;

		public GameObject SwipeGo;
		public GameObject EndLessModeGo;
		public GameObject ChallengeModeGo;
		public GameObject HomeGo;

		void OnEnable() {
			ConfigButton.SetActive (GameManager.Api.UseConfig);
		}

		/// <summary>
		/// Only challenge mode resets the progress slider and shows the home button. Endless mode
		/// leaves the home button as it was.
		/// </summary>
		public void SetGameMode(GameMode mode) {
			EndLessModeGo.SetActive (mode == GameMode.EndLess);
			ChallengeModeGo.SetActive (mode == GameMode.Challenge);
			if (mode == GameMode.Challenge) {
				ChallengeModeProgressSlider.value = 0;
				UpdateButonHome (true);
			}
		}

		public void UpdateDistance(int distance) {
			this.DistanceValueText.text = distance + string.Empty;
		}

		/// <summary>
		/// Shown as level over the maximum level, for example "3/20".
		/// </summary>
		public void UpdateLevel(int lv) {
			this.LevelText.text = lv + "/" + GameManager.Api.MaxLevel;
		}

		public void UpdateChallengeLevel(int levelStart, int levelEnd) {
			this.ChallengeLevelStartText.text = levelStart + string.Empty;
			this.ChallengeLevelEndText.text = levelEnd + string.Empty;
		}

		public void UpdateChallengeProgressValue(float value) {
			this.ChallengeModeProgressSlider.value = value;
		}

		public void UpdateButonHome(bool isActive) {
			HomeGo.SetActive (isActive);
		}

		public void ShowSwipe(bool isShow) {
			this.SwipeGo.SetActive (isShow);
		}

		public void OnHomeButtonClick() {
			GameManager.Api.ShowHome ();
		}
	}
}
