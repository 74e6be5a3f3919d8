/*
 * Swings a rocker arm back and forth about its local z axis between rotateRange.x and
 * rotateRange.y, alternating slow and fast phases, and lets callers hang a DotObjextItem on it,
 * release it, and test whether the arm is inside hitRange. Init builds the first slow phase in a
 * paused state, StartRotate plays it, and each phase's completion builds and plays the next. Each
 * frame, Update fires a one-time guide callback and recolours the pointer when the arm enters or
 * leaves hitRange. StopRotate pauses the sweep and eases the arm back to 0.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    public class RockerArmControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 初始化摇杆控制脚本
        /// </summary>
        /// <param name="onNeedGuide">需要引导时的回调</param>
        public void Init(Action onNeedGuide)
        {
            // The sequence is built only on the first Init; later calls just refresh the update
            // subscription and the guide callback.
            if (this._rotateTween ==null)
            {
                this.duration = durationRange.x;
                // With defaults, z = -17 reads back as 343, and DOLocalRotate's default mode takes
                // the shortest turn, so each leg sweeps the 72 degrees through 0 rather than going
                // the long way round.
                this.RotatePoint.localEulerAngles = new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.x);
                // One loop is a leg up and a leg back, each lasting duration seconds with
                // InOutQuad easing, so with defaults a slow loop takes 5 s and three loops run
                // before OnComplete hands over to SetRotFast; with AutoKill off, the sequence
                // stays usable by Pause and Play.
                this._rotateTween = DOTween.Sequence()
                                     .Append(this.RotatePoint.DOLocalRotate(new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.y), this.duration).SetEase(Ease.InOutQuad))
                                     .Append(this.RotatePoint.DOLocalRotate(new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.x), this.duration).SetEase(Ease.InOutQuad))
                                     .SetLoops((int)this.changeDurationInterval.x)
                                     .OnComplete(this.SetRotFast)
                                     .SetAutoKill(false)
                                     .Pause()
                                     .SetLink(gameObject);
    
                // Starts the arm at the time a linear sweep would reach 0: with defaults, (0 + 17)
                // / 72 × 2.5 ≈ 0.59 s into the first leg; Goto leaves the sequence paused.
                this._rotateTween.Goto((0 - this.rotateRange.x) / (this.rotateRange.y - this.rotateRange.x) * this.duration);
            }


            // Update must be registered for the guide and pointer colour to work, and OnDispose
            // removes it.
            gameObject.HandleUpdateEvent(Update);
            _onNeedGuide = onNeedGuide;
        }

        private void SetRotFast()
        {
            // This runs from the completion callback of the sequence it replaces, and killing that
            // sequence first stops it from acting on RotatePoint.
            this._rotateTween.Kill();

            this.duration = durationRange.y;
            // The arm snaps back to rotateRange.x so the new phase starts from the bottom of its
            // sweep.
            this.RotatePoint.localEulerAngles = new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.x);
            // Fast phase: legs of durationRange.y seconds and changeDurationInterval.y loops, so
            // with defaults 3 loops of 3 s = 9 s pass before CheckNextRotSpeed(false).
            this._rotateTween = DOTween.Sequence()
                                 .Append(this.RotatePoint.DOLocalRotate(new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.y), this.duration).SetEase(Ease.InOutQuad))
                                 .Append(this.RotatePoint.DOLocalRotate(new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.x), this.duration).SetEase(Ease.InOutQuad))
                                 .SetLoops((int)this.changeDurationInterval.y)
                                 .OnComplete(() => CheckNextRotSpeed(false))
                                 .SetAutoKill(false)
                                 .Pause()
                                 .SetLink(gameObject);
            this._rotateTween.Play();
        }

        private void SetRotSlow()
        {
            this._rotateTween.Kill();

            this.duration = durationRange.x;
            this.RotatePoint.localEulerAngles = new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.x);
            // Slow phase: legs of durationRange.x seconds and changeDurationInterval.x loops, so
            // with defaults 3 loops of 5 s = 15 s pass before CheckNextRotSpeed(true).
            this._rotateTween = DOTween.Sequence()
                                 .Append(this.RotatePoint.DOLocalRotate(new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.y), this.duration).SetEase(Ease.InOutQuad))
                                 .Append(this.RotatePoint.DOLocalRotate(new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, this.rotateRange.x), this.duration).SetEase(Ease.InOutQuad))
                                 .SetLoops((int)this.changeDurationInterval.x)
                                 .OnComplete(() => CheckNextRotSpeed(true))
                                 .SetAutoKill(false)
                                 .Pause()
                                 .SetLink(gameObject);
            this._rotateTween.Play();
        }

        /// <summary>
        /// Chooses the next phase: needSlow keeps every phase slow; otherwise a slow phase is
        /// followed by a fast one and a fast one by a slow one.
        /// </summary>
        private void CheckNextRotSpeed (bool isSlow)
        {
            if (this.needSlow)
            {
                this.SetRotSlow();
                return;
            }

            if (isSlow)
            {
                this.SetRotFast();
                return;
            }

            this.SetRotSlow();
        }


        /// <summary>
        /// 开始旋转
        /// </summary>
        public void StartRotate()
        {
            // Requires Init to have built the sequence, since before that _rotateTween is null.
            this.isRotating = true;
            _rotateTween.Play();

        }

        /// <summary>
        /// 停止旋转
        /// </summary>
        public void StopRotate()
        {
            this._rotateTween.Pause();


            // localEulerAngles.z is in 0..360, so values above 180 are mapped to negative angles
            // and then made positive to give the distance from 0.
            var z = RotatePoint.localEulerAngles.z;
            if (z > 180)
            {
                z -= 360;
            }

            if (z < 0)
            {
                z = -z;
            }

            // Return time is proportional to that distance at the current phase's leg time: with
            // duration 2.5 and z 36, 2.5 / 72 × 36 = 1.25 s.
            var everyZ = this.duration / (this.rotateRange.y - this.rotateRange.x) * z;

            this.RotatePoint.DOLocalRotate(new Vector3(this.RotatePoint.localEulerAngles.x, this.RotatePoint.localEulerAngles.y, 0), everyZ).SetEase(Ease.OutQuad);
        }

        /// <summary>
        /// 设置挂上的物体
        /// </summary>
        /// <param name="obj">物件</param>
        public void SetObject(DotObjextItem obj)
        {
            obj.ItemTrans.SetParent(ObjectPoint);
            obj.ItemTrans.localPosition = Vector3.zero;
            obj.ItemTrans.localEulerAngles = Vector3.zero;

            // Only one object is tracked, and a later SetObject replaces the reference without
            // moving the earlier object.
            this._currentObj = obj;
        }

        /// <summary>
        /// 把现在挂在上面的物件弄走的方法   返回弄走的物体
        /// </summary>
        public DotObjextItem ThrowAwayObject(Transform p)
        {
            var t = this._currentObj;

            this._currentObj = null;

            // With no current object, t is null and this call throws; SetParent keeps the item's
            // world position while changing its parent.
            t.ItemTrans.SetParent(p);

            return t;
        }

        /// <summary>
        /// 点击是否在正确区域
        /// </summary>
        public bool IsInRightArea()
        {
            // Compares the raw 0..360 angle, so the arm at -17 degrees reads 343 and falls outside
            // the default 20..48 range.
            return this.RotatePoint.localEulerAngles.z >= this.hitRange.x &&
                   this.RotatePoint.localEulerAngles.z <= this.hitRange.y;
        }

        /// <summary>
        /// 触发引导，并在进出正确区域时切换箭头颜色
        /// </summary>
        private void Update()
        {
            // Fires the guide callback once while z is between 36 and 40, even when the arm is not
            // rotating; clearing it prevents repeats until Init supplies a new one.
            if (this.isNeedGuide && this.RotatePoint.localEulerAngles.z >= 36 && this.RotatePoint.localEulerAngles.z <= 40)
            {
                this._onNeedGuide?.Invoke();
                this._onNeedGuide = null;
            }

            if (this.isRotating)
            {
                // _isHint records which colour is applied, so the pointer colour is written only
                // when the arm enters or leaves hitRange.
                if (this._isHint)
                {
                    if ((this.RotatePoint.localEulerAngles.z < this.hitRange.x) || (this.RotatePoint.localEulerAngles.z > this.hitRange.y))
                    {
                        PointerRenderer.color = this.normalColor;
                        this._isHint = false;
                    }
                }
                else
                {
                    if (this.RotatePoint.localEulerAngles.z >= this.hitRange.x && this.RotatePoint.localEulerAngles.z <= this.hitRange.y)
                    {
                        PointerRenderer.color = this.hintColor;
                        this._isHint = true;
                    }
                }
            }
        }

        /// <summary>
        /// 暂停转动
        /// </summary>
        public void PauseRot()
        {
            this._rotateTween.Pause();

        }

        /// <summary>
        /// 继续转
        /// </summary>
        public void UnpauseRot()
        {
            this._rotateTween.Play();
        }

        public void ShowPointer()
        {
            this.Pointer.SetActive(true);
        }

        public void HidePointer()
        {
            this.Pointer.SetActive(false);
        }

        protected sealed override void OnDispose()
        {
            base.OnDispose();

            gameObject.UnHandleUpdateEvent(Update);
        }



        #region private

        /// <summary>
        /// 转动的点  也是定时抛出方块的点
        /// </summary>
        public Transform RotatePoint { get; private set; }

        /// <summary>
        /// 挂载物体的点
        /// </summary>
        public Transform ObjectPoint { get; private set; }

        /// <summary>
        /// 提示箭头的节点
        /// </summary>
        public GameObject Pointer { get; private set; }

        /// <summary>
        /// 箭头渲染器
        /// </summary>
        public SpriteRenderer PointerRenderer { get; private set; }

        /// <summary>
        /// These are the lower and upper z limits of the sweep in degrees; their difference, 72
        /// with defaults, is the sweep width used by Init's start time and by StopRotate's return
        /// time.
        /// </summary>
        public Vector2 rotateRange = new Vector2(-17, 55);

        /// <summary>
        /// Inclusive z range, in read-back degrees, that IsInRightArea and the pointer hint treat
        /// as a hit.
        /// </summary>
        public Vector2 hitRange = new Vector2(20, 48);

        /// <summary>
        /// 从点到点的速度区间
        /// </summary>
        public Vector2 durationRange = new Vector2(2.5f, 1.5f);

        /// <summary>
        /// 循环多少次换次速度
        /// </summary>
        public Vector2 changeDurationInterval = new Vector2(3f, 3f);

        /// <summary>
        /// 转动速度
        /// </summary>
        public float duration = 0.8f;

        /// <summary>
        /// 默认转动方向
        /// </summary>
        public int dir = 1;

        /// <summary>
        /// 是否在转
        /// </summary>
        public bool isRotating ;

        /// <summary>
        /// 是否一直是慢
        /// </summary>
        public bool needSlow ;

        /// <summary>
        /// 是否是引导
        /// </summary>
        public bool isNeedGuide = true;


        /// <summary>
        /// 当前挂上的物件
        /// </summary>
        private DotObjextItem _currentObj;

        public Color normalColor = Color.white;

        public Color hintColor = Color.yellow;

        private bool _isHint;


        /// <summary>
        /// Holds the current phase's sequence and is replaced on every phase change.
        /// </summary>
        private DG.Tweening.Tween _rotateTween;


        /// <summary>
        /// Guide callback from Init, cleared after it fires.
        /// </summary>
        private Action _onNeedGuide;

        #endregion

        #region Find
        protected RockerArmControl(Transform transform) : base(transform)
        {
        }

        protected sealed override void InitFinder()
        {
            base.InitFinder();
            // RotatePoint is this widget's own transform, and the mount point and pointer are its
            // children.
            this.RotatePoint = transform;
            this.ObjectPoint = BaseView.FindObject("挂点", transform).transform;
            this.Pointer = BaseView.FindObject("提示 (1)", transform);
            this.PointerRenderer = BaseView.FindObject("提示 (1)/箭头", transform).GetComponent<SpriteRenderer>();
        }
        #endregion

        #region Outside
        public void FindOutside(Transform outParent = null)
        {
        }
        #endregion

    }
}
