/*
 * Shows one main UI screen at a time and controls the config and continue popups. ShowUI hides the
 * screen shown before and records the new one.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;

	public class GameUIManager : MonoBehaviour {
		public UIGamePlay GamePlayIU; 
		public UIStart StartIU;
		public UIEnd EndIU;
		public UIChallengeWin ChallengeWinUI;
		public GameObject ConfigPopup;
		public UIContinuePopup ContinuePopup;

		private GameObject _currentUI;

		public void ShowStartUI() {
			ShowUI (StartIU.gameObject);
		}

		public void ShowGamePlayUI() {
			ShowUI (GamePlayIU.gameObject);
		}

		public void ShowEndUI() {
			ShowUI (EndIU.gameObject);
		}

		public void ShowChallengeWinUI() {
			ShowUI (ChallengeWinUI.gameObject);
		}

		/// <summary>
		/// Closing the popup sets timeScale back to 1 unless the game status is Pausing, in which
		/// case the game stays stopped.
		/// </summary>
		public void ShowConfigPopup(bool isActive) {
			ConfigPopup.SetActive (isActive);
			if (!isActive && GameManager.Api.Status != GameStatus.Pausing) {
				Time.timeScale = 1;
			}
		}

		/// <summary>
		/// Activated before Init, so the popup's countdown starts fresh each time it is shown.
		/// </summary>
		public void ShowContinuePopup() {
			ContinuePopup.gameObject.SetActive (true);
			ContinuePopup.Init ();
		}

		/// <summary>
		/// A null argument still hides the current screen but keeps it recorded as current.
		/// </summary>
		private void ShowUI(GameObject go) {
			if (_currentUI != null) {
				_currentUI.SetActive (false);
			}

			if (go != null) {
				go.SetActive (true);
				this._currentUI = go;
			}
		}
	}
}
