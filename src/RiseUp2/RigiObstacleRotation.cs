/*
 * Turns a Rigidbody2D at a fixed rate from the z angle it has on enable. It stops once the turn
 * exceeds MaxAngle, or on a collision when StopOnCollisionEnter is set. OnCollisionEnterAction
 * lets other code react to the hit.
 */
namespace Gartaro.RiseUp2
{
    using UnityEngine;

    [RequireComponent(typeof(Rigidbody2D))]
    public class RigiObstacleRotation : RigiObstacleDefault
    {
        /*
        * 1:right
        * 0:left
        */

        public enum RotaDirection
        {
            Left,
            Right
        }

        public RotaDirection Direction;
        public float Speed = 1;
        public int MaxAngle;
        public bool StopOnCollisionEnter = true;
        public System.Action OnCollisionEnterAction;

        private bool _isStart;
        private bool _isInit;
        private float _firstAngle;
        private float _currentAngle;
        private Rigidbody2D _rb;

        public override void OnEnable()
        {
            if (!_isInit)
            {
                _rb = GetComponent<Rigidbody2D>();
                _isInit = true;
            }
            // eulerAngles.z lies in 0–360, so the limit is measured from that value and not from
            // any signed angle.
            _firstAngle = this.transform.eulerAngles.z;
            _currentAngle = _firstAngle;
            _isStart = true;
        }

        public override void OnDisable()
        {
            _isStart = false;
        }

        public override void Update()
        {
            if (_isStart)
            {
                // Left adds degrees, which in Unity 2D is counterclockwise. At Speed 1 and 0.02 s
                // per frame the turn is 10 degrees per frame.
                _currentAngle += (Direction == RotaDirection.Left ? 1 : -1)*(Speed*Time.deltaTime * 500);
                // The rotation is applied before the limit check. With a MaxAngle of 90 and
                // 10-degree steps, the last frame leaves the body 100 degrees from its start.
                _rb.MoveRotation(_currentAngle);
                // A MaxAngle of 0 or less means no limit. The turn from the start angle counts
                // either way.
                if (MaxAngle > 0 && Mathf.Abs(_currentAngle - _firstAngle) > MaxAngle)
                {
                    _isStart = false;
                }
            }
        }

        public override void OnCollisionEnter2D(Collision2D collision)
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
