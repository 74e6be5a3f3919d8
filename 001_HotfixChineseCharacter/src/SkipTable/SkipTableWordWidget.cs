using System;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SkipTable
{
    /// <summary>
    /// One character cell of the skip table. A tap adds the character to the skip list or takes it
    /// out (members only) and reads it aloud; holding a cell starts a drag-select that sets every
    /// cell between the first and the current one the same way.
    /// </summary>
    public class SkipTableWordWidget : BaseWidget
    {
        public string word;
        public int lineIndex;
        public int posIndex;

        private SkipTableProxy _skipTableProxy;
        private WordStyle _style;
        private WordType _theType;
        private Action<string, bool> _changeCallback;
        private ITimeHandler _holdHandler;
        /// <summary>
        /// Set when this cell started a drag, so the click that follows the release is ignored.
        /// </summary>
        private bool _isSlidableStarter;
        /// <summary>
        /// Set while the running drag has changed this cell, so it can be put back if the drag
        /// range shrinks again.
        /// </summary>
        private bool _isSlidableChanged;

        private Button _button;
        private Image _bg;
        private TMP_Text _text;

        protected SkipTableWordWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            _button.onClick.AddListener(OnClickCallBack);
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerEnter, OnPointerEnter));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp));
        }

        protected override void OnDispose()
        {
            if (gameObject == null)
            {
                return;
            }
            _button.onClick.RemoveAllListeners();
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerEnter, OnPointerEnter));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp));
            StopHold();
        }

        public void Init(SkipTableProxy proxy)
        {
            _skipTableProxy = proxy;
        }

        public void SetChangeCallback(Action<string, bool> callback)
        {
            _changeCallback = callback;
        }

        public void SetStyle(WordStyle style)
        {
            _style = style;
            // The prefab's own background is the unlearned look.
            _style.unlearnedSprite = _bg.sprite;
            ApplyStyle();
        }

        /// <summary>
        /// Shows the character at the given line and place (1-based) of the table.
        /// </summary>
        public void Refresh(string word, int lineIndex, int posIndex)
        {
            this.word = word;
            this.lineIndex = lineIndex;
            this.posIndex = posIndex;
            _text.text = word;
            _isSlidableChanged = false;
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            JudgeWordType();
        }

        /// <summary>
        /// Skipped beats wrong, wrong beats learned; the rest are unlearned.
        /// </summary>
        public void JudgeWordType()
        {
            if (_skipTableProxy == null || string.IsNullOrEmpty(word))
            {
                return;
            }
            if (_skipTableProxy.SkipWordList.Contains(word))
                _theType = WordType.已跳过;
            else if (_skipTableProxy.wrongWordsList.Contains(word))
                _theType = WordType.学错字;
            else if (_skipTableProxy.learnedWordsList.Contains(word))
                _theType = WordType.已学习;
            else
                _theType = WordType.未学习;
            ApplyStyle();
        }

        private void ApplyStyle()
        {
            if (_style == null)
            {
                return;
            }
            switch (_theType)
            {
                case WordType.已跳过:
                    _bg.sprite = _style.skipSprite;
                    _text.color = _style.skipWordColor;
                    break;
                case WordType.学错字:
                    _bg.sprite = _style.wrongSprite;
                    _text.color = _style.wrongWordColor;
                    break;
                case WordType.已学习:
                    _bg.sprite = _style.learnedSprite;
                    _text.color = _style.learnedWordColor;
                    break;
                default:
                    _bg.sprite = _style.unlearnedSprite;
                    _text.color = _style.unlearnedWordColor;
                    break;
            }
        }

        public void OnClickCallBack()
        {
            if (_isSlidableStarter)
            {
                _isSlidableStarter = false;
                return;
            }
            if (_skipTableProxy == null || _skipTableProxy.IsSlidableChoice || string.IsNullOrEmpty(word))
            {
                return;
            }
            AppCore.Facade.SendNotification(SkipTableCmds.PLAY_WORD, word);
            if (!_skipTableProxy.isVip)
            {
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_跳字);
                return;
            }
            SetSkip(!_skipTableProxy.SkipWordList.Contains(word));
        }

        /// <summary>
        /// A chapter's select-all changed the list; only its own characters repaint.
        /// </summary>
        public void OnClickAllButton(Hotfix.ChineseCharacter.Table.SkipTableChapter info)
        {
            if (info == null || string.IsNullOrEmpty(word) || !info.ConvertWords().Contains(word))
            {
                return;
            }
            JudgeWordType();
        }

        /// <summary>
        /// A character was deleted in the skipped list.
        /// </summary>
        public void OnDelWord(int index, string word)
        {
            if (word != this.word)
            {
                return;
            }
            JudgeWordType();
            _changeCallback?.Invoke(word, false);
        }

        /// <summary>
        /// The drag reached a new cell: the cells between its start and there, in reading order,
        /// take the drag's choice; a cell the drag changed earlier and has left again goes back.
        /// </summary>
        public void OnSlidable()
        {
            if (!_skipTableProxy.IsSlidableChoice || !gameObject.activeSelf || string.IsNullOrEmpty(word))
            {
                return;
            }
            int start = ToOrder(_skipTableProxy.slidablePoint1);
            int end = ToOrder(_skipTableProxy.slidablePoint2);
            int self = lineIndex * 100 + posIndex;
            bool isInRange = self >= Mathf.Min(start, end) && self <= Mathf.Max(start, end);
            if (isInRange)
            {
                if (_skipTableProxy.SkipWordList.Contains(word) != _skipTableProxy.isSlidableAdd)
                {
                    _isSlidableChanged = true;
                    SetSkip(_skipTableProxy.isSlidableAdd);
                }
            }
            else if (_isSlidableChanged)
            {
                _isSlidableChanged = false;
                SetSkip(!_skipTableProxy.isSlidableAdd);
            }
        }

        /// <summary>
        /// The drag ended; what it changed stays.
        /// </summary>
        public void OnCloseSlidable()
        {
            _isSlidableChanged = false;
        }

        private static int ToOrder(Vector2 point)
        {
            return (int)point.x * 100 + (int)point.y;
        }

        private void SetSkip(bool isAdd)
        {
            if (isAdd)
            {
                if (!_skipTableProxy.SkipWordList.Contains(word))
                {
                    _skipTableProxy.SkipWordList.Add(word);
                }
            }
            else
            {
                _skipTableProxy.SkipWordList.Remove(word);
            }
            JudgeWordType();
            _changeCallback?.Invoke(word, isAdd);
        }

        #region 滑动选字

        private void OnPointerDown(PointerEventData eventData)
        {
            _isSlidableStarter = false;
            if (_skipTableProxy == null || _skipTableProxy.IsSlidableChoice || _holdHandler != null)
            {
                return;
            }
            // Holding a cell for 0.2 seconds starts the drag; releasing earlier leaves a tap.
            _holdHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, StartSlidable, 0.2f, true);
        }

        private void OnPointerEnter(PointerEventData eventData)
        {
            if (_skipTableProxy == null || !_skipTableProxy.IsSlidableChoice)
            {
                return;
            }
            _skipTableProxy.slidablePoint2 = new Vector2(lineIndex, posIndex);
            AppCore.Facade.SendNotification(SkipTableCmds.SLIDABLE_WORD);
        }

        private void OnPointerUp(PointerEventData eventData)
        {
            StopHold();
            if (_isSlidableStarter)
            {
                AppCore.Facade.SendNotification(SkipTableCmds.CLOSE_SLIDABLE);
            }
        }

        private void StartSlidable()
        {
            _holdHandler = null;
            if (_skipTableProxy.IsSlidableChoice || string.IsNullOrEmpty(word))
            {
                return;
            }
            if (!_skipTableProxy.isVip)
            {
                _isSlidableStarter = true;
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_跳字);
                return;
            }
            _isSlidableStarter = true;
            _skipTableProxy.IsSlidableChoice = true;
            // The drag does what a tap on its first cell would do.
            _skipTableProxy.isSlidableAdd = !_skipTableProxy.SkipWordList.Contains(word);
            _skipTableProxy.slidablePoint1 = new Vector2(lineIndex, posIndex);
            _skipTableProxy.slidablePoint2 = _skipTableProxy.slidablePoint1;
            if (_skipTableProxy.contentScrollRect != null)
            {
                _skipTableProxy.contentScrollRect.enabled = false;
            }
            AppCore.Facade.SendNotification(SkipTableCmds.SLIDABLE_WORD);
        }

        private void StopHold()
        {
            if (_holdHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_holdHandler);
                _holdHandler = null;
            }
        }

        #endregion

        protected override void InitFinder()
        {
            _button = transform.GetComponent<Button>();
            _bg = transform.GetComponent<Image>();
            _text = transform.GetComponentInChildren<TMP_Text>();
        }
    }
}
