/*
 * Shows one learning step in a step progress bar, using three child objects for its unfinished,
 * current and finished looks, plus an optional lock with an unlock button. Init must run before
 * any state setter: it takes the first three children in order, so the prefab's child order
 * decides which index means which state. InitLockState is separate, optional setup that finds the
 * lock child, adds the click listener and stores the callback; ShowLock, HideLock and clicks
 * depend on it, and DisposeLock removes the listener and callback.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class StepProgressItemWidget : BaseWidget
    {
        public LearningState stepType;
        public GameObject[] stateObjs;

        private GameObject _lock;
        private UnityEngine.UI.Button _button;
        private System.Action<LearningState> _unLockCallback;

        public void Init(LearningState type)
        {
            stepType = type;
            // Exactly three children are read: 0 is unfinished, 1 current, 2 finished, matching
            // SetUnfinished, SetCurrent and SetFinished.
            stateObjs = new GameObject[3];
            for (int i = 0; i < stateObjs.Length; i++)
            {
                stateObjs[i] = transform.GetChild(i).gameObject;
            }
        }

        public void SetAnchoredPositionX(float anchoredPositionX)
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();
            var pos = rectTransform.anchoredPosition;
            pos.x = anchoredPositionX;
            rectTransform.anchoredPosition = pos;
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void SetCurrent()
        {
            // The current marker pops in: from 0.4 scale and -60° it grows to full size while
            // turning to 15° over 0.3 s, then settles to 0° in 0.15 s.
            ShowState(1);
            var star = stateObjs[1].transform;
            star.localScale = Vector3.one * 0.4f;
            star.localEulerAngles = new Vector3(0, 0, -60);
            DOTween.Sequence().Append(star.DOScale(1, 0.3f).SetEase(Ease.Linear))
                .Join(star.DOLocalRotate(new Vector3(0, 0, 15), 0.3f))
                .Append(star.DOLocalRotate(new Vector3(0, 0, 0), 0.15f))
                .SetLink(star.gameObject);
        }

        public void SetUnfinished()
        {
            ShowState(0);
        }

        public void SetFinished()
        {
            ShowState(2);
        }


        private void ShowState(int index)
        {
            // Activates only the object at index and deactivates the other two.
            for (var i = 0; i < stateObjs.Length; i++)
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

        public void InitLockState(System.Action<LearningState> callback)
        {
            this._lock = BaseView.FindObject("lock", transform);
            this._button = gameObject.GetComponent<UnityEngine.UI.Button>();
            _unLockCallback = callback;
            _button.onClick.AddListener(Unlock);
        }

        public void ShowLock()
        {
            this._lock.SetActive(true);
        }

        public void HideLock()
        {
            this._lock.SetActive(false);
        }

        private void Unlock()
        {
            // Passes this item's step type so a single callback can serve several step items.
            _unLockCallback.Invoke(stepType);
        }

        public void DisposeLock()
        {
            this._button.onClick.RemoveAllListeners();
            this._unLockCallback = null;
        }

        protected StepProgressItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
