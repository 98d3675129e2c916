/*
 * Grows or shrinks an object between its scale at enable time and MaxScale according to each force
 * value. SyncForce picks the target scale, Update eases localScale toward it with SmoothDamp, and
 * a collision can freeze it when StopOnCollisionEnter is set.
 */
using System;
using UnityEngine;

namespace Gartaro.Extension
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class RigiSyncScale : RigiSyncDefault
    {
        public float SmoothTime = 0.05f;
        public float Speed = 50f;
        public Vector3 MaxScale;
        public bool StopOnCollisionEnter = true;
        public System.Action OnCollisionEnterAction;
        private bool _isStart;
        private Vector3 _firstScale;
        private Vector3 _currentScale;
        private Rigidbody2D _rb;
        private Vector3 _velocity = Vector3.zero;
        private bool _isInit;

        public override void OnEnable()
        {
            base.OnEnable();
            if (!_isInit)
            {
                _rb = GetComponent<Rigidbody2D>();
                _isInit = true;
            }
            _firstScale = transform.localScale;
            _currentScale = _firstScale;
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
                // Scale is set on the transform directly rather than through the rigidbody;
                // _velocity carries the SmoothDamp state between frames.
                transform.localScale = Vector3.SmoothDamp(transform.localScale, _currentScale, ref _velocity, SmoothTime);
            }
        }

        public override void SyncForce(float f)
        {
            if (_isStart)
            {
                base.SyncForce(f);
                // The target is recomputed from _firstScale on each call, not accumulated.
                // Vector3.Lerp clamps t, so with Speed 50, f = 0.01 lands halfway and f = 0.02 or
                // more reaches MaxScale.
                _currentScale = Vector3.Lerp(_firstScale, MaxScale, Speed * f);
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
