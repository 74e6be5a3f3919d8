/*
 * Drives a loading and no-network overlay for the course video view. It switches which of the
 * Loading, View and NoNetwork objects is visible. While loading, a repeating scene timer flips the
 * Xiao_di_da object's horizontal scale every 0.25 seconds. Init must run before the show and hide
 * methods, because it finds the Tip text and creates that timer. ShowLoading records a start time,
 * and HideLoading waits until more than 0.3 seconds have passed since then before revealing the
 * view. OnDispose removes both timers from the current scene.
 */
using App.Main;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class LoadingAndNetWidget : BaseWidget
    {
        private UI_Wnd_CcourseVideoView _view;
        private ITimeHandler _intervalTimeHandler;
        private ITimeHandler _waitTimeHandler;
        /// <summary>
        /// Holds either 1 or -1. IntervalCall negates it on each tick to mirror the image.
        /// </summary>
        private int _scaleX = 1;
        /// <summary>
        /// Realtime timestamp set by ShowLoading. HideLoading measures elapsed time from it.
        /// </summary>
        private float _showTime;
        private TextMeshProUGUI _tip;
        public void Init(UI_Wnd_CcourseVideoView view)
        {
            _view = view;
            _tip = BaseView
                .FindObject("Tip", _view.NoNetwork.transform)
                .GetComponent<TextMeshProUGUI>();
            // Ticks every 0.25 seconds. ShowLoading and HideNoNetwork start it, and HideLoading
            // and ShowNoNetwork stop it.
            _intervalTimeHandler = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, IntervalCall
                , 0.25f, false, false);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_intervalTimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_intervalTimeHandler);
            }
            if (_waitTimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_waitTimeHandler);
            }
        }

        private void IntervalCall(int t)
        {
            // Alternates 1, -1, 1, so the object is mirrored on each tick.
            _scaleX *= -1;
            _view.Xiao_di_da.transform.localScale = new Vector3(_scaleX, 1, 1);
        }

        public bool IsFailState()
        {
            // Failure is read from the NoNetwork object's visibility, so it stays true until
            // ShowLoading or HideNoNetwork hides that object.
            return _view.NoNetwork.activeSelf;
        }
        public void ShowLoading()
        {
            _showTime = Time.realtimeSinceStartup;
            _view.Loading.SetActive(true);
            _view.View.SetActive(false);
            _view.NoNetwork.SetActive(false);
            _intervalTimeHandler.Start();
        }
        public void HideLoading(Action showAction)
        {
            // If 0.3 seconds or less have passed, the call re-runs itself after the elapsed time
            // plus 0.01 s. For example, 0.1 s elapsed schedules a check after 0.11 s (0.21 s
            // elapsed), then one after 0.22 s (about 0.43 s elapsed), which passes the test.
            var delayTime = Time.realtimeSinceStartup - _showTime;
            if (delayTime > 0.3f)
            {
                _view.Loading.SetActive(false);
                _view.NoNetwork.SetActive(false);
                // The video view stays hidden when IsHarmony returns true.
                _view.View.SetActive(!ChineseCharacterUtility.IsHarmony());
                _intervalTimeHandler.Stop();
                showAction?.Invoke();
            }
            else
            {
                _waitTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    HideLoading(showAction);
                }, delayTime + 0.01f, true);
            }
        }
        public void ShowNoNetwork(string msg)
        {
            _view.Loading.SetActive(false);
            _view.View.SetActive(false);
            if (string.IsNullOrEmpty(msg))
            {
                // A null or empty message falls back to the text stored under key 100005.
                msg = AppCore.GetText("100005");
            }
            _tip.text = msg;
            _view.NoNetwork.SetActive(true);
            _intervalTimeHandler.Stop();
        }
        public void HideNoNetwork()
        {
            _view.NoNetwork.SetActive(false);
            _view.Loading.SetActive(true);
            _intervalTimeHandler.Start();
        }

        protected LoadingAndNetWidget(Transform trans) : base(trans)
        {
        }
    }
}
