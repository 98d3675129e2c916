namespace Gartaro.RiseUp2 {
	using UnityEngine;

	/// <summary>
	/// The shield: it follows the pointer's movement on the screen while the button is held, inside
	/// the camera's edges, and rises with the camera it rides on.
	/// </summary>
	[RequireComponent(typeof(Rigidbody2D))]
	public class HandleMovement : MonoBehaviour {
		private Rigidbody2D _rb;
		private Vector3 _firstPosition;
		private float _firstCameraY;
		private Vector3 _lastMousePos;
		private bool _isDragging;

		void Awake() {
			_rb = GetComponent<Rigidbody2D>();
			_firstPosition = transform.localPosition;
			_firstCameraY = Camera.main.transform.position.y;
		}

		void Update() {
			if (!Input.GetMouseButton(0)) {
				_isDragging = false;
				return;
			}
			// Measured from the camera, so that only the finger's own movement moves the shield.
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Camera.main.transform.position;
			if (_isDragging) {
				// cameraEdges is (top, right, bottom, left) where the camera began; the camera has
				// risen since.
				Vector4 edges = GameManager.Api.cameraEdges;
				float rise = Camera.main.transform.position.y - _firstCameraY;
				Vector3 pos = transform.position + mousePos - _lastMousePos;
				pos.x = Mathf.Clamp(pos.x, edges.w, edges.y);
				pos.y = Mathf.Clamp(pos.y, edges.z + rise, edges.x + rise);
				_rb.MovePosition(pos);
			}
			_lastMousePos = mousePos;
			_isDragging = true;
		}

		public void ResetPosition() {
			transform.localPosition = _firstPosition;
			_rb.mass = GameManager.Api.MassOffset;
		}
	}
}
