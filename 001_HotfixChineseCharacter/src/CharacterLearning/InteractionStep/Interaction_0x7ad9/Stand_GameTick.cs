/*
 * Runs an egg-pulling mini-game over several ostriches, one per child of the root transform. Each
 * OstrichController_030 reports back through the four callbacks wired in Init: an egg pulled, a
 * laying finished, a "down" event, and a request for guidance. Init fills three difficulty stages,
 * loads the character effect, sets up the controllers and shows a progress bar. After the intro
 * voice it starts the ChooseOstrich coroutine, which makes randomly chosen ready ostriches lay
 * eggs. Each pulled egg flies from the scene to the bar icon and raises _eggNum, which changes
 * stage after 3 and 6 eggs and ends the game at 10. A guidance loop pauses all ostriches and shows
 * a finger hint while an ostrich is ready; on TV, Enter presses the first ready ostrich.
 */
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using Object = UnityEngine.Object;
using UnityEngine;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using XPI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ad9
{
    /// <summary>
    /// Two counters track eggs: _eggNum rises when an egg is pulled, while _pullCount rises only
    /// when that egg's flight to the bar icon completes. _insEggCor also serves as a flag that a
    /// choosing coroutine is pending, and _isGuide holds back new choices while the finger hint is
    /// shown.
    /// </summary>
    public class Stand_GameTick : BaseWidgetWithSObject
    {
        //蛋的数量
        public int _pullCount;
        //目标拉动次数
        public int targetPullCount = 10;

        //鸵鸟部位
        public Transform[] ostrichParts;
        //蛋的部位
        public Transform EggUIImage { get; private set; }
        //蛋实例化对象
        public GameObject EggIns { get; private set; }

        //鸵鸟动画数据
        public OsrichData[] osrichDatas;
        //语音引导库
        private string _clipName = "z_0x7ad9.seg/audio/voice/vxzzhan002.ogg";
        //鸵鸟控制器数组
        public OstrichController_030[] ostrichCtrls;
        //蛋的数量
        private int _eggNum;
        //语音引导管理对象
        private AudioHintManagerWidget _audioHintManager;
        //鸵鸟数据
        private OsrichData _osrichData;

        //拉蛋特效
        public GameObject HitUIEffect { get; private set; }
        //是否下落过
        private bool _isDown;
        //成功拉蛋
        private int _successNum;
        //鸵鸟选择上一次
        private int _tempOstrichNum = -1;

        //实例化蛋协程
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _insEggCor;
        //结束回调
        private Action _finishCallBack;
        //引导协程
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _waitToGuidanceCor;
        //引导定时器
        private ITimeHandler _waitFiveSecondCor;
        //ui相机
        private Camera _uiCamera;
        //场景相机
        private Camera _sceneCamera;

        //是否开启引导
        private bool _isGuide;
        //字特效
        private GameObject _characterEffect;
        //是否TV端
        private bool _isTv;

        /// <summary>
        /// The constructor only sets up the base; all game setup happens in Init.
        /// </summary>
        protected Stand_GameTick(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Init is async void, so callers cannot await it and do not receive its exceptions. After
        /// each await it returns early if the widget was disposed in the meantime.
        /// </summary>
        public async void Init(Action finishCallBack, string character)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _uiCamera = AppCore.UI.uiCamera;

            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;

            //鸵鸟动画数据设置
            osrichDatas = new OsrichData[3];
            // Each stage gets a min and max wait and an egg count: stage 0 lays 1, stage 1 lays 2
            // and stage 2 lays 1. A progress value of 3 marks the last stage, which CheckProgress
            // tests. Writing through osrichDatas[i] works because an element of a struct array is
            // a variable; writing to a copy would be lost.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    osrichDatas[i].limitWaitTime_Min = 0;
                    osrichDatas[i].limitWaitTime_Max = 1;
                    osrichDatas[i].osrichCount = 1;
                    osrichDatas[i].progress = 1;
                }
                else if (i == 1)
                {
                    osrichDatas[i].limitWaitTime_Min = 0;
                    osrichDatas[i].limitWaitTime_Max = 1;
                    osrichDatas[i].osrichCount = 2;
                    osrichDatas[i].progress = 2;
                }
                else
                {
                    osrichDatas[i].limitWaitTime_Min = 0;
                    osrichDatas[i].limitWaitTime_Max = 1;
                    osrichDatas[i].osrichCount = 1;
                    osrichDatas[i].progress = 3;
                }
            }

            // SuppressCancellationThrow keeps a cancelled load from throwing here, so the
            // IsDisposed check that follows decides whether setup continues.
            await LoadCharacterEffect(character).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            // Both arrays are sized by the child count. Child i becomes ostrich number i, and the
            // callbacks use that number to index ostrichCtrls.
            ostrichParts = new Transform[transform.childCount];
            ostrichCtrls  = new OstrichController_030[transform.childCount];
            //鸵鸟控制器初始化
            for (int i = 0; i < transform.childCount; i++)
            {
                ostrichParts[i] = transform.GetChild(i);
                // SetLink ties the scale tween to the slot's GameObject, so the tween is killed if
                // that object is destroyed.
                ostrichParts[i].DOScale(1, .5f)
                                .SetLink(ostrichParts[i].gameObject);

                ostrichCtrls[i] = AddWidget<OstrichController_030>(transform.GetChild(i).Find("鸵鸟"));
                ostrichCtrls[i].ostrichNum = i;
                ostrichCtrls[i].SetCharacter(_characterEffect);
                //协程实例化蛋的回调，协程生成完毕的回调
                ostrichCtrls[i].Init((eggPos) =>
                                     { GetEgg(eggPos); },
                                     (o) =>
                                     {
                                         NextChooseOstrich(o);
                                     },
                                     () =>
                                     {
                                         _isDown = true;
                                     },
                                     (waitTime, num) =>
                                     {
                                         BeginGuidance(waitTime, num);
                                     });
            }
            // The bar window opened here is closed in OnDispose if it is still open.
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);

            if (IsDisposed)
            {
                return;
            }
            // The bar is sized to targetPullCount steps; each egg that lands at the icon advances
            // it by one notification.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(0, 300, 0), "z_0x7ad9.seg/texture/baricon.png", targetPullCount);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");

            // The game starts in stage 0. GetEgg later replaces this copy of the stage data.
            _osrichData = osrichDatas[0];
            _finishCallBack = finishCallBack;

            // Once the intro voice ends, the first pick starts with no delay. One second later the
            // first guidance wait begins. When any ostrich becomes ready, that first wait binds
            // the TV key if on TV, enables every ostrich's Box and pauses the game with the hint.
            ChineseCharacterUtility.Invoke(RefSObject,
                                           Audio.Voice.Play(
                                                       "z_0x7ad9.seg/audio/voice/vxzzhan001.ogg")
                                                  .Length,
                                           () =>
                                           {
                                               _insEggCor = ChineseCharacterUtility
                                                           .StartCor(RefSObject,
                                                                     ChooseOstrich(0));
                                               _waitFiveSecondCor
                                                       = ChineseCharacterUtility.Invoke(RefSObject,
                                                                           1,
                                                                           () =>
                                                                           {
                                                                               _waitToGuidanceCor
                                                                                       = ChineseCharacterUtility.StartCor(RefSObject,
                                                                                                  WaitToGuidance(() =>
                                                                                                  {
                                                                                                      if (_isTv)
                                                                                                      {
                                                                                                          BindTvButton();
                                                                                                      }

                                                                                                      for (int i = 0; i < ostrichCtrls.Length; i++)
                                                                                                      {
                                                                                                          ostrichCtrls[i].Box.enabled = true;
                                                                                                      }

                                                                                                      PauseGame();
                                                                                                  }));
                                                                           });
                                           });
        }

        private async UniTask LoadCharacterEffect(string character)
        {
            // The sibling "字特效" is the effect container, and the controllers receive it through
            // SetCharacter. If the prefab fails to load, the container is kept but is neither
            // filled nor hidden here.
            _characterEffect = transform.parent.Find("字特效").gameObject;
            IRes<GameObject> characterEffectRes =
                    await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",
                                                            Token);

            if (characterEffectRes != null &&
                characterEffectRes.Result != null)
            {
                GameObject instance = Object.Instantiate(characterEffectRes.Result,
                                                  _characterEffect.transform);
                // The instance is moved to layer 12 and then hidden along with its container. The
                // container's visibility is left to the controllers.
                ChineseCharacterUtility.ChangeLayer(instance.transform,
                                                    12);
                CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(instance.transform);
                characterEffectWidget.GetCharacterEffect(character,
                                                         CharacterEffectType.少位移字);
                characterEffectWidget.SetFaceColor(ColorType.白色);
                characterEffectWidget.SetOutLineColor(new Color(0.2509804f, 0.7176471f, 0.88235295f));
                _characterEffect.SetActive(false);
            }
        }

        //开始引导
        private void BeginGuidance(float waitTime, int eggnum)
        {
            // Any pending guidance timer and waiting coroutine are cancelled first, so only one
            // guidance countdown runs at a time.
            if (_waitFiveSecondCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitFiveSecondCor);
            }

            if (_waitToGuidanceCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToGuidanceCor);
            }

            // When the hint is showing, _isGuide is cleared whatever happens next. Only if ostrich
            // eggnum is ready do all ostriches resume, the audio hint stop and a new countdown of
            // waitTime start. Otherwise no new countdown is scheduled here.
            if (_isGuide)
            {
                _isGuide = false;
                if (ostrichCtrls[eggnum].isReady)
                {
                    for (int i = 0; i < ostrichCtrls.Length; i++)
                    {
                        ostrichCtrls[i].Continue();
                    }

                    _audioHintManager.StopHint(false);
                    _waitFiveSecondCor = ChineseCharacterUtility.Invoke(RefSObject,
                                                                        waitTime,
                                                                        () =>
                                                                        {
                                                                            _waitToGuidanceCor
                                                                                    = ChineseCharacterUtility.StartCor(RefSObject,
                                                                                               WaitToGuidance(() =>
                                                                                               {
                                                                                                   PauseGame();
                                                                                               }));
                                                                        });
                }
            }
            else
            {
                // With no hint showing, the countdown simply restarts: after waitTime it waits for
                // a ready ostrich, then pauses the game and shows the hint.
                _waitFiveSecondCor = ChineseCharacterUtility.Invoke(RefSObject, waitTime,
                                                                    () =>
                                                                    {
                                                                        _waitToGuidanceCor = ChineseCharacterUtility.StartCor(RefSObject,
                                                                                   WaitToGuidance(() =>
                                                                                   {
                                                                                       PauseGame();
                                                                                   }));
                                                                    });
            }
        }

        //等待引导中
        private IEnumerator WaitToGuidance(Action callBack)
        {
            // Readiness is polled once per end of frame until any controller reports isReady, and
            // then callBack runs once. The first check comes after the first yield, so callBack
            // never runs in the frame the coroutine starts.
            bool isHadEgg = false;
            while (isHadEgg == false)
            {
                yield return new WaitForEndOfFrame();
                for (int i = 0; i < ostrichCtrls.Length; i++)
                {
                    if (ostrichCtrls[i].isReady)
                    {
                        isHadEgg = true;
                        break;
                    }
                }
            }

            callBack?.Invoke();
        }

        //抽取到蛋后
        private void GetEgg(Vector3 eggPos)
        {
            // The finger guide is hidden as soon as any egg is pulled, before the egg flies to the
            // bar.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            InstanceEggToUI(eggPos);

            // After a "down" event, two successful pulls clear _isDown again. While it is set,
            // ChooseRandomList has only one ostrich lay at a time.
            if (_isDown)
            {
                _successNum++;
                if (_successNum == 2)
                {
                    _isDown = false;
                    _successNum = 0;
                }
            }

            _eggNum++;

            // The stage follows the egg count. For example, the 4th egg gives 4 > 3 and selects
            // osrichDatas[1], and the 7th gives 7 > 6 and selects osrichDatas[2].
            if (_eggNum > 3)
            {
                _osrichData = osrichDatas[1];
                if (_eggNum > 6)
                {
                    _osrichData = osrichDatas[2];
                }
            }

            CheckGameFinish();
        }

        //检查游戏结束
        private void CheckGameFinish()
        {
            // The end test compares _eggNum with the literal 10. targetPullCount only sizes the
            // bar, so changing it alone does not change when the game ends.
            if (_eggNum >= 10)
            {
                if (_isTv)
                {
                    UnBindTvButton();
                }
                // Controllers are marked finished and their Box disabled, and every guidance and
                // picking timer is cancelled. This keeps new pauses and picks from starting during
                // the ending.
                for (int i = 0; i < ostrichCtrls.Length; i++)
                {
                    ostrichCtrls[i].isFinishGame = true;
                    ostrichCtrls[i].Box.enabled  = false;
                }

                if (_waitToGuidanceCor is not null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitToGuidanceCor);
                }

                if (_waitFiveSecondCor is not null)
                {
                    ChineseCharacterUtility.CancelInvoke(_waitFiveSecondCor);
                }

                if (_insEggCor is not null)
                {
                    ChineseCharacterUtility.RemoveCor(_insEggCor);
                }

                // The ending waits until every ostrich can lay again, which here means they are
                // idle.
                ChineseCharacterUtility.StartCor(RefSObject, WaitForOstrichToIdle());
            }
        }

        //等待鸵鸟空闲
        private IEnumerator WaitForOstrichToIdle()
        {
            // The controllers are checked in order, and the index only advances when the current
            // one has isReadyToInsEgg, one check per frame. For example, three ostriches take at
            // least three frames, and the wait lasts as long as any one of them stays not ready.
            int length = 0;
            while (length < ostrichCtrls.Length)
            {
                if (ostrichCtrls[length].isReadyToInsEgg)
                {
                    length++;
                }

                yield return new WaitForEndOfFrame();
            }
            GameFinish();
        }

        //游戏完成
        private void GameFinish()
        {
            for (int i = 0; i < ostrichCtrls.Length; i++)
            {
                ostrichCtrls[i].PlayStandEffect();
                ostrichCtrls[i].PlayAnimState("Stand");
                // The success sound is started once per controller inside the loop, so it plays as
                // many times as there are ostriches.
                Audio.Sound.Play("z_0x7ad9.seg/audio/sound/sfxcgxzzhan10605.ogg");
                ostrichCtrls[i].PlayAnimState("Finish");
            }

            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");

            // After the closing voice plus 0.3 s, every ostrich plays its destroy. Only then is
            // the callback passed to Init invoked.
            ChineseCharacterUtility.Invoke(RefSObject,
                                           Audio.Voice.Play(
                                                       "z_0x7ad9.seg/audio/voice/vxzzhan003.ogg")
                                                  .Length + .3f,
                                           () =>
                                           {
                                               for (int i = 0; i < ostrichCtrls.Length; i++)
                                               {
                                                   ostrichCtrls[i].PlayDestroy();
                                               }

                                               _finishCallBack?.Invoke();
                                           });
        }

        //选择鸵鸟的协程
        private IEnumerator ChooseOstrich(float time)
        {
            // After the delay, the pick is held back while the finger hint is on, so no egg is
            // laid during guidance.
            yield return Coro.Wait(time);
            while (_isGuide)
            {
                yield return new WaitForEndOfFrame();
            }

            ChooseRandomList();
        }

        //下一次选择鸵鸟
        private void NextChooseOstrich(int ostrichNum)
        {
            // In the last stage (progress 3), no new pick is scheduled while any ostrich is still
            // ready. Otherwise the finished ostrich is remembered so the next pick skips it.
            bool isFinish = CheckProgress();
            Log.Info(isFinish);
            if (isFinish)
            {
                _tempOstrichNum = ostrichNum;
                float time = Random.Range(_osrichData.limitWaitTime_Min, _osrichData.limitWaitTime_Max);
                // A pick that is already pending in _insEggCor is not duplicated. That pending
                // pick clears _insEggCor when it runs.
                if (_insEggCor != null)
                {
                    return;
                }

                _insEggCor = ChineseCharacterUtility.StartCor(RefSObject, ChooseOstrich(time));
            }
        }

        //随机选择鸵鸟
        private void ChooseRandomList()
        {
            List<OstrichController_030> readyOstrichCtrlArray = new List<OstrichController_030>();
            for (int i = 0; i < ostrichCtrls.Length; i++)
            {
                // The candidates are ostriches ready to lay, minus the one that finished last.
                if (ostrichCtrls[i].isReadyToInsEgg && i != _tempOstrichNum)
                {
                    readyOstrichCtrlArray.Add(ostrichCtrls[i]);
                }
            }

            // With no candidate, _insEggCor is cleared and nothing is rescheduled until
            // NextChooseOstrich runs again.
            if (readyOstrichCtrlArray.Count == 0)
            {
                _insEggCor = null;
                return;
            }

            // When fewer candidates are ready than the stage asks for, all of them lay. For
            // example, stage 1 wants 2, but with only 1 ready that one lays alone.
            if (readyOstrichCtrlArray.Count < _osrichData.osrichCount)
            {
                for (int i = 0; i < readyOstrichCtrlArray.Count; i++)
                {
                    readyOstrichCtrlArray[i].BeginInsEgg();
                }
            }
            else
            {
                // Distinct indices are drawn at random, and the HashSet rejects repeats. In this
                // branch count is at most the candidate count, so the loop can always finish.
                int count          = _isDown ? 1 : _osrichData.osrichCount;
                HashSet<int> cache = new HashSet<int>();
                int index          = 0;
                while (index < count)
                {
                    int ostrichNum = Random.Range(0, readyOstrichCtrlArray.Count);
                    if (cache.Add(ostrichNum))
                    {
                        // The flag is cleared before BeginInsEgg, so this ostrich is left out of
                        // later picks until it reports ready again.
                        readyOstrichCtrlArray[ostrichNum].isReadyToInsEgg = false;
                        index++;
                        readyOstrichCtrlArray[ostrichNum].BeginInsEgg();
                    }
                }

                cache.Clear();
            }

            _insEggCor = null;
        }

        //实例化蛋
        private void InstanceEggToUI(Vector3 eggPos)
        {
            // The hidden "Egg" sibling serves as the template, and each pull clones it. The clone
            // is placed after mapping scene world to screen to UI world, so it appears over the
            // pulled egg.
            GameObject egg = Object.Instantiate(transform.parent.Find("Egg").gameObject);
            egg.SetActive(false);
            Transform eggTrans = egg.transform;
            var converToWorld =
                    _uiCamera.ScreenToWorldPoint(_sceneCamera.WorldToScreenPoint(eggPos));
            eggTrans.position = converToWorld;
            egg.SetActive(true);
            Vector3 barIconPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy")
                                        .GetBarIconScreenPos();
            // The scale tween is linked to this widget's object, while the move tween is linked to
            // the clone.
            eggTrans.DOScale(100, 0.5f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject);
            // Only when the clone reaches the bar icon is it destroyed, _pullCount raised and the
            // bar advanced, so the bar lags half a second behind _eggNum.
            eggTrans.DOMove(_uiCamera.ScreenToWorldPoint(barIconPos), .5f)
                    .OnComplete(() =>
                                {
                                    eggTrans.gameObject.SetActive(false);
                                    Object.Destroy(egg);
                                    _pullCount++;
                                    AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                                })
                    .SetLink(egg);
        }

        //暂停游戏
        private void PauseGame()
        {
            // The voice hint gets the clip length, and then every ostrich is paused until
            // BeginGuidance resumes them.
            FingerGuidance();
            float lenth = Audio.Voice.Play(_clipName).Length;
            _audioHintManager?.StartHint(_clipName, lenth);

            for (int i = 0; i < ostrichCtrls.Length; i++)
            {
                ostrichCtrls[i].Pause();
            }
        }

        //手指引导
        private void FingerGuidance()
        {
            // The guide is shown only once per guidance round. It points at the first ready
            // ostrich's EggPre, or at Vector3.zero if none is ready.
            if (!_isGuide)
            {
                _isGuide = true;
                Vector3 pos = Vector3.zero;
                for (int i = 0; i < ostrichCtrls.Length; i++)
                {
                    if (ostrichCtrls[i].isReady)
                    {
                        pos = ostrichCtrls[i].EggPre.transform.position;
                        break;
                    }
                }

                AppCore.Facade.SendNotification("guidecmds_show_click_guide", pos);
            }
        }

        //检查进度
        private bool CheckProgress()
        {
            // This returns false only in the last stage while some ostrich is ready; in every
            // other case it returns true.
            if (_osrichData.progress == 3)
            {
                for (int i = 0; i < ostrichCtrls.Length; i++)
                {
                    if (ostrichCtrls[i].isReady)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        //绑定TV端按键
        private void BindTvButton()
        {
            // The handler is removed at game end and again in OnDispose on TV, so removal can run
            // twice.
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnter);
        }

        private void OnPressEnter(object o)
        {
            // Presses are ignored unless the active remote manifest is the default one.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            // Enter acts like a touch on the first ready ostrich, through its OnPointerDown.
            if ((RemoteControlButton)o == RemoteControlButton.Enter)
            {
                for (int i = 0; i < ostrichCtrls.Length; i++)
                {
                    if (ostrichCtrls[i].isReady)
                    {
                        ostrichCtrls[i].OnPointerDown();
                        break;
                    }
                }
            }
        }

        //解绑TV端按键
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnter);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void OnDispose()
        {
            // The bar window is closed only if its UI object still exists.
            if (UIs.WndNormalBar.uiObj != null)
            {
                AppCore.UI.Close(UIs.WndNormalBar);
            }

            base.OnDispose();
            // On TV the handler is removed even if guidance never bound it.
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        /// <summary>
        /// This is a value type, so _osrichData holds a copy. Changes to osrichDatas reach the
        /// current stage only when GetEgg reassigns it.
        /// </summary>
        [Serializable]
        public struct OsrichData
        {
            public int limitWaitTime_Min; //动画等待时间的截至数据（最小最大）
            public int limitWaitTime_Max;
            public int osrichCount; //产生的数量
            public int progress;    //进度
        }
   }
}
