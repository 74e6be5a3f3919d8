/*
 * Drives the boy in the 0x73a9 tap game: it polls mouse, touch or TV-remote input and forwards
 * each tap to the owning widget through the checkIsHit callback. On a hit it plays a timed DOTween
 * sequence that hands the boy the next toy. A tap locks input through _canClick. CheckHit re-opens
 * input after 1.2 s, but PlayHit cancels that timer and re-opens input only when its own sequence
 * ends. _hitNum counts completed hits and picks the toy, voice, sound, animator state and wait
 * time for each hit. Init uses the Anim, Toys and CharacterEffect fields that InitFinder fills.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Babybus.Evo.RemoteControl;
using static Hotfix.AppCore;
using static XPI.Res;
using ILRuntime.Redstone;

/// <summary>
/// 男孩操作类
/// </summary>
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x73a9
{
    public class BoyController_041 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Holder for the character effect, looked up in the boy's grandparent. LoadCharacterEffect
        /// instantiates the effect prefab under it, and PlayHit toggles it to replay the effect.
        /// </summary>
        public GameObject CharacterEffect { get; private set; }

        public Animator Anim { get; private set; }

        /// <summary>
        /// Four toys found by InitFinder. Indexes 0 to 2 are handed over on the first, second and
        /// third hit, and index 3 is the extra toy shown alongside the third.
        /// </summary>
        public GameObject[] Toys { get; private set; }

        /// <summary>
        /// Animators on the first child of each toy in Toys, using the same indexes. Each is
        /// enabled when its toy is handed over.
        /// </summary>
        public Animator[] ToysAnim { get; private set; }

        private Transform _thisTrans; //获取自己transform
        private bool _canClick;
        /// <summary>
        /// Timer that re-enables tapping 1.2 s after a tap. PlayHit cancels it, so a hit keeps
        /// input locked until its sequence ends.
        /// </summary>
        private ITimeHandler _waitJumpAgainCor;
        private Action _checkIsHit; //检测是否击中回调
        /// <summary>
        /// Hits completed so far. It is incremented only in the last step of PlayHit's sequence, so
        /// it still holds the current hit's index while that sequence runs.
        /// </summary>
        private int _hitNum; //被击中次数
        /// <summary>
        /// Seconds between handing a toy over and firing its toy animation state in PlayHit.
        /// </summary>
        public float waitTime = 1.35f; //角色特效等待时间
        /// <summary>
        /// Seconds PlayHit waits after the toy animation before calling back, indexed by hit: 5 s
        /// for the first, 8.6 s for the second and 6.1 s for the third.
        /// </summary>
        public float[] waitAnimTime = { 5, 8.6f, 6.1f }; //等待动画播完的时间
        /// <summary>
        /// Animator trigger names fired on the boy for hits 0, 1 and 2.
        /// </summary>
        public string[] toyStateNames = { "ball", "toy", "car" };
        private string _character; //要识别字
        private bool _isTv;

        protected BoyController_041(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 初始化男孩
        /// </summary>
        public void Init(string character, Action checkIsHit)
        {
            // Registers Update on the per-frame tick of RefSObject, so taps are polled from here
            // on. _canClick stays false until SetBegin.
            ChineseCharacterUtility.AddUpdate(RefSObject, Update);

            _thisTrans = transform;

            _checkIsHit = checkIsHit;
            // Grows the boy to full scale over 0.3 s after a 0.5 s delay, then fires the talk
            // trigger. SetLink ties the tween to this GameObject's lifetime.
            _thisTrans.DOScale(1, 0.3f).SetDelay(0.5f).SetLink(gameObject).OnComplete(() =>
            {
                PlayAnimState("talk");
            });

            _character = character;
            LoadCharacterEffect(character);


            _isTv = ChineseCharacterUtility.IsTV();
            if (_isTv)
            {
                BindTvButton();
            }
        }

        /// <summary>
        /// 加载角色字特效
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            // Enables the prop camera. CommonFinish in the block and OnDispose here send the
            // matching disable.
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);

            CharacterEffect.SetActive(true);

            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);

            // The async load can finish after disposal, so the instance is created only while this
            // widget is still alive and the result is non-null.
            if (res != null && IsDisposed == false)
            {
                var effect = GameObject.Instantiate(res.Result, CharacterEffect.transform);
                var widget = AddWidget<CharacterEffectWidget>(effect.transform);
                widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                widget.SetFaceColor(ColorType.红色);
                widget.SetOutLineColor(Color.white);
                // The effect stays hidden until a hit; PlayHit reactivates it.
                CharacterEffect.SetActive(false);
            }
        }

        /// <summary>
        /// 说话动作
        /// </summary>
        public void PlayTalk()
        {
            PlayAnimState("talk");
        }

        /// <summary>
        /// 播放待机动作
        /// </summary>
        public void PlayIdle()
        {
            PlayAnimState("idle");
        }

        public void SetDis()
        {
            gameObject.SetActive(false);
        }

        public void SetBegin()
        {
            _canClick = true;
        }

        private void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
        }

        /// <summary>
        /// 检查是否击中
        /// </summary>
        public void CheckHit()
        {
            // Locks input for this tap, then schedules unlocking after 1.2 s so a miss can be
            // retried. The callback runs last; on a hit it reaches PlayHit, which cancels this
            // timer.
            _canClick = false;

            _waitJumpAgainCor = ChineseCharacterUtility.Invoke(RefSObject, 1.2f, () =>
            {
                _canClick = true;
            });

            _checkIsHit?.Invoke();
        }

        /// <summary>
        /// 播放跳跃
        /// </summary>
        public void PlayJump()
        {
            PlayAnimState("jump");
        }

        /// <summary>
        /// 击中玩具球
        /// </summary>
        public void PlayHit(Action callBack)
        {
            // Deactivating and then reactivating restarts the character effect for this hit.
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);

            // When the proxy reports this character as a reused interaction, the pronunciation
            // notification replaces the per-hit voice lines.
            if (Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_character))
            {
                Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            }
            else
            {
                // The voice is chosen by hit index: hits 0, 1 and 2 each have their own clip, and
                // any other value plays nothing.
                switch (_hitNum)
                {
                    case 0:
                        Audio.Voice.Play("z_0x73a9.seg/audio/voice/vxzwan006.ogg");
                        break;
                    case 1:
                        Audio.Voice.Play("z_0x73a9.seg/audio/voice/vxzwan007.ogg");
                        break;
                    case 2:
                        Audio.Voice.Play("z_0x73a9.seg/audio/voice/vxzwan008.ogg");
                        break;
                }
            }

            PlayAnimState("get");

            if (_waitJumpAgainCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitJumpAgainCor); //取消再次跳跃等待时间
            }

            // Timeline: attach Toys[_hitNum] to the boy at once, wait waitTime (1.35 s), play the
            // hit sound and toy state, wait waitAnimTime, then call back. For the second hit
            // (_hitNum 1), the toy is handed over at 0 s, the state "toy" fires at 1.35 s and
            // callBack runs at 1.35 + 8.6 = 9.95 s. The interval length is read from _hitNum when
            // PlayHit is called, while the callbacks read it when they run.
            DOTween.Sequence().SetLink(gameObject)
                .AppendCallback(() =>
                {
                    // Reparents the toy under the boy and zeroes its local position and rotation
                    // with unit scale, so it appears at the boy's pivot.
                    Toys[_hitNum].transform.SetParent(_thisTrans);
                    Toys[_hitNum].transform.localPosition = Vector3.zero;
                    Toys[_hitNum].transform.localEulerAngles = Vector3.zero;
                    Toys[_hitNum].transform.localScale = Vector3.one;
                    Toys[_hitNum].SetActive(true);
                    ToysAnim[_hitNum].enabled = true;
                })
                .AppendInterval(waitTime)
                .AppendCallback(() =>
                {
                    // On the third hit the TV remote handler is removed. Toys[3] is also shown
                    // with two effects and a sound, then hidden after 4.3 s.
                    if (_hitNum == 2)
                    {
                        if (_isTv)
                        {
                            UnBindTvButton();
                        }

                        Toys[_hitNum + 1].transform.SetParent(_thisTrans);
                        Toys[_hitNum + 1].transform.localPosition = Vector3.zero;
                        Toys[_hitNum + 1].transform.localEulerAngles = Vector3.zero;
                        Toys[_hitNum + 1].transform.localScale = Vector3.one;
                        Toys[_hitNum + 1].SetActive(true);
                        App.Main.EffectManager.ShowHolders("通用变身效果01", Toys[_hitNum + 1]);
                        App.Main.EffectManager.ShowHolders("车子拖尾特效", Toys[_hitNum + 1]);
                        Audio.Sound.Play("z_0x73a9.seg/audio/sound/sfxcgxzwan15704.ogg");
                        ToysAnim[_hitNum + 1].enabled = true;
                        ChineseCharacterUtility.Invoke(RefSObject, 4.3f, () =>
                        {
                            Toys[_hitNum + 1].SetActive(false);
                        });
                    }

                    // Hits 0 and 1 get a sound here; the third hit's sound is played in the branch
                    // above.
                    switch (_hitNum)
                    {
                        case 0:
                            Audio.Sound.Play("z_0x73a9.seg/audio/sound/sfxcgxzwan15701.ogg");
                            break;
                        case 1:
                            Audio.Sound.Play("z_0x73a9.seg/audio/sound/sfxcgxzwan15703.ogg");
                            break;
                    }

                    PlayAnimState(toyStateNames[_hitNum]);
                })
                .AppendInterval(waitAnimTime[_hitNum])
                .AppendCallback(() =>
                {
                    // Calls back before incrementing _hitNum and reopens tapping. The widget's
                    // callback decides whether another round starts.
                    callBack?.Invoke();

                    _canClick = true;

                    _hitNum++;
                });
        }

        private void Update(float t)
        {
            if (_canClick)
            {
                // A left mouse press or the first touch starting in this frame counts as a tap.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    Facade.SendNotification(GuideCmds.HIDE_GUIDE);
                    CheckHit();
                }
            }
        }

        #region TV通道操作
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        /// <summary>
        /// 确定按钮按下事件
        /// </summary>
        /// <param name="o"></param>
        private void OnEnterButtonPress(object o)
        {
            // The caster passes the pressed button as an object. Enter and Down both count as a
            // tap and pass through the same _canClick gate as Update.
            RemoteControlButton button = (RemoteControlButton)o;
            if ((button == RemoteControlButton.Enter) || (button == RemoteControlButton.Down))
            {
                if (_canClick)
                {
                    Facade.SendNotification(GuideCmds.HIDE_GUIDE);
                    CheckHit();
                }
            }
        }
        #endregion

        protected override void OnDispose()
        {
            base.OnDispose();

            // Disables the prop camera that LoadCharacterEffect enabled and, on TV, removes the
            // remote handler.
            Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Anim = BaseView.FindObject("汉字新字教学@新男孩3_黄衣_NOani_0", transform).GetComponent<Animator>();

            // The arrays hold a fixed four toys. The objects looked up below are siblings of the
            // boy, under its parent.
            Toys = new GameObject[4];
            ToysAnim = new Animator[4];
            Transform parent = transform.parent;
            //球
            Toys[0] = BaseView.FindObject("球", parent);
            ToysAnim[0] = Toys[0].transform.GetChild(0).GetComponent<Animator>();
            //玩偶熊
            Toys[1] = BaseView.FindObject("玩偶熊", parent);
            ToysAnim[1] = Toys[1].transform.GetChild(0).GetComponent<Animator>();
            //遥控器
            Toys[2] = BaseView.FindObject("遥控器", parent);
            ToysAnim[2] = Toys[2].transform.GetChild(0).GetComponent<Animator>();
            //车
            Toys[3] = BaseView.FindObject("小车", parent);
            ToysAnim[3] = Toys[3].transform.GetChild(0).GetComponent<Animator>();

            CharacterEffect = BaseView.FindObject("字特效", parent.parent); //后面还需要实例化加载
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
