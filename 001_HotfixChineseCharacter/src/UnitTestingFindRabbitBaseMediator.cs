/*
 * Runs a find-the-rabbit test round. On widget init it preloads audio and starts the background
 * music, then loads, in order, the cake and mask prefabs, the player, rabbit house, footmark and
 * camera widgets, and the wind mask. Once these are loaded, an intro coroutine blows the cake
 * along a marker path and hands control to the rabbit house and the player. Each answer returns
 * through EndQuestionCallback, which updates the progress bar and correct streak and plays the
 * rabbit's reaction. The player's callback then calls CheckCount until the proxy's test count is
 * reached. _isAllFail decides whether the round ends happy or unhappy.
 */
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.Main.UnitTesting;
using Hotfix.ChineseCharacter.UnitTesting;
using ILRuntime.Redstone;
using static XPI.Res;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UnitTestingFindRabbitBaseMediator : UnitTestingBaseMediator
    {
        /// <summary>
        /// Result of an `as` cast, so it is null when the view component is another type.
        /// </summary>
        private readonly UnitTestingFindRabbitBaseView _viewFindRabbitBase;
        
        // 小女孩
        protected PlayerWidget _playerWidget;
        // 兔子窝
        protected RabbitHouseWidget _rabbitHouseWidget;
        // 镜头跟随
        protected CameraFollowWidget _cameraFollowWidget;
        // 脚印
        protected FootmarkWidget _footmarkWidget;
        // 所有需要开启的互动组件
        protected InteractiveBaseWidget[] _interactiveBaseWidgets;

        // 目标次数
        protected int _targetCount;
        // 正确次数
        protected int _currentCount;

        protected Animator _cakeAni;
        protected GameObject _mask;
        protected GameObject _tornadoEffect;
        protected GameObject _cakeBone;
        /// <summary>
        /// Set by the first wrong answer so the failure voice plays only once per mediator.
        /// </summary>
        protected bool _isFailEd = false;
        /// <summary>
        /// Set to true in Init and cleared by any correct answer; CheckCount reads it to pick the
        /// unhappy ending when no answer in the round was right.
        /// </summary>
        protected bool _isAllFail;
        protected Transform _tornadoEffectMask;//大蛋糕上的遮罩

        /// <summary>
        /// Held only for the draw-card ending, so OnRemoved can kill the delayed FinishGame before
        /// it fires.
        /// </summary>
        private Tween _delayTween;

        /// <summary>
        /// Quality setting saved by UseAntiAliasing and written back by ResetAntiAliasing.
        /// </summary>
        private int _oriAntiAliasing;//初始抗锯齿

        protected UnitTestingFindRabbitBaseMediator(string mediatorName, object viewComponent = null) : base(
            mediatorName, viewComponent)
        {
            _viewFindRabbitBase = viewComponent as UnitTestingFindRabbitBaseView;
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();

            // Both branches play the same clip; only the BGM type differs, with None for the
            // big-map entrance and Training for any other entrance.
            LoadAllAudioClip(GetAllAudioAddress());
            if (_unitTestingProxy.EntranceType == EntranceType.大地图)
            {
                SendNotification("audioplaymanagercmds_play_bgm",
                    "unittestingfindrabbitbase.seg/audio/bgmcgcs017.ogg", BgmAudioType.None);
            }
            else
            {
                SendNotification("audioplaymanagercmds_play_bgm",
                    "unittestingfindrabbitbase.seg/audio/bgmcgcs017.ogg", BgmAudioType.Training);
            }

            Init();
        }

        private List<string> GetAllAudioAddress()
        {
            // Preload list: the background music plus every entry of the generated sound list for
            // this segment.
            List<string> addressList = new List<string>();
            addressList.Add("unittestingfindrabbitbase.seg/audio/bgmcgcs017.ogg");
            addressList.AddRange(unittestingfindrabbitbase_seg.audio.sound.all);
            return addressList;
        }

        private async void Init()
        {
            // The loads below run one after another because StartGame reads fields that each of
            // them fills. SuppressCancellationThrow turns token cancellation into a result instead
            // of an exception, so the Destroyed checks are what stop the chain when the mediator
            // is torn down mid-load.
            _isAllFail = true;
            LoadAnsPanel();
            await LoadPrefab().SuppressCancellationThrow();
            if (Destroyed) return;
            await LoadWidgets().SuppressCancellationThrow();
            if (Destroyed) return;
            await LoadEffect().SuppressCancellationThrow();
            if (Destroyed) return;
            StartGame();
        }

        // U3D加载完毕
        protected override void UILoaded()
        {
            SendNotification("segmentunittestingcmds_init_mask_animation");
        }

        private async UniTask LoadEffect()
        {
            // The mask is parented to the main camera so it stays in front of the view; if loading
            // fails the field stays null.
            IRes<GameObject> prefab =
                await AppCore.Res.LoadAsync<GameObject>("unittestingfindrabbitbase.seg/prefab/windmask.prefab", Token);
            if (prefab.IsLoaded)
                _tornadoEffectMask = UnityEngine.Object.Instantiate(prefab.Result, _mainCamera.transform).transform;
        }

        protected async UniTask LoadPrefab()
        {
            IRes<GameObject> cakePrefab =
                await AppCore.Res.LoadAsync<GameObject>("unittestingfindrabbitbase.seg/prefab/cake.prefab", Token);
            if (cakePrefab.IsLoaded)
            {
                // The cake is placed under the view's Cake object, and its Animator comes from the
                // prefab root. The two children found by name are reparented onto the wind effect
                // later in StartCor.
                _cakeAni = UnityEngine.Object.Instantiate(cakePrefab.Result, _viewFindRabbitBase.Cake.transform)
                    .GetComponent<Animator>();
                _tornadoEffect = _cakeAni.transform.Find("大风特效").gameObject;
                _cakeBone = _cakeAni.transform.Find("zhuozi_00").gameObject;
            }

            IRes<GameObject> maskPrefab =
                await AppCore.Res.LoadAsync<GameObject>("unittestingfindrabbitbase.seg/prefab/mask.prefab", Token);
            if (maskPrefab.IsLoaded)
                _mask = UnityEngine.Object.Instantiate(maskPrefab.Result, _viewFindRabbitBase.MainCamera.transform);
        }

        protected virtual async UniTask LoadWidgets()
        {
            // The round ends when CheckCount has been called this many times.
            _targetCount = _unitTestingProxy.TestCount;

            
            IRes<GameObject> playerPrefab =
                await AppCore.Res.LoadAsync<GameObject>("unittestingfindrabbitbase.seg/prefab/player.prefab", Token);
            if (playerPrefab.IsLoaded)
            {
                _playerWidget =
                    AddWidget<PlayerWidget>(UnityEngine.Object.Instantiate(playerPrefab.Result).transform);
            }

            // Without a player, the remaining widgets are never created and stay null.
            if (_playerWidget == null) return;

            // The player's callback shows footprints pointing to whichever rabbit is nearest at
            // that moment.
            _playerWidget.Init(_mainCamera, _viewFindRabbitBase.DragPlane, () =>
            {
                _footmarkWidget.ShowFoot(GetNearestRabbit());
            });

            IRes<GameObject> rabbitHousePrefab =
                await AppCore.Res.LoadAsync<GameObject>("unittestingfindrabbitbase.seg/prefab/rabbithouse.prefab", Token);
            if (rabbitHousePrefab.IsLoaded)
            {
                // 生成兔子窝
                _rabbitHouseWidget =
                    AddWidget<RabbitHouseWidget>(UnityEngine.Object.Instantiate(rabbitHousePrefab.Result).transform);
            }
            
            IRes<GameObject> footMarkPrefab =
                await AppCore.Res.LoadAsync<GameObject>("unittestingfindrabbitbase.seg/prefab/footmark.prefab", Token);
            if (footMarkPrefab.IsLoaded)
            {
                _footmarkWidget =
                    AddWidget<FootmarkWidget>(UnityEngine.Object.Instantiate(footMarkPrefab.Result).transform);
                // The footmark needs the player's transform, so it is set up after the player.
                _footmarkWidget.Init(_playerWidget.transform);
            }

            _cameraFollowWidget =
                AddWidget<CameraFollowWidget>(_mainCamera.transform);
            // The camera widget sits on the main camera and follows the player; the numbers are
            // passed through as they stand.
            _cameraFollowWidget.Init(_playerWidget.transform, 2f, -8f, 33.88f, 30f, -30f);
        }

        // ----------------开始游戏------------------------

        public void StartGame()
        {
            // The coroutine is tied to _refSObject. When there is no current scene, the
            // null-conditional skips it and the intro never starts.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, StartCor());
        }

        private IEnumerator StartCor()
        {
            Material mat=_tornadoEffectMask.GetComponent<MeshRenderer>().material;
            // Fades the wind mask's _TintColor alpha to 0.27 over 1.5 s; it is faded back to 0
            // near the end of the intro.
            mat.DOFade(0.27f, "_TintColor", 1.5f).SetLink(_tornadoEffectMask.gameObject);

            
            Transform tornadoEffect = _tornadoEffect.transform;
            // 特效展示
        
            EffectManager.ShowHolders(tornadoEffect.name, tornadoEffect.gameObject);
            // Indexing path[1] needs at least two marker children under TornadoPath.
            List<Vector3> path = GetMovePath();
            tornadoEffect.position = path[0];
            
            // 反向走
            Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs089.ogg", false);
            tornadoEffect.DOMove(path[1], 1f).SetEase(Ease.Linear)
            .SetLink(tornadoEffect.gameObject);
            // The first two points are used by the one-second straight move, so both are removed
            // and the rest form the curved path. Example: with 6 markers the effect starts at 0,
            // moves to 1, then follows 2 through 5 over 7 s.
            path.RemoveAt(0);
            path.RemoveAt(0);
            yield return Coro.Wait(1f);

            Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs090.ogg", false);
            // The cake bone and, below, the desk shadow are reparented onto the wind effect so the
            // tween carries them along.
            _cakeBone.transform.SetParent(tornadoEffect);
            // 暴露出动画
            Transform cake = _cakeAni.transform;
            _cakeAni.enabled = true;
            cake.Find("蛋糕投影").gameObject.SetActive(false);
            Transform desk = cake.Find("桌子投影");
            desk.SetParent(tornadoEffect);
            tornadoEffect.DOPath(path.ToArray(), 7f, PathType.CatmullRom,
                    PathMode.Full3D)
                .SetLink(tornadoEffect.gameObject);


            // 播放语音
            yield return Coro.Wait(Voice.Play(
                    "unittestingfindrabbitbase.seg/audio/voice/vcs02007.ogg", false)
                .Length);
            // Sent only after the full length of the voice clip has been waited out.
            AppCore.Facade.SendNotification("segmentunittestingcmds_show_mask_animation");

            // 效果结束，设置状态
            yield return Coro.Wait(0.8f);
            mat.DOFade(0f, "_TintColor", 0.3f).SetLink(_tornadoEffectMask.gameObject);
            // Gameplay starts only after the mask has begun fading, and the player is revealed
            // once the cake is hidden.
            _rabbitHouseWidget.ForceStartGame();
            // 隐藏大蛋糕
            _viewFindRabbitBase.Cake.SetActive(false);
            _playerWidget.ShowCharacter();
        }

        /// <summary>
        /// 获取移动路径
        /// </summary>
        /// <returns></returns>
        private List<Vector3> GetMovePath()
        {
            // Children are read by sibling index, so their order in the hierarchy sets the path
            // order.
            List<Vector3> path = new List<Vector3>();
            Transform parent = _viewFindRabbitBase.TornadoPath;
            //按顺序添加每个小球的位置
            for (int i = 0; i < parent.childCount; i++)
            {
                path.Add(parent.GetChild(i).position);
            }

            return path;
        }
        
        /// <summary>
        /// 展示测试
        /// </summary>
        protected override void ShowUnitTest()
        {
            base.ShowUnitTest();
            // Button listening is turned off while the question is shown. The player walks to the
            // rabbit the house marks as current, and the footprints are hidden.
            TVButtonListenSwitch(false);
            // 知道找到了哪个兔子，女孩走向对应区域
            _playerWidget.EnterQuestionState(_rabbitHouseWidget.CurrentRabbitWidget.transform);

            _footmarkWidget.HideFoot();
        }

        //获取最近的兔子
        public RabbitWidget GetNearestRabbit()
        {
            // The rabbit house chooses the rabbit; the player's world position is the only input.
            return _rabbitHouseWidget.GetNearestRabbit( _playerWidget.transform.position);
        }

        // 这里做一个计数
        public void CheckCount()
        {
            // Called from the player's success and fail callbacks. The ending runs only when the
            // count equals the target, so extra calls past it do nothing. Example: with a target
            // of 5, the fifth call ends the round.
            _currentCount++;
            if (_currentCount == _targetCount)
            {
                if (_isAllFail)
                {
                    // 男孩惊讶的离开
                    _cameraFollowWidget.StopFollow();
                    _playerWidget.SetUnHappyState(_mask.transform,
                        () => { FinishGame(false); });
                }
                else
                {
                    SendNotification("segmentunittestingcmds_show_success_effect");
                    // 男孩开心的离开
                    _cameraFollowWidget.StopFollow();
                    if(!IsDrawCard())
                    {
                        _playerWidget.SetHappyState(_mask.transform,
                            () => { FinishGame(false); });
                    }
                    else
                    {
                        // With a draw card pending, the happy animation is skipped and FinishGame
                        // runs after a one-second delay linked to the player object.
                        _delayTween=DOVirtual.DelayedCall(1, () => { FinishGame(false); })
                            .SetLink(_playerWidget.gameObject);
                    }

                }

                // 关闭所有红色箭头
                for (int i = 0; i < _interactiveBaseWidgets.Length; i++)
                {
                    _interactiveBaseWidgets[i].HideEffect();
                }
            }
        }

        // 作答结束回调
        protected override void EndQuestionCallback(bool isSuccess)
        {
            // Restores the background music volume (1 over 0.5 s). The current rabbit's world
            // position is converted to UI space for the progress-bar trail.
            AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.5f);
            RabbitWidget rabbitWidget = _rabbitHouseWidget.CurrentRabbitWidget;
            Vector3 pos = rabbitWidget.transform.position;
            pos = WordToUIPosition(pos);
            SendNotification("segmentunittestingcmds_effect_trail_update_progress_bar", pos, isSuccess);
            if (isSuccess)
            {
                _isAllFail = false;
                float CorrectOffsetTime = 0;
                _unitTestingProxy.StreakOfCorrectAnswers++;
            
                // Praise fires on every third consecutive correct answer; the streak lives on _unitTestingProxy,
                // so it can carry across rounds. Example: streaks 3 and 6 trigger praise, and at 6
                // the counter resets to 0, so the next praise is again at 3.
                if (_unitTestingProxy.StreakOfCorrectAnswers > 0 && _unitTestingProxy.StreakOfCorrectAnswers % 3 == 0)
                {
                    CorrectOffsetTime = 1.3f;
                    SendNotification("settlementcmds_show_continuous_likes", _unitTestingProxy.StreakOfCorrectAnswers);
                    if (_unitTestingProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _unitTestingProxy.StreakOfCorrectAnswers = 0;
                    }
                }


                // 等到轨迹走完，女孩开始找
                DOTween.Sequence().AppendInterval(0.85f + CorrectOffsetTime).AppendCallback(() =>
                {
                    // 设置是否是作答中的兔子
                    _rabbitHouseWidget.SetExitRabbitState();

                    rabbitWidget.ShowTrail();
                    // 女孩送种子
                    _playerWidget.GetRabbitSuccess(rabbitWidget.transform, CheckCount);
                    _footmarkWidget.ShowFoot(GetNearestRabbit());
                }).SetLink(rabbitWidget.gameObject)
                    .SetLink(_playerWidget.gameObject);
            }
            else
            {
                // Any wrong answer resets the shared streak, so praise needs three new consecutive
                // correct answers.
                _unitTestingProxy.StreakOfCorrectAnswers = 0;
                // 兔子失败
                rabbitWidget.SetFailState();
                if (!_isFailEd)
                {
                    _isFailEd = true;
                    Voice.Play("unittestingfindrabbitbase.seg/audio/voice/vcs02011.ogg", false);
                }

                // 设置是否是作答中的兔子
                _rabbitHouseWidget.SetExitRabbitState();

                // 女孩失败着急
                _playerWidget.GetRabbitFail(CheckCount);
                _footmarkWidget.ShowFoot(GetNearestRabbit());
            }
        }
        

        protected override void StopGame()
        {
            // Sends the player into the rabbit-enter state and hides the footprints.
            _playerWidget.SetRabbitEnter();
            _footmarkWidget.HideFoot();
        }
        
        /*
         * 以下为抗锯齿设置
         */
        protected override void OnRegistered()
        {
            base.OnRegistered();

            // The antialiasing override is applied only on TV builds.
            if (ChineseCharacterUtility.IsTV())
            {
                UseAntiAliasing();
            }
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Killing the delayed call keeps FinishGame from running after removal.
            _delayTween?.Kill();
            if (ChineseCharacterUtility.IsTV())
            {
                ResetAntiAliasing();
            }
        }

        private void UseAntiAliasing()
        {
            // Only screens under 250 dpi get 4x antialiasing, and the previous value is saved
            // first. ResetAntiAliasing checks the same condition, so it restores only what this
            // call changed.
            if (Screen.dpi < 250)
            {
                _oriAntiAliasing = QualitySettings.antiAliasing;
                QualitySettings.antiAliasing = 4;
            }
        }

        private void ResetAntiAliasing()
        {
            if (Screen.dpi < 250)
            {
                QualitySettings.antiAliasing = _oriAntiAliasing;
            }
        }
    }
}
