/*
 * A continue-or-give-up popup with a 3-second countdown shown on a slider. Init must be called
 * each time it is shown. When the time runs out it acts as if give up was pressed.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;
	using UnityEngine.UI;

	public class UIContinuePopup : MonoBehaviour {
		public Slider ProgressSlider;

		private float _currentTime = 0f;
		private int _maxTime = 3;
		private bool _isStartCoolDown = false;
		
		public void Init() {
			ProgressSlider.minValue = 0f;
			ProgressSlider.maxValue = _maxTime;
			ProgressSlider.value = 0f;
			_currentTime = 0f;
			_isStartCoolDown = true;
		}

		void Update() {
			if (_isStartCoolDown) {
				_currentTime += Time.deltaTime;
				// The time is clamped to the maximum so the slider ends full. The flag is cleared
				// before giving up, so the give-up runs only once.
				if (_currentTime > _maxTime) {
					_currentTime = _maxTime;
					_isStartCoolDown = false;
					OnGiveUpButtonClick ();
				}
				ProgressSlider.value = _currentTime;
			}
		}

		/// <summary>
		/// Both buttons stop the countdown and hide the popup before handing control to
		/// GameManager.
		/// </summary>
		public void OnContinueButtonClick() {
			_isStartCoolDown = false;
			this.gameObject.SetActive (false);
			GameManager.Api.ContinueGame ();
		}

		public void OnGiveUpButtonClick() {
			_isStartCoolDown = false;
			this.gameObject.SetActive (false);
			GameManager.Api.GiveUpGame ();
		}
	}
}
