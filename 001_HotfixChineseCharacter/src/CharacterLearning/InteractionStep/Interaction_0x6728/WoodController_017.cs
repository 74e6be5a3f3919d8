/*
 * Controls one pooled piece of wood that is launched upward, cut, and returned to its pool.
 * InitFinder caches the wood's rigidbody, its four visual parts, and two half-bodies.
 * Wood_GameTick then calls SetPoint, Init and MoveToScreenCenter in that order: the wood is placed
 * at a launch point, given its hit callback and a repeating off-screen check, and pushed up with
 * random spin. Hit regroups the four parts onto the two halves and, on the normal path, drops the
 * halves apart and recycles the wood after two seconds. Recycle cancels timers and restores
 * physics, parts, effect and tuning fields to their starting values.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    /// <summary>
    /// 木头控制脚本
    /// </summary>
    public class WoodController_017 : ItemInPoolBaseWidget
    {
        /// <summary>
        /// Gives the range for the vertical launch impulse. Init raises both ends by the force
        /// offset, and Recycle resets the range to (10, 11).
        /// </summary>
        public Vector2 upSpeed = new Vector2(10, 11);
        public Vector2 torqueX = new Vector2(1, 2);
        public Vector2 torqueZ = new Vector2(0.5f, 2);
        /// <summary>
        /// The horizontal impulse is drawn from -axisSpeed to +axisSpeed, so from -0.5 to 0.5 by
        /// default.
        /// </summary>
        public float axisSpeed = 0.5f;
        /// <summary>
        /// Sets the vertical range for the impulse given to each half after a cut. With the default
        /// of 1 to 2 this is a small upward pop.
        /// </summary>
        public Vector2 downSpeed = new Vector2(1, 2);

        /// <summary>
        /// When true, Hit skips the physics split and plays the effect jump instead. Recycle sets
        /// it back to false.
        /// </summary>
        public bool isDisppearIme = false;
        private Transform _thisTrans;
        private System.Action _hitCallBack;

        #region 工具方法

        /// <summary>
        /// 随机一个速度向量
        /// </summary>
        /// <param name="axisSpeed"></param>
        /// <param name="upSpeed"></param>
        /// <returns></returns>
        private Vector3 RandomSpeed(float axisSpeed, Vector2 upSpeed)
        {
            // z is always 0, so the motion stays in the screen plane. For example, axisSpeed 0.5
            // with upSpeed (10, 11) gives x in [-0.5, 0.5] and y in [10, 11].
            return new Vector3(Random.Range(-axisSpeed, axisSpeed), Random.Range(upSpeed.x, upSpeed.y), 0);
        }

        /// <summary>
        /// 随机一个角速度方向
        /// </summary>
        /// <param name="torqueXSpeed"></param>
        /// <param name="torqueZSpeed"></param>
        /// <returns></returns>
        private Vector3 RandomTorque(Vector2 torqueXSpeed, Vector2 torqueZSpeed)
        {
            // The y component is zero, so the wood spins only about the x and z axes.
            return new Vector3(Random.Range(torqueXSpeed.x, torqueXSpeed.y), 0, Random.Range(torqueZSpeed.x, torqueZSpeed.y));
        }

        #endregion

        #region 初始化查找物体

        /// <summary>
        /// Child objects are found by name. The wood's own rigidbody starts without gravity. Both
        /// half-bodies are made kinematic and gravity-free, so they ride along with the wood until
        /// a cut releases them.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Effect = BaseView.FindObject("木屑特效", transform);
            Part_One = BaseView.FindObject("木头01", transform).transform;
            Part_Two = BaseView.FindObject("木头02", transform).transform;
            Part_Three = BaseView.FindObject("木头03", transform).transform;
            Part_Four = BaseView.FindObject("木头04", transform).transform;
            Rig = gameObject.GetComponent<Rigidbody>();
            Rig.useGravity = false;
            Box = gameObject.GetComponent<BoxCollider>();
            // Parent[i] and Rigids[i] are paired by index, and Recycle's loop relies on both
            // arrays having the same length.
            Parent = new Transform[2];
            Parent[0] = BaseView.FindObject("Parent1", transform).transform;
            Parent[1] = BaseView.FindObject("Parent2", transform).transform;
            Rigids = new Rigidbody[2];
            Rigids[0] = Parent[0].GetComponent<Rigidbody>();
            Rigids[1] = Parent[1].GetComponent<Rigidbody>();
            for (int i = 0; i < Rigids.Length; i++)
            {
                Rigids[i].isKinematic = true;
                Rigids[i].useGravity = false;
            }
        }

        public GameObject TailEffect { get; private set; }

        public Transform TargetJuiceTrans { get; private set; }

        public GameObject JuiceEffect { get; private set; }

        public GameObject Effect { get; private set; }

        public Transform Part_One { get; private set; }

        public Transform Part_Two { get; private set; }

        public Transform Part_Three { get; private set; }

        public Transform Part_Four { get; private set; }

        public Rigidbody Rig { get; private set; }

        public BoxCollider Box { get; private set; }

        public Rigidbody[] Rigids { get; private set; }
        public Transform[] Parent { get; private set; }

        #endregion
        
        protected WoodController_017(Transform transform) : base(transform)
        {
        }

        #region 移动控制

        /// <summary>
        /// 随机一个速度向量在屏幕中心飞溅开来且有一个随机角速度
        /// </summary>
        public virtual void Hit(bool isRow)
        {
            if (null != Effect)
            {
                // Turning the effect off and then on restarts it even when it is already active.
                // It is then registered with the effect manager under its name and moved to layer
                // 12.
                Effect.SetActive(false);
                Effect.SetActive(true);
                App.Main.EffectManager.ShowHolders(Effect.name, Effect);
                Effect.transform.ChangeLayer(12);
            }

            if(isRow == true)//值多条横向
            {
                Part_One.SetParent(Parent[0]);
                Part_Two.SetParent(Parent[0]);
                Part_Three.SetParent(Parent[1]);
                Part_Four.SetParent(Parent[1]);
            }
            else//只有一条纵向的
            {
                Part_One.SetParent(Parent[0]);
                if(null != Part_Three)
                Part_Three.SetParent(Parent[0]);
                
                Part_Two.SetParent(Parent[1]);
                if (null != Part_Four)
                    Part_Four.SetParent(Parent[1]);
            }

            if (isDisppearIme == false)
            {
                // The split physics starts before the callback runs, so CheckGameFinish in
                // Wood_GameTick sees a wood that is already falling apart.
                MoveOutScreenCenter();
                _hitCallBack?.Invoke();
            }
            else
            {
                _hitCallBack?.Invoke();
                // The effect is moved to the wood's parent so that hiding the halves below does
                // not hide it too.
                Effect.transform.SetParent(_thisTrans.parent);
                for (int i = 0; i < Parent.Length; i++)
                {
                    Parent[i].gameObject.SetActive(false);
                }
                TailEffect.SetActive(true);
                TailEffect.transform.SetParent(_thisTrans.parent);
                float height = JuiceEffect.transform.position.y;
                height += 0.0725f;
                // The height is clamped to the range 0.35 to 1.8. For example, a y of 2.0 becomes
                // 2.0725 and is then clamped to 1.8.
                JuiceEffect.transform.localPosition = new Vector3(0, Mathf.Clamp(height, 0.35f, 1.8f), -0.45f);
                // The jump has a height of 2.5, one bounce and lasts 0.7 s. When it lands, the
                // juice effect restarts and the chip effect is unregistered and hidden.
                TailEffect.transform.DOJump(JuiceEffect.transform.position, 2.5f, 1, 0.7f).SetEase(Ease.Linear).SetLink(TailEffect).OnComplete(()=> {
                    JuiceEffect.SetActive(false);
                    JuiceEffect.SetActive(true);
                    App.Main.EffectManager.HideHolders(Effect.name, Effect);
                    Effect.SetActive(false);
                });
            }
        }
        
        private void MoveOutScreenCenter()
        {
            // These two lines leave the main body kinematic, so it stops moving under physics
            // while the freed halves fall.
            Rig.isKinematic = false;
            Rig.isKinematic = true;
            for (int i = 0; i < Rigids.Length; i++)
            {
                Rigids[i].isKinematic = false;
                Rigids[i].useGravity = true;
            }
            // The extra -1 and +1 in x push the halves apart to the left and right. For example,
            // draws of x 0.2 and 0.1 become -0.8 and 1.1.
            Rigids[0].AddForce(RandomSpeed(axisSpeed, downSpeed) + new Vector3(-1, 0, 0), ForceMode.Impulse);
            Rigids[1].AddForce(RandomSpeed(axisSpeed, downSpeed) + new Vector3(1, 0, 0), ForceMode.Impulse);
            
            // Two seconds later the wood is hidden and sent back to its pool.
            ChineseCharacterUtility.Invoke(RefSObject, 2, () =>
            {
                gameObject.SetActive(false);
                Recycle();
            });
        }
        /// <summary>
        /// 移动到屏幕中心位置
        /// </summary>
        public virtual void MoveToScreenCenter()
        {
            // Switches on physics and gravity, then applies one upward impulse and one spin
            // impulse. Gravity later brings the wood down past y -2, where CheckOutOfScreen
            // catches it.
            Rig.isKinematic = false;
            Rig.useGravity = true;
            Rig.AddForce(RandomSpeed(axisSpeed, upSpeed), ForceMode.Impulse);
            Rig.AddTorque(RandomTorque(torqueX, torqueZ), ForceMode.Impulse);
        }

        /// <summary>
        /// Wood_GameTick's Guidance passes false to freeze the first wood in mid-flight. Passing
        /// true wakes the body again.
        /// </summary>
        public void ContinuePauseMove(bool isContinue)
        {
            if (isContinue == true)
            {
                Rig.WakeUp();
            }
            else
            {
                Rig.Sleep();
            }
        }

        #endregion

        /// <summary>
        /// Holds the handle returned by InvokeRepeating so that Recycle can cancel the repeating
        /// check.
        /// </summary>
        private List<ITimeHandler> _invokeRepeating;
        /// <summary>
        /// 初始化木头
        /// </summary>
        public virtual void Init(float forceOffsetVal, System.Action hitCallBack)
        {
            _hitCallBack = hitCallBack;
            _thisTrans = transform;
            upSpeed += Vector2.one * forceOffsetVal;
            _invokeRepeating = ChineseCharacterUtility.InvokeRepeating(RefSObject, CheckOutOfScreen, 3, 1 ,0);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 检查木头是否移出屏幕外部
        /// </summary>
        private void CheckOutOfScreen()
        {
            // This reads the world position, even though the variable name says local. Anything
            // below y -2 counts as off-screen.
            var localPos = transform.position;
            if (localPos.y < -2f)
            {
                gameObject.SetActive(false);
                // The transform is sent along with the notification so the listener can identify
                // which wood left.
                AppCore.Facade.SendNotification("z_0x6728cmds_destory_wood", transform);
				Recycle();
            }
        }

        /// <summary>
        /// The start height is captured on the first SetPoint only. Recycle does not clear it, so
        /// every later reuse launches from that same y.
        /// </summary>
        bool _isInitStartPoint = false;
        float _startPoint;
        /// <summary>
        /// 设置坐标位置/坐标起始Y轴位置
        /// </summary>
        /// <param name="p"></param>
        public void SetPoint(Transform p)
        {
            if (!_isInitStartPoint) {
                _startPoint = transform.position.y;
                _isInitStartPoint = true;
            }
            // x and z come from the launch point while y keeps the stored height. The wood is then
            // parented to the point and turned 90° about z so it lies on its side.
            transform.position = new Vector3(p.position.x, _startPoint, p.position.z);
            transform.parent = p;
            transform.localEulerAngles = new Vector3(0, 0, 90);
        }

        /// <summary>
        /// 回收回池子
        /// </summary>
        public override void Recycle()
        {
            // Timers and invokes are cancelled first, so no pending check or delayed recycle acts
            // on the object after it is back in the pool.
            base.Recycle();
			ChineseCharacterUtility.RemoveAllCor(RefSObject);
			ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            if (_invokeRepeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_invokeRepeating);
                _invokeRepeating = null;
            }

            Rig.isKinematic = true;
            Rig.useGravity = false;
            for (int i = 0; i < Rigids.Length; i++)
            {
                Rigids[i].isKinematic = true;
                Rigids[i].useGravity = false;
                // The halves are shown again, because the effect-jump path of Hit hides them.
                Parent[i].gameObject.SetActive(true);
            }
            if (null != Effect)
            {
                Effect.SetActive(false);
                // The effect is reattached to the wood, because one path of Hit moves it onto the
                // wood's parent.
                Effect.transform.SetParent(transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localEulerAngles = Vector3.zero;
            }

            Part_One.SetParent(transform);
            Part_Two.SetParent(transform);
            Part_Three.SetParent(transform);
            Part_Four.SetParent(transform);
            Part_One.localPosition = Vector3.zero;
            Part_One.localEulerAngles = Vector3.zero;
            Part_Two.localPosition = Vector3.zero;
            Part_Two.localEulerAngles = Vector3.zero;
            Part_Three.localPosition = Vector3.zero;
            Part_Three.localEulerAngles = Vector3.zero;
            Part_Four.localPosition = Vector3.zero;
            Part_Four.localEulerAngles = Vector3.zero;
            // A local position of zero places the wood at its parent's origin.
            transform.localPosition = Vector3.zero;

            isDisppearIme = false;
            // These values match the field initialisers, so a reused wood behaves like a new one.
            upSpeed = new Vector2(10, 11);
            torqueX = new Vector2(1, 2);
            torqueZ = new Vector2(0.5f, 2);
            axisSpeed = 0.5f;
            downSpeed = new Vector2(1, 2);
            _hitCallBack = null;
            // The collider is turned back on so the next use can be hit.
            Box.enabled = true;
        }
    }
}
