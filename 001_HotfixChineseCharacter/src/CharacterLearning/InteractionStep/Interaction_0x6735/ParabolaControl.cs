/*
 * Draws a projectile-style aim line. Each frame while isStartUpdate is set, dots are placed along
 * x = vx·t + start.x and y = start.y + vy·t + ½·ay·t² until the curve falls to the end point's
 * height, where the pointer sits, turned along the curve. SetVelocity changes only the horizontal
 * speed, so a caller sweeping it stretches the arc sideways while the landing height stays fixed.
 * Dots come from a pool, stay in a list and are reused; dots not in use are parked far below at
 * _outP rather than disabled.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    public class ParabolaControl : BaseWidgetWithSObject
    {
        [FindProperty] public Transform Pointer { get; private set; }

        /// <summary>
        /// Only y is used; it must be negative for GetFinalPosition to return a positive landing
        /// time.
        /// </summary>
        public Vector3 acceleration = new Vector3(0f, -0.15f, 0f); //a

        public Vector3 velocity = new Vector3(1f, 0.08f, 0f); //v

        public float pointDistance = 0.45f;

        public Vector3 startPoint = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Only its y is read, as the landing height.
        /// </summary>
        public Vector3 endPoint = new Vector3(0f, 0f, 0f); //结束速度为0，只是表示落地

        public float tryNextPointDis = 0.03f; //测试下一个位置的间隔单位

        public bool useX = true; //true用x来间隔，false用距离测试

        public ItemPoolWidget lineItemPool;

        public bool isStartUpdate;

        private List<Transform> _lineList = new List<Transform>();

        private int _lineIndex;

        private int _tryIndex;

        private Vector3 _nextP;

        private float _currentX;

        private float _finalX;

        private Vector3 _outP = new Vector3(0, -100, 0);

        protected ParabolaControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Pointer = BaseView.FindObject("箭头", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();

            lineItemPool = AddWidget<ItemPoolWidget>(transform);

            // Update is called every frame but only draws while isStartUpdate is true.
            gameObject.HandleUpdateEvent(Update);
        }
        
        public void InitParabola(Vector3 s, Vector3 e)
        {
            startPoint = s;
            endPoint = e;
        }

        /// <summary>
        /// Clearing the flag first keeps the next frame from bringing the dots back.
        /// </summary>
        public void HideLine()
        {
            isStartUpdate = false;
            
            for (int i = 0; i < _lineList.Count; i++)
            {
                _lineList[i].position = _outP;
            }

            Pointer.position = _outP;
        }
        
        public void SetVelocity(float v)
        {
            velocity.x = v;
        }

        private void Update()
        {
            if (isStartUpdate)
            {
                UpdateLine();
            }
        }

        /// <summary>
        /// Rebuilds the whole line on every call: t restarts at 0 and dots are placed until t
        /// reaches _finalX. The list grows from the pool only when a longer arc needs more dots.
        /// For example, with step 0.45 and _finalX 3.17, dot 7 at t = 3.6 ends the loop, dots 6 and
        /// 7 are parked, and dots 0–5 remain, up to t = 2.7.
        /// </summary>
        public void UpdateLine()
        {
            //计算结束的时间
            Pointer.position = GetFinalPosition();
            _currentX = 0;
            _lineIndex = 0;

            while (true)
            {
                if (_lineIndex == _lineList.Count)
                {
                    _lineList.Add(lineItemPool.GetItem().transform);
                }

                if (_lineIndex == 0)
                {
                    _lineList[0].position = GetNextPositon(startPoint);
                }
                else
                {
                    _lineList[_lineIndex].position = GetNextPositon(_lineList[_lineIndex - 1].position);
                }

                if (_currentX >= _finalX)
                {
                    break;
                }

                _lineIndex++;
            }

            //箭头朝向
            Pointer.localEulerAngles =
                Vector3.forward * -AngleBetween(_lineList[_lineIndex].position - (_lineIndex > 0 ? _lineList[_lineIndex - 1].position : startPoint),
                    Vector3.right); //屏幕朝向得看，镜头的为Vector3.right

            if (_lineIndex >= 1)
            {
                _lineList[_lineIndex - 1].position = _outP; //过长那个线不需要
            }

            if (_lineIndex < _lineList.Count) //把后面的全部清掉
            {
                while (_lineIndex < _lineList.Count)
                {
                    _lineList[_lineIndex].position = _outP;
                    _lineIndex++;
                }
            }
        }

        /// <summary>
        /// Advances the shared t (_currentX), which UpdateLine compares with _finalX. With useX, t
        /// grows by pointDistance. Otherwise it grows by 0.03, 0.06, 0.09… for up to 19 tries until
        /// the point is at least pointDistance from s, and returns the last try if none gets that
        /// far.
        /// </summary>
        private Vector3 GetNextPositon(Vector3 s)
        {
            if (useX)
            {
                _currentX += pointDistance;
                _nextP = new Vector3(velocity.x * _currentX + startPoint.x,
                    startPoint.y + 0.5f * acceleration.y * _currentX * _currentX +
                    velocity.y * _currentX,
                    startPoint.z);
            }
            else
            {
                _tryIndex = 1;
                while (_tryIndex < 20)
                {
                    _currentX += _tryIndex * tryNextPointDis;
                    _nextP = new Vector3(velocity.x * _currentX + startPoint.x,
                        startPoint.y + 0.5f * acceleration.y * _currentX * _currentX +
                        velocity.y * _currentX, startPoint.z);
                    if (Vector3.Magnitude(_nextP - s) >= pointDistance)
                    {
                        return _nextP;
                    }
                    else
                    {
                        _tryIndex++;
                    }
                }
            }

            return _nextP;
        }

        /// <summary>
        /// Solves start.y + vy·t + ½·ay·t² = end.y for the later root. For example, vy 0.08, ay
        /// -0.15 and a 0.5 drop give t = (-0.08 - √0.1564) / -0.15 ≈ 3.17. A negative discriminant
        /// is clamped to 0, which gives the apex t = -vy/ay.
        /// </summary>
        private Vector3 GetFinalPosition()
        {
            //计算结束的时间
            _finalX = (-velocity.y - Mathf.Sqrt(Mathf.Max(0f, velocity.y * velocity.y - 2 * acceleration.y * (startPoint.y - endPoint.y)))) / acceleration.y;
            return new Vector3(velocity.x * _finalX + startPoint.x, endPoint.y, startPoint.z);
        }

        /// <summary>
        /// Signed angle in degrees from vector1 to vector2 in the xy plane, with z ignored. A last
        /// step (1, -1) against right gives atan2(1, 1) = 45, so the pointer's z becomes -45 and it
        /// points down-right.
        /// </summary>
        public float AngleBetween(Vector3 vector1, Vector3 vector2)
        {
            float sin = vector1.x * vector2.y - vector2.x * vector1.y;
            float cos = vector1.x * vector2.x + vector1.y * vector2.y;
            return Mathf.Atan2(sin, cos) * (180 / Mathf.PI);
        }
    }
}
