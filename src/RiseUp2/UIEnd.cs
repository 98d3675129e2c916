/*
 * An end screen that shows the last and current distances, spins a background and restarts in
 * endless or challenge mode.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;
	using UnityEngine.UI;

	public class UIEnd : MonoBehaviour {
		public Text LastDistanceText;
		public Text CurDistanceText;
		public RectTransform BgRotate;

		public float Speed = 50;

		private Vector3 _curRotate;

		void Update() {
			_curRotate = BgRotate.localEulerAngles;
			// Adds Speed degrees per second. At 50 a full turn takes 7.2 s.
			_curRotate.z += Time.deltaTime * Speed;
			BgRotate.localEulerAngles = _curRotate;
		}

		/// <summary>
		/// Adding string.Empty turns the int into its decimal text.
		/// </summary>
		public void UpdateLastDistance(int distance) {
			this.LastDistanceText.text = distance + string.Empty;
		}

		public void UpdateCurDistance(int distance) {
			this.CurDistanceText.text = distance + string.Empty;
		}

		public void OnRestartButtonClick() {
			GameManager.Api.StartWaitingSwipe (GameMode.EndLess);
		}

		public void OnChallegesButtonClick() {
			GameManager.Api.StartWaitingSwipe (GameMode.Challenge);
		}
	}
}
