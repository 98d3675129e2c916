/*
 * Moves a Rigidbody2D toward a target offset that SyncForce takes from the scaled signal. OnEnable
 * records the start position. SyncForce sets the target on the line from that start along
 * Direction, and Update eases the body toward the target with SmoothDamp. A collision can stop the
 * motion for good until the next enable.
 */
namespace Gartaro.Extension {
	using UnityEngine;

	[RequireComponent(typeof(Rigidbody2D))]
	public class RigiSyncMove : RigiSyncDefault {
		public System.Action OnCollisionEnterAction;
		public Vector3 Direction = Vector3.down;
		public float Distance = 0.2f;
		public float Speed = 50.0f;
		public float SmoothTime = 0.05f;
		public bool StopOnCollisionEnter = true;

		Rigidbody2D _rb;
		Vector3 _firstPosition;
		Vector3 _currentPos;
		Vector3 _currentDirection;
		bool _isStart;
		bool _isInit;
		Vector3 _velocity = Vector3.zero;

		/// <summary>
		/// Runs on each enable, so the start point becomes wherever the object is standing at that
		/// moment.
		/// </summary>
		public override void OnEnable() {
			base.OnEnable ();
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
			base.OnDisable ();
			_isStart = false;
		}

		public override void Update() {
			if (_isStart) {
				base.Update ();
				// SmoothDamp keeps its speed in _velocity between frames. SmoothTime is roughly
				// how long the body takes to reach the target.
				var pos = Vector3.SmoothDamp(_rb.position, _currentPos, ref _velocity, SmoothTime);
				_rb.MovePosition (pos);
			}
		}

		public override void SyncForce(float f) {
			if (_isStart) {				
				base.SyncForce (f);
				// Lerp clamps t to 0–1, so the offset never exceeds Distance. For example, f 0.01
				// times Speed 50 gives t 0.5, which is 0.1 units along Direction with the
				// defaults.
				_currentPos = Vector3.Lerp (_firstPosition, _firstPosition + Direction.normalized * Distance, f * Speed);  
			}
		}

		/// <summary>
		/// Clearing _isStart also stops Update and SyncForce, which leaves the body where it was
		/// hit.
		/// </summary>
		void OnCollisionEnter2D(Collision2D collision) {
			if (OnCollisionEnterAction != null) {
				OnCollisionEnterAction ();
			}
			if (StopOnCollisionEnter) {
				_isStart = false;
			}
		}
	}
}
