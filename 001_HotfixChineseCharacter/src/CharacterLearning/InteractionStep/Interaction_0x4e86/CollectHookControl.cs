/*
 * Runs one hook-collecting round. Init prepares the hides and marks which of them hold a hook that
 * counts. StartInteraction flies the hooks out from the frame into their hides and then unlocks
 * input. Each hook a hide hands back through OnGetHook is shown at the sprite, flown to the
 * progress bar and counted. OnDownHide locks every hide while a found hook is in play, and
 * FindHook unlocks them until the count reaches targetHook, when Finish plays the closing sequence
 * and calls the finish callback. TV remote bindings follow the same lock and unlock steps, but
 * only after LoadCharacterEffect has set _isTV.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using DG.Tweening;
using Babybus.Evo.RemoteControl;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    //演示组件
    public class CollectHookControl : BaseWidgetWithSObject
    {

        /// <summary>
        /// Loads the effect prefab asynchronously and builds it under CharacterEffect. The
        /// IsDisposed check after the await stops it from instantiating into a control that was
        /// torn down while loading. This is the only place _isTV is assigned, so every TV remote
        /// method returns without doing anything until this method completes.
        /// </summary>
        public async void LoadCharacterEffect(string character)
        {
          
            var characterEffectAssets = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed)
            {
                return;
            }
            var characterEffect = GameObject.Instantiate(characterEffectAssets.Result, CharacterEffect.transform);
            var characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffect.transform);
            characterEffectWidget.GetCharacterEffect(character,CharacterEffectType.叠字);
            characterEffectWidget.SetFaceColor(ColorType.红色);
            characterEffectWidget.SetOutLineColor(Color.white);
            // Layer 12 is the same layer FindHook puts a collected hook on while it is shown at
            // the sprite.
            characterEffect.transform.ChangeLayer(12);
            _isTV = ChineseCharacter.ChineseCharacterUtility.IsTV();
        }

        public Transform CameraPoint { private set; get; }
        public GameObject CharacterEffect { private set; get; }
        public GameObject TrailEffect { private set; get; }

        /// <summary>
        /// After Init this list also ends with extraHide, so every loop over it reaches that entry
        /// too.
        /// </summary>
        public List<HookHideBase> hookHideList = new List<HookHideBase>();
        /// <summary>
        /// Number of hooks to collect. Init marks entries at or past this index as already found,
        /// and FindHook finishes once _currentCollectCount reaches it.
        /// </summary>
        public int targetHook = 5;
        public HookHideBase extraHide;

        /// <summary>
        /// World point read through the UI camera to get the screen spot the hooks fly out from.
        /// </summary>
        public Vector3 framePos;

        private LeSpriteForLeControl _sprite;
        private Action _finish;

        /// <summary>
        /// Incremented once per hook in FindHook and compared with targetHook.
        /// </summary>
        private int _currentCollectCount;
        private AudioHintManagerWidget _audioHintManager;

        private Transform _cameraPoint;
        private Camera _cam;

        private bool _isBindTVButton = false;
        private bool _isTV = false;      // 是否是TV环境

        protected CollectHookControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("cp",transform).transform;
            CharacterEffect = BaseView.FindObject("字特效",transform);
            TrailEffect = BaseView.FindObject("拖尾特效", transform);
        }


        public void MoveCamera()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            ShowBar();
        }

        public void Init(LeSpriteForLeControl sprite, Action finish)
        {
            _sprite = sprite;
            _finish = finish;
            // OutOfOrder runs before the index test below, so which hides hold countable hooks
            // depends on the order it leaves.
            hookHideList.OutOfOrder();
            var trailEffectPool = AddWidget<ItemPoolWidget>(BaseView.FindObject("鱼钩拖尾特效池", transform).transform);
            for (int i = 0; i < hookHideList.Count; i++)
            {
                // This flag must be set before Init, because HookHideBase.Init reads it: unfound
                // hides keep the callbacks and the hook's pose, found ones hide their hook. For
                // example, with 7 hides and targetHook 5, indices 5 and 6 start as found.
                if (i >= targetHook)
                {
                    hookHideList[i].isHookBeenFound = true;
                }
                hookHideList[i].Init(OnDownHide, OnGetHook);
                // Hides stay locked until ShowAllHookHidePoint finishes the fly-out.
                hookHideList[i].isWork = false;
                hookHideList[i].hookFlyEffectPool = trailEffectPool;
            }
            // extraHide always starts found, so it hides its hook and never hands one over. It is
            // still appended so the lock, unlock and TV button loops include it.
            extraHide.isHookBeenFound = true;
            extraHide.Init(OnDownHide, OnGetHook);
            extraHide.isWork = false;
            hookHideList.Add(extraHide);
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
        }

        /// <summary>
        /// Opens the progress bar window and then initialises it, skipping the init if the control
        /// was disposed while the window was opening.
        /// </summary>
        private async void ShowBar()
        {
            await AppCore.UI.ShowAsync(UIs.WndPartitionProgressBar);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar",new Vector3(45, 320, 0), "z_0x4e86.seg/texture/汉字了.png", 5,false,0.8f);
        }

        public void StartInteraction()
        {
            // Needs Init to have run first, since the coroutine uses _sprite, _audioHintManager
            // and the prepared hide list.
            RefSObject.StartCor(ShowAllHookHidePoint());
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
        }

        private IEnumerator ShowAllHookHidePoint()
        {
            AppCore.Facade.SendNotification("interaction_0x4e86cmds_frame_fade_off");
            AppCore.Facade.SendNotification("interaction_0x4e86cmds_show_effect");
            Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13104.ogg", false);
            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cameraPoint = sceneCameraProxy.mainCameraWidget.transform;
            _cam = sceneCameraProxy.SceneCamera;
            // framePos becomes a screen point through the UI camera. Its z is then replaced by the
            // distance from the scene camera to the sprite's hook point, measured along the
            // camera's forward axis as the length of the projection. ScreenToWorldPoint on the
            // scene camera therefore gives a point at the hook's depth that appears where the
            // frame is on screen.
            var screenPos = AppCore.UI.uiCamera.WorldToScreenPoint(framePos);
            var forwardOffset = Vector3.Project(_sprite.HookPoint.position - _cameraPoint.position ,_cameraPoint.forward);
            screenPos = new Vector3(screenPos.x, screenPos.y, forwardOffset.magnitude);
            var worldPos = _cam.ScreenToWorldPoint(screenPos);
            // Only entries below targetHook fly out; the entries Init marked as found keep their
            // hooks hidden.
            for (int i = 0; i < hookHideList.Count; i++)
            {
                if (i < targetHook)
                {
                    hookHideList[i].HookFrom(transform, worldPos);
                }
            }
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect",ProgressBarReactionEffectType.通用UI拖尾反馈01);
            _sprite.HideHookAndDown();
            yield return Coro.Wait(0.5f);
            // After the 0.3 s and 0.5 s waits, the hooks' 0.8 s fly-back in HookFrom is over, and
            // every hide is unlocked.
            for (int k = 0; k < hookHideList.Count; k++)
            {
                hookHideList[k].isWork = true;
            }
            _audioHintManager.SetHintCallback(ShowGuide, true);
            // The first prompt plays now, and its length is passed to StartHint together with the
            // follow-up clip. ShowGuide is registered as the hint callback.
            _audioHintManager.StartHint("z_0x4e86.seg/audio/voice/vxzle003.ogg",Audio.Voice.Play("z_0x4e86.seg/audio/voice/vxzle002.ogg", false).Length);
            AppCore.UI.Close(UIs.WndWantBubble0x4e86);
            BindTVButton();
            SetDefaultButton();
        }

        /// <summary>
        /// Any press resets the idle hint: the guide is hidden and the hint restarted. A press on a
        /// hide that still holds a hook also locks every hide and drops the TV bindings and the
        /// cursor, so nothing else can be pressed until FindHook unlocks them.
        /// </summary>
        private void OnDownHide(HookHideBase hh)
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
            _audioHintManager.StartHint(null,0);
            if (!hh.isHookBeenFound)
            {
                for (int i = 0; i < hookHideList.Count; i++)
                {
                    hookHideList[i].isWork = false;
                }
                UnbindTVButton();
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// Points the click guide at the first hide, in list order, that is still unfound and stops
        /// there. If none is left, it shows nothing.
        /// </summary>
        private void ShowGuide()
        {
            for (int i = 0; i < hookHideList.Count; i++)
            {
                if (hookHideList[i].isHookBeenFound == false)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", hookHideList[i].GuidePoint.position);
                    return;
                }
            }
        }

        private void OnGetHook(HookHideBase hh, Transform hook)
        {
            // Reparenting takes the hook out of the hide's hierarchy before it is flown to the
            // sprite and then to the bar.
            hook.SetParent(transform);
            RefSObject.StartCor(FindHook(hh, hook));
        }

        /// <summary>
        /// Flies the hook to the sprite at 1.5 times scale while the sprite jumps. It replays the
        /// character effect and pronunciation, flies the hook to the progress bar icon, and bumps
        /// the bar. Then it either finishes the round or reopens input.
        /// </summary>
        private IEnumerator FindHook(HookHideBase hh, Transform hook)
        {
            _audioHintManager.StopHint(false);
            hh.Hook.ChangeLayer(12);
            hh.MoveHookTo(_sprite.HookPoint.position,Vector3.one*1.5f,0.4f);
            _sprite.Jump(()=> { });
            yield return Coro.Wait(0.5f);
            // Turning the effect off and on again restarts it.
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return Coro.Wait(0.8f);
            // Uses the same depth method as ShowAllHookHidePoint, but with the bar icon's screen
            // position and the sprite's depth. The result is lifted 0.3 units so the hook lands
            // above the icon.
            var screenPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos();
            var forwardOffset = Vector3.Project(_sprite.Sprite.position- _cameraPoint.position,_cameraPoint.forward);
            screenPos = new Vector3(screenPos.x,screenPos.y,forwardOffset.magnitude);
            var worldPos = _cam.ScreenToWorldPoint(screenPos)+new Vector3(0,0.3f,0);
            // The hook is on layer 13 while the up UI camera is enabled for the flight to the bar;
            // that camera is disabled again after the 0.4 s move.
            hh.Hook.ChangeLayer(13);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            // The single TrailEffect is moved onto this hook with its local transform reset.
            // Turning it off before reparenting and on afterwards restarts the trail at the hook.
            TrailEffect.SetActive(false);
            TrailEffect.transform.SetParent(hh.Hook);
            TrailEffect.transform.localPosition = Vector3.zero;
            TrailEffect.transform.localEulerAngles = Vector3.zero;
            TrailEffect.transform.localScale = Vector3.one;
            hh.MoveHookTo(worldPos,Vector3.one,0.4f);
            TrailEffect.SetActive(true);
            Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13105.ogg", false);
            yield return Coro.Wait(0.4f);
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI拖尾反馈01);
            hook.gameObject.SetActive(false);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            // Reaching targetHook starts Finish and leaves every hide locked. Otherwise every
            // hide, the hint, the TV bindings and the default focus are restored for the next
            // press.
            _currentCollectCount++;
            if (_currentCollectCount >= targetHook)
            {
                RefSObject.StartCor(Finish());
            }
            else
            {
                for (int i = 0; i < hookHideList.Count; i++)
                {
                    hookHideList[i].isWork = true;
                }
                _audioHintManager.StartHint(null,0);
                BindTVButton();
                SetDefaultButton();
            }
            
        }

        /// <summary>
        /// Closing sequence: locks and stops feedback on every hide, hides the bar, and plays the
        /// sprite's stand-up and voice line, waiting for the clip's length. It then shows the
        /// finish effect and calls _finish one second after the sprite disappears.
        /// </summary>
        private IEnumerator Finish()
        {
            yield return Coro.Wait(1);
            for (int i = 0; i < hookHideList.Count; i++)
            {
                hookHideList[i].isWork = false;
                hookHideList[i].StopFeedback();
            }
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            yield return Coro.Wait(0.3f);
            _sprite.StandUp();
            yield return Coro.Wait(0.3f);
            _sprite.ShowHookBody();
            _sprite.PlayStandIdle();
            Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13106.ogg", false);
            yield return Coro.Wait(1);
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            _sprite.PlayStandTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e86.seg/audio/voice/vxzle001.ogg", false).Length);
            _sprite.PlayStandIdle();
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            StopAnimation();
            _sprite.Disappear();
            yield return Coro.Wait(1);
            _finish();
        }

        public void StopAnimation()
        {
            for (int i = 0; i < hookHideList.Count; i++)
            {
                hookHideList[i].StopAnimation();
            }
        }

        /// <summary>
        /// Turns off everything the round may have left on: both UI windows, both extra cameras,
        /// and the TV config and buttons. UnbindTVButton only acts if buttons are bound at that
        /// moment.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
            AppCore.UI.Close(UIs.WndWantBubble0x4e86);
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            RemoveButtonConfig();
            UnbindTVButton();
        }

        /// <summary>
        /// Registers each hide as a remote-control item anchored at its GuidePoint and adds the
        /// hides as buttons, all under the default manifest. _isBindTVButton records this so
        /// UnbindTVButton only removes buttons that were added.
        /// </summary>
        private void BindTVButton()
        {
            if (_isTV == false)
            {
                return;
            }
            _isBindTVButton = true;
            // Each call adds another RemoteControlItemConfig component to this object.
            var hookRemoteControlItemConfig = this.gameObject.AddComponent<RemoteControlItemConfig>();
            var gameObjects = new List<GameObject>();
            for (int i = 0; i < hookHideList.Count; i++)
            {
                var config = new RemoteControlItemConfigInfo();
                config.item = hookHideList[i].gameObject;
                config.anchor = hookHideList[i].GuidePoint.gameObject;
                hookRemoteControlItemConfig.configs.Add(config);
                gameObjects.Add(hookHideList[i].gameObject);
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, hookRemoteControlItemConfig);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, gameObjects.ToArray());
        }

        private void RemoveButtonConfig()
        {
            if (_isTV == false)
            {
                return;
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
        }

        private void UnbindTVButton()
        {
            if (_isTV == false || _isBindTVButton == false)
            {
                return;
            }
            _isBindTVButton = false;
            var gameObjects = new List<GameObject>();
            for (int i = 0; i < hookHideList.Count; i++)
            {
                gameObjects.Add(hookHideList[i].gameObject);
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, gameObjects.ToArray());
        }

        /// <summary>
        /// Gives remote focus to the first unfound hide in list order, matching the hide ShowGuide
        /// picks for the click guide.
        /// </summary>
        private void SetDefaultButton()
        {
            if (_isTV == false)
            {
                return;
            }
            for (int i = 0; i < hookHideList.Count; i++)
            {
                if (hookHideList[i].isHookBeenFound == false)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, hookHideList[i].gameObject);
                    return;
                }
            }
        }
    }
}
