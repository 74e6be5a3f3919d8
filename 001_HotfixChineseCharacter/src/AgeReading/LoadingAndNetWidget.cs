/*
 * Switches a video-play view between three panels (Loading, NoNetwork and the content View) and
 * animates a loading figure by mirroring it every 0.25 s with a repeating timer. Init must run
 * first, because it finds the Tip text and creates the interval timer that the show and hide
 * methods start and stop. HideLoading keeps the loading panel up for more than 0.3 s after
 * ShowLoading by rescheduling itself with a timeout. Disposal removes both timers from the current
 * scene.
 */
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class LoadingAndNetWidget : BaseWidget
    {
        /// <summary>
        /// Alternates between 1 and -1; each tick multiplies it by -1 so the figure's x scale
        /// flips.
        /// </summary>
        private int _scaleX = 1;
        private UI_Wnd_VideoPlayViewView _view;
        private ITimeHandler _intervalTimeHandler;
        private ITimeHandler _waitTimeHandler;
        private float _showTime;
        private TextMeshProUGUI _tip;

        public void Init(UI_Wnd_VideoPlayViewView view)
        {
            _view = view;
            _tip = BaseView.FindObject("Tip", _view.NoNetwork.transform).GetComponent<TextMeshProUGUI>();
            // ShowLoading and HideNoNetwork call Start on this handler, so they fail if Init has
            // not run.
            _intervalTimeHandler =
                SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, IntervalCall, 0.25f, false, false);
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
            _scaleX *= -1;
            _view.Xiao_di_da.transform.localScale = new Vector3(_scaleX, 1, 1);
        }

        /// <summary>
        /// True only while the NoNetwork panel is active, that is, after ShowNoNetwork and before
        /// HideNoNetwork, ShowLoading or a completed HideLoading.
        /// </summary>
        public bool IsFailState()
        {
            return _view.NoNetwork.activeSelf;
        }

        public void ShowLoading()
        {
            // Real time since startup is not affected by time scale; HideLoading measures the
            // minimum display time from here.
            _showTime = Time.realtimeSinceStartup;
            _view.Loading.SetActive(true);
            _view.View.SetActive(false);
            _view.NoNetwork.SetActive(false);
            _intervalTimeHandler.Start();
        }


        public void HideLoading(System.Action showAction)
        {
            float time = Time.realtimeSinceStartup - _showTime;
            // The retry delay is the elapsed time plus 0.01 s, not the remainder. Shown at 0 and
            // called at 0.1, it waits 0.11 s; at 0.21 it waits 0.22 s; at 0.43 it hides.
            if (time > 0.3f)
            {
                _view.Loading.SetActive(false);
                _view.NoNetwork.SetActive(false);
                _view.View.SetActive(true);
                _intervalTimeHandler.Stop();
                showAction?.Invoke();
            }
            else
            {
                _waitTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => HideLoading(showAction), time + 0.01f, true);
            }
        }


        public void ShowNoNetwork(string msg)
        {
            _view.Loading.SetActive(false);
            _view.View.SetActive(false);
            // A null or empty message falls back to the text for key "100005".
            if (string.IsNullOrEmpty(msg))
            {
                msg = AppCore.GetText("100005");
            }

            _tip.text = msg;
            _view.NoNetwork.SetActive(true);
            _intervalTimeHandler.Stop();
        }


        /// <summary>
        /// Goes back to loading and restarts the animation; View stays hidden until HideLoading.
        /// </summary>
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
