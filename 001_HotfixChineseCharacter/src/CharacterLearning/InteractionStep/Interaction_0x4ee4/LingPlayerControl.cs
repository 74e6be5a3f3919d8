/*
 * Drives a character that the player steers across a NavMesh to swallow tagged props with its
 * mouth trigger, then plays feedback and reports each catch to `lingGameControl`. `InitFinder` and
 * `Initialize` cache child parts and build a pool of three character effects. `FindOutside` must
 * run before `Init`, because `Init` places the character at `OriPos`; `Init` also needs
 * `lingGameControl` assigned. After that, `InitPlayer` flies the character in and enables its
 * agent, and `StartInitDrag` opens input. Pointer input (`OnDown`/`OnDrag`/`OnUp`) and TV input
 * (`StartTVMove`/`OnTVMove`/`StopTVMove`) share the `_isWalk` and `_isGuideOver` flags with the
 * catch handler, and `IsWinMethod` ends a round with the crown or the failure effect.
 */
using UnityEngine;
using DG.Tweening;
using App.Main;
using UnityEngine.AI;
using UnityEngine.UI;
using XPI;
using System;
using UnityEngine.Timeline;
using ArabicSupport;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    /// <summary>
    /// The overrides `OnDown`, `OnDrag`, `OnUp` and `Initialize` come from `MonoUpdateGesture`;
    /// only `Init`, `InitPlayer` and the TV methods are called from outside.
    /// </summary>
    public class LingPlayerControl : MonoUpdateGesture
    {
        #region 属性
        //磁铁书
        public Renderer BookRender { get; private set; }
        //原点
        public Transform OriPos { get; private set; }
        //口部
        public Transform MouthPos { get; private set; }
        //皇冠
        public Transform KingMap { get; private set; }
        //影子
        public GameObject ShadowObj { get; private set; }
        //铅笔特效
        public Renderer PancilBling { get; private set; }
        //飞行拖尾特效
        public GameObject FlyEF { get; private set; }
        //胜利特效
        public GameObject WinEF { get; private set; }
        //失败特效
        public GameObject FaildEF { get; private set; }
        //吸到铅笔特效
        public GameObject GetPencilEF { get; private set; }
        //物品吸引特效
        public EffectHolder MagnetEF { get; private set; }
        #endregion
        #region 变量
        [Tooltip("飞行参数：高度调整系数、最高点比值（范围0-1）、缩放时间、移动时间")]
        public float[] flyParam = new float[4] { 3, 0.65f, 0.6f, 0.6f };
        public LingGameControl lingGameControl;
        public Texture blueTexture;
        /// <summary>
        /// A horizontal plane through the game controller's position, built in `Init`; pointer rays
        /// are intersected with it so screen positions become ground points.
        /// </summary>
        private Plane _plane;
        private float _rayPlaneDis;
        private Camera _mainCamera;
        private Animator _anim;
        private NavMeshAgent _agent;
        private CapsuleCollider _collider;
        //拖动到放的最后一个坐标
        private Vector3 _lastVec3;
        //吸到的汉字
        private LingPropItem _lasterPropItem;
        //是否在游戏中
        public bool isGamePlaying = false;
        //是否已经点击进食了
        private bool _isEating = false;
        //是否在行走
        private bool _isWalk = false;
        // 是否点击
        private bool _isClick = false;

        /// <summary>
        /// Becomes true on the first catch and stays true; on release it selects
        /// `InvokeNoOperateTip` instead of `FirstNoOperateTip`.
        /// </summary>
        private bool _isGuideOver = false;
        //移动速度
        private float _moveSpeed = 2.5f;
        // 吃到的汉字个数
        public int getNum;

        /// <summary>
        /// Holds three effect items so that back-to-back catches can each show a character without
        /// waiting for the previous one to recycle.
        /// </summary>
        public ItemPoolWidget chineseEFPool;
        #endregion
        #region 构造函数
        protected LingPlayerControl(UnityEngine.Transform transform) : base(transform)
        {
        }
        #endregion
        /// <summary>
        /// Runs before `Init`: it caches components, loads the blue book texture, and prepares
        /// three pooled effects, each showing "令" and starting hidden.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _agent = transform.GetComponent<NavMeshAgent>();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<CapsuleCollider>();
            // `.Result` waits for the load to finish, so `blueTexture` is ready before `Init`
            // reads it.
            blueTexture = AppCore.Res.Load<Texture>("z_0x4ee4.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁蓝.jpg").Result;

            chineseEFPool = AddWidget<ItemPoolWidget>(transform.Find("ChineseEFPos"));
            chineseEFPool.AddItem(AddWidget<ItemInPoolBaseWidget>(transform.Find("ChineseEFPos/蓝色字1")));
            chineseEFPool.AddItem(AddWidget<ItemInPoolBaseWidget>(transform.Find("ChineseEFPos/蓝色字2")));
            chineseEFPool.AddItem(AddWidget<ItemInPoolBaseWidget>(transform.Find("ChineseEFPos/蓝色字3")));
            LoadCharacterEffect("令", transform.Find("ChineseEFPos/蓝色字1"));
            LoadCharacterEffect("令", transform.Find("ChineseEFPos/蓝色字2"));
            LoadCharacterEffect("令", transform.Find("ChineseEFPos/蓝色字3"));
        }
        /// <summary>
        /// Every part is found by a fixed hierarchy path under this transform, so renaming or
        /// moving a child breaks the matching lookup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            BookRender = BaseView.FindObject("新字@教学磁铁今精灵_NOani_0/磁铁今精灵", transform).GetComponent<Renderer>();
            MouthPos = BaseView.FindObject("新字@教学磁铁今精灵_NOani_0/磁铁今精灵_1/磁铁今精灵_2/磁铁今精灵_6/GetPos",transform).transform;
            KingMap = BaseView.FindObject("新字@教学磁铁今精灵_NOani_0/磁铁今精灵_1/磁铁今精灵_2/磁铁今精灵_3/皇冠",transform).transform;
            ShadowObj = BaseView.FindObject("影子", transform);
            PancilBling = BaseView.FindObject("新字@教学磁铁今精灵_NOani_0/磁铁今精灵_1/磁铁今精灵_2/磁铁今精灵_6/GetPos/新汉字-新字教学-第37课道具-铅笔01", transform).GetComponent<Renderer>();
            FlyEF = BaseView.FindObject("道具拖尾效果", transform);
            FaildEF=BaseView.FindObject("失败结束特效",transform);
            GetPencilEF=BaseView.FindObject("吸到铅笔特效",transform);
            MagnetEF=BaseView.FindObject("新字@教学磁铁今精灵_NOani_0/磁铁今精灵_1/磁铁今精灵_2/光波特效蓝", transform).GetComponent<EffectHolder>();
        }

        /// <summary>
        /// 从外部查找
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            // `Init` and `InitPlayer` both read `OriPos`, so this call has to come first.
            OriPos = BaseView.FindObject("Lin_interaction/BookPointParent/OriPlayerPos", outParent).transform;
        }

        public void Init()
        {
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            // Reading `.material` gives this renderer its own instance. A copy is given the blue
            // texture, and its properties are copied back so that only this book turns blue.
            Material bookinMaterial = BookRender.material;
            Material bookOnMaterial = new Material(bookinMaterial);
            bookOnMaterial.SetTexture("_MainTex", blueTexture);
            bookinMaterial.CopyPropertiesFromMaterial(bookOnMaterial);

            _plane = new Plane(Vector3.up, lingGameControl.transform.position);
            // The agent stays disabled until the fly-in finishes; otherwise it would snap or steer
            // during the flight. Its configured speed becomes the move speed.
            if (_agent)
            {
                _agent.enabled = false;
                _moveSpeed = _agent.speed;
            }
            transform.position = OriPos.position;
            // Zero scale hides the character until the fly-in tween grows it.
            transform.localScale = Vector3.zero;

            KingMap.gameObject.SetActive(false);
            FaildEF.SetActive(false);
            GetPencilEF.SetActive(false);
            ShadowObj.SetActive(false);
            MagnetEF.Hide();

            // Alpha starts at 0 so that `PlayShining` fades in from invisible.
            PancilBling.material.SetFloat("_Alpha",0);
            PancilBling.gameObject.SetActive(false);
        }

        public void InitPlayer()
        {
            //用嘴吸物品
            MouthPos.GetChild(0).gameObject.HandleOnTriggerEnterEvent(OnTriggerStayEvent);
            // The callback runs when the fly-in lands. The shadow grows from 0 to 1.5 in 0.2 s,
            // then the pencil shines, the agent is enabled and the character switches to
            // `IdleMove`.
            lingGameControl.InitFlyToStart(true, transform, FlyEF, OriPos, flyParam, () =>
            {
                ShadowObj.SetActive(true);
                ShadowObj.transform.localScale = Vector3.zero;
                ShadowObj.transform.DOScale(1.5f, 0.2f).SetEase(Ease.InQuint).SetLink(ShadowObj.gameObject).OnComplete(() =>
                {
                    PlayShining();
                });

                //开始行走
                _agent.enabled = true;
                SetTriggerAnim("IdleMove");
                FlyEF.SetActive(false);
            });
        }

        /// <summary>
        /// 铅笔特效 PancilBling
        /// </summary>
        public void PlayShining()
        {
            PancilBling.gameObject.SetActive(true);
            // One loop fades alpha 0→1 in 0.5 s and 1→0 in 0.5 s; six loops make about 6 s of
            // blinking before the pencil is hidden.
            DOTween.Sequence().SetLink(gameObject)
                .Append(PancilBling.material.DOFloat(1, "_Alpha", 0.5f))
                .Append(PancilBling.material.DOFloat(0, "_Alpha", 0.5f)).SetLoops(6)
                .OnComplete(() => {
                    PancilBling.gameObject.SetActive(false);
                });
        }

        public void StartInitDrag()
        {
            isGamePlaying = true;
            lingGameControl.FirstNoOperateTip();
        }

        protected override void OnDown()
        {
            // Input is ignored before `StartInitDrag` and while a catch animation is running.
            if (!isGamePlaying || _isEating) return;
            _isClick = false;
            Ray ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hitAll = Physics.RaycastAll(ray);
            // A press counts only if some hit collider's object has the same name as this
            // transform, so a different object with that name also qualifies.
            foreach (var item in hitAll)
            {
                if (item.collider.gameObject.name == transform.name)
                {
                    _isClick = true;
                    break;
                }
            }
            if (_isClick)
            {
                // The ground point under the pointer becomes the drag anchor that `OnDrag`
                // measures from.
                _plane.Raycast(ray, out _rayPlaneDis);
                _lastVec3 = ray.GetPoint(_rayPlaneDis);

                //取消引导
                lingGameControl.CancleNoOperateTip();
            }
        }
        protected override void OnDrag()
        {
            if (!isGamePlaying || _isEating) return;
            if (_isClick)
            {
                Ray ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
                _plane.Raycast(ray, out _rayPlaneDis);
                Vector3 newvec3 = ray.GetPoint(_rayPlaneDis);

                // The character moves only while the pointer is more than 0.5 units from the
                // anchor. With the anchor at (0,0,0), a pointer at (0.3,0,0.3) is about 0.42 away
                // and nothing happens. A pointer at (2,0,0) gives direction (1,0,0), and at speed
                // 2.5 and 0.02 s per frame the step is 0.05 units.
                if (Mathf.Abs(Vector3.Distance(_lastVec3, newvec3)) > 0.5f)
                {
                    if (!_isWalk)
                    {
                        _isWalk = true;
                        IsWalkMethod();
                    }

                    Vector3 dirVec3 = (newvec3 - _lastVec3);
                    dirVec3 = dirVec3.normalized;

                    _agent.Move(dirVec3 * _moveSpeed * Time.deltaTime);

                    // The anchor resets to the character's position, not the pointer's, so holding
                    // still keeps pulling the character toward the pointer until it is within 0.5
                    // units.
                    _lastVec3 = transform.position;
                }
            }

        }

        /// <summary>
        /// On release the walk state is cleared and the idle hint timer restarts, using the
        /// first-time hint until a catch has happened.
        /// </summary>
        protected override void OnUp()
        {
            if (!isGamePlaying || _isEating) return;
            if (_isClick)
            {
                _isClick = false;
                if (_isWalk)
                {
                    _isWalk = false;
                    IsWalkMethod();
                }

                if (_isGuideOver)
                {
                    lingGameControl.InvokeNoOperateTip();
                }
                else
                {
                    lingGameControl.FirstNoOperateTip();
                }
            }
        }

        public bool IsCanOperate()
        {
            return isGamePlaying && !_isEating;
        }

        /// <summary>
        /// 开始电视移动
        /// </summary>
        public void StartTVMove()
        {
            lingGameControl.CancleNoOperateTip();
        }

        /// <summary>
        /// If a NavMesh point lies within 0.5 units of the target, the target is pushed 0.5 units
        /// further along the direction from the character to that point. Each call then moves a
        /// fixed `_moveSpeed * 0.01`, for example 0.025 units at speed 2.5, without scaling by
        /// frame time.
        /// </summary>
        public void OnTVMove(Vector3 targetPos)
        {           
            if (NavMesh.SamplePosition(targetPos, out var coltarget, 0.5f, NavMesh.AllAreas))
            {
                targetPos += (coltarget.position- transform.position).normalized* 0.5f;
            }
            Vector3 dirVec3 = (targetPos - transform.position);
            dirVec3 = dirVec3.normalized;

            _agent.Move(dirVec3 * _moveSpeed * 0.01f);
        }

        /// <summary>
        /// 结束电视移动
        /// </summary>
        public void StopTVMove()
        {
            // TV input has no separate release handler, so this mirrors the cleanup and hint
            // restart in `OnUp`.
            if (_isWalk)
            {
                _isWalk = false;
                IsWalkMethod();
            }

            if (_isGuideOver)
            {
                lingGameControl.InvokeNoOperateTip();
            }
            else
            {
                lingGameControl.FirstNoOperateTip();
            }
        }

        /// <summary>
        /// Cancels the hint only when walking has just started; the stop paths clear `_isWalk`
        /// first, so their calls do nothing here.
        /// </summary>
        private void IsWalkMethod()
        {
            if (_isWalk)
            {
                //取消引导
                lingGameControl.CancleNoOperateTip();
            }
        }

        /// <summary>
        /// Runs on trigger enter. Only objects tagged "Respawn" are swallowed, and `_isEating`
        /// rejects further catches and drag input until the prop finishes flying into the mouth.
        /// </summary>
        private void OnTriggerStayEvent(object obj)
        {          
            Collider collider = obj as Collider;
            if (!isGamePlaying) return;
            if (collider.transform.tag.Equals("Respawn") && !_isEating)
            {
                _isEating = true;

                if (_isWalk)
                {
                    _isWalk = false;
                    IsWalkMethod();
                }

                if (!_isGuideOver)
                {
                    _isGuideOver = true;
                }

                //开始播放进食动画
                LingPropItem item = lingGameControl._itemsDic[collider.transform.name] as LingPropItem;
                getNum++;
                SetTriggerAnim("Inhale");

                _lasterPropItem = item;

                // On TV, the controller's move tween is stopped so the character does not keep
                // sliding during the catch.
                if (ChineseCharacterUtility.IsTV())
                {
                    lingGameControl.StopMoveTween();
                }
                lingGameControl.npcControl.SetCurTargetEating(item);

                Audio.Sound.Play("z_0x4ee4.seg/audio/sound/sfxcgxzling14103.ogg", false);
                //取消当前文字提示
                lingGameControl.RemoveCurTipPencil(item);
                //飞到书前面
                item.FlyToBookPos(MouthPos, () =>
                 {
                     ShowPencilEF();
                     PlayChineseEFAndAudio();
                     SetTriggerAnim("IdleMove");
                     // Input reopens as soon as the prop arrives. The controller is told to create
                     // the pencil 0.3 s later, after the pickup effects have started.
                     _isEating = false;
                     ChineseCharacterUtility.Invoke(RefSObject, () =>
                     {
                         //告知游戏控制器生成铅笔
                         lingGameControl.GetPencilMethod(item, true);
                     }, 0.3f);
                 });
            }
        }

        /// <summary>
        /// 皇冠飞过去
        /// </summary>
        private void KingMapFly()
        {
            // The crown starts at the progress bar icon and flies back to the head. That icon's
            // position is used as a screen point, with depth equal to the crown's distance along
            // the camera's forward axis, so `ScreenToWorldPoint` puts it at the same depth.
            KingMap.localPosition = new Vector3(0, 0.35f, 0);
            Vector3 v1 = Vector3.Project(KingMap.position - _mainCamera.transform.position, _mainCamera.transform.forward);
            //进度条的位置
            Vector3 v2 = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconTf().position;
            v2 = new Vector3(v2.x, v2.y, v1.magnitude);
            Vector3[] pathPos = new Vector3[3];
            pathPos[0] = _mainCamera.ScreenToWorldPoint(v2);
            pathPos[2] = KingMap.position;
            // The middle waypoint lies 75% of the way from start to end and 1 unit higher, which
            // bends the Catmull-Rom path into an arc.
            pathPos[1] = (pathPos[2] - pathPos[0]) * 0.75f + Vector3.up * 1f + pathPos[0];

            KingMap.gameObject.SetActive(true);
            KingMap.position = pathPos[0];
            KingMap.localScale = Vector3.zero;
            KingMap.DOScale(Vector3.one,0.5f).SetLink(KingMap.gameObject);
            KingMap.DOPath(pathPos, 0.5f, PathType.CatmullRom, PathMode.Full3D, 10)
                .OnComplete(() =>
                {
                    // After landing, the crown snaps to local height 0.6, pops to scale 1.2 in
                    // 0.05 s, then drops to height 0.3 and settles back to scale 1.
                    KingMap.localPosition = new Vector3(0, 0.6f, 0);                   
                    KingMap.localScale = new Vector3(1,1,1);
                    KingMap.DOScale(1.2f, 0.05f).SetLink(KingMap.gameObject).OnComplete(() =>
                    {
                        KingMap.DOLocalMoveY(0.3f, 0.04f).SetDelay(0.01f).SetLink(KingMap.gameObject).OnComplete(() =>
                        {

                        });
                        KingMap.DOScale(1, 0.04f).SetDelay(0.01f).SetEase(Ease.OutBack).SetLink(KingMap.gameObject);

                        SetTriggerAnim("Happy");
                        Audio.Sound.Play("z_0x4ee4.seg/audio/sound/sfxcgxzling14105.ogg", false);
                    });
                });
        }

        /// <summary>
        /// 隐藏失败后的角色，打开成功后的角色
        /// </summary>
        public void HideGameOverShow()
        {
            FaildEF.SetActive(false);
            // Restores the Default layer that `StopAgentControl` changed.
            gameObject.layer = LayerMask.NameToLayer("Default"); ;
            SetTriggerAnim("IdleMove");
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Freezes and disables the agent, hides the shadow and magnet effect, and moves the object
        /// to layer 13; `HideGameOverShow` later puts it back on Default.
        /// </summary>
        public void StopAgentControl()
        {
            _agent.isStopped = true;
            _agent.enabled = false;
            ShadowObj.SetActive(false);
            MagnetEF.Hide();
            gameObject.layer = 13;
        }

        /// <summary>
        /// The win branch uses `_lasterPropItem`, which is set only by a catch.
        /// </summary>
        public void IsWinMethod(bool isWin)
        {
            if (_isWalk)
            {
                _isWalk = false;
                IsWalkMethod();
            }

            if (isWin)
            {
                //显示胜利的铅笔 特效
                _lasterPropItem.ShowWinerPencil(MouthPos);

                // The crown flight waits 0.5 s so that the winning pencil shows first.
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                 {
                     KingMapFly();
                 }, 0.5f);
               
            }
            else
            {
                FaildEF.SetActive(true);
                FaildEF.GetComponent<EffectHolder>().Show();
                SetTriggerAnim("Sad");
                KingMap.gameObject.SetActive(false);
            }

        }
        #region 动作相关
        /// <summary>
        /// All four animator bools are cleared before one is set, so among Sad, Happy, IdleMove and
        /// Inhale only the requested state is left on.
        /// </summary>
        private void SetTriggerAnim(string name)
        {
            ResetAnim();
            _anim.SetBool(name, true);
        }
        private void ResetAnim()
        {
            _anim.SetBool("Sad", false);
            _anim.SetBool("Happy", false);
            _anim.SetBool("IdleMove", false);
            _anim.SetBool("Inhale", false);
        }
        #endregion
        #region 字的特效相关
        private void PlayChineseEFAndAudio()
        {
            // The pooled item is moved back under the pool at zero offset and rotation, because
            // each use may have left it elsewhere.
            ItemInPoolBaseWidget chineseEf = chineseEFPool.GetItem();
            chineseEf.transform.SetParent(chineseEFPool.transform);
            chineseEf.transform.localPosition = Vector3.zero;
            chineseEf.transform.localEulerAngles = Vector3.zero;

            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            // Turning the object off before turning it on restarts its effect even if it was
            // already playing.
            if(chineseEf.gameObject.activeInHierarchy)
                chineseEf.gameObject.SetActive(false);

            chineseEf.gameObject.SetActive(true);

            // After 1 s the item is hidden and returned to the pool.
            ChineseCharacterUtility.Invoke(RefSObject,()=> {
                if (chineseEf != null)
                {
                    chineseEf.gameObject.SetActive(false);
                    chineseEf.Recycle();
                }              
            }, 1f);
        }
        #endregion

        #region 铅笔特效
        public void ShowPencilEF()
        {
            // Same off-then-on toggle, so repeated catches replay the pickup effect from the
            // start.
            if (GetPencilEF.activeInHierarchy)
                GetPencilEF.SetActive(false);

            GetPencilEF.SetActive(true);
        }
        #endregion

        private void LoadCharacterEffect(string character,Transform pos)
        {
            // Instantiates the shared character-effect prefab under the slot, styles it with a
            // blue face and white outline, and hides the slot until the pool uses it.
            GameObject effect = GameObject.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, pos.transform);
            CharacterEffectWidget characterEffect = AddWidget<CharacterEffectWidget>(effect.transform);
            characterEffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffect.SetFaceColor(ColorType.蓝色);
            characterEffect.SetOutLineColor(Color.white);
            pos.gameObject.SetActive(false);
        }
    }
}
