/*
 * Controls one person in a hide-and-seek round: hiding behind a shelter, being caught, showing a
 * character effect and running away or ending the game. Init must run first; it builds the
 * character effect, reads clip lengths per PeopleType, sets the render queue and deactivates the
 * object. DoHiding and PlayHidingEffect set _isHiding, park the hiding effect under the shelter
 * and move the person there. DoCatchAction sets _isCatched and goes through DoJumpShow to RunAway,
 * which calls PlayCharacterEffect and, after its returned 1.3 s, either runs to runAwayPos and
 * clears both flags or, on catch count 5, calls the finish callback. CheckCanHide reads the two
 * flags, so the order in which they are set and cleared decides when a person may hide again.
 */
using UnityEngine;
using App.Main;
using static Hotfix.Audio;
using static XPI.Sys;
using DG.Tweening;
using System;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class RoleCtrl : BaseWidgetWithSObject
    {
        #region control data

        /// <summary>
        /// 人物类型
        /// </summary>
        public PeopleType PeopleType { get; set; }

        /// <summary>
        /// 动画状态机
        /// </summary>
        private Animator _animator;

        // 藏身方向特效
        private Transform _hidingDirectionEffect;

        // 藏身特效
        private GameObject _hidingEffect;

        // 正常影子
        private GameObject _normalShadow;

        // 字特效
        private GameObject _characterEffect;

        // 是否正在藏身
        private bool _isHiding;

        // 是否被抓到
        private bool _isCatched;

        // 出现动画时间
        private float _showAnimationTime;

        // 提示动画时间
        private float _tipsAnimationTime;

        // 出滑梯动画时间
        private float _outSlideAnimationTime;

        // 结束游戏回调
        private Action _finishGame;

        // 被抓次数
        private int _catchCount;

        // 是否可以跑出
        private bool _isCanRunOut;

        // 已找到
        protected Action<RoleCtrl> _addFindCount;

        #endregion

        protected RoleCtrl(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// /// <param name="peopleType">人物类型</param>
        /// <param name="finishGame">结束游戏回调</param>
        /// <param name="addFindCount">找到回调</param>
        /// <param name="character">字符</param>
        /// <param name="characterPre">字特效预设</param>
        public void Init(PeopleType peopleType, Action finishGame, Action<RoleCtrl> addFindCount, string character,
            GameObject characterPre)
        {
            _characterEffect = transform.Find("字特效").gameObject;
            _hidingEffect = transform.Find("身影特效").gameObject;
            _normalShadow = transform.Find("影子").gameObject;

            gameObject.SetActive(true); // 避免transform.parent = null报错
            // The character effect is built from the prefab under the effect child, styled, then
            // hidden until PlayCharacterEffect turns it on.
            var obj = Object.Instantiate(characterPre, _characterEffect.transform);
            var characterWidget = AddWidget<CharacterEffectWidget>(obj.transform);
            characterWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            characterWidget.SetFaceColor(ColorType.红色);
            characterWidget.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);

            PeopleType = peopleType;
            _finishGame = finishGame;
            _addFindCount = addFindCount;
            // Each Init enables running out again; SetCanRunOut can turn it off before RunAway.
            _isCanRunOut = true;

            // 获取动画状态机与动画长度
            _animator = transform.GetComponent<Animator>();
            // Adult has no slide clip, so its slide time is 0; show times are fixed and used as
            // jump durations in DoJumpShow. A type outside these three cases leaves all three
            // times unchanged.
            switch (PeopleType)
            {
                case PeopleType.Boy:
                    _showAnimationTime = 0.5f;
                    _tipsAnimationTime =
                        ChineseCharacterUtility.GetAnimatorLength(_animator, "男生_黄衣_汉字-人_提示");
                    _outSlideAnimationTime =
                        ChineseCharacterUtility.GetAnimatorLength(_animator, "男生_黄衣_汉字-人_出滑梯");
                    break;
                case PeopleType.Adult:
                    _showAnimationTime = 0.5f;
                    _tipsAnimationTime =
                        ChineseCharacterUtility.GetAnimatorLength(_animator, "大人_汉字-人_提示");
                    _outSlideAnimationTime = 0f;
                    break;
                case PeopleType.Girl:
                    _showAnimationTime = 0.63f;
                    _tipsAnimationTime =
                        ChineseCharacterUtility.GetAnimatorLength(_animator, "女生_汉字-人_提示");
                    _outSlideAnimationTime =
                        ChineseCharacterUtility.GetAnimatorLength(_animator, "女生_汉字-人_出滑梯");
                    break;
            }

            // 藏身方向特效获取
            App.Main.EffectManager.ShowHolders(_hidingEffect.name, _hidingEffect);
            // Show is followed by hide, leaving the effect hidden; PlayHidingEffect later calls
            // the same pair in the opposite order. The grandchild at index 0/0 is mirrored to show
            // the hiding direction.
            App.Main.EffectManager.HideHolders(_hidingEffect.name, _hidingEffect);
            _hidingDirectionEffect = _hidingEffect.transform.GetChild(0).GetChild(0);

            // 设置人物文字渲染顺序
            SetRenderQueue();

            // Hidden at the end of Init; Show, DoHiding or PlaySlide bring the person into view
            // later.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 获取动画状态机
        /// </summary>
        public Animator GetAnimator()
        {
            return _animator;
        }

        /// <summary>
        /// 设置渲染队列
        /// </summary>
        private void SetRenderQueue()
        {
            // Runs while the object is still active from Init; accessing materials gives this
            // renderer its own material instances, so the queue change does not touch shared
            // materials.
            var meshs = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var mesh in meshs)
            {
                foreach (var meshMaterial in mesh.materials)
                {
                    meshMaterial.renderQueue = 3000;
                }
            }
        }

        /// <summary>
        /// 设置抓住数量
        /// </summary>
        public void SetCatchCount(int count)
        {
            _catchCount = count;
        }

        /// <summary>
        /// 获取抓住数量
        /// </summary>
        public int GetCatchCount()
        {
            return _catchCount;
        }

        /// <summary>
        /// 检查是否被抓到
        /// </summary>
        public bool CheckCatched()
        {
            return _isCatched;
        }

        /// <summary>
        /// 检查是否可以躲
        /// </summary>
        public bool CheckCanHide()
        {
            // Hiding is allowed only when the person is neither hiding nor caught.
            if (!_isHiding && !_isCatched)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 野外跑出
        /// </summary>
        /// /// <param name="delay">延迟</param>
        /// <param name="isShowHappy">是否显示表情</param>
        public void Show(float delay = 0, bool isShowHappy = false)
        {
            // Killing earlier transform tweens keeps repeated Show calls from stacking scale
            // tweens. The object is activated when the tween starts, after the delay, and grows to
            // 0.8 for Adult and 1 otherwise.
            transform.DOKill();
            transform.DOScale(PeopleType == PeopleType.Adult ? 0.8f : 1, 0.5f).SetDelay(delay).SetEase(Ease.OutBack)
                .OnStart(() =>
                {
                    gameObject.SetActive(true);
                    if (isShowHappy)
                    {
                        _animator.SetTrigger("Happy");
                    }
                }).SetLink(gameObject);
        }

        /// <summary>
        /// 执行躲藏
        /// </summary>
        /// <param name="hidingTf">位置</param>
        /// <param name="shelterType">遮挡物类型</param>
        /// <param name="isNeedShow">是否需要显示遮挡物</param>
        /// <param name="delay">延时时间</param>
        /// <param name="callback">回调</param>
        public void DoHiding(Transform hidingTf, ShelterType shelterType, bool isNeedShow, float delay = 0, Action callback = null)
        {
            // Set even when isNeedShow is false; the person then stays inactive and zero-scaled
            // from PlayHidingEffect.
            _isHiding = true;
            PlayHidingEffect(hidingTf, shelterType);

            if (isNeedShow)
            {
                // Uses the shelter's local scale, except Adult, which always uses 0.8.
                var scale = hidingTf.localScale;
                if (PeopleType == PeopleType.Adult)
                {
                    scale = Vector3.one * 0.8f;
                }

                gameObject.SetActive(true);
                // The 0.067 s delay matches the move in PlayHidingEffect; callback is invoked only
                // on this branch.
                _animator.Play("躲藏待机");
                transform.DOScale(scale, 0.5f).SetDelay(0.067f).SetEase(Ease.OutBack)
                    .OnComplete(() =>
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }).SetLink(gameObject);
            }
        }

        /// <summary>
        /// 播放藏身特效
        /// </summary>
        /// <param name="hidingTf">位置</param>
        /// <param name="shelterType">遮挡物类型</param>
        public void PlayHidingEffect(Transform hidingTf, ShelterType shelterType)
        {
            // The hiding effect is reparented under the shelter and zeroed so it sits exactly at
            // the shelter.
            _hidingEffect.transform.SetParent(hidingTf);
            _hidingEffect.transform.localScale = Vector3.one;
            _hidingEffect.transform.localPosition = Vector3.zero;
            _hidingEffect.transform.localEulerAngles = Vector3.zero;
            // An x of -1 mirrors the direction effect; every other axis stays 1.
            var hidingDirection = Vector3.one;
            // Despite the name this is the full world position of the shelter; Adult is offset
            // 0.35 down and 0.2 along z.
            var posY = hidingTf.position;
            if (PeopleType == PeopleType.Adult)
            {
                posY.y -= 0.35f;
                posY.z += 0.2f;
            }

            switch (shelterType)
            {
                case ShelterType.大树:
                    if (PeopleType == PeopleType.Girl)
                    {
                        posY = posY + new Vector3(0.12f, 0, 0);
                    }

                    break;
                case ShelterType.滑滑梯:
                    hidingDirection.x = -1;
                    break;
                case ShelterType.椅子:
                    if (PeopleType == PeopleType.Adult)
                    {
                        posY.z += 0.15f;
                    }

                    // The y of the cross product is negative when the shelter lies to the left of
                    // the person's forward. Example: forward (0,0,1) and offset (-1,0,0) give y =
                    // -1, so the effect is mirrored.
                    if (Vector3.Cross(transform.forward, hidingTf.position - transform.position).y < 0)
                    {
                        hidingDirection.x = -1;
                    }

                    break;
                case ShelterType.草丛:
                case ShelterType.轮胎:
                    if (Vector3.Cross(transform.forward, hidingTf.position - transform.position).y < 0)
                    {
                        hidingDirection.x = -1;
                    }

                    break;
            }

            // The person takes the shelter's rotation and is hidden at zero scale; DoHiding
            // re-shows it when asked.
            _hidingDirectionEffect.localScale = hidingDirection;
            transform.localEulerAngles = hidingTf.localEulerAngles;
            transform.localScale = Vector3.zero;
            gameObject.SetActive(false);
            Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00117.ogg",
                Token);
            // On completion of the 0.067 s move the holders are hidden and then shown again at the
            // new place.
            transform.DOMove(posY, 0.067f).SetEase(Ease.Linear).OnComplete(() =>
            {
                EffectManager.HideHolders(_hidingEffect.name, _hidingEffect);
                EffectManager.ShowHolders(_hidingEffect.name, _hidingEffect);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 执行抓到动作
        /// </summary>
        /// <param name="actionOver">动作结束回调</param>
        /// <param name="actionStart">动作开始回调</param>
        /// <param name="runAwayPos">逃离位置</param>
        /// <param name="showRight">显示朝向</param>
        /// <param name="jumpX">向x轴偏离</param>
        public void DoCatchAction(Action actionOver, Action actionStart, Vector3 runAwayPos, bool showRight = true,
            float jumpX = 1.2f)
        {
            // Set before the jump so CheckCanHide stays false during the whole catch sequence.
            _isCatched = true;
            DoJumpShow(actionOver, actionStart, showRight, jumpX, runAwayPos);
        }

        /// <summary>
        /// 外部设置为抓到
        /// </summary>
        public void SetCatched()
        {
            _isCatched = true;
        }

        /// <summary>
        /// 播放出滑梯
        /// </summary>
        /// <param name="pos">移动位置</param>
        /// <param name="callback">回调</param>
        public void PlaySlide(Vector3 pos, Action callback)
        {
            // The shadow is turned off during the slide and comes back 0.7 s before the clip ends;
            // callback fires when the scale tween ends 0.5 s before the clip ends. Example: a 2.0
            // s clip gives the shadow at 1.3 s and the callback at 1.5 s. Boy also turns to -90°
            // after 3.26 s.
            transform.position = pos;
            _animator.Play("出滑梯");
            _normalShadow.SetActive(false);
            switch (PeopleType)
            {
                case PeopleType.Boy:
                    Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00114.ogg",
                        Token);
                    transform.DOLocalRotate(new Vector3(0, -90, 0), 0.12f, RotateMode.Fast)
                        .SetEase(Ease.Linear).SetDelay(3.26f).SetLink(gameObject);
                    break;
                case PeopleType.Girl:
                    Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00113.ogg",
                        Token);
                    break;
            }

            DOTween.Sequence().AppendInterval(_outSlideAnimationTime - 0.7f).AppendCallback(() =>
            {
                _normalShadow.SetActive(true);
            }).SetLink(gameObject);
            transform.DOScale(Vector3.one, _outSlideAnimationTime - 0.5f).SetEase(Ease.Linear)
                .OnComplete(() => { callback?.Invoke(); }).SetLink(gameObject);
        }

        /// <summary>
        /// 播放字特效
        /// </summary>
        public float PlayCharacterEffect()
        {
            // The owner is told this role was found before the voice is chosen from _catchCount.
            _addFindCount.Invoke(this);
            // Moved to the parent so the effect stays in place while the person runs off or is
            // hidden.
            _characterEffect.transform.SetParent(transform.parent);
            _characterEffect.transform.localEulerAngles = new Vector3(0, 180, 0);

            // 重置特效状态
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            // Counts 2 to 6 each pick their own voice; any other count, including 0 and 1, plays
            // the default one.
            switch (_catchCount)
            {
                case 2:
                    Voice.PlayAsync("z_0x4eba.seg/audio/voice/vxzren003.ogg",Token);
                    break;
                case 3:
                    Voice.PlayAsync("z_0x4eba.seg/audio/voice/vxzren004.ogg",Token);
                    break;
                case 4:
                    Voice.PlayAsync("z_0x4eba.seg/audio/voice/vxzren005.ogg",Token);
                    break;
                case 5:
                    Voice.PlayAsync("z_0x4eba.seg/audio/voice/vxzren006.ogg",Token);
                    break;
                case 6:
                    Voice.PlayAsync("z_0x4eba.seg/audio/voice/vxzren007.ogg",Token);
                    break;
                default:
                    Voice.PlayAsync("z_0x4eba.seg/audio/voice/vxzren002.ogg",Token);
                    break;
            }

            // Fixed length that RunAway waits before acting on the catch.
            return 1.3f;
        }

        /// <summary>
        /// 执行跳跃动画
        /// </summary>
        /// <param name="actionOver">动作结束回调</param>
        /// <param name="actionStart">动作开始回调</param>
        /// <param name="showRight">显示朝向</param>
        /// <param name="jumpX">向x轴偏离</param>
        /// <param name="runAwayPos">逃离位置</param>
        public void DoJumpShow(Action actionOver, Action actionStart, bool showRight, float jumpX, Vector3 runAwayPos)
        {
            // The jump keeps local x and z, fixes y at 0.09 and shifts x by -jumpX. Example: local
            // (2,0,1) with jumpX 1.2 lands at (0.8,0.09,1); Adult adds 0.2 to z.
            var jumpPos = transform.localPosition;
            jumpPos.y = 0.09f;
            if (showRight)
            {
                _animator.Play("出现动作");
                // Delay before RunAway: 1 s for Boy and Adult, and the default 1.7 s for Girl.
                var addTime = 1.7f;
                switch (PeopleType)
                {
                    case PeopleType.Boy:
                        addTime = 1f;
                        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.12f, RotateMode.Fast).SetDelay(0.04f)
                            .SetEase(Ease.Linear);
                        // The jump sound is skipped at the low performance level.
                        if (Perf.Overall != PerfLevel.Low)
                        {
                            Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00112.ogg",
                                Token);
                        }

                        break;
                    case PeopleType.Adult:
                        jumpPos.z += 0.2f;
                        addTime = 1f;
                        if (Perf.Overall != PerfLevel.Low)
                        {
                            Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00112.ogg",
                                Token);
                        }

                        break;
                    case PeopleType.Girl:
                        if (Perf.Overall != PerfLevel.Low)
                        {
                            Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00111.ogg",
                                Token);
                        }

                        break;
                }

                jumpPos.x -= jumpX;
                // One jump of height 0.5 lasting the type's show time.
                transform.DOLocalJump(jumpPos, 0.5f, 1, _showAnimationTime).OnComplete(() =>
                {
                }).SetLink(gameObject);
                DOTween.Sequence().AppendInterval(addTime).AppendCallback(() =>
                {
                    RunAway(actionOver, actionStart, runAwayPos);
                }).SetLink(gameObject);
            }
            else
            {
                // Without the jump the person runs away at once.
                RunAway(actionOver, actionStart, runAwayPos);
            }
        }

        /// <summary>
        /// 设置是否可以跑出
        /// </summary>
        /// /// <param name="canRunOut">是否可以跑出</param>
        public void SetCanRunOut(bool canRunOut)
        {
            _isCanRunOut = canRunOut;
        }

        /// <summary>
        /// 逃走
        /// </summary>
        /// <param name="actionOver">动作结束回调</param>
        /// <param name="actionStart">动作开始回调</param>
        /// <param name="runAwayPos">逃离位置</param>
        private void RunAway(Action actionOver, Action actionStart, Vector3 runAwayPos)
        {
            // PlayCharacterEffect runs as the sequence is built, so the effect and voice start now
            // and its return value sets the interval.
            DOTween.Sequence().AppendInterval(PlayCharacterEffect()).AppendCallback(() =>
                {
                    if (actionStart != null)
                    {
                        actionStart.Invoke();
                    }

                    // On the fifth catch the game ends instead; _isCatched stays true and only
                    // _isHiding is cleared.
                    if (_catchCount != 5)
                    {
                        // With running out disabled, only actionStart runs; both flags keep their
                        // values and actionOver is not invoked.
                        if (!_isCanRunOut)
                        {
                            return;
                        }

                        _animator.SetTrigger("Run");
                        // Target at positive x turns the person to -90° local yaw, otherwise to
                        // 90°, over the 0.3 s before the move starts.
                        if (runAwayPos.x > 0)
                        {
                            transform.DOLocalRotate(new Vector3(0, -90, 0), 0.3f, RotateMode.Fast)
                                .SetEase(Ease.Linear).SetLink(gameObject);
                        }
                        else
                        {
                            transform.DOLocalRotate(new Vector3(0, 90, 0), 0.3f, RotateMode.Fast)
                                .SetEase(Ease.Linear).SetLink(gameObject);
                        }

                        // The person is reset to hidden, zero-scaled and in the hiding idle state.
                        // actionOver runs before the flags are cleared, so during it CheckCanHide
                        // still returns false.
                        transform.DOMove(runAwayPos, 2f).SetEase(Ease.Linear).SetDelay(0.3f).OnComplete(() =>
                        {
                            transform.localEulerAngles = Vector3.zero;
                            transform.localScale = Vector3.zero;
                            gameObject.SetActive(false);
                            _animator.SetBool("Idle", false);
                            _animator.Play("躲藏待机");
                            actionOver.Invoke();
                            _isHiding = false;
                            _isCatched = false;
                        }).SetLink(gameObject);
                    }
                    else
                    {
                        _isHiding = false;
                        _finishGame.Invoke();
                    }
                })
                .SetLink(gameObject);
        }

        /// <summary>
        /// 设置是否躲藏状态
        /// </summary>
        /// <param name="value">是否躲藏状态</param>
        public void SetIsHiding(bool value)
        {
            _isHiding = value;
        }

        /// <summary>
        /// 执行提示
        /// </summary>
        /// <param name="callback">执行提示</param>
        public void DoTips(Action callback)
        {
            // The callback is invoked directly after the tip clip length, so it must not be null.
            _animator.Play("提示");
            DOTween.Sequence().AppendInterval(_tipsAnimationTime).AppendCallback(() => { callback(); })
                .SetLink(gameObject);
        }
    }
}
