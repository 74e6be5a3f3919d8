/*
 * Drives one piece of wood: it launches the wood upward, splits it into two halves when cut, and
 * removes it when it reaches the line below. Init adds an upward-speed offset, stores the hit
 * callback and the Wood_GameTick that lists the wood, and subscribes to trigger entries.
 * InitFinder finds the parts and the two half rigidbodies, and FindOutside must supply JuiceEffect
 * before a disappearing Hit. Hit either lets the halves fly apart under physics, or hides them and
 * sends a tail effect jumping to the juice splash. The finger removes cut wood from the manager's
 * list; the trigger path removes wood that falls past.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2
{
    public class WoodController_017 : BaseWidgetWithSObject
    {
        public GameObject TailEffect { get; private set; }

        public Transform TargetJuiceTrans { get; private set; }

        public GameObject JuiceEffect { get; private set; }
        public GameObject Effect { get; private set; }
        public Transform Part_One { get; private set; }
        public Transform Part_Two { get; private set; }
        public Transform Part_Three { get; private set; }
        public Transform Part_Four { get; private set; }
        public Rigidbody Rig { get; set; }
        public BoxCollider Box { get; set; }

        /// <summary>
        /// Rigids are the two half bodies. Parent holds their transforms, so half 0 is Rigidbody1
        /// and half 1 is Rigidbody2.
        /// </summary>
        public Rigidbody[] Rigids { get; set; }
        public Transform[] Parent { get; set; }

        /// <summary>
        /// When true, Hit hides the halves and plays the juice jump; when false, the halves fall
        /// apart.
        /// </summary>
        public bool isDisppearIme = true;
        /// <summary>
        /// Each range is (min, max) for Random.Range. upSpeed sets the launch impulse's y, torqueX
        /// and torqueZ set the launch spin, downSpeed sets each half's y after a cut, and axisSpeed
        /// bounds x both ways.
        /// </summary>
        public Vector2 upSpeed = new Vector2(11, 12);
        public Vector2 torqueX = new Vector2(1, 2);
        public Vector2 torqueZ = new Vector2(0.5f, 2);
        public float axisSpeed = 0.5f;
        public Vector2 downSpeed = new Vector2(1, 2);

        private Vector3 _juiceEffOffsetVal = new Vector3(0, 0.211f, 0);

        private Transform _thisTrans;
        private Action _hitCallBack;

        private Wood_GameTick _gameManage;

        public virtual void Init(float forceOffsetVal, Action hitCallBack, Wood_GameTick gameManage)
        {
            _gameManage = gameManage;
            _hitCallBack = hitCallBack;
            _thisTrans = transform;
            // Both bounds grow by the offset: with 1.5, the default 11 to 12 becomes 12.5 to 13.5.
            upSpeed += Vector2.one * forceOffsetVal;
            gameObject.HandleOnTriggerEnterEvent((obj) =>
            {
                OnTriggerEnter(obj as Collider);
            });
        }
        public virtual void Hit(bool isRow)
        {
            //显示特效
            if (null != Effect)
            {
                App.Main.EffectManager.ShowHolders(Effect.name, Effect);
                ChineseCharacterUtility.ChangeLayer(Effect.transform, 12);
            }
            // A row split puts PartOne and PartTwo in half 0 and PartThree and PartFour in half 1.
            // Otherwise PartOne and PartThree go to half 0, and PartTwo and PartFour go to half 1.
            // InitFinder sets only PartOne and PartTwo.
            if (isRow)
            {
                Part_One.SetParent(Parent[0]);
                Part_Two.SetParent(Parent[0]);
                if (null != Part_Three)
                {
                    Part_Three.SetParent(Parent[1]);
                }
                if (null != Part_Four)
                {
                    Part_Four.SetParent(Parent[1]);
                }
            }
            else
            {
                Part_One.SetParent(Parent[0]);
                if (null != Part_Three)
                {
                    Part_Three.SetParent(Parent[0]);
                }

                Part_Two.SetParent(Parent[1]);
                if (null != Part_Four)
                {
                    Part_Four.SetParent(Parent[1]);
                }
            }

            if (!isDisppearIme)
            {
                MoveOutScreenCenter();
                _hitCallBack?.Invoke();
            }
            else
            {
                // In this branch the callback runs before the effects move; in the other branch it
                // runs after the halves are pushed.
                _hitCallBack?.Invoke();
                //木头消失，当前物体移动
                Effect.transform.SetParent(_thisTrans.parent);
                Effect.transform.eulerAngles = Vector3.zero;
                // Range(0, 3) returns 0, 1 or 2, so each of the three cut sounds is equally
                // likely.
                int soundIndex = UnityEngine.Random.Range(0, 3);
                switch (soundIndex)
                {
                    case 0:
                        Audio.Sound.Play("z_0x7ea2.seg/audio/sound/sfxcgxzhong16404.ogg");
                        break;
                    case 1:
                        Audio.Sound.Play("z_0x7ea2.seg/audio/sound/sfxcgxzhong16405.ogg");
                        break;
                    case 2:
                        Audio.Sound.Play("z_0x7ea2.seg/audio/sound/sfxcgxzhong16406.ogg");
                        break;
                }

                for (int i = 0; i < Parent.Length; i++)
                {
                    Parent[i].gameObject.SetActive(false);
                }

                // TailEffect also leaves the wood, starts at Effect's position, and is on layer 12
                // at the start of its flight.
                TailEffect.transform.SetParent(_thisTrans.parent);
                TailEffect.transform.eulerAngles = Vector3.zero;
                TailEffect.transform.position = Effect.transform.position;
                App.Main.EffectManager.ShowHolders(TailEffect.name, TailEffect);
                TailEffect.transform.GetChild(0).localPosition = Vector3.zero;
                ChineseCharacterUtility.ChangeLayer(TailEffect.transform, 12);
                // Example: a JuiceEffect world y of 1.0 gives a local y of 1.0725; 2.0 gives
                // 2.0725, which is clamped to 1.8. Local x and z are reset to 0.
                float y = JuiceEffect.transform.position.y;
                y += 0.0725f;
                JuiceEffect.transform.localPosition = new Vector3(0, Mathf.Clamp(y, 0.35f, 1.8f), 0);
                
                Audio.Sound.Play("z_0x7ea2.seg/audio/sound/sfxcgxzhong16403.ogg");
                //果汁飞溅特效
                bool isInit = false;
                Vector3 oldPos = Vector3.zero;
                // One jump of height 2.5 over 0.7 seconds with linear easing. SetLink ties the
                // tween to TailEffect's GameObject, so destroying that object kills the tween.
                TailEffect.transform.DOJump(JuiceEffect.transform.position, 2.5f, 1, 0.7f).SetEase(Ease.Linear)
                    .SetLink(TailEffect.gameObject).OnComplete(() =>
                    {
                        // Hiding before showing restarts a splash that is already visible, and its
                        // first child is reset to the fixed offset.
                        App.Main.EffectManager.HideHolders(JuiceEffect.name, JuiceEffect);
                        App.Main.EffectManager.ShowHolders(JuiceEffect.name, JuiceEffect);
                        JuiceEffect.transform.GetChild(0).localPosition = _juiceEffOffsetVal;
                    }).OnUpdate(() =>
                    {
                        // The first update only records the position. After that, the first frame
                        // the effect moves down while still on layer 12 puts it on layer 0, so the
                        // layer changes once, after the top of the arc.
                        if (!isInit)
                        {
                            isInit = true;
                            oldPos = TailEffect.transform.position;
                        }
                        else
                        {
                            if (TailEffect.layer == 12 && (oldPos.y - TailEffect.transform.position.y) > 0f)
                            {
                                ChineseCharacterUtility.ChangeLayer(TailEffect.transform, 0);
                            }

                            oldPos = TailEffect.transform.position;
                        }
                    });
            }
        }


        private void MoveOutScreenCenter()
        {
            //为刚生成的木头添加二维向量的力
            for (int i = 0; i < Rigids.Length; i++)
            {
                Rigids[i].useGravity = true;
            }

            // Each half gets an x in [-0.5, 0.5] plus a fixed sideways push, so half 0 ends in
            // [-1.5, -0.5] and half 1 in [0.5, 1.5]; y comes from downSpeed, 1 to 2.
            Rigids[0].AddForce(RandomSpeed(axisSpeed, downSpeed) + new Vector3(-1, 0, 0), ForceMode.Impulse);
            Rigids[1].AddForce(RandomSpeed(axisSpeed, downSpeed) + new Vector3(1, 0, 0), ForceMode.Impulse);
            // The whole wood is hidden one second after the halves are pushed.
            ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
            {
                gameObject.SetActive(false);
            });
        }

        public virtual void MoveToScreenCenter()
        {
            // Launch: turns gravity on, applies a random upward impulse from upSpeed with a small
            // sideways x, and adds a random spin about x and z.
            Rig.useGravity = true;
            Rig.AddForce(RandomSpeed(axisSpeed, upSpeed), ForceMode.Impulse);
            Rig.AddTorque(RandomTorque(torqueX, torqueZ), ForceMode.Impulse);
        }

        public void ContinuePauseMove(bool isContinue)
        {
            // Sleep stops the body in place, pausing the wood in mid-air until WakeUp is called or
            // a contact or force wakes it.
            if (isContinue)
                Rig.WakeUp();
            else
                Rig.Sleep();
        }

        private Vector3 RandomSpeed(float axisSpeed, Vector2 upSpeed)
        {
            return new Vector3(UnityEngine.Random.Range(-axisSpeed, axisSpeed), UnityEngine.Random.Range(upSpeed.x, upSpeed.y), 0);
        }

        private Vector3 RandomTorque(Vector2 torqueXSpeed, Vector2 torqueZSpeed)
        {
            return new Vector3(UnityEngine.Random.Range(torqueXSpeed.x, torqueXSpeed.y), 0, UnityEngine.Random.Range(torqueZSpeed.x, torqueZSpeed.y));
        }

        /// <summary>
        /// 碰撞检测
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name.Contains("DownLine"))
            {
                // Destroy takes effect at the end of the frame, so transform can still be looked
                // up to remove the wood from the manager's list. Wood the finger has already
                // removed is simply not found.
                UnityEngine.Object.Destroy(gameObject);

                int index = _gameManage.GetWoodInListIndex(transform);
                //没有找到
                if (index < 0)
                {
                    return;
                }

                _gameManage.RemoveWoodByIndex(index);
            }
        }

        protected WoodController_017(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            TailEffect = BaseView.FindObject("汁水飞入杯子特效", transform);
            Effect = BaseView.FindObject("红色汁水特效", transform);
            Part_One = BaseView.FindObject("PartOne", transform).transform;
            Part_Two = BaseView.FindObject("PartTwo", transform).transform;
            Rig = gameObject.GetComponent<Rigidbody>();
            Box = gameObject.GetComponent<BoxCollider>();
            // The half rigidbodies are looked up by name. Rig and Box sit on the wood itself and
            // are used for the launch and for disabling hits.
            Rigids = new Rigidbody[2];
            Rigids[0] = BaseView.FindObject("Rigidbody1", transform).GetComponent<Rigidbody>();
            Rigids[1] = BaseView.FindObject("Rigidbody2", transform).GetComponent<Rigidbody>();
            Parent = new[] { Rigids[0].transform, Rigids[1].transform };
        }

        public void FindOutside(Transform outParent)
        {
            TargetJuiceTrans = BaseView.FindObject("果汁", outParent).transform;
            // JuiceEffect is the splash under the 果汁 object outside this wood; Hit's disappearing
            // branch needs it.
            JuiceEffect = BaseView.FindObject("果汁/汁水溅起水花特效", outParent);
        }
    }
}
