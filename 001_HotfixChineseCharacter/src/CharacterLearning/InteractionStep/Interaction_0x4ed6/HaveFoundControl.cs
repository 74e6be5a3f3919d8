/*
 * Runs a find-the-hidden-boys round. It prepares a list of hiding spots, unlocks them in stages,
 * counts each boy found, drives the progress bar and the hints, and reports when the round is
 * done. Init must come first: it hands out the callbacks, moves extraHide to index 0 and picks at
 * random which hide point the spots at indexes 1 to 3 show. StartInteraction then enables only
 * index 0. Spots call OnDownHide on each press and OnFindBoy when a boy appears. After the first
 * find the remaining spots unlock, and reaching targetBoy runs Finish, which invokes the finish
 * action. On TV the same stages are mirrored through remote-control notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class HaveFoundControl : BaseWidgetWithSObject
    {
        public GameObject BoyEF { get; private set; }

        public EffectHolder BoyUIEF { get; private set; }
        public List<BoyHIdeBase> boyHideList = new List<BoyHIdeBase>();
        public BoyHIdeBase extraHide;
        public BoyProgressBar bar;

        /// <summary>
        /// This is the number of finds that ends the round. With the default of 4, counts 0 to 3 go
        /// to the progress bar, and the fourth find starts Finish.
        /// </summary>
        public int targetBoy = 4;

        ParticleSystem _boyEF;
        Vector3 _oriboyUIEFPosition;

        public List<GameObject> boys = new List<GameObject>();

        HeFirstBoyControl _firstBoy;
        Action _finish;
        /// <summary>
        /// Counts the boys found so far. It also indexes boys and is sent to the progress-bar and
        /// fly notifications before it is incremented.
        /// </summary>
        public int _currentCollectCount;
        public int hasClickCount;
        private AudioHintManagerWidget _audioHintManager;
        protected HaveFoundControl(Transform transform) : base(transform)
        {
        }
        private Camera _mainCamera;
        private bool _isTv;
        protected override void InitFinder()
        {
            base.InitFinder();
            BoyUIEF = BaseView.FindObject("UI拖尾特效/UI栏拖尾特效", transform).GetComponent<EffectHolder>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME).mainCameraWidget.Self_Camera;
        }
        
        public void Init(HeFirstBoyControl firstBoy, Action finish)
        {
            // Read once here, this flag decides every later choice between remote-control bindings
            // and colliders.
            _isTv = ChineseCharacterUtility.IsTV();
            _firstBoy = firstBoy;
            _finish = finish;
            // extraHide is appended after OutOfOrder has run, so that reordering never moves it.
            Hotfix.ChineseCharacter.ChineseCharacterUtility.OutOfOrder(boyHideList);
            boyHideList.Add(extraHide);
            for (int i = 0; i < boyHideList.Count; i++)
            {
                if (i > targetBoy)
                {
                    boyHideList[i].isBoyBeenFound = true;
                }
                // Every spot starts not found, not working and with its collider off, so nothing
                // can be pressed before StartInteraction.
                boyHideList[i].isBoyBeenFound = false;
                boyHideList[i].Init(OnDownHide, OnFindBoy);
                boyHideList[i].isWork = false;
                boyHideList[i].box.enabled = false;
                if (_isTv)
                {
                    boyHideList[i].TVAdapterGuidePoint();
                }
            }
            // Swaps the first and last entries, which moves extraHide to index 0. For example, [A,
            // B, C, D, extra] becomes [extra, B, C, D, A].
            var extraBoy = boyHideList[0];
            boyHideList[0] = boyHideList[boyHideList.Count - 1];
            boyHideList[boyHideList.Count - 1] = extraBoy;
            HideBoys();
        }

        void HideBoys()
        {
            // The list needs at least five entries. The spot at index 4 shows neither hide point,
            // and index 0 is left untouched.
            boyHideList[4].hidePoint[0]?.gameObject.SetActive(false);
            boyHideList[4].hidePoint[1]?.gameObject.SetActive(false);
            for (int i = 1; i < 4; i++)
            {
                // With int bounds, Random.Range excludes the upper bound. Each of spots 1 to 3
                // therefore shows hidePoint[0] or hidePoint[1] with equal chance.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    boyHideList[i].hidePoint[0]?.gameObject.SetActive(true);
                    boyHideList[i].hidePoint[1]?.gameObject.SetActive(false);
                }
                else
                {
                    boyHideList[i].hidePoint[0]?.gameObject.SetActive(false);
                    boyHideList[i].hidePoint[1]?.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 开始交互
        /// </summary>
        public void StartInteraction()
        {
            RefSObject.StartCor(ShowAllHookHidePoint());
        }

        private IEnumerator ShowAllHookHidePoint()
        {
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_PROGRESS_BAR);
            // Waits one frame after asking for the progress bar before the spots start working.
            yield return null;
            for (int i = 0; i < boyHideList.Count; i++)
            {
                boyHideList[i].isWork = true;
            }
            ShowGuide();
            _audioHintManager.SetHintCallback(ShowHint);
            _audioHintManager.StartHint("z_0x4ed6.seg/audio/voice/vxzta002.ogg", 
                Audio.Voice.Play("z_0x4ed6.seg/audio/voice/vxzta002.ogg").Length);

            if (_isTv)
            {
                BindTvButton(true);
            }
            else
            {
                // Only the spot at index 0 can be pressed at first; the others wait for the first
                // find.
                boyHideList[0].box.enabled = true;
            }
         
        }

        /// <summary>
        /// 回调，如果没有找到过男孩则需要隐藏引导点
        /// </summary>
        /// <param name="hh"></param>
        void OnDownHide(BoyHIdeBase hh)
        {
            if (_isTv)
            {
                // On the first press, the index-0 button is removed and the cursor hidden. Later
                // presses rebuild the remote bindings through UnBindTvButton.
                if (_currentCollectCount == 0)
                {
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, boyHideList[0].gameObject);
                    RemoteControlManager.IsShowCursor = false;
                }
                else
                {
                    UnBindTvButton();
                }
            }
            // After the first find, pressing a spot that still hides a boy clears the guide and
            // restarts the hint timer with no clip.
            if (hh.isBoyBeenFound == false && _currentCollectCount != 0)
            {
                StopHint();
                AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
                _audioHintManager.StopHint();
                _audioHintManager.StartHint(null, 0.0f);
            }
        }

        /// <summary>
        /// 展示点击引导
        /// </summary>
        void ShowGuide()
        {
            for (int i = 0; i < boyHideList.Count; i++)
            {
                if (boyHideList[i].isBoyBeenFound == false)
                {
                    // The guide points at the first spot, in list order, whose boy has not been
                    // found yet.
                    AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, boyHideList[i].guidePoint.position);
                    break;
                }
            }
        }

        void ShowHint()
        {
            for (int i = 0; i < boyHideList.Count; i++)
            {
                if (boyHideList[i].isBoyBeenFound == false)
                {
                    boyHideList[i].Hint();
                    break;
                }
                else
                {
                    boyHideList[0].StopHint();
                }
            }
        }

        void StopHint()
        {
            // Starts at 1, so the spot at index 0 is never stopped here.
            for (int i = 1; i < boyHideList.Count; i++)
            {
                if (boyHideList[i].isBoyBeenFound == true)
                {
                    boyHideList[i].StopHint();
                }
            }
        }


        /// <summary> 
        /// 找到男孩的回调
        /// </summary>
        /// <param name="boy"></param>
        void OnFindBoy(Transform boy)
        {
            StopHint();
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            _audioHintManager.StopHint();
            _audioHintManager.StartHint(null, 0.0f);
            // The found boy is moved under this widget before the reward sequence starts.
            boy.SetParent(transform);
            RefSObject.StartCor(FindBoy(boy));
        }

        IEnumerator FindBoy(Transform boy)
        {
            _audioHintManager.StopHint();
            // 第一个男孩出来的时候，需要等1.9秒
            float waitTime = 0.1f;
            if (_currentCollectCount == 0)
            {
                // For example, the first find waits 1.9 s before the effect, and every later find
                // waits 0.1 s.
                waitTime = 1.9f;
            }
            yield return Coro.Wait(waitTime);
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13514.ogg");
            boys[_currentCollectCount].transform.Find("通用变身效果").GetComponent<EffectHolder>().Play();
            yield return Coro.Wait(0.1f);
            boy.gameObject.SetActive(false);
            // Projects the boy's position through the main camera to screen pixels, then back into
            // UI camera world space. This gives the start point sent with the fly_ui notification,
            // and z is then fixed at -200.
            var startPos = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(boys[_currentCollectCount].transform.position));
            startPos.z = -200;
            yield return Coro.Wait(0.2f);
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13515.ogg");
            AppCore.Facade.SendNotification("z_0x4ed6cmds_fly_ui", startPos, _currentCollectCount);
            yield return Coro.Wait(0.6f);
            BoyUIEF.Hide();
            // The progress bar gets the count from before the increment, so the first find sends
            // 0.
            AppCore.Facade.SendNotification(InteractionStepCmds.UPPRECENT_PROGRESS_BAR, _currentCollectCount);
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_PROGRESS_BAR_REACTION_EFFECT, ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            _currentCollectCount++;
            // With targetBoy 4, the fourth find raises the count from 3 to 4 and ends the round,
            // and input stays masked.
            if (_currentCollectCount >= targetBoy)
            {
                RefSObject.StartCor(Finish());
                AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask", true);
            }
            else
            {
                // Every spot works again. Setting isFirstBoyBeenFound lets the spots react to
                // later presses.
                for (int i = 0; i < boyHideList.Count; i++)
                {
                    AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask", false);
                    boyHideList[i].isWork = true;
                    boyHideList[i].isFirstBoyBeenFound = true;
                }
                _audioHintManager.StartHint(null, 0.0f);
                if (_isTv)
                {
                    if (_currentCollectCount == 1)
                    {
                        BindTvButton();
                        RemoteControlManager.IsShowCursor = true;
                    }
                }
                else
                {
                    // Only at the first find are spots 1 and up enabled, skipping any whose object
                    // is named "床".
                    if (_currentCollectCount == 1)
                    {
                        for (int i = 1; i < boyHideList.Count; i++)
                        {
                            if (boyHideList[i].gameObject.name != "床")
                            {
                                boyHideList[i].box.enabled = true;
                            }
                        }
                    }
                }
            }
        } 

        IEnumerator Finish()
        {
            // The finish action runs about 2.3 s plus the voice length after this starts: 1.0 s,
            // then 0.3 s, then the voice, then 1.0 s.
            yield return Coro.Wait(1.0f);
            for (int i = 0; i < boyHideList.Count; i ++)
            {
                boyHideList[i].isWork = false;
                boyHideList[i].StopFeedback();
            }
            yield return Coro.Wait(0.3f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x4ed6.seg/audio/voice/vxzta003.ogg").Length);
            StopAnimation();
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            yield return Coro.Wait(1.0f);
            // _finish is set only by Init, so Init must have been called first.
            _finish.Invoke();
            if (_isTv)
            {
                RemoteControlManager.IsShowCursor = false;
                UnBindTvButton();
            }
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
        }

        /// <summary>
        /// 停止所有动画
        /// </summary>
        public void StopAnimation()
        {
            for (int i = 0; i < boyHideList.Count; i++)
            {
                boyHideList[i].StopAnimation();
            }
        }

        /// <summary>
        /// 启动遥控器交互
        /// </summary>
        void BindTvButton(bool isFirst = false)
        {
            // 打开1号节点绑定
            if (isFirst)
            {
                // In the first stage only the spot at index 0 is registered, and it becomes the
                // default selection.
                boyHideList[0].box.enabled = true;
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, boyHideList[0].gameObject);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, boyHideList[0].gameObject);
            }
            else
            {
                for (int i = 1; i < boyHideList.Count; i++)
                {
                    if (boyHideList[i].gameObject.name != "床")
                    {
                        boyHideList[i].box.enabled = true;
                        AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, boyHideList[i].gameObject);
                    }
                }
                // 配置配置关系方便跳转指针
                RemoteControlItemConfig cfg = gameObject.AddComponent<RemoteControlItemConfig>();
                // Each entry pairs a spot with its guide point, which serves as the anchor for the
                // remote cursor.
                for (int i = 0; i < boyHideList.Count; i++)
                {
                    RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                    info.item = boyHideList[i].gameObject;
                    info.anchor = boyHideList[i].guidePoint.gameObject;
                    cfg.configs.Add(info);
                }

                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName, cfg);
                // 进度条下不走出的男孩为默认交互
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, boyHideList[1].gameObject);
            }

        }
        /// <summary>
        /// 解除遥控器交互
        /// </summary>
        void UnBindTvButton()
        {
            bool bFinish = true;
            if (boyHideList == null || boyHideList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < boyHideList.Count; i++)
            {
                if (boyHideList[i].gameObject == null)
                    continue;
                // Spots with their collider off are removed from remote control. Any spot whose
                // collider is on is sent as the default item. If no collider is on, the cursor is
                // hidden.
                if (boyHideList[i].box.enabled == false)
                {
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, boyHideList[i].gameObject);
                }
                else
                {
                    bFinish = false;
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, boyHideList[i].gameObject);
                }
            }
            if (bFinish == true)
                RemoteControlManager.IsShowCursor = false;
        }


        protected override void OnDispose()
        {
            base.OnDispose();
            // On TV, disposal hides the cursor and unregisters every spot whose collider is off.
            if (_isTv)
            {
                RemoteControlManager.IsShowCursor = false;
                UnBindTvButton();
            }
        }

    }
}
