namespace Gartaro.RiseUp2 {
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// The player. It pops on an obstacle, asks for the next level at each level end it passes
	/// and ends a challenge on reaching "TheEmpty".
	/// </summary>
	public class Balloon : MonoBehaviour {
		public GameObject Char;
		public GameObject CharEffect;
		public GameObject PopEffect;
		public float PopTime = 0.5f;

		public void SetChar(bool isShow) {
			Char.SetActive (isShow);
		}

		public void SetCharEffect(bool isShow) {
			CharEffect.SetActive (isShow);
		}

		public void SetCharIdleAnim() {
			PopEffect.SetActive (false);
		}

		public IEnumerator IProcessCharDead() {
			SetChar (false);
			PopEffect.SetActive (true);
			yield return new WaitForSeconds (PopTime);
		}

		/// <summary>
		/// A passed level end is untagged, so it asks for one level only.
		/// </summary>
		void OnTriggerEnter2D(Collider2D other) {
			if (other.tag == "Obstacle") {
				GameManager.Api.EndGame ();
			} else if (other.tag == "LevelEnd") {
				other.tag = "Untagged";
				GameManager.Api.SpawnNextLevel ();
			} else if (other.name == "TheEmpty") {
				GameManager.Api.EmptyEnd ();
			}
		}
	}
}
