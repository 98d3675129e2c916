namespace Gartaro.RiseUp2 {
	using UnityEngine;

	/// <summary>
	/// Raises the main camera, and all that rides on it, while the game plays.
	/// </summary>
	public class CameraMovement : MonoBehaviour {
		public float Speed = 1.5f;
		public bool IsStop = true;

		private Vector3 _firstPosition;

		void Awake() {
			_firstPosition = transform.position;
		}

		void Update() {
			if (!IsStop) {
				transform.position += Vector3.up * Speed * GameManager.Api.SpeedOffset * Time.deltaTime;
			}
		}

		public void ResetFirstPosition() {
			transform.position = _firstPosition;
		}
	}
}
