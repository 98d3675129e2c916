/*
 * Moves a ring of 2D rigidbodies around the closed polygon formed by their own starting positions,
 * with each body heading for the next body's start point. OnEnable records those points and hooks
 * obstacle callbacks, SyncForce sets the speed, and Update advances all bodies in lockstep. As
 * soon as any body would overshoot, Update snaps them all one corner forward. Movement stops once
 * every body is removed, or on a collision when StopOnCollisionEnter is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Gartaro.Extension
{
    public class RigiSyncMoveCircle : RigiSyncDefault
    {
        public RigiSyncMoveCircle.RotaDirection Direction;
        public float SmoothTime = 0.05f;
        public System.Action OnCollisionEnterAction;
        public List<Rigidbody2D> RigiList;
        public float Speed = 1f;
        public bool StopOnCollisionEnter = true;
        private List<Vector2> _posList;
        private List<RigiChild> _childList;
        /// <summary>
        /// Indices into _childList of bodies whose obstacle reported a collision; both loops in
        /// Update skip these.
        /// </summary>
        private List<int> _childRemoveList;
        private bool _isInit;
        private bool _isStart;
        private float _currentSpeed;
        private Vector3 _velocity = Vector3.zero;
        private float _currentTime;
        public enum RotaDirection
        {
            Left,
            Right,
        }

        public override void OnEnable()
        {
            base.OnEnable();
            _posList = new List<Vector2>();
            _childList = new List<RigiChild>();
            _childRemoveList = new List<int>();
            for (int i = 0; i < RigiList.Count; i++)
            {
                _posList.Add(RigiList[i].position);
                RigiChild child = new RigiChild();
                // The last body wraps to waypoint 0, closing the loop; a single body gets a
                // zero-length segment and is snapped onto its own point every frame.
                child.NextPosIndex = i == RigiList.Count - 1 ? 0 : i + 1;
                child.CurrentPosIndex = i;
                child.Child = RigiList[i];
                _childList.Add(child);

                Gartaro.RiseUp2.RigiObstacle ob = RigiList[i].gameObject.GetComponent<Gartaro.RiseUp2.RigiObstacle>();
                if (ob != null)
                {
                    // A per-iteration copy, so each callback reports its own body's index rather
                    // than the loop variable's final value.
                    int index = i;
                    ob.OnCollisionEnterAction = (() =>
                    {
                        OnObstacleRemoved(index);
                    });
                }
            }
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

                // Set by SyncForce; it starts at zero, so nothing moves before the first SyncForce
                // call.
                float forceTemp = _currentSpeed;
                float deltaTime = Time.deltaTime;
                bool isMovingAll = false;
                bool isNextLine = false;
                for (int i = 0; i < _childList.Count; i++)
                {
                    if (_childRemoveList.Contains(i))
                        continue;
                    isMovingAll = true;
                    //方向
                    var dir = (_posList[_childList[i].NextPosIndex] - _childList[i].Child.position).normalized;
                    //单位速度移动到的新位置
                    Vector2 positionNext = _childList[i].Child.position + dir * forceTemp * deltaTime;
                    // Overshoot test measured from the current waypoint. Going from (0,0) toward
                    // (2,0), a body at (1.9,0) with speed 5 and deltaTime 0.02 would reach (2,0).
                    // Distance 2 is not below the segment length 2, so the corner counts as
                    // reached. Bodies earlier in the list have already moved this frame.
                    if ((positionNext - _posList[_childList[i].CurrentPosIndex]).magnitude >=
                        (_posList[_childList[i].NextPosIndex] - _posList[_childList[i].CurrentPosIndex]).magnitude)
                    {
                        isNextLine = true;
                        break;
                    }
                    _childList[i].Child.MovePosition(positionNext);
                }

                // All active bodies snap to their next waypoint together and advance one index,
                // wrapping to 0, which keeps their spacing around the loop.
                if (isNextLine)
                {
                    for (int i = 0; i < _childList.Count; i++)
                    {
                        if (_childRemoveList.Contains(i))
                            continue;
                        _childList[i].Child.MovePosition(_posList[_childList[i].NextPosIndex]);
                        _childList[i].CurrentPosIndex = _childList[i].NextPosIndex;
                        _childList[i].NextPosIndex = _childList[i].NextPosIndex + 1;
                        if (_childList[i].NextPosIndex >= _posList.Count)
                        {
                            _childList[i].NextPosIndex = 0;
                        }
                    }
                }
                // When every body has been removed nothing is left to move, so updating stops.
                if (!isMovingAll)
                    _isStart = false;
            }
        }

        public override void SyncForce(float f)
        {
            if (_isStart)
            {
                base.SyncForce(f);
                _currentSpeed = f * Speed;
            }
        }

        private void OnObstacleRemoved(int index)
        {
            _childRemoveList.Add(index);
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

    class RigiChild
    {
        public int NextPosIndex;
        public int CurrentPosIndex;
        public Rigidbody2D Child;
    }
}
