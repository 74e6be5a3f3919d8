/*
 * Runs the duck-into-house game. It builds the house controller and one duck widget per child of
 * the duck parent, treating the last child as a guidance duck that is shown first and does not
 * wander. After the opening voice, a finger guide points from a duck to the house. When the
 * guidance duck enters, the other ducks are initialised, and each later entry goes through
 * HitHouse. Five such entries end the game with a closing voice, then the finish notification and
 * callback. On TV, remote Enter or a click sends a duck jumping home, and _isAutoMoveOver lets
 * only one go until its entry callback resets it.
 */
using System;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5165
{
    public class In_GameTick : BaseWidgetWithSObject
    {
        public In_HouseController houseCtrl;
        public List<In_DuckController> ducks;
        public In_DuckController guidanceDuck;
        public GameObject DuckParent { get; private set; }

        /// <summary>
        /// Counts ducks that reached the house through HitHouse; the guidance duck is not counted.
        /// </summary>
        private int _progressNum = 0;

        private bool _isFirstGuidance = true;

        private bool _isFinish;

        private string _clipName = "z_0x5165.seg/audio/voice/vxzru001.ogg";

        /// <summary>
        /// TV-only gate: sending a duck home clears it, and the next entry callback sets it again.
        /// </summary>
        private bool _isAutoMoveOver = true;

        #region 回调

        /// <summary>
        /// Holds the duck paused for the current finger guide. It is kept between guides so the
        /// hand keeps pointing at the same duck until that duck is housed.
        /// </summary>
        private In_DuckController _tempDuck;
        #endregion

        private Camera _sceneCamera;

        private Action _finishCallBack;

        private AudioHintManagerWidget _audioHintManager;

        /// <summary>
        /// Stays set while a guide is showing, so repeated hint callbacks do not redraw it; a grab
        /// or a TV selection clears it.
        /// </summary>
        private bool _isFingerGuide;

        private bool _isTv;

        protected In_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            DuckParent = BaseView.FindObject("鸭子们", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void Init(Action finishCallBack, Transform house, GameObject character)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
            houseCtrl = this.AddWidget<In_HouseController>(house);
            houseCtrl.SetCharacter(character);
            // Every child except the last becomes a regular duck, so DuckParent needs at least one
            // child. Each duck's FindOutside reads the path and points from this widget's
            // transform.
            ducks = new List<In_DuckController>(DuckParent.transform.childCount - 1);
            for (int i = 0; i < DuckParent.transform.childCount - 1; i++)
            {
                ducks.Add(this.AddWidget<In_DuckController>(DuckParent.transform.GetChild(i)));
                ducks[i].FindOutside(transform);
            }
            guidanceDuck = this.AddWidget<In_DuckController>(DuckParent.transform.GetChild(DuckParent.transform.childCount - 1));
            guidanceDuck.FindOutside(transform);
            BeginFirstGuidance();
            // The finish callback is read only in HitHouse's delayed finish, which cannot run
            // before the regular ducks exist.
            _finishCallBack = finishCallBack;
        }

        private void HitHouse(In_DuckController duck)
        {
            if (_isTv)
                _isAutoMoveOver = true;
            _audioHintManager.StartHint(_clipName);
            // Removing the housed duck keeps FingerGuidance and the TV Enter handler from choosing
            // it.
            ducks.Remove(duck);
            if (duck == _tempDuck)
            {
                _tempDuck = null;
            }

            houseCtrl.PlayDuckIn();
            _progressNum++;

            if (_progressNum == 10)
            {
                // On the tenth entry, each remaining duck drops targets 4–11 through
                // RemoveTargets.
                ChangeDuckData();
            }

            // The fifth entry ends the game: TV input is unbound, the guide and hint stop, and the
            // finish actions wait for the length of the closing voice clip.
            if (_progressNum == 5)
            {
                if (_isTv)
                    UnBindTvButton();
                _isFinish = true;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _audioHintManager.StopHint(false);
                ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x5165.seg/audio/voice/vxzru002.ogg").Length, () =>
                {
                    AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                    _finishCallBack?.Invoke();
                });
            }
        }

        private void ChangeDuckData()
        {
            for (int i = 0; i < ducks.Count; i++)
            {
                ducks[i].RemoveTargets();
            }
        }

        private void BeginFirstGuidance()
        {
            // isAutoMove is false, so the guidance duck stands still with its collider off until
            // the intro ends. Its house entry calls FirstGuidanceFinish instead of HitHouse.
            guidanceDuck.Init(FirstGuidanceFinish, DownCallBack, UpCallBack, houseCtrl.ShowCharacter, false);
            // The delay is the intro clip length plus 0.3 s. After it, the guide, the collider and
            // the repeating hint start, and the hint's callback redraws the finger guide.
            ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play(_clipName).Length + 0.3f, () =>
            {
                FingerGuidance();
                guidanceDuck.Box.enabled = true;
                _audioHintManager.SetHintCallback(FingerGuidance, false);
                _audioHintManager.StartHint(_clipName);
                if (_isTv)
                    BindTvButton();
            });
        }

        private void FirstGuidanceFinish(In_DuckController duck)
        {
            if (_isTv)
                _isAutoMoveOver = true;
            _isFirstGuidance = false;
            houseCtrl.PlayDuckIn();
            // Regular ducks are initialised only here, so none wander or count toward progress
            // before the guidance duck is housed.
            for (int i = 0; i < ducks.Count; i++)
            {
                ducks[i].Init(HitHouse, DownCallBack, UpCallBack, houseCtrl.ShowCharacter);
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StartHint(_clipName);
        }

        //指示手
        private void FingerGuidance()
        {
            if (_isFingerGuide)
            {
                return;
            }
            // The guide starts 0.2 left of and 0.5 above the duck in world space. That point goes
            // to the screen through the scene camera and back into UI-camera world space, so the
            // overlay hand lines up with the 3D duck.
            Vector3 formVec = Vector3.zero;
            if (_isFirstGuidance)
            {
                guidanceDuck.PauseMove();
                formVec = AppCore.UI.uiCamera.ScreenToWorldPoint(
                    _sceneCamera.WorldToScreenPoint(guidanceDuck.transform.position + new Vector3(-0.2f, 0.5f, 0)));
            }
            else
            {
                if (_tempDuck == null)
                {
                    // A random regular duck is chosen only when none is held over from an earlier
                    // guide; ducks must not be empty here.
                    _tempDuck = ducks[Random.Range(0, ducks.Count)];
                }
                _tempDuck.PauseMove();
                formVec = AppCore.UI.uiCamera.ScreenToWorldPoint(
                    _sceneCamera.WorldToScreenPoint(_tempDuck.transform.position + new Vector3(-0.2f, 0.5f, 0)));
            }

            Vector3 screenPos = houseCtrl.transform.position;
            Vector3 toVec = AppCore.UI.uiCamera.ScreenToWorldPoint(_sceneCamera.WorldToScreenPoint(screenPos));

            // TV shows a click guide at the duck; other devices show a drag guide from the duck to
            // the house.
            if (_isTv)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", formVec, true);
            }
            else
            {
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", formVec, toVec, true);
            }

            _isFingerGuide = true;
        }

        private void UpCallBack()
        {
            // Restarting the hint after a release resets its countdown; once the game is finished
            // it stays stopped.
            _audioHintManager.StopHint(false);
            if (!_isFinish)
            {
                _audioHintManager.StartHint(_clipName);
            }
        }

        private void DownCallBack(In_DuckController downCtrl)
        {
            // If the player grabs a duck other than the one paused for the guide, the paused duck
            // goes back to wandering.
            if (_tempDuck is not null && downCtrl != _tempDuck)
            {
                _tempDuck.AutoMove();
            }

            if (_audioHintManager is not null)
            {
                _audioHintManager.StopHint(false);
            }

            _isFingerGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        #region Tv

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
            // guidanceDuck is bound directly and the other ducks through SetOnClick; both lead to
            // OnClickDuck.
            guidanceDuck.gameObject.OnClick(() => OnClickDuck(guidanceDuck));
            for (int i = 0; i < ducks.Count; i++)
            {
                ducks[i].SetOnClick(OnClickDuck);
            }
        }

        private void OnClickDuck(In_DuckController duck)
        {
            if (!_isAutoMoveOver)
                return;
            duck.JumpMoveToHouse();

            if (_audioHintManager is not null)
            {
                _audioHintManager.StopHint(false);
            }

            _isFingerGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            UpCallBack();
            _isAutoMoveOver = false;
        }

        private void OnEnterButtonPress(object o)
        {
            // Enter is handled only while the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            if (((RemoteControlButton)o) == RemoteControlButton.Enter)
            {
                
                if (!_isAutoMoveOver)
                    return;
                if (_isFirstGuidance)
                {
                    guidanceDuck.JumpMoveToHouse();
                }
                else
                {
                    // Picks the first regular duck in list order that is not yet in the house.
                    for (int i = 0; i < ducks.Count; i++)
                    {
                        if (!ducks[i].isInHouse)
                        {
                            ducks[i].JumpMoveToHouse();
                            break;
                        }
                    }
                }

                if (_audioHintManager is not null)
                {
                    _audioHintManager.StopHint(false);
                }

                _isFingerGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                UpCallBack();
                // Clearing the gate ignores further presses until the sent duck's entry callback
                // sets it again.
                _isAutoMoveOver = false;
            }
        }
        
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        #endregion

        #region Dispose

        protected override void OnDispose()
        {
            base.OnDispose();
            
            // Removes the Enter handler added in BindTvButton; HitHouse also removes it when the
            // game finishes.
            if (_isTv)
                UnBindTvButton();
        }
        
        #endregion
    }
}
