/*
 * Drives one clickable leaf that shows a word in the river-crossing game. Init stores a callback.
 * UpdateData sets the word and id, shows the word and enables clicks. An accepted click plays a
 * sound and a short scale pulse, then reports the leaf's id through the callback.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TRiverCrossingLeafWidget : BaseWidget
    {
        public Transform wordTran;
        public GameObject wrongObj;
        public GameObject rightObj;
        public Animator leafAnimator;
        private bool _canClick;
        private Vector3 _wordOldScale;
        private TMP_Text _text;
        private int _id;
        private string _wordString;
        private float _clicktime;
        private Action<int> _clickCallBack;

        /// <summary>
        /// Reads wordTran, so the finder must already have filled it. The original word scale is
        /// kept so ShowWord can restore it after HideWord sets it to zero.
        /// </summary>
        protected override void Initialize()
        {
            _canClick = false;
            _wordOldScale = wordTran.localScale;
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));
        }

        protected override void OnDispose()
        {
            // Skips unregistering when the GameObject is already gone.
            if (gameObject == null)
            {
                return;
            }
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));
        }

        public void Init(Action<int> callBack)
        {
            _clickCallBack = callBack;
        }
        public void UpdateData(string word, int id)
        {
            _id = id;
            _wordString = word;
            ShowWord();
            SetLeafCanClick(true);
        }

        public string GetCurrentWord()
        {
            return _wordString;
        }

        public void ShowWord()
        {
            _text.text = _wordString;
            if (!wordTran.gameObject.activeSelf)
            {
                wordTran.gameObject.SetActive(true);
            }
            wordTran.localScale = _wordOldScale;
        }

        public void HideWord()
        {
            // Hides by scale instead of deactivating, and ShowWord undoes it by restoring the
            // saved scale.
            wordTran.localScale = Vector3.zero;
        }

        public void HideLeaf()
        {
            // SetLink ties the tween to the GameObject, so DOTween kills it if the object is
            // destroyed.
            transform.DOScale(0f, 0.5f).SetLink(gameObject);
        }

        public void SetLeafCanClick(bool or)
        {
            _canClick = or;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Ignores clicks less than a second apart. The timestamp updates even while clicks are
            // disabled, so after a click at 2.0s, a click at 2.5s is dropped and one at 3.1s
            // passes.
            if (Time.realtimeSinceStartup - _clicktime < 1.0f)
            {
                return;
            }
            _clicktime = Time.realtimeSinceStartup;
            if (_canClick)
            {
                Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token, false);
                // Grows to 1.2 over 0.1s, then shrinks back to 1.0 over another 0.1s.
                transform.DOScale(1.2f, 0.1f).SetLink(gameObject).OnComplete(() =>
                {
                    transform.DOScale(1.0f, 0.1f).SetLink(gameObject);
                });
                _clickCallBack?.Invoke(_id);
            }
        }

        protected TRiverCrossingLeafWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            wordTran = BaseView.FindObject("Text", transform).transform;
            // The text component sits on the same object as wordTran, which ShowWord writes into.
            _text = wordTran.GetComponent<TMP_Text>();
            wrongObj = BaseView.FindObject("叉叉", transform);
            rightObj = BaseView.FindObject("打钩", transform);
            leafAnimator = BaseView.FindObject("荷叶", transform).GetComponent<Animator>();
        }
    }
}
