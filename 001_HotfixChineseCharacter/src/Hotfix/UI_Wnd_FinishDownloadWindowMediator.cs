/*
 * Runs the window shown when a download finishes. It slides the panel in, plays a voice line and
 * counts down three seconds in the per-frame update, then sends "to_subpackage" with the stored
 * item ID. OnInitData looks up the proxies, builds the countdown and icon helpers, and wires the
 * close button and the icon click area. It then passes the first entry of the view's data to
 * OnShow. A "will_to_subpackage" notice stops the voice and freezes the countdown.
 */
using App.Main;
using DG.Tweening;
using Hotfix.Table;
using System.Collections.Generic;
using Babybus.Evo.InformationSave;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_FinishDownloadWindowMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_FinishDownloadWindowMediator";
        private readonly UI_Wnd_FinishDownloadWindowView _view;

        private FinishDownloadCountDown _finishDownloadCountDown;
        private FinishDownloadIcon _finishDownloadIcon;
        private IAudioPlaybackInfo _finishDownloadAudioInfo;

        /// <summary>
        /// Set in OnShow. Both the countdown end and the icon click look this ID up in the game
        /// config first and treat it as a story when no game entry exists.
        /// </summary>
        private string _currentPanelItemID;

        /// <summary>
        /// Shared by both buttons and set to true only in OnShow. After one accepted press, neither
        /// the close button nor the icon area responds until the window is shown again.
        /// </summary>
        private bool _couldClick;
        private bool _fireCountDown;
        private bool _countDownPause;
        /// <summary>
        /// Seconds since OnShow. _fireCountDown makes sure the countdown end is handled once, and
        /// _countDownPause freezes the timer.
        /// </summary>
        private float _timer;

        private GameConfigProxy _gameConfigProxy;
        private StoryConfigProxy _storyConfigProxy;
        private GameStateProxy _gameStateProxy;

        public UI_Wnd_FinishDownloadWindowMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FinishDownloadWindowView;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string> { "will_to_subpackage" };
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "will_to_subpackage":
                    // Only OnShow clears the pause, so after this notice the countdown cannot fire
                    // until the window is shown again.
                    Stop();
                    break;
            }
        }

        public override void OnInitData()
        {
            _gameConfigProxy = AppCore.Facade.GetProxy<GameConfigProxy>("GameConfigProxy");
            _storyConfigProxy = AppCore.Facade.GetProxy<StoryConfigProxy>("StoryConfigProxy");
            _gameStateProxy = AppCore.Facade.GetProxy<GameStateProxy>("GameStateProxy");
            _finishDownloadCountDown = new FinishDownloadCountDown(_view.imgCountDownLight.transform, _view.imgCountDownNumber);
            _finishDownloadIcon = new FinishDownloadIcon(_view.rtIcon, _view.imgIconImage, _view.imgFrame, _view.lbNameText);
            _view.gameObject.HandleUpdateEvent(FinishDownloadWindowOnUpdate);
            _view.imgCloseButton.gameObject.ButtonDown(
                () =>
                {
                    // Lets a press through only while armed and no subpackage entry is pending.
                    // Clearing the flag here also disables the icon click area.
                    var result = _couldClick && !_gameStateProxy.WillEnterSubpackage;
                    if (result)
                    {
                        _couldClick = false;
                    }
                    return result;
                },
                () =>
                {
                    AppCore.UI.Close(UIs.WndFinishDownloadWindow);
                },
                1.25f,
                duration: 0.12f,
                immediately: true,
                followGO: null);
            _view.imgClickArea.gameObject.ButtonDown(
                () =>
                {
                    var result = _couldClick && !_gameStateProxy.WillEnterSubpackage;
                    if (result)
                    {
                        _couldClick = false;
                    }
                    return result;
                },
                OnClickIcon,
                1.03f,
                duration: 0.12f,
                immediately: true,
                followGO: _view.rectTransformInfoIconImage.gameObject);
            // A non-string first data entry becomes null through the as cast.
            OnShow(_view.data[0] as string);
        }

        protected override void OnRemoved()
        {
            _view.gameObject.UnHandUpdateEvent(FinishDownloadWindowOnUpdate);
            // Kills the slide-in tween started in OnShow so it does not keep running on a removed
            // window.
            _view.imgWindow.GetComponent<RectTransform>().DOKill();
            _gameStateProxy.FinishDownloadWindowState = false;
            _finishDownloadAudioInfo?.Stop(false, true);
        }

        private void OnShow(string panelItemID)
        {
            // Returns early when the window is already active or a subpackage entry is pending, so
            // a repeat call restarts neither the timer nor the voice or animation.
            if (_view.gameObject.activeSelf || _gameStateProxy.WillEnterSubpackage)
            {
                return;
            }
            _gameStateProxy.FinishDownloadWindowState = true;
            _timer = 0;
            _countDownPause = false;
            _fireCountDown = false;
            _currentPanelItemID = panelItemID;
            _couldClick = true;
            _view.gameObject.SetActive(true);
            _finishDownloadIcon.UpdateView(panelItemID);
            _finishDownloadCountDown.Reset();
            _finishDownloadAudioInfo = Audio.GetVoiceChannel().Play("main/audio/voice/vbbbs00132.mp3", false);
            var rectTransform = _view.imgWindow.GetComponent<RectTransform>();
            // Snaps the window to the layout saved as 屏幕外, then tweens its anchored position over
            // 0.5 s to the one stored as 屏幕内.
            rectTransform.SetRectTransformInfo("屏幕外");
            var anchoredPosition = rectTransform.GetRectTransformInformation("屏幕内").anchorPosition;
            rectTransform.DOAnchorPos(anchoredPosition, 0.5f);
        }

        private void Stop()
        {
            _finishDownloadAudioInfo?.Stop(false, true);
            _countDownPause = true;
        }

        private void FinishDownloadWindowOnUpdate()
        {
            if (!_view.gameObject.activeSelf)
            {
                return;
            }
            if (_countDownPause)
            {
                return;
            }
            // Feeds the growing elapsed time to the countdown effect. For example, 2.99 plus a
            // 0.02 frame gives 3.01 in this branch, and the fire happens on the next frame.
            if (_timer < 3)
            {
                _timer += Time.deltaTime;
                _finishDownloadCountDown.PlayEffect(_timer);
            }
            else if (!_fireCountDown)
            {
                _fireCountDown = true;
                OnCountDownFire();
            }
        }

        private void OnCountDownFire()
        {
            // An item counts as a game when the game config has an entry for its ID, and as a
            // story otherwise. In both cases the same notice carries the ID.
            var panelType = _gameConfigProxy.GetGameConfig(_currentPanelItemID) != null
                ? GameDataProxy.PanelType.Game
                : GameDataProxy.PanelType.Story;
            switch (panelType)
            {
                case GameDataProxy.PanelType.Game:
                    AppCore.Facade.SendNotification("to_subpackage", _currentPanelItemID);
                    break;
                case GameDataProxy.PanelType.Story:
                    _storyConfigProxy.GetStoryConfig(_currentPanelItemID);
                    AppCore.Facade.SendNotification("to_subpackage", _currentPanelItemID);
                    break;
            }
        }

        private void OnClickIcon()
        {
            // In the game branch, the ID and the subpackage voice key come from the game config
            // entry. In the story branch, they come from the story config entry for the same ID.
            var gameConfigItem = _gameConfigProxy.GetGameConfig(_currentPanelItemID);
            var panelType = gameConfigItem != null ? GameDataProxy.PanelType.Game : GameDataProxy.PanelType.Story;
            switch (panelType)
            {
                case GameDataProxy.PanelType.Game:
                    var PanelItemVoiceID = gameConfigItem.NameVoiceKey.GetSubpackageVoiceKey();
                    AppCore.Facade.SendNotification("play_voice_to_subpackage", gameConfigItem.PANELITEMID, PanelItemVoiceID);
                    break;
                case GameDataProxy.PanelType.Story:
                    var storyConfigItem = _storyConfigProxy.GetStoryConfig(_currentPanelItemID);
                    var subpackageVoiceKey = storyConfigItem.NameVoiceKey.GetSubpackageVoiceKey();
                    AppCore.Facade.SendNotification("play_voice_to_subpackage", storyConfigItem.ID, subpackageVoiceKey);
                    break;
            }
        }

        public override void OnInitWidget()
        {
            
        }
    }
}
