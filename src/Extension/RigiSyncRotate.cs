/*
 * Turns a 2D rigidbody about its z axis in response to the force values it receives. Each
 * SyncForce call adds to a running target angle. Update eases the body's rotation toward that
 * target by a fixed fraction per frame until a collision stops it, when StopOnCollisionEnter is
 * set.
 */
using System;
using UnityEngine;

namespace Gartaro.Extension
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class RigiSyncRotate : RigiSyncDefault
    {
        public RigiSyncRotate.RotaDirection Direction;
        public float SmoothTime = 0.05f;
        public System.Action OnCollisionEnterAction;
        public float Speed = 1f;
        public int MaxAngle = 100;
        public bool StopOnCollisionEnter = true;
        private bool _isStart;
        private float _firstAngle;
        private float _currentAngle;
        private Rigidbody2D _rb;
        private float _velocity = 0.0f;
        private bool _isInit;
        public enum RotaDirection
        {
            Left,
            Right,
        }

        public override void OnEnable()
        {
            base.OnEnable();
            if (!_isInit)
            {
                _rb = GetComponent<Rigidbody2D>();
                _isInit = true;
            }
            _firstAngle = transform.eulerAngles.z;
            _currentAngle = _firstAngle;
            _isStart = true;
        }

        public override void OnDisable()
        {
            base.OnDisable();
            _isStart = false;
        }

        public override void Update()
        {
            if (_isStart)
            {
                base.Update();
                // Lerp with SmoothTime as t covers that share of the remaining gap each frame, 5%
                // at 0.05. The target is _currentAngle for Left and its negation for Right.
                _rb.MoveRotation(Mathf.Lerp(_rb.rotation, (Direction == RotaDirection.Left ? 1 : -1) * _currentAngle, SmoothTime));
            }
        }

        public override void SyncForce(float f)
        {
            if (_isStart)
            {
                base.SyncForce(f);
                // Angles accumulate: with Speed 1, f = 0.1 adds 50 degrees, f = 0.5 adds only
                // MaxAngle, and a negative f adds nothing.
                _currentAngle += Mathf.Clamp(f * Speed * 500, 0, MaxAngle);
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (OnCollisionEnterAction != null)
            {
                OnCollisionEnterAction();
            }
            if (StopOnCollisionEnter)
            {
                _isStart = false;
            }
        }
    }
}
