/*
 * Sets an obstacle's gravity scale when it is enabled, if ActiveOnEnable is true, and again on any
 * collision. GravityReal, when set, takes precedence over GravityOnCollision.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;

	[RequireComponent(typeof(Rigidbody2D))]
	public class RigiObstacle : RigiObstacleDefault {
		public System.Action OnCollisionEnterAction;
		public float GravityOnCollision = 0.01f;
		public bool ActiveOnEnable;

		[HideInInspector]
		public float? GravityReal;

		private Rigidbody2D _rb;

		/// <summary>
		/// Awake runs before OnEnable, so _rb is already set when OnEnable first uses it.
		/// </summary>
		public override void Awake() {
			base.Awake ();
			_rb = GetComponent<Rigidbody2D>();
		}

		public override void OnEnable() {
			if (ActiveOnEnable) {
				if (_rb != null) {
					_rb.gravityScale = GravityReal.HasValue ? GravityReal.Value : GravityOnCollision;
				}
			}
		}

		public override void OnCollisionEnter2D(Collision2D collision) {
			if (OnCollisionEnterAction != null) {
				OnCollisionEnterAction ();
			}
			if (_rb != null) {
				_rb.gravityScale = GravityReal.HasValue ? GravityReal.Value : GravityOnCollision;
			}
		}
	}
}
