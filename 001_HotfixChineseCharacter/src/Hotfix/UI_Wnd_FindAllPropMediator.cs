/*
 * Runs a short character scene around a prop hunt on the map. A notice with a bool starts one of
 * two coroutines on the "MapArea" area: true runs the sad opening, false runs the happy closing.
 * Both coroutines block input and car movement while they set up. Each then puts the shared
 * character object under a start or end anchor, plays a voice clip and waits for the clip's
 * length. The area is looked up in OnRegistered, so notices must come after registration.
 * OnRemoved stops any sequence still running and always sends the cancel-shielding notice.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;
using Animator = UnityEngine.Animator;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_FindAllPropMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_FindAllPropMediator";

        //View组件对应脚本
        private readonly UI_Wnd_FindAllPropView _view;

        /// <summary>
        /// Area whose coroutine runner hosts both sequences. It is set in OnRegistered and used by
        /// HandleNotices and OnRemoved, so it is null before registration.
        /// </summary>
        private SArea _area;
        /// <summary>
        /// Ids of the running sequences, kept so OnRemoved can stop them. They are only cleared
        /// there, not when a coroutine finishes.
        /// </summary>
        private CoroutineID _startShowCor;
        private CoroutineID _endShowCor;
    
        //构造函数
        public UI_Wnd_FindAllPropMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FindAllPropView;
        }

        protected override void OnRegistered()
        {
            _area = SGlobal.CurrentScene.GetArea("MapArea");
        }
        protected override void OnRemoved()
        {
            // Each id is checked and removed on its own, because either sequence, or both, may
            // still be running.
            if (_endShowCor != null)
            {
                _area.Coroutine.Remove(_endShowCor);
                _endShowCor = null;
            }

            if (_startShowCor != null)
            {
                _area.Coroutine.Remove(_startShowCor);
                _startShowCor = null;
            }
            // Sent whether or not a sequence was running. Both sequences send the shielding notice
            // before their first wait, and this release covers a removal that cuts them off.
            SendNotification("appcmd_cancel_shielding_all_operation");
        }
    
        public override List<string> ListenNotices()
        {
            List<string> noticeNames = new List<string>();
            noticeNames.Add("mappropinstancecmds_set_find_laster_prop_info");
            
            return noticeNames;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "mappropinstancecmds_set_find_laster_prop_info")
            {
                // Each notice starts a new coroutine and overwrites the stored id for that kind.
                bool isStart = (bool)args[0];
                if (isStart)
                {
                    _startShowCor = _area.Coroutine.Add(_area, StartShow());
                }
                else
                {
                    _endShowCor = _area.Coroutine.Add(_area, EndShow());
                }
            }
        }
        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {
            // Moving the window to first sibling draws it behind its siblings. Background and
            // character stay hidden until a sequence turns them on.
            _view.transform.SetAsFirstSibling();
            _view.Bg.SetActive(false);
            _view.CharacterObj.SetActive(false);
        }

        #region PrivateMethod

        private IEnumerator StartShow()
        {
            // Input and car movement are locked only for the 0.5 s delay. Both are released before
            // the voice starts, so the player can still move while the sad clip plays.
            SendNotification("appcmd_shielding_all_operation");
            SendNotification("vehicleworldcmds_car_move_limit", false);
            yield return Coro.Wait(0.5f);
            SendNotification("appcmd_cancel_shielding_all_operation");
            SendNotification("vehicleworldcmds_car_move_limit", true);

            // The clip length returned by Play drives the wait below. The character therefore
            // stays on screen exactly as long as the voice.
            float sadAudioLength = Audio.Voice.Play("$voice/vs6901034.ogg").Length;
            _view.Bg.SetActive(true);
            // Re-parenting and then zeroing localPosition puts the character on the start anchor.
            // EndShow reuses the same object with the other anchor.
            _view.CharacterObj.transform.SetParent(_view.StartShowPos.transform);
            _view.CharacterObj.transform.localPosition = Vector3.zero;
            _view.CharacterObj.SetActive(true);
            _view.CharacterObj_Animator.SetTrigger("Sad");
            yield return Coro.Wait(sadAudioLength);
            _view.CharacterObj.SetActive(false);
            _view.Bg.SetActive(false);
            // The character and background are hidden and the hint is requested, but this window
            // stays open.
            SendNotification("mapcmds_register_find_prop_hint");
        }

        private IEnumerator EndShow()
        {
            // Unlike StartShow, the locks stay on for the whole closing. That is 0.3 s, then the
            // happy clip's length, then 1 s of idle: with a 2 s clip, about 3.3 s in total.
            SendNotification("appcmd_shielding_all_operation");
            SendNotification("mappropinstancecmds_find_all_props_show_ui", true);
            SendNotification("vehicleworldcmds_car_move_limit", false);
            yield return Coro.Wait(0.3f);
            _view.Bg.SetActive(true);
            _view.CharacterObj.transform.SetParent(_view.EndShowPos.transform);
            _view.CharacterObj.transform.localPosition = Vector3.zero;
            _view.CharacterObj.SetActive(true);
            _view.CharacterObj_Animator.SetTrigger("Happy");
            PlayEffect();
            float happyAudioLength = Audio.Voice.Play("$voice/vs6901033.ogg").Length;
            yield return Coro.Wait(happyAudioLength);
            _view.CharacterObj_Animator.SetTrigger("Idle");
            yield return Coro.Wait(1f);
            // This notice goes through AppCore.Facade directly instead of the mediator's
            // SendNotification.
            AppCore.Facade.SendNotification("mapcmds_set_show_task",false);
            SendNotification("appcmd_cancel_shielding_all_operation");
            SendNotification("vehicleworldcmds_car_move_limit", true);
            SendNotification("mappropinstancecmds_find_all_props_show_ui", false);

            // The window closes itself as the last step, after all locks and the props UI flag are
            // released.
            AppCore.UI.Close(UIs.WndFindAllProp);
        }

        /// <summary>
        /// Loads the effect prefab under the window and applies one of two transform presets stored
        /// on its EffectIdentity, chosen by screen aspect ratio.
        /// </summary>
        private void PlayEffect()
        {
            Transform effect = EffectManager.Load("vehicleworld/effect/彩带特效/彩带特效.prefab", _view.transform);
            float screenScale = (float) UnityEngine.Screen.width / (float) UnityEngine.Screen.height;
            EffectIdentity.TransformInfo transformInfo = effect.GetComponent<EffectIdentity>().GetTransformInfo("16：9");
            // 1.7777778 is 16/9. A 1920x1080 screen gives the same value, which is not above it,
            // so the "16：9" preset stays. A 2340x1080 screen gives about 2.17 and switches to
            // "23:10". The two keys are passed exactly as written, and only the first uses a
            // full-width colon.
            if (screenScale > 1.7777778f)
            {
                transformInfo = effect.GetComponent<EffectIdentity>().GetTransformInfo("23:10");
            }
            effect.localPosition = transformInfo.localPosition;
            effect.localScale = transformInfo.localScale;
        }
        #endregion
    
    }
}
