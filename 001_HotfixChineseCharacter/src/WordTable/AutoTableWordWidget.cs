/*
 * A single character cell in a character table that shows its text, colours itself by learning
 * state and forwards pointer input to its owner. Refresh takes the learning state from the proxy's
 * word lists, shows or hides the tick from SelectedWords, and hides the cell when a filter type
 * does not match. The state setter redraws through OnWordTypeChange, which applies the sprite and
 * colour pair from the WordStyle. Click, pointer down, enter and up are forwarded to callbacks set
 * by SetCallback, so the owner can run drag selection.
 */
namespace Hotfix.ChineseCharacter.WordTable
{
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using ILRuntime.Redstone.UGUIProxies;
    public class AutoTableWordWidget : BaseWidget
    {
        public string word; //单字
        WordStyle _style;
        Action<AutoTableWordWidget> _clickCallback;
        Action<AutoTableWordWidget> _downCallback;
        Action<AutoTableWordWidget> _enterCallback;
        Action _upCallback;
        WordType _theType;
        /// <summary>
        /// The setter ignores a value equal to the current one, so no redraw happens. Only
        /// OnWordTypeChange writes the backing field.
        /// </summary>
        public WordType TheType
        {
            get
            {
                return _theType;
            }
            set
            {
                if (value != _theType)
                    OnWordTypeChange(value);
            }
        }
        public Transform tickTran;
        TMP_Text _text;
        Image _bg;
        Button _button;
        protected AutoTableWordWidget(Transform trans) : base(trans) { }
        /// <summary>
        /// Uses _button, which InitFinder looks up, so the lookup has to have run first.
        /// </summary>
        protected override void Initialize()
        {
            _button.onClick.AddListener(OnClickCallBack);
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerEnter, OnPointerEnter));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp));
        }

        protected override void OnDispose()
        {
            // A destroyed Unity object compares equal to null. When it does, no listeners are
            // removed.
            if (gameObject == null)
            {
                return;
            }
            _button.onClick.RemoveAllListeners();
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerEnter, OnPointerEnter));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp));
        }
        public void SetCallback(Action<AutoTableWordWidget> clickcallback, Action<AutoTableWordWidget> downcallback, Action<AutoTableWordWidget> entercallback, Action upcallback)
        {
            this._clickCallback = clickcallback;
            this._downCallback = downcallback;
            this._enterCallback = entercallback;
            this._upCallback = upcallback;
        }

        /// <summary>
        /// The background's current sprite is written into the style object as its unlearned
        /// sprite. WordStyle is a reference type, so every holder of that same object sees the
        /// change. The current state is then redrawn with the new style.
        /// </summary>
        public void SetStyle(WordStyle style)
        {
            _style = style;
            _style.unlearnedSprite = _bg.sprite;
            OnWordTypeChange(_theType);
        }
        //刷新单字信息
        public void Refresh(string word, WordType compareType, AutoTableProxy proxy)
        {
            // With a null proxy, only the text and visibility change. The state and tick keep
            // their previous values.
            this.word = word;
            _text.text = word;
            if (proxy != null)
            {
                //刷新单字的学习状态
                if (proxy.SkipWords != null && proxy.SkipWords.Contains(word))
                {
                    TheType = WordType.已跳过;
                }
                else if (proxy.WrongWords != null && proxy.WrongWords.Contains(word))
                {
                    TheType = WordType.学错字;
                }
                else if (proxy.LearnedWords != null && proxy.LearnedWords.Contains(word))
                {
                    TheType = WordType.已学习;
                }
                else
                {
                    TheType = WordType.未学习;
                }

                //是否在自选练习的自圈内
                tickTran.localScale = proxy.SelectedWords != null && proxy.SelectedWords.Contains(word) ? Vector3.one : Vector3.zero;
            }
            //练习界面 隐藏掉不满足练习条件的单字
            if (compareType != WordType.全部 && compareType != _theType)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
        public void OnClickCallBack()
        {
            _clickCallback?.Invoke(this);
        }

        #region 以下为自选练习时滑动选取时的回调

        public void OnPointerDown(PointerEventData eventData)
        {
            _downCallback?.Invoke(this);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _enterCallback?.Invoke(this);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _upCallback?.Invoke();
        }

        /// <summary>
        /// Clears the tick only when the removed word is this cell's word. Every other cell ignores
        /// the call.
        /// </summary>
        public void OnDelWord(string word)
        {
            if (tickTran == null)
            {
                return;
            }
            if (word != this.word)
            {
                return;
            }
            tickTran.localScale = Vector3.zero;
        }
        #endregion

        #region 做一些ui的处理
        private void OnWordTypeChange(WordType wordType)
        {
            // With no style set, only the state is stored. SetStyle redraws later using that
            // stored state.
            if (_style != null)
            {
                switch (wordType)
                {
                    case WordType.学错字:
                        _bg.sprite = _style.wrongSprite;
                        _text.color = _style.wrongWordColor;
                        break;
                    case WordType.已学习:
                        _bg.sprite = _style.learnedSprite;
                        _text.color = _style.learnedWordColor;
                        break;
                    case WordType.未学习:
                        _bg.sprite = _style.unlearnedSprite;
                        _text.color = _style.unlearnedWordColor;
                        break;
                    case WordType.已跳过:
                        _bg.sprite = _style.skipSprite;
                        _text.color = _style.skipWordColor;
                        break;
                    default:
                        break;
                }
            }
            _theType = wordType;
        }
        #endregion

        protected override void InitFinder()
        {
            tickTran = transform.Find("选中");
            _button = transform.GetComponent<Button>();
            _bg = transform.GetComponent<Image>();
            _text = transform.GetComponentInChildren<TMP_Text>();
        }
    }
}
