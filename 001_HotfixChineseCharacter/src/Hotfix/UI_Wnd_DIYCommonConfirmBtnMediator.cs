/*
 * Shows and hides the DIY workshop's shared confirm button in response to notifications. Showing
 * drops the button from its recorded height to −100 with a bounce; unless skip mode is on, it then
 * starts a repeating tip effect with sound, either at once or after a timeout of 5. A click in
 * skip mode sends a skip notification and hides the button; otherwise it moves to the next area
 * and stops voices. The tip timer and coroutine are kept in fields so a hide, a decoration
 * operation or removal can cancel them.
 */
using System.Collections.Generic;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using DG.Tweening;
using static ILRuntime.Redstone.ILRSCoroutine;
using App.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class UI_Wnd_DIYCommonConfirmBtnMediator : ViewMediator
    {
        #region componentDefine

        public const string NAME = "UI_Wnd_DIYCommonConfirmBtnMediator";

        private readonly UI_Wnd_DIYCommonConfirmBtnView _view;
        private DIYAssemblyProxy _assemblyProxy;
        
        private SArea _area;
        private ITimeHandler _tipHandler;
        
        private CoroutineID _soundCorID;

        private Vector3 _tipPos;
        private float _confirmIniY;
        /// <summary>
        /// Set by the skip-button notification and never cleared in this class, so every later
        /// click takes the skip branch.
        /// </summary>
        private bool _isDisPlay; //整体摆放出来
        /// <summary>
        /// Stops ShowConfirmBtn from restarting while the button is shown; HideConfirmBtn clears it
        /// at once rather than after its tween.
        /// </summary>
        private bool _isShowing;

        #endregion

        public UI_Wnd_DIYCommonConfirmBtnMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_DIYCommonConfirmBtnView;
        }

        protected override void OnRegistered()
        {
            _area = SGlobal.CurrentScene.GetOrCreateArea("DIYWorkShopArea");
            _assemblyProxy = AppCore.Facade.GetProxy<DIYAssemblyProxy>("DIYAssemblyProxy");
            _view.ConfirmBtn.GetComponent<Button>().onClick.AddListener(OnConfirmBtnClick);
            // This resting height is where each show starts and where hiding returns the button.
            _confirmIniY = _view.ConfirmBtn.transform.localPosition.y;

        }

        private void OnConfirmBtnClick()
        {
            if (_isDisPlay)
            {
                SendNotification("diyworkshopcmds_skip_display_part");
                HideConfirmBtn();
            }
            else
            {
                Sound.Play("vehicleworld/audio/sound/diy/sfxs6903003.ogg");
                SendNotification("diyworkshopcmds_change_to_next_area");
                Voice.StopAll(false, true);
            }
            
            // Runs in both branches so no tip timer or sound loop outlives the click.
            HideConfirmTipEffect();
        }

       
        private void SetCanClick(bool isCanClick)
        {
            _view.ConfirmBtn_Button.interactable = isCanClick;
        }

        private void ShowConfirmBtn(bool isShowEffectImmediately = false)
        {
            if (_isShowing) return;
            _isShowing = true;
            // Killing running tweens stops a pending hide from deactivating the button after this
            // show.
            _view.ConfirmBtn.transform.DOKill();
            _view.ConfirmBtn.SetActive(true);  //解决物理模块正式服报错
            _view.ConfirmBtn.transform.SetLocalY(_confirmIniY);
            (_view.ConfirmBtn.transform as RectTransform).DOAnchorPosY(-100, 0.5f).SetEase(Ease.OutBounce).OnComplete(()=>
            {
                if (_isDisPlay == false)
                {
                    // In skip mode the button appears without the tip effect.
                    ShowConfirmTipEffect(isShowEffectImmediately);
                }
            });
        }
        
        
        private void HideConfirmBtn()
        {
            _view.ConfirmBtn.transform.DOLocalMoveY(_confirmIniY, 0.3f).SetEase(Ease.Linear).OnComplete(()=>
            {
                // SetLink kills the tween if the button is destroyed, and the null check also
                // guards the callback.
                if (_view.ConfirmBtn != null)
                {
                    _view.ConfirmBtn.SetActive(false);
                }
            }).SetLink(_view.ConfirmBtn);
            HideConfirmTipEffect();
            _isShowing = false;
        }

        private void ShowConfirmTipEffect(bool isImmediately = false)
        {
            // Clears any earlier timer or loop first, so repeated calls never stack effects.
            HideConfirmTipEffect();
            if (isImmediately)
            {
                _soundCorID = _area.Coroutine.Add(_area, ShowEffectWithSound());
                return;
            }
            
            // The handler is kept so HideConfirmTipEffect can dispose it before it fires.
            _tipHandler =  _area.Time.AddTimeout(_area, () =>
            {
                _soundCorID = _area.Coroutine.Add(_area, ShowEffectWithSound());
            },5, true);
        }

        System.Collections.IEnumerator ShowEffectWithSound()
        {
            // One cycle lasts 0.65 + 0.65 + 1.7 = 3.0 s: the effect shows with two sounds, then
            // stays hidden for 1.7 s. The loop never ends on its own; HideConfirmTipEffect removes
            // the coroutine.
            while (true)
            {
                _view.TipEffect.SetActive(true);
                Sound.Play("vehicleworld/audio/sound/map/sfxs6903057.ogg");
                yield return Coro.Wait(0.65f);
                Sound.Play("vehicleworld/audio/sound/map/sfxs6903057.ogg");
                yield return Coro.Wait(0.65f);
                _view.TipEffect.SetActive(false);
                yield return Coro.Wait(1.7f);
            }
        }
        
        private void HideConfirmTipEffect()
        {
            
            if (_tipHandler != null)
            {
                _tipHandler.Dispose();
                _tipHandler = null;
            }

            _area.Coroutine.Remove(_soundCorID);
            if (_view.TipEffect.activeSelf)
            {
                _view.TipEffect.SetActive(false);
            }

            
        }

        protected override void OnRemoved()
        {
            HideConfirmTipEffect();
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>
            {
                "diyworkshopcmds_show_confirm_btn",
                "diyworkshopcmds_show_skip_btn",
                "diyworkshopcmds_set_click_step_button",
                "diydecorationcmds_begin_operate",
                "diydecorationcmds_end_operate"
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "diyworkshopcmds_show_confirm_btn":

                    var isShow = (bool) args[0];
                    if (isShow)
                    {
                        // Any second argument, whatever its value, makes the tip start without the
                        // delay.
                        bool ifShowTipImmediately = args.Length > 1;
                        ShowConfirmBtn(ifShowTipImmediately);
                    }
                    else
                    {
                        HideConfirmBtn();
                    }

                    break;
                case "diyworkshopcmds_show_skip_btn":
                    // Skip mode is set before showing so the landing callback leaves out the tip
                    // effect.
                    _isDisPlay = true;
                    ShowConfirmBtn();
                    break;
                case "diyworkshopcmds_set_click_step_button":
                    var isCanClick = (bool) args[0];
                    SetCanClick(isCanClick);
                    break;
                case "diydecorationcmds_begin_operate":
                    // The tip is paused while a decoration operation runs and restarts with the
                    // delay when it ends.
                    HideConfirmTipEffect();
                    break;
                case "diydecorationcmds_end_operate":
                    ShowConfirmTipEffect();
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        
    }
}
