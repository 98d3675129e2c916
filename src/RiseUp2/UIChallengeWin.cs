/*
 * Writes one of two fixed two-line messages to NoticeText for a single completed challenge or for
 * all of them.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;
	using UnityEngine.UI;

	public class UIChallengeWin : MonoBehaviour {
		public const string COMPTELETED = "Challenge\nCompleted!";
		public const string COMPTELETED_ALL = "All Challenges\nAccepted!";
		public Text NoticeText;

		public void UpdateChallengeCompleted() {
			NoticeText.text = UIChallengeWin.COMPTELETED;
		}

		public void UpdateAllChallengeCompleted() {
			NoticeText.text = UIChallengeWin.COMPTELETED_ALL;
		}
	}
}
