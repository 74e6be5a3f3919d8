/*
 * Wraps one clickable cloud carrying a word: it finds its child objects by name, remembers the
 * word's original scale, and on a pointer click reports its id through the callback given to Init.
 * UpdateData assigns the word and id, shows the word and unlocks clicking, while HideWord and
 * ShowWord toggle the word by scale.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TJumpCloudItemWidget : BaseWidget
    {
        public Transform wordTran;
        public Animator cloudAnima;
        public Transform spritePos;
        public GameObject wrongObj;
        public GameObject rightObj;

        //----------------------------------------------
        private int _id;
        /// <summary>
        /// Captured in Initialize so ShowWord can restore the word's size after HideWord has set it
        /// to zero.
        /// </summary>
        private Vector3 _wordOldScale;

        private string _wordingString;
        private TMP_Text _text;

        /// <summary>
        /// Time of the last accepted click in realtime seconds; starting at 0 lets the first click
        /// through once a second has passed since startup.
        /// </summary>
        private float _clickTime = 0;
        private bool _canClick;
        private Action<int> _clickCallBack;

        protected TJumpCloudItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            wordTran = BaseView.FindObject("Text", transform).transform;
            cloudAnima = BaseView.FindObject("云", transform).GetComponent<Animator>();
            spritePos = BaseView.FindObject("精灵位置", transform).transform;
            wrongObj = BaseView.FindObject("叉叉", transform);
            rightObj = BaseView.FindObject("打钩", transform);
            _text = wordTran.GetComponent<TMP_Text>();
        }

        protected override void Initialize()
        {
            _canClick = false;
            _wordOldScale = wordTran.localScale;
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick,
                new Action<PointerEventData>(OnPointerClick)));
        }

        protected override void OnDispose()
        {
            if (gameObject == null)
            {
                return;
            }

            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick,
                new Action<PointerEventData>(OnPointerClick)));
        }

        public void Init(Action<int> callBack)
        {
            _clickCallBack = callBack;
        }

        #region 控件方法

        public void UpdateData(string word, int id)
        {
            _id = id;
            _wordingString = word;

            ShowWord();
            SetCloudCanClick(true);
        }

        public string GetCurrentWord()
        {
            return _wordingString;
        }

        public void ShowWord()
        {
            _text.text = _wordingString;
            wordTran.localScale = _wordOldScale;
        }

        public void HideWord()
        {
            wordTran.localScale = Vector3.zero;
        }

        public void SetCloudCanClick(bool or)
        {
            _canClick = or;
        }
        #endregion

        //--------------------code above this line is auto created --------------------

        //--------------------------------事件-----------------------------------
        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks less than a second after the last accepted one are dropped without updating
            // the time: clicks at 10.0, 10.6 and 11.1 give one accepted at 10.0, none at 10.6 and
            // another at 11.1. The time is updated even while clicking is locked, so a locked
            // click still opens a new one-second window.
            if (Time.realtimeSinceStartup - _clickTime < 1f)
            {
                return;
            }
            _clickTime = Time.realtimeSinceStartup;

            if (_canClick)
            {
                _clickCallBack?.Invoke(_id);
            }
        }
    }
}
