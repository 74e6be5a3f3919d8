/*
 * Represents one title in the section menu row. It shows the title text, sizes itself by the
 * number of characters and switches between a normal and a highlighted look. A tap speaks the
 * title with a clip loaded on first use and cached until the text changes, then reports the item's
 * bar index through the callback set by the menu group. The menu group drives selection through
 * CheckIsSelectState, which changes the look only when the state flips and can also post the
 * content-change notification.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArChineseDetailMenuItemWidget : ArOptionItemBaseWidget
    {
        /// <summary>
        /// Index of this title within the current section, set by InitData; the click callback
        /// reports it and CheckIsSelectState compares against it.
        /// </summary>
        private int _barIndex;
        private bool _isSelect;
        private Color _normalColor;
        private Color _chooseColor;
        private int _normalSize = 40;
        private int _chooseSize = 53;
        private System.Action<int> _clickCallback;
        private AudioClip _audioClip;

        private Image _chooseImage;
        private TMP_Text _titleText;
        private RectTransform _titleRectTrans;

        protected ArChineseDetailMenuItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _chooseImage = transform.GetComponent<Image>();
            _titleText = FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
            _titleRectTrans = _titleText.transform.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Resets the item to the unselected look without any notification. The cached clip is
        /// dropped only when the title text changes, so a reused item with the same title keeps its
        /// clip.
        /// </summary>
        public void InitData(string title, int barIndex, Color normalColor, Color chooseColor)
        {
            if (_titleText.text != title)
            {
                _titleText.text = title;
                _audioClip = null;
            }

            _barIndex = barIndex;
            _normalColor = normalColor;
            _chooseColor = chooseColor;
            _titleText.color = normalColor;
            _isSelect = false;
            _chooseImage.enabled = false;
        }

        /// <summary>
        /// Width grows with character count: 1 or 2 characters give 250, 3 give 300, and each
        /// further character adds 50, so 6 characters give 300 + 3 × 50 = 450. An empty title falls
        /// into the default branch and gets 150.
        /// </summary>
        public void UpdateItemRect()
        {
            var len = 250f;
            switch (_titleText.text.Length)
            {
                case 1 or 2:
                    len = 250f;
                    break;
                case 3:
                    len = 300f;
                    break;
                default:
                    len = 300 + (_titleText.text.Length - 3) * 50;
                    break;
            }

            // Only the x of the inherited _itemRectTrans changes; the height stays as laid out.
            _itemRectTrans.sizeDelta = new Vector2(len, _itemRectTrans.sizeDelta.y);
        }

        public bool CheckIsActive()
        {
            return this.gameObject.activeSelf;
        }

        public GameObject GetLeft()
        {
            return FindObject("分割线", transform);
        }

        public GameObject GetRight()
        {
            return FindObject("分割线右", transform);
        }

        public override void HideItem()
        {
            // Returns early for an inactive item, so the base hide runs only while the item is
            // active.
            if (!gameObject.activeSelf)
            {
                return;
            }

            base.HideItem();
        }

        public void SetClickCallback(System.Action<int> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        /// <summary>
        /// Plays the title's voice and then reports the bar index. A repeat tap on the selected
        /// title still plays the voice, because the menu group ignores the repeat only after this
        /// call.
        /// </summary>
        protected override void OnClickAction()
        {
            base.OnClickAction();
            PlayVoice();
            _clickCallback?.Invoke(_barIndex);
        }

        private void PlayVoice()
        {
            // The clip is taken from the load's Result on the first tap after InitData set a new
            // title; later taps reuse it.
            if (_audioClip == null)
            {
                _audioClip = AppCore.Res
                    .Load<AudioClip>("agereadingextra.seg/audio/voice/历史故事标题/" + _titleText.text + ".ogg")
                    .Result;
            }

            Audio.Voice.Play(_titleText.text, _audioClip);
        }

        /// <summary>
        /// Returns whether barIndex is this item. The look changes only on a transition, so
        /// repeated calls with the same index change nothing. The notification goes out only when
        /// this item becomes selected and isChangeContent is true, never for an item already
        /// selected.
        /// </summary>
        public bool CheckIsSelectState(int barIndex, bool isChangeContent = true)
        {
            if (barIndex == _barIndex)
            {
                if (_isSelect)
                {
                    return true;
                }

                _titleText.color = _chooseColor;
                _isSelect = true;
                _chooseImage.enabled = true;
                if (isChangeContent)
                {
                    //调整选中项的内容
                    AppCore.Facade.SendNotification("armainpanelcmds_select_chinese_history_detail_menu_item", _barIndex);
                }

                return true;
            }
            else
            {
                if (!_isSelect)
                {
                    return false;
                }

                _titleText.color = _normalColor;
                _isSelect = false;
                _chooseImage.enabled = false;
                return false;
            }
        }
    }
}
