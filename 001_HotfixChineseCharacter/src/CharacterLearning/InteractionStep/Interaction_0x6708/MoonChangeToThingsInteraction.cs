/*
 * Runs a chain of moon mini-games in which, after each game, the moon turns into an object that
 * the child drags back to the moon to be eaten. Init registers two interaction widgets and pairs
 * each with the child of changeThings at the same index; _currentInteractionIndex is the shared
 * cursor into interactions, changeThintsList and the moon's changeThingsPoint. Control passes from
 * MoonStartTalk to the interaction's StartInteraction, then OnFinishStep, ChangeToThings and
 * GoToEat, then the drag handlers and MoonEatThings, which advances the cursor and either loops or
 * invokes the finish callback. On TV the thing is bound as a remote-control button instead of
 * getting hint audio and drag guides. Init must run before StartInteraction, and ShowEffect is
 * only assigned by FindOutside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Babybus.Evo.Gestures;
using Babybus.CodingTools;
using App.Main;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class MoonChangeToThingsInteraction : BaseWidgetWithSObject
    {
        private MoonControl _moon;

        /// <summary>
        /// Index of the current round; it also selects the thing, its spawn point on the moon, the
        /// talk line and the effect offset.
        /// </summary>
        private int _currentInteractionIndex;
        private Action _finishCallback;

        private Camera _camera;
        public GameObject ShowEffect{ get; private set; }
        /// <summary>
        /// Kept so OnDownThing can cancel GoToEat if the child grabs the thing before the talk and
        /// hint setup have run.
        /// </summary>
        private ILRSCoroutine.CoroutineID _gotoEatCor;
        private ILRSCoroutine.CoroutineID _eatHintCor;
        /// <summary>
        /// Stops the show-guide notification from being sent again while the guide is already
        /// visible.
        /// </summary>
        private bool _isShowingEatGuide;

        XPI.Aud.IAudioPlaybackInfo _talkInfo;

        /// <summary>
        /// Set by MoonStartTalk for round 1 and cleared by ShowUI once the window is up, so the
        /// painting game does not start under a missing UI.
        /// </summary>
        bool _isWaitingUIShow;
        private bool _isTV;
        private bool _isBindTVButton;
        /// <summary>
        /// The thing currently registered with the TV remote; OnDispose uses it to unregister a
        /// thing that was never dropped.
        /// </summary>
        private GameObject _curBindTVButtonGo;

        public List<MoonInteractionBase> interactions = new List<MoonInteractionBase>();
        public List<Transform> changeThintsList = new List<Transform>();

        /// <summary>
        /// The order matters: child 0 becomes PutMoonPieceTogether and child 1 becomes PaintMoon,
        /// and index 1 is later cast to PaintMoon. changeThings needs at least as many children as
        /// there are interactions.
        /// </summary>
        public void Init(MoonControl moon, Transform outP, Transform changeThings, Action finishCallback)
        {
            _moon = moon;
            _finishCallback = finishCallback;

            interactions.Add(AddWidget<PutMoonPieceTogether>(transform.GetChild(0)));
            interactions.Add(AddWidget<PaintMoon>(transform.GetChild(1)));

            for (int i = 0; i < interactions.Count; i++)
            {
                interactions[i].FindOutside(outP);
                changeThintsList.Add(changeThings.GetChild(i));
            }

            // This camera is handed to each drag widget in StartMoonEatThings.
            _camera = AppCore.Facade.GetProxy<SceneCameraProxy>().SceneCamera;
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");

            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Relies on interactions[1] being the PaintMoon added in Init, so it must be called after
        /// Init.
        /// </summary>
        public void SetPen(GameObject penObj)
        {
            (interactions[1] as PaintMoon).SetPen(penObj);
        }

        /// <summary>
        /// The cursor starts at 0, so the first round skips the moon's intro line and opens its
        /// game directly.
        /// </summary>
        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, MoonStartTalk());
        }

        /// <summary>
        /// Passed to each interaction's Init, so the finishing game triggers the transformation.
        /// </summary>
        void OnFinishStep()
        {
            ChineseCharacterUtility.StartCor(RefSObject, ChangeToThings());
        }

        /// <summary>
        /// Timeline: wait 0.2s, lift and rotate over 0.3s, effect 0.1s in, hold 1s, drop with a
        /// bounce over 0.8s, then 1s before GoToEat, about 2.3s in all.
        /// </summary>
        IEnumerator ChangeToThings()
        {
            _moon.Hide();

            Transform thing = changeThintsList[_currentInteractionIndex];

            Vector3 pos = thing.position;
            Vector3 rot = thing.eulerAngles;

            // The thing appears at the moon's change point for this round; the saved pos and rot
            // are its resting pose, which it returns to.
            thing.position = _moon.changeThingsPoint[_currentInteractionIndex].position;
            thing.eulerAngles = _moon.changeThingsPoint[_currentInteractionIndex].eulerAngles;

            thing.gameObject.SetActive(true);
            ShowEffect.SetActive(false);
            if (_currentInteractionIndex == 0)
            {
                ShowEffect.transform.localPosition = new Vector3(-0.086f, -0.12f, -0.1f);
            }
            else if(_currentInteractionIndex == 1)
            {
                ShowEffect.transform.localPosition = new Vector3(-0.05f, -0.12f, -0.1f);
            }

            interactions[_currentInteractionIndex].gameObject.SetActive(false);

            yield return Coro.Wait(0.2f);

            // Keeps the resting x while rising 0.15 above the spawn point, so the thing drifts
            // toward its resting column before it drops.
            Vector3 staringPos = new Vector3(pos.x, thing.position.y + 0.15f, thing.position.z);
            thing.DOMove(staringPos, 0.3f).SetLink(thing.gameObject);
            thing.DORotate(rot, 0.3f).SetEase(Ease.OutQuad).SetLink(thing.gameObject);

            yield return Coro.Wait(0.1f);
            ShowEffect.SetActive(true);
            ShowEffect.GetComponent<EffectHolder>().Show();

            yield return Coro.Wait(1f);

            ShowEffect.SetActive(false);
            Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00808.ogg");
            thing.DOMove(pos, 0.8f).SetEase(Ease.OutBounce).SetLink(thing.gameObject);
            
            yield return Coro.Wait(1f);

            _gotoEatCor = ChineseCharacterUtility.StartCor(RefSObject, GoToEat());
        }

        IEnumerator GoToEat()
        {
            yield return Coro.Wait(0.4f);

            _moon.Show(true);

            yield return Coro.Wait(0.5f);

            _moon.PlayTalk();

            float talkDuration = 0;
            
            switch (_currentInteractionIndex)
            {
                case 0:
                    _talkInfo = Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue010.ogg");
                    break;
                case 1:
                    _talkInfo = Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue002.ogg");
                    break;
            }
            talkDuration = _talkInfo.Length;
            // Dragging is enabled before the talk ends; OnUpThing stops the talk if the thing is
            // dropped early.
            StartMoonEatThints();

            yield return Coro.Wait(talkDuration);

            _moon.PlayIdle();

            // Round 0 off TV plays the hint line at once and shows the guide, and HintRepeat waits
            // that line's length plus 5s before repeating. Later rounds wait 5s before the first
            // hint. On TV StartEatHint does nothing.
            if(_currentInteractionIndex == 0)
            {
                if (!_isTV)
                {
                    StartEatHint("z_0x6708.seg/audio/voice/vxzyue012.ogg", Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue012.ogg").Length + 5f);
                    ShowEatGuide();
                }
            }
            else
            {
                StartEatHint("z_0x6708.seg/audio/voice/vxzyue012.ogg", 5f);
            }
        }

        void StartMoonEatThints()
        {
            Transform thing = changeThintsList[_currentInteractionIndex];
            DragEvent3DWidget widget = AddWidget<DragEvent3DWidget>(thing);
            // No drag-move handler is passed; only press and release are handled here.
            widget.SetDrag(_camera, OnDownThing, null, OnUpThing);

            BindTVButton(widget.gameObject);
        }

        void OnDownThing(DragEvent3D de)
        {
            if (_gotoEatCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_gotoEatCor);
            }
            StopEatHint();

            // Moves the grabbed thing and its children to layer 12 and enlarges it to 1.2 times
            // its size.
            ChineseCharacterUtility.ChangeLayerAll(de.transform, 12);
            de.transform.localScale = Vector3.one*1.2f;
        }

        /// <summary>
        /// The release point is ignored: wherever the thing is let go, it flies into the moon's
        /// EatPoint. Disabling the drag component stops it from being grabbed again.
        /// </summary>
        void OnUpThing(DragEvent3D de)
        {
            if (_talkInfo != null && _talkInfo.IsPlaying)
            {
                _talkInfo.Stop(fade:false, immediate:true);
            }

            de.enabled = false;

            // Flight time is half the distance, capped at 0.5s; at distance 0.6 it is 0.3s, and at
            // distance 2 it would be 1s, capped to 0.5s.
            float dura = Vector3.Distance(de.transform.position, _moon.EatPoint.position) * 0.5f;
            dura = dura > 0.5f ? 0.5f : dura;
            
            de.transform.DOMove(_moon.EatPoint.position, dura).SetEase(Ease.Linear).SetLink(de.gameObject);
            de.transform.DOScale(0.2f, dura).SetLink(de.gameObject);

            ChineseCharacterUtility.StartCor(RefSObject, MoonEatThings(dura, de.gameObject));
            UnbindTVButton(de.gameObject);
        }

        IEnumerator MoonEatThings(float duration, GameObject thing)
        {
            yield return Coro.Wait(duration);
            thing.SetActive(false);

            _moon.PlayEat();

            // The 2.3s covers the eat animation before the next round begins.
            yield return Coro.Wait(2.3f);

            _currentInteractionIndex++;

            // With two interactions, the sequence ends after the second thing is eaten.
            if (_currentInteractionIndex >= interactions.Count)
            {
                Finish();
                if (_isTV)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
            }
            else
            {
                ChineseCharacterUtility.StartCor(RefSObject, MoonStartTalk());
            }
        }

        void StartEatHint(string audioKey, float delay = 5f)
        {
            if (!_isTV)
            {
                _eatHintCor = ChineseCharacterUtility.StartCor(RefSObject, HintRepeat(delay, audioKey));
            }
        }

        void StopEatHint()
        {
            if (_eatHintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_eatHintCor);
            }
            HideEatGuide();
        }
        
        /// <summary>
        /// Loops until StopEatHint removes it; each pass shows the guide (a no-op if already shown)
        /// and replays the line, waiting its length plus 5s.
        /// </summary>
        IEnumerator HintRepeat(float delay, string audioKey)
        {
            yield return Coro.Wait(delay);
            while (true)
            {
                ShowEatGuide();
                yield return Coro.Wait(Audio.Voice.Play(audioKey).Length + 5f);
            }
        }

        void ShowEatGuide()
        {
            if (!_isShowingEatGuide)
            {
                _isShowingEatGuide = true;
                // The guide runs from 0.2 units below the thing to the moon's EatPoint.
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", changeThintsList[_currentInteractionIndex].position - Vector3.up * 0.2f, _moon.EatPoint.position);
            }
        }

        void HideEatGuide()
        {
            _isShowingEatGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Round 0 goes straight to its game. Round 1 opens the painting window and loads the paint
        /// material and brush texture while the moon speaks, then waits for the window.
        /// </summary>
        IEnumerator MoonStartTalk()
        {
            if (_currentInteractionIndex != 0)
            {
                switch (_currentInteractionIndex)
                {
                    case 1:
                        _isWaitingUIShow = true;
                        ShowUI();
                        PaintMoon paintMoon = interactions[1] as PaintMoon;
                        paintMoon.LoadPaintMat();
                        paintMoon.LoadBrushTex();
                        break;
                }

                _moon.PlayTalk();
                if (_currentInteractionIndex == 1)
                {
                    yield return Coro.Wait(Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue006.ogg").Length);
                }
                else
                {
                    yield return Coro.Wait(Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue007.ogg").Length);
                }
                _moon.PlayIdle();
            }

            // Polls once per frame until ShowUI clears the flag.
            while (_isWaitingUIShow)
            {
                yield return null;
            }
            
            yield return Coro.Wait(0.1f);

            interactions[_currentInteractionIndex].gameObject.SetActive(true);
            interactions[_currentInteractionIndex].Init(OnFinishStep);
            interactions[_currentInteractionIndex].StartInteraction();
        }
        
        private async void ShowUI()
        {
            await AppCore.UI.ShowAsync(UIs.WndChangeMoon0x6708);

            // The await can finish after this widget is disposed; returning early leaves its
            // fields untouched.
            if (IsDisposed)
                return;
            _isWaitingUIShow = false;
        }

        void Finish()
        {
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Closes the painting window and releases any thing still bound to the remote.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.WndChangeMoon0x6708);

            if (_curBindTVButtonGo != null)
            {
                UnbindTVButton(_curBindTVButtonGo);
            }
        }

        /// <summary>
        /// Only one thing is bound at a time; a second call is ignored until UnbindTVButton runs.
        /// </summary>
        private void BindTVButton(GameObject go)
        {
            if (!_isTV || _isBindTVButton)
                return;
            _isBindTVButton = true;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, go);
            _curBindTVButtonGo = go;
            SetDefaultButton(go);
        }

        private void UnbindTVButton(GameObject itemObj)
        {
            if (!_isTV || !_isBindTVButton)
                return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, itemObj);
            _curBindTVButtonGo = null;
            _isBindTVButton = false;
            // Hides the remote cursor once the thing has been released.
            RemoteControlManager.IsShowCursor = false;
        }
        
        private void SetDefaultButton(GameObject itemObj)
        {
            if (!_isTV)
                return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
        }

        #region finder

        protected MoonChangeToThingsInteraction(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            // The path is resolved under outParent, not under this widget's transform.
            ShowEffect = BaseView.FindObject("月亮/变成物品点/道具展示" , outParent);
        }
        #endregion

    }
}
