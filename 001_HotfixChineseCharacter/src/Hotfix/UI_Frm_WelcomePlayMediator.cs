/*
 * Drives the welcome screen. A coroutine fills the loading bar, then pops in the play button.
 * Pressing the button enlarges it, and releasing it runs an exit animation and then sends the
 * start-play notification. The mediator also forwards appcmd_game_ready straight to
 * appcmd_start_play_game. Animations use DOTween on the view's transforms, and coroutines are
 * registered on the current scene. The ScaleWidget and pointer handlers are set up only after the
 * button's pop-in tween finishes, and OnRemoved unhooks those handlers if they were registered.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix
{
	public class UI_Frm_WelcomePlayMediator : ViewMediator
	{
        public const string NAME = "UI_Frm_WelcomePlayMediator";
        private readonly UI_Frm_WelcomePlayView _view;

        /// <summary>
        /// Gates the last stretch of the loading bar: while it is false the bar stops at 98%.
        /// </summary>
        private bool _isReady;
        /// <summary>
        /// Kept so OnRemoved can unhook exactly the handlers that were registered; it stays null
        /// until the button tween finishes.
        /// </summary>
        private UGUIEventHandleData[] _eventDatas;
        private ScaleWidget _scale;

        public UI_Frm_WelcomePlayMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_WelcomePlayView;
        }

        protected override void OnRegistered()
        {
            _isReady = false;
            _view.ButtonObj.SetActive(false);
            _view.loadingObj.SetActive(false);
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("appcmd_game_ready");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // A game-ready notice requests play at once, whether or not the button was used.
            if (name == "appcmd_game_ready")
            {
                SendNotification("appcmd_start_play_game");
            }
        }

        private void PlayLoading()
        {
            // Resets the bar to zero width at the 17-unit height that the coroutine also uses.
            _view.loadingBarRt.sizeDelta = new Vector2(0, 17);
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,PlayLoadingCor());
        }

        private void ShowPlayBtn()
        {
            _view.ButtonObj.SetActive(true);
            _view.ButtonObj.transform.localScale = Vector3.zero;
            // The button grows from zero to full size in 0.5 s with an overshoot. Input is wired
            // only afterwards, so presses during the pop-in reach no handler of this mediator.
            _view.ButtonObj.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete((() =>
            {
                if (this != null)
                {
                    _scale = AddWidget<ScaleWidget>(_view.ButtonObj.transform);
                    _eventDatas = new UGUIEventHandleData[2];
                    _eventDatas[0] = new UGUIEventHandleData(UGUIEventName.PointerDown, OnDwonBtn);
                    _eventDatas[1] = new UGUIEventHandleData(UGUIEventName.PointerUp, OnUpBtn);

                    _view.ButtonObj.HandleUGUIEvents(_eventDatas);                  
                }
            }));

            _view.loadingObj.SetActive(false);
            
            Sound.Play("vehicleworld/audio/sound/common/sfxs6901001.ogg");
        }

        private void OnDwonBtn(PointerEventData obj)
        {
            // _scale is set here because this handler is registered in the same callback that
            // creates it.
            _scale.Reset();
            // The pressed state is 1.35 times the original scale, so an OriScale of 1 gives 1.35.
            _view.ButtonObj.transform.localScale = Vector3.one * _scale.OriScale * 1.35f;
            
            Sound.Play("vehicleworld/audio/sound/common/sfxs6901002.ogg");
        }
        
        private void OnUpBtn(PointerEventData obj)
        {
            // Restores the original scale before the exit sequence starts.
            _view.ButtonObj.transform.localScale = Vector3.one * _scale.OriScale;
            ClickPlay();
        }

        private void ClickPlay()
        {
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,PlayWelcomeOpen());
        }

        
        public void Hide()
        {
            _view.gameObject.SetActive(false);
        }

        private IEnumerator PlayWelcomeOpen()
        {           
            Sound.Play("vehicleworld/audio/sound/common/sfxs6901003.ogg");
            
            // Blendable moves let these offsets combine with other move tweens on the same
            // transforms. The title moves up 1000 units and the button moves down 1000 units, each
            // in 0.35 s.
            _view.gameNameTrans.DOBlendableMoveBy(Vector3.up * 1000, 0.35f).SetEase(Ease.Linear);
            _view.ButtonObj.transform.DOBlendableMoveBy(Vector3.up * -1000, 0.35f).SetEase(Ease.Linear);

            // Boards slide along their own up axis, last child first, 0.05 s apart. With 4 boards,
            // start-play is sent 4×0.05 + 0.35 = 0.55 s after the loop begins.
            for (var i = _view.backBoards.Length - 1; i >= 0; i--)
            {
                _view.backBoards[i].DOBlendableMoveBy(_view.backBoards[i].up * 1000, 0.35f).SetEase(Ease.Linear);
                yield return Coro.Wait(0.05f);
            }
            
            yield return Coro.Wait(0.35f);
            SendNotification("appcmd_start_play_game");
        }

        private IEnumerator PlayLoadingCor()
        {
            yield return Coro.Wait(0.3f);
            Voice.Play("$voice/vs6901001.ogg");
            _view.loadingObj.SetActive(true);

            var p = 0f;
            var sizeDelta = new Vector2(0, 17);
            var rt = _view.loadingBarRt;

            // Progress p rises at 0.8 per second up to 0.85. Past that, it rises at 1 per second
            // once _isReady is true; otherwise it crawls at 0.1 per second and is clamped to 0.98,
            // so the loop keeps running while _isReady is false. From 0, p passes 0.85 after about
            // 1.06 s.
            while (p < 1)
            {
                yield return Coro.Wait(Time.deltaTime);
                if (p > 0.85f)
                {
                    if (_isReady)
                    {
                        p += Time.deltaTime;
                    }
                    else
                    {
                        if (p > 0.98f)
                        {
                            p = 0.98f;
                        }
                        else
                        {
                            p += Time.deltaTime * 0.1f;
                            if (p > 0.98f)
                            {
                                p = 0.98f;
                            }
                        }
                    }
                }
                else
                {
                    p += Time.deltaTime * 0.8f;
                }

                if (p > 1)
                {
                    p = 1;
                }
                // Full width is 737 units, so p = 0.5 gives a bar 368.5 wide.
                sizeDelta.x = p * 737;
                rt.sizeDelta = sizeDelta;
            }

            yield return Coro.Wait(0.1f);
            ShowPlayBtn();
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Handlers exist only if the pop-in tween completed.
            if (_eventDatas != null)
            {
                _view.ButtonObj.UnHandleUGUIEvents(_eventDatas);
            }
        }
	}
}
