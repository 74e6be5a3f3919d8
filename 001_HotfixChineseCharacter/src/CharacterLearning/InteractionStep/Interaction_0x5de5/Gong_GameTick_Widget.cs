/*
 * Runs a timed tap-to-catch mini game. A looping DOTween sequence spawns dumbbell widgets at fixed
 * times along a moving conveyor, and a tap (mouse, touch or the TV remote's Enter) makes the
 * elephant play its hit animation. FindOutside and PreInit must run before Init, because Init uses
 * Conveyer and the elephant widget they set. A guidance coroutine pauses the sequence, the
 * dumbbells and the belt once the hint turns green, and a tap resumes them. Each dumbbell reported
 * through Hit moves into the basket, and after _targetNum successes GameFinish plays a closing
 * voice and then calls the finish callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de5
{
    public class Gong_GameTick_Widget : BaseWidgetWithSObject
    {
        /// <summary>
        ///  铃身部分父节点
        /// </summary>
        public Transform DumbbelParent { get; private set; }

        /// <summary>
        /// 铃身模板
        /// </summary>
        public GameObject DumbbelPre { get; private set; }

        /// <summary>
        /// 传送带
        /// </summary>
        public Transform Conveyer { get; private set; }

        /// <summary>
        /// 大象
        /// </summary>
        public Transform Elephant { get; private set; }

        /// <summary>
        /// 装满哑铃的箱子
        /// </summary>
        public Transform Basket { get; private set; }

        /// <summary>
        /// 哑铃部位的挂点集合
        /// </summary>
        public List<Transform> DumbbellTrans { get; private set; }

        /// <summary>
        /// 叠字特效
        /// </summary>
        public GameObject CharacterEffect { get; private set; }

        /// <summary>
        /// 哑铃出现时间点
        /// </summary>
        private float _tempTime = 4.3635f;
        /// <summary>
        /// Spawn times in seconds; InstanceDumbbell subtracts 4.1635 from each one. The first
        /// entry, 4.3636, therefore fires about 0.2001 s into the sequence and the last, 41.4542,
        /// at about 37.2907 s, giving 23 spawns per loop.
        /// </summary>
        List<float> _timePoint = new List<float>{ 4.3635f + 0.0001f, 6.5454f,7.6363f,9.8181f,10.9090f,11.9999f,14.1817f,15.2726f,16.3635f,18.5453f,
            20.7271f,21.8180f,23.9998f,25.0907f,27.2725f,29.4543f,30.5452f,32.7270f,34.9088f,35.9997f,
            37.0906f ,38.1815f,41.4542f } ;


        /// <summary>
        /// 传送带水平移动组件
        /// </summary>
        private ConveyerController_Widget _conveyerControllerWidget;

        /// <summary>
        /// 大象的组件
        /// </summary>
        private ElephantController_Widget _elephantControllerWidget;

        /// <summary>
        /// 装小铃铛箱子的组件
        /// </summary>
        private BasketController_Widget _basketControllerWidget;

        /// <summary>
        /// 哑铃组件集合
        /// </summary>
        private List<DumbbellController_Widget> _dumbbellControllerWidgets;

        /// <summary>
        /// 是否需要引导
        /// </summary>
        private bool _isNeedGuidance = true;

        /// <summary>
        /// 哑铃移动的组件
        /// </summary>
        private Tween _tween;

        /// <summary>
        /// 成功入框数量
        /// </summary>
        private int _successNum;

        /// <summary>
        /// 目标数量
        /// </summary>
        private int _targetNum = 5;

        /// <summary>
        /// 检测倒计时协程
        /// </summary>
        private Coroutine _coroutine;

        /// <summary>
        /// 传送带是否变绿
        /// </summary>
        private bool _isGreen;

        /// <summary>
        /// 检测引导的协程
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _checkGuidanceId;

        /// <summary>
        /// Set once the target count is reached. It keeps GameFinish from running its ending a
        /// second time and stops ClickAction from starting a new guidance check.
        /// </summary>
        private bool _isFinish;
        /// <summary>
        /// Recorded in Init so OnDispose removes the remote handler only when Init added it.
        /// </summary>
        private bool _isTv;

        protected Gong_GameTick_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            DumbbelParent = BaseView.FindObject("铃身部分", transform).transform;
            // The first child of the dumbbell parent is the template that every spawn clones.
            DumbbelPre = DumbbelParent.GetChild(0).gameObject;
            CharacterEffect = BaseView.FindObject("字特效", transform);
        }

        public void FindOutside(Transform outParent)
        {
            // These objects are found under outParent, not under this widget. DumbbellTrans takes
            // Basket's children in index order, and Hit uses the basket's current dumbbell count
            // to choose the slot.
            Conveyer = BaseView.FindObject("PageItems/新字教学-第32课场景-汉字工-传送带", outParent).transform;
            Elephant = BaseView.FindObject("工_小游戏/大象", outParent).transform;
            Basket = BaseView.FindObject("PageItems/汉字工-装满哑铃的箱子", outParent).transform;
            DumbbellTrans = new List<Transform>();
            for (int i = 0; i < Basket.childCount; i++)
            {
                DumbbellTrans.Add(Basket.GetChild(i));
            }
        }
        
        /// <summary>
        /// Fire and forget: PreInit does not wait for it. The effect root is shown while the prefab
        /// loads and hidden again only after a non-null result has been instantiated and styled
        /// under it.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.SetActive(true);
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, default(XPI.Res.ReleasePolicy));
            if (res != null)
            {
                var memberEffect = GameObject.Instantiate(res.Result, CharacterEffect.transform);
                var characterEffectWidget = AddWidget<CharacterEffectWidget>(memberEffect.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
                characterEffectWidget.SetFaceColor(ColorType.蓝色);
                characterEffectWidget.SetOutLineColor(Color.white);
                CharacterEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Needs Elephant from FindOutside. The elephant widget created here is the one Init
        /// initializes later.
        /// </summary>
        public void PreInit(string character)
        {
            LoadCharacterEffect(character);
            _elephantControllerWidget = AddWidget<ElephantController_Widget>(Elephant);
            _elephantControllerWidget.FindOutside(transform.parent);
        }

        private Action _finishCallBack;

        public async void Init(Action finishCallBack)
        {
            XPI.Aud.IAudioPlaybackInfo info = null;
            await Audio.Bgm.PlayAsync("z_0x5de5.seg/audio/bgm/bgmxz006.ogg", Token, true);
            // An IsDisposed check follows every await, so no later step touches child widgets once
            // this widget has been disposed during a wait.
            if (IsDisposed) return;

            // Update is polled every frame from here on, but it acts on taps only while
            // _isNeedGuidance is false.
            ChineseCharacterUtility.AddUpdate(RefSObject, Update);
            _dumbbellControllerWidgets = new List<DumbbellController_Widget>();
            _conveyerControllerWidget = AddWidget<ConveyerController_Widget>(Conveyer);
            _conveyerControllerWidget.FindOutside(transform);
            _conveyerControllerWidget.Init();
            _elephantControllerWidget.Init();
            _basketControllerWidget = AddWidget<BasketController_Widget>(Basket);
            _basketControllerWidget.Init();

            _conveyerControllerWidget.BeginMoveConveyerBelt();

            // SuppressCancellationThrow returns a (cancelled, result) tuple. Item2 is the playback
            // info whose Length sets how long to wait before the progress bar appears.
            info = (await Audio.Voice.PlayAsync("z_0x5de5.seg/audio/voice/vxzgong001.ogg", Token, false).AsUniTask(true).SuppressCancellationThrow()).Item2;
            if (IsDisposed) return;

            //出现哑铃
            InstanceDumbbell();
            await Cysharp.Threading.Tasks.UniTask.DelayFrame(1).SuppressCancellationThrow();
            if (IsDisposed) return;

            //播放引导效果
            App.Main.EffectManager.ShowHolders("传送带点击提示_红色", _conveyerControllerWidget.gameObject);
            await Cysharp.Threading.Tasks.UniTask.DelayFrame(1).SuppressCancellationThrow();
            if (IsDisposed) return;

            App.Main.EffectManager.ShowHolders("传送带点击提示_绿色", _conveyerControllerWidget.gameObject);
            _conveyerControllerWidget.GreenEffect.SetActive(false);

            _isTv = ChineseCharacterUtility.IsTV();
            if (_isTv)
            {
                BindTvButton();
            }
            // Waits as long as the opening voice line lasts before the progress window is shown.
            await UniTask.DelaySeconds(info.Length).SuppressCancellationThrow();
            if (IsDisposed) return;

            await AppCore.UI.ShowAsync(UIs.WndNormalBarWithoutIcon);
            if (IsDisposed) return;

            //调用显示进度条
            AppCore.Facade.SendNotification(InteractionStepCmds.INIT_NORMAL_PROGRESS_WITHOUT_ICON, Basket, _targetNum, 0.8f, new Vector3(0, 1.5f, 0));
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_NORMAL_PROGRESS_WITHOUT_ICON);

            // Stored after every await. GameFinish invokes it with ?., so a null value is skipped.
            _finishCallBack = finishCallBack;
        }

        private void OnEnterButtonPress(object o)
        {
            // Remote presses count only while the default remote manifest is active. Enter then
            // acts like a tap, whatever the value of _isNeedGuidance.
            if(RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;

            if ((RemoteControlButton)o == RemoteControlButton.Enter)
            {
                ClickAction();
            }
        }

        /// <summary>
        /// 判断哑铃取够个数，结束
        /// </summary>
        private void GameFinish()
        {
            // _isFinish blocks a second pass when more dumbbells land after the target. For
            // example, with _targetNum 5 the sixth success does nothing.
            if (_successNum >= _targetNum && !_isFinish)
            {
                for (int i = 0; i < _dumbbellControllerWidgets.Count; i++)
                {
                    // Entries whose widget or transform is gone are skipped. Each remaining
                    // dumbbell stops and shrinks to zero over 0.1 s, with the tween linked to its
                    // GameObject.
                    if (_dumbbellControllerWidgets[i] != null && null != _dumbbellControllerWidgets[i].transform)
                    {
                        _dumbbellControllerWidgets[i].StopMove();
                        _dumbbellControllerWidgets[i].transform.DOScale(0, 0.1f).SetLink(_dumbbellControllerWidgets[i].gameObject);
                    }
                }
                _isFinish = true;
                if (_checkGuidanceId != null)
                {
                    ChineseCharacterUtility.RemoveCor(_checkGuidanceId);
                }
                // With _isNeedGuidance true again, Update no longer turns taps into ClickAction.
                _isNeedGuidance = true;
                _tween.Kill();
                var time = Audio.Voice.Play("z_0x5de5.seg/audio/voice/vxzgong002.ogg").Length;
                // Two delays are nested: the closing notifications fire after the voice length,
                // and the belt reset, elephant stop and finish callback follow 2 s later. With a 3
                // s voice line, the callback runs about 5 s after the last catch.
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_NORMAL_PROGRESS_WITHOUT_ICON);
                    //展示完成效果
                    AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
                    //播放默认背景音
                    AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_DEFAULT_BGM);
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        _conveyerControllerWidget.PauseMoveConveyerBelt();
                        _conveyerControllerWidget.BackToOri();
                        _elephantControllerWidget.StopAnim();
                        _finishCallBack?.Invoke();
                    }, 2);
                }, time);
            }
        }

        /// <summary>
        /// 实例化哑铃
        /// </summary>
        private void InstanceDumbbell()
        {
            // The first guidance check has no wait, so guidance shows as soon as the hint first
            // turns green.
            _checkGuidanceId = ChineseCharacterUtility.StartCor(RefSObject, CheckGuidance(false));
            var sequence = DOTween.Sequence();
            for (int i = 0; i < _timePoint.Count; i++)
            {
                // Each spawn is offset back by 4.1635 s. For example, 6.5454 spawns at 2.3819 s
                // into the sequence.
                sequence.InsertCallback(_timePoint[i] - 4.1635f, () =>
                {
                    // Each spawn clones the template under DumbbelParent and keeps the widget in
                    // _dumbbellControllerWidgets for pause, resume and finish handling. It also
                    // passes Hit and ChangeHintEffect as the dumbbell's callbacks.
                    GameObject dumbbellGo = GameObject.Instantiate(DumbbelPre, DumbbelParent);
                    DumbbellController_Widget dumbbellController = AddWidget<DumbbellController_Widget>(dumbbellGo.transform);
                    dumbbellController.FindOutside(transform);
                    _dumbbellControllerWidgets.Add(dumbbellController);
                    dumbbellController.Init(Hit, ChangeHintEffect, CharacterEffect);
                    dumbbellController.Move();
                }).SetLink(gameObject);
            }
            // The callback at 43.636 s is the sequence's last item and sets its length. With
            // SetLoops(-1), the spawn pattern repeats every 43.636 s until _tween is killed.
            sequence.InsertCallback(43.636f, () =>
            {
                XPI.Log.Info("完成一次循环");
            });
            sequence.SetLoops(-1);
            _tween = sequence;
        }

        /// <summary>
        /// 改变提示
        /// </summary>
        /// <param name="turnGreen"></param>
        private void ChangeHintEffect(bool turnGreen)
        {
            // CheckGuidance polls _isGreen. True shows only the green belt effect and false shows
            // only the red one.
            _isGreen = turnGreen;
            if (turnGreen)
            {
                _conveyerControllerWidget.RedEffect.SetActive(false);
                _conveyerControllerWidget.GreenEffect.SetActive(true);
            }
            else
            {
                _conveyerControllerWidget.RedEffect.SetActive(true);
                _conveyerControllerWidget.GreenEffect.SetActive(false);
            }
        }

        /// <summary>
        /// 播放引导动画
        /// </summary>
        private void Guidance()
        {
            // Freezes the game: background music, the spawn sequence, every dumbbell and the belt
            // all stop. A click guide appears 1 unit above the elephant's right animation, and
            // setting _isNeedGuidance to false lets Update accept taps.
            Audio.Bgm.Pause();
            AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, _elephantControllerWidget.Anim_R.transform.position + new Vector3(0, 1f, 0));
            Audio.Voice.Play("z_0x5de5.seg/audio/voice/vxzgong003.ogg");
            _tween.Pause();
            _dumbbellControllerWidgets.ForEach(x => { x.StopMove(); });
            _conveyerControllerWidget.PauseMoveConveyerBelt();
            _isNeedGuidance = false;
        }

        /// <summary>
        /// 检测倒计时判断是否播放引导
        /// </summary>
        System.Collections.IEnumerator CheckGuidance(bool isWaitTime)
        {
            // With isWaitTime (used after a tap), the check first waits 5 s. The loop then waits
            // frame by frame until the hint is green and starts guidance.
            if (isWaitTime)
            {
                yield return Coro.Wait(5);
            }

            while (_isGreen == false)
            {
                yield return Coro.Wait(Time.deltaTime);
            }
            Guidance();
        }

        /// <summary>
        /// 接哑铃
        /// </summary>
        /// <param name="dumbbellControllerWidget"></param>
        private void Hit(DumbbellController_Widget dumbbellControllerWidget)
        {
            // Resumes the background music, which Guidance may have paused.
            Audio.Bgm.UnPause();
            Audio.Sound.Play("z_0x5de5.seg/audio/sound/sfxcgxzgong02201.ogg");
            // The splice effect is skipped on the L1 performance level. Otherwise it is hidden and
            // shown again on every hit.
            if(XPI.Sys.Perf.Overall != XPI.Sys.PerfLevel.L1)
            {
                App.Main.EffectManager.HideHolders("杠铃拼接特效", _elephantControllerWidget.Anim_L.gameObject);
                App.Main.EffectManager.ShowHolders("杠铃拼接特效", _elephantControllerWidget.Anim_L.gameObject);
            }

            ChangeHintEffect(false);

            // _successNum and the basket count go up only when the move completes, and only then
            // is GameFinish checked.
            dumbbellControllerWidget.MoveToBasket(DumbbellTrans[_basketControllerWidget.GetDumbbellNum()],
                () =>
                {
                    _successNum++;
                    _basketControllerWidget.UpdateDumbbellNum();
                    AppCore.Facade.SendNotification(InteractionStepCmds.UPGRADE_NORMAL_PROGRESS_WITHOUT_ICON);
                    GameFinish();
                });
        }

        private void Update(float t)
        {
            if (!_isNeedGuidance)
            {
                // Only a new press counts: a mouse button down this frame, or the first touch in
                // its Began phase, and not over UI.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        ClickAction();
                    }
                }
            }
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        private void ClickAction()
        {
            // A tap while the sequence is paused after Guidance hides the guide and resumes the
            // sequence, the belt and every dumbbell. A tap while it is playing only triggers the
            // hit animation and restarts the guidance check.
            if (_tween != null && !_tween.IsPlaying())
            {
                AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
                _tween.PlayForward();
                _conveyerControllerWidget.ContinueMoveConveyerBelt();
                _dumbbellControllerWidgets.ForEach(x => { x.ContinueMove(); });
            }
            _elephantControllerWidget.PlayAnimState("ToHit");
            // Each tap cancels the pending guidance check. Until the game is finished, it then
            // starts a new check with the 5 s wait.
            if (_checkGuidanceId != null)
            {
                ChineseCharacterUtility.RemoveCor(_checkGuidanceId);
            }
            if (!_isFinish)
            {
                _checkGuidanceId = ChineseCharacterUtility.StartCor(RefSObject, CheckGuidance(true));
            }
        }

        /// <summary>
        /// Resets the belt and closes the progress window before base disposal. After that it kills
        /// the sequence and removes the remote handler if Init added it.
        /// </summary>
        protected override void OnDispose()
        {
            _conveyerControllerWidget?.BackToOri();
            AppCore.UI.Close(UIs.WndNormalBarWithoutIcon);
            base.OnDispose();
            _tween?.Kill();
            _tween = null;
            if(_isTv)
            {
                UnBindTvButton();
            }
        }
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }        
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }
    }
}
