/*
 * A screen-edge trigger that deactivates an object tagged "Obstacle" once the object leaves on the
 * outer side of this wall.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;

	public class Wall : MonoBehaviour {
		public enum WallPosition {
			Left,Right,Top,Bottom
		}

		public WallPosition Position;

		private Vector3 _position;
		private Vector3 _colliderOffset;

		/// <summary>
		/// Stores the collider offset so the boundary can be found from the wall's position.
		/// </summary>
		public void Init(Vector3 offset) {
			_colliderOffset = offset;
		}

		void OnTriggerExit2D(Collider2D other) {
			if (other.tag == "Obstacle") {
				var tf = other.transform;
				var isActive = false;
				// The offset is added straight to the world position, giving the line the obstacle
				// must cross.
				_position = this.transform.position + _colliderOffset;
				switch (Position) {
				case WallPosition.Left:
					isActive = tf.position.x < _position.x;
					break;

				case WallPosition.Right:
					isActive = tf.position.x > _position.x;
					break;

				case WallPosition.Top:
					isActive = tf.position.y > _position.y;
					// At the top, an obstacle is removed only when its gravity scale is positive.
					// One without a Rigidbody2D is removed on position alone.
					if (isActive) {
							var grSource = tf.GetComponent<Rigidbody2D> ();
							if (grSource != null) {
								isActive = grSource.gravityScale > 0;
							}
						}
					break;

				case WallPosition.Bottom:
					isActive = tf.position.y < _position.y;
					break;
				}

				if (isActive) {
					other.gameObject.SetActive (false);
				}
			}
		}
	}
}
