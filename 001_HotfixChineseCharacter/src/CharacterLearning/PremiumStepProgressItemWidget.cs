/*
 * Drives one step marker in the premium progress bar. It switches between three child visuals for
 * unfinished, current and finished, swaps the root Image sprite to match, and can show a lock and
 * an info bubble. Init must run first, since it fills stateObjs from the root's first three
 * children and stores the sprites. InitLockState finds the lock and bubble and wires both the
 * marker's Button and the bubble's Button to report this widget through the callback. DisposeLock
 * removes those listeners and drops the callback.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class PremiumStepProgressItemWidget:BaseWidget
    {
        public int StepIndex { get; private set; }
        public PremiumInteractionStep.StepState stepType;
        public bool IsLearned { get; set; }
        public GameObject[] stateObjs;
        private  GameObject _lock;
        private GameObject _infoBubble;
        private Button _button;
        private Button _infoBubbleButton;
        // 动效相关
        private Tween _showTween;
        private Action<PremiumStepProgressItemWidget> _unLockCallback;
        /// <summary>
        /// Index 1 is used for the current state and index 0 for both unfinished and finished, so
        /// at least two sprites are needed.
        /// </summary>
        private Sprite[] _sprites;
        /// <summary>
        /// Tells HideInfo whether there is a visible bubble to fade out.
        /// </summary>
        private bool _isShowingInfo;
        /// <summary>
        /// Set once the bubble layout and text are applied, so they are applied only a single time.
        /// </summary>
        private bool _isBubbleInfoState;
        public void Init(int index,PremiumInteractionStep.StepState type,Sprite[] sprites)
        {
            StepIndex = index;
            stepType = type;
            _sprites = sprites;
            // Children 0, 1 and 2 are the unfinished, current and finished visuals that ShowState
            // toggles.
            stateObjs = new GameObject[3];
            for (int i = 0; i < stateObjs.Length; i++)
            {
                stateObjs[i] = transform.GetChild(i).gameObject;
            }
        }
        
        public void SetAnchoredPositionX(float anchoredPositionX)
        {
            // Only x is replaced; y is read back and kept.
            var rectTransform = transform.GetComponent<RectTransform>();
            var anchoredPosition = rectTransform.anchoredPosition;
            anchoredPosition.x = anchoredPositionX;
            rectTransform.anchoredPosition = anchoredPosition;
        }
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void SetCurrent()
        {
            ShowState(1);
            var image = transform.GetComponent<Image>();
            image.sprite = _sprites[1];
            var vsTransform = stateObjs[1].transform;
            // The root starts at 0.4 scale and the current visual at −60°. Over 0.3 s the root
            // grows linearly to 1 while the visual swings to 15°, then the visual settles to 0° in
            // 0.15 s, 0.45 s in all.
            transform.localScale = Vector3.one * 0.4f;
            vsTransform.localEulerAngles = new Vector3(0, 0, -60f);
            var t = DOTween.Sequence()
                .Append(transform.DOScale(Vector3.one,0.3f).SetEase(Ease.Linear).SetLink(gameObject))
                .Join(vsTransform.DOLocalRotate(new Vector3(0, 0, 15), 0.3f).SetLink(vsTransform.gameObject))
                .Append(vsTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.15f).SetLink(vsTransform.gameObject))
                .SetLink(vsTransform.gameObject)
                .SetLink(gameObject);
            
                _showTween = t;
        }

        public void SetUnfinished()
        {
            ShowState(0);
            var image = transform.GetComponent<Image>();
            image.sprite = _sprites[0];
        }

        public void SetFinished()
        {
            // Finished reuses the unfinished sprite; only the active child visual differs.
            ShowState(2);
            var image = transform.GetComponent<Image>();
            image.sprite = _sprites[0];
        }
        

        /// <summary>
        /// Exactly one state child is left active; an index outside 0–2 turns them all off.
        /// </summary>
        private void ShowState(int index)
        {
            for (int i = 0; i < stateObjs.Length; i++)
            {
                if (i == index)
                {
                    stateObjs[i].SetActive(true);
                }
                else
                {
                    stateObjs[i].SetActive(false);
                }
            }
        }

        public void InitLockState(Transform tf,Action<PremiumStepProgressItemWidget> callback)
        {
            // The lock and bubble are found under tf, which may differ from this widget's own
            // transform.
            _lock = FindObject("lock", tf);
            _infoBubble = FindObject("infoBubble", tf);
            _button = gameObject.GetComponent<Button>();
            _infoBubbleButton = _infoBubble.GetComponent<Button>();
            _unLockCallback = callback;
            // Calling InitLockState again adds the listeners again, so one click would then invoke
            // the callback more than once.
            _button.onClick.AddListener(Unlock);
            _infoBubbleButton.onClick.AddListener(Unlock);
        }
        public void ShowLock()
        {
            _lock.SetActive(true);
       }

        public void HideLock()
        {
            _lock.SetActive(false);
            // The bubble is hidden at once without the fade, and _isShowingInfo is left as it was.
            _infoBubble.SetActive(false);
        }

        public void ShowInfo(string info=null)
        {
            if (null == _infoBubble)
            {
                // If InitLockState has not run, the bubble is looked up under the widget's own
                // transform instead.
                _infoBubble = FindObject("infoBubble", transform);
            }
            // With no text, the bubble is shown with whatever text it already holds.
            if (!info.IsNullOrEmpty())
            {
                SetBubbleInfoState(info);
            }
            _infoBubble.SetActive(true);
            _isShowingInfo = true;
        }

        public void HideInfo()
        {
            if (_isShowingInfo)
            {
                var img = _infoBubble.GetComponent<Image>();
                var text = _infoBubble.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
                // The bubble image and its first child's text fade to 0 together over 0.3 s. The
                // bubble is then deactivated and both colors reset to opaque white, so the next
                // ShowInfo shows it fully visible.
                DOTween.Sequence().SetLink(_infoBubble).SetLink(text.gameObject)
                    .Append(img.DOFade(0,0.3f))
                    .Join(text.DOFade(0,0.3f))
                    .AppendCallback(() =>
                    {
                        _infoBubble.SetActive(false);
                        img.color = Color.white;
                        text.color = Color.white;
                    });
            }
            // The flag is cleared at once, so a second HideInfo during the fade does not start
            // another one.
            _isShowingInfo = false;
        }
        private void SetBubbleInfoState(string info)
        {
            // After the first call, new text is ignored: ShowInfo("a") then ShowInfo("b") still
            // shows "a".
            if (_isBubbleInfoState)
            {
                return;
            }
            _isBubbleInfoState = true;
            var bubbleRtf = _infoBubble.GetComponent<RectTransform>();
            bubbleRtf.anchoredPosition = new Vector2(74,3.6f);
            bubbleRtf.sizeDelta = new Vector2(380,112);
            
            var infoText = _infoBubble.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
            infoText.text = info;
            var infoRtf = infoText.GetComponent<RectTransform>();
            infoRtf.anchoredPosition = new Vector2(22.3f,0);
            infoRtf.sizeDelta = new Vector2(318,174);

        }
        private void Unlock()
        {
            _unLockCallback.Invoke(this);
        }
        
        public void DisposeLock()
        {
            // Requires InitLockState to have run, since _button is otherwise null.
            _button.onClick.RemoveAllListeners();
            _infoBubbleButton.onClick.RemoveAllListeners();
            _unLockCallback = null;
        }

        protected PremiumStepProgressItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
