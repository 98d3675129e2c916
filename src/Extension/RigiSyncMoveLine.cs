/*
 * Slides one 2D rigidbody along a chain of straight legs, starting from where it was enabled.
 * SyncForce turns each force value into a target point on that path, and Update eases the body
 * toward the target with SmoothDamp through MovePosition. A collision can freeze it when
 * StopOnCollisionEnter is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gartaro.Extension
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class RigiSyncMoveLine : RigiSyncDefault
    {
        public float Speed = 50f;
        public float SmoothTime = 0.05f;
        public bool StopOnCollisionEnter = true;
        public List<MoveLineInfo> MoveLiseList;
        public System.Action OnCollisionEnterAction;

        private Rigidbody2D _rb;
        private Vector3 _firstPosition;
        private Vector3 _currentPos;
        private Vector3 _currentDirection;
        private bool _isStart;
        private bool _isInit;
        private Vector3 _velocity = Vector3.zero;

        [System.Serializable]
        public class MoveLineInfo
        {
            public Vector3 Direction = Vector3.down;
            public float Distance = 0.2f;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            // The rigidbody is looked up once, but the start point is re-read on every enable, so
            // re-enabling restarts the path from the current position.
            if (!_isInit)
            {
                _rb = GetComponent<Rigidbody2D>();
                _isInit = true;
            }
            _firstPosition = transform.position;
            _currentPos = _firstPosition;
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
                // SmoothDamp keeps _velocity across frames so the easing stays continuous;
                // SmoothTime is roughly the time taken to close the gap.
                _rb.MovePosition(Vector3.SmoothDamp(_rb.position, _currentPos, ref _velocity, SmoothTime));
            }
        }

        public override void SyncForce(float f)
        {
            if (_isStart)
            {
                base.SyncForce(f);
                // The legs are laid end to end from the start; f × Speed, clamped to 0..1, is the
                // share of the whole path, as RigiSyncMove does for its one leg.
                float total = 0;
                foreach (var leg in MoveLiseList)
                {
                    total += leg.Distance;
                }
                // Example: legs 0.2 down and 0.3 right with f × Speed = 0.5 give total 0.5 and
                // left 0.25, so the target is 0.2 down and 0.05 right of the start. An empty list
                // leaves it at the start.
                float left = Mathf.Clamp01(f * Speed) * total;
                _currentPos = _firstPosition;
                foreach (var leg in MoveLiseList)
                {
                    float step = Mathf.Min(left, leg.Distance);
                    _currentPos += leg.Direction.normalized * step;
                    left -= step;
                }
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
