/*
 * Shows the paid reborn panel and reports the choice through a callback. Init, run after
 * InitFinder has found the buttons, stores the callback and wires both clicks; Show activates the
 * panel with the cost text and a looping breathing tween. Either click stops the tween, disables
 * both buttons against repeat taps, invokes the callback and hides the panel.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerRebornWidget : BaseWidget
    {
        /// <summary>
        /// First argument is true for reborn and false for close; the second is false on both paths
        /// here.
        /// </summary>
        private Action<bool, bool> _completeRebornCallback;

        private TMP_Text _rebornCostText;
        private Button _rebornButton;
        private Transform _breathRebornButton;
        private Button _closeButton;

        public void Init(Action<bool, bool> action)
        {
            _completeRebornCallback = action;
            // Adds listeners without clearing old ones, so each extra Init call adds another
            // invocation per click.
            _rebornButton.onClick.AddListener(ClickReborn);
            _closeButton.onClick.AddListener(ClickClose);
        }

        public void Show(int rebornCost)
        {
            Log.Info("==============触发复活面板==========", Color.magenta);
            Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00012.ogg");
            gameObject.SetActive(true);
            _rebornButton.enabled = true;
            _closeButton.enabled = true;
            _rebornCostText.text = rebornCost.ToString();
            // Yoyos between the current scale and 1.1 every 0.4 s with -1 loops, running until a
            // click kills it.
            _breathRebornButton.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetLink(_breathRebornButton.gameObject);
        }

        private void ClickReborn()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _breathRebornButton.DOKill();
            _breathRebornButton.localScale = Vector3.one;
            _rebornButton.enabled = false;
            _closeButton.enabled = false;
            _completeRebornCallback?.Invoke(true, false);
            gameObject.SetActive(false);
        }

        private void ClickClose()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _breathRebornButton.DOKill();
            _breathRebornButton.localScale = Vector3.one;
            _rebornButton.enabled = false;
            _closeButton.enabled = false;
            _completeRebornCallback?.Invoke(false, false);
            gameObject.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _completeRebornCallback = null;
            if (_rebornButton != null)
            {
                _rebornButton.onClick.RemoveAllListeners();
            }
            if (_closeButton != null)
            {
                _closeButton.onClick.RemoveAllListeners();
            }
        }

        protected HlTowerRebornWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Relies on sibling order: child 3 is the reborn button, child 4 the close button, and
            // the cost text is child 1 of the button's first child.
            _rebornButton = transform.GetChild(3).GetComponent<Button>();
            _breathRebornButton = _rebornButton.transform.GetChild(0);
            _rebornCostText = _breathRebornButton.GetChild(1).GetComponent<TMP_Text>();
            _closeButton = transform.GetChild(4).GetComponent<Button>();
        }
    }
}
