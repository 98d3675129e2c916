/*
 * Moves a Rigidbody2D in a straight line at Speed units per second along Direction. After Distance
 * is covered it either turns back from the point reached or stops. For example, Speed 1 and
 * Distance 4 take about 4 seconds per leg.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;

	[RequireComponent(typeof(Rigidbody2D))]
	public class RigiObstacleMove : RigiObstacleDefault {
		public Vector3 Direction = Vector3.down;
		public float Distance = 4.0f;
		public float Speed = 1.0f;
		public bool IsLoop = true;
		public bool StopOnCollisionEnter = true;
		public System.Action OnMoveCompleteAction;
		public System.Action OnCollisionEnterAction;

		private bool _isStart;
		private bool _isInit;
		private Vector3 _firstPosition;
		private Vector3 _currentPos;
		private Vector3 _currentDirection;
		private Rigidbody2D _rb;

		/// <summary>
		/// Each enable starts over from the object's current position and from the configured
		/// Direction.
		/// </summary>
		public override void OnEnable() {
			if(!_isInit) {
				_rb = GetComponent<Rigidbody2D>();
				_isInit = true;
			}
			_currentDirection = Direction;
			_firstPosition = this.transform.position;
			_currentPos = _firstPosition;
			_isStart = true;
		}

		public override void OnDisable() {
			_isStart = false;
		}

		public override void Update() {
			if (_isStart) {
				_currentPos += _currentDirection.normalized * Speed * Time.deltaTime;
				_rb.MovePosition (_currentPos);
				var distance = (_currentPos - _firstPosition).magnitude;
				// The step can go past Distance. That point becomes the next start, so legs are
				// measured from where the reversal happened.
				if (distance >= Distance) {
					if (OnMoveCompleteAction != null) {
						OnMoveCompleteAction ();
					}
					if (IsLoop) {
						_firstPosition = _currentPos;
						_currentDirection *= -1;
					} else {
						_isStart = false;
					}
				}
			}
		}

		/// <summary>
		/// Stopping here lasts until the component is disabled and then enabled again.
		/// </summary>
		public override void OnCollisionEnter2D(Collision2D collision) {
			if (OnCollisionEnterAction != null) {
				OnCollisionEnterAction ();
			}
			if (StopOnCollisionEnter) {
				_isStart = false;
			}
		}
	}
}
