namespace Gartaro.RiseUp2 {
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// A start screen that shows the best distance, starts endless or challenge mode and swaps the
	/// sound on and off icons.
	/// </summary>
	public class UIStart : MonoBehaviour {
		public Text BestDistanceText;
		public GameObject SoundOnGo;
		public GameObject SoundOffGo;

		private bool _isSoundOn = true;

		/// <summary>
		/// The sound state is kept in this component, so the icons are restored on each enable.
		/// </summary>
		void OnEnable() {
			SoundStatus (_isSoundOn);
		}

		public void UpdateDistance(int distance) {
			this.BestDistanceText.text = distance + string.Empty;
		}

		private void SoundStatus(bool isActive) {
			SoundOnGo.SetActive (isActive);
			SoundOffGo.SetActive (!isActive);
		}

		public void OnPlayButtonClick() {
			GameManager.Api.StartWaitingSwipe (GameMode.EndLess);
		}

		public void OnChallegesButtonClick() {
			GameManager.Api.StartWaitingSwipe (GameMode.Challenge);
		}

		public void OnNoAdsButtonClick() {
			
		}

		public void OnRankButtonClick() {
			
		}

		/// <summary>
		/// Only the on and off icons change here. No audio is touched.
		/// </summary>
		public void OnSoundButtonClick() {
			_isSoundOn = !_isSoundOn;
			SoundStatus (_isSoundOn);
		}
	}
}
