/*
 * One chapter header in the skip table. It shows a lesson range and takes its size and position
 * from the chapter table. Its select-all toggle shows whether every word of the chapter is in
 * SkipWordList. Toggle clicks go to the callback from SetClickCallback, with the chapter info and
 * the new state. OnChangeSkipWords and RemoveAll update the toggle from outside, and
 * OnScrollChangeCallBack recycles the item to another chapter while scrolling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.SkipTable {
    public class SkipTableChapterItemWidget : BaseWidget {
        public RectTransform itemRectTran;

        private SkipTableProxy _skipTableProxy;
        private int _chapter;
        private TMP_Text _text;
        private Transform _upperPos;
        private Transform _bottomPos;
        private Button _allButton;
        private Image _circleIamge;
        /// <summary>
        /// Taken from the image's starting sprite in Initialize. The selected sprite arrives later
        /// through SetSelectedSprite.
        /// </summary>
        private Sprite _unSelectedSprite;
        private Sprite _selectedSprite;
        private bool _isSelectAll;
        /// <summary>
        /// Real time of the last accepted toggle click. Clicks less than 0.5 s after it are
        /// ignored.
        /// </summary>
        private float _clickTime = 0;
        private Hotfix.ChineseCharacter.Table.SkipTableChapter _chapInfo;
        private Vector3 _pos;
        private Action<Hotfix.ChineseCharacter.Table.SkipTableChapter, bool> _clickCallback;
        
        protected SkipTableChapterItemWidget(Transform transform) : base(transform) { }

        protected override void Initialize() {
            _skipTableProxy = AppCore.Facade.GetProxy<SkipTableProxy>("SkipTableProxy");
            _unSelectedSprite = _circleIamge.sprite;
            _allButton.onClick.AddListener(OnClickAllButton);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            _allButton.onClick.RemoveAllListeners();
        }
        public void SetClickCallback(Action<Hotfix.ChineseCharacter.Table.SkipTableChapter, bool> callback) {
            _clickCallback = callback;
        }
        public void Refresh(int chapter) {
            _chapter = chapter;
            _chapInfo = Finder.Get<Hotfix.ChineseCharacter.Table.SkipTableChapter>(_chapter);
            // Height is the chapter line height plus one item height per unit of the chapter's
            // Count. A chapter missing from the table gets the line height alone and a y of 0.
            // Example: Count 3 gives chapterLinrHeight plus 3 times itemHeight.
            itemRectTran.sizeDelta = new Vector2(itemRectTran.sizeDelta.x,
                _chapInfo == null ? _skipTableProxy.chapterLinrHeight : _skipTableProxy.chapterLinrHeight + _chapInfo.Count * _skipTableProxy.itemHeight);
            var commonProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _text.text = string.Format("{0}-{1}课", commonProxy.GetChapterMinCheckpoint(chapter),
                commonProxy.GetChapterMaxCheckpoint(chapter));
            _pos = itemRectTran.anchoredPosition3D;
            _pos.y = _chapInfo == null ? 0 : _chapInfo.PosY;
            itemRectTran.anchoredPosition3D = _pos;
            // Select-all holds only if the chapter exists, has words, and each of its words is in
            // SkipWordList. An empty skip list means unselected without checking the words.
            if (_skipTableProxy.SkipWordList.Count == 0 || _chapInfo == null || _chapInfo.Words.Length == 0)
            {
                _isSelectAll = false;
                _circleIamge.sprite = _unSelectedSprite;
            }
            else {
                _isSelectAll = true;
                var words = _chapInfo.ConvertWords();
                for (int i = 0; i < words.Length; ++i)
                {
                    if (!_skipTableProxy.SkipWordList.Contains(words[i].ToString()))
                    {
                        _isSelectAll = false;
                        break;
                    }
                }

                _circleIamge.sprite = _isSelectAll ? _selectedSprite : _unSelectedSprite;
            }
        }

        private void OnClickAllButton() {
            // The debounce time is stamped before the VIP check. A non-VIP double tap therefore
            // opens the VIP window only once.
            if (Time.realtimeSinceStartup - _clickTime < 0.5f)
                return;
            _clickTime = Time.realtimeSinceStartup;
            if (!_skipTableProxy.isVip)
            {
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_跳字);
                return;
            }

            // The sprite flips before the callback runs, so the new state shows even when no
            // callback is set.
            if (_isSelectAll)
            {
                _isSelectAll = false;
                _circleIamge.sprite = _unSelectedSprite;
                _clickCallback?.Invoke(_chapInfo, false);
            }
            else {
                _isSelectAll = true;
                _circleIamge.sprite = _selectedSprite;
                _clickCallback?.Invoke(_chapInfo, true);
            }
        }

        /// <summary>
        /// If the item is already fully selected, the new sprite is applied at once. Otherwise it
        /// shows at the next change to selected.
        /// </summary>
        public void SetSelectedSprite(Sprite sprite) {
            _selectedSprite = sprite;
            if (_isSelectAll)
            {
                _circleIamge.sprite = _selectedSprite;
            }
        }

        public void RemoveAll() {
            _isSelectAll = false;
            _circleIamge.sprite = _unSelectedSprite;
        }
        
        /// <summary>
        /// Only words belonging to this chapter affect the toggle. An added word triggers a check
        /// of the whole chapter, which is marked selected only when no word is missing. Removing
        /// any word of a selected chapter clears the mark.
        /// </summary>
        public void OnChangeSkipWords(string word, bool isAdd)
        {
            if(_chapInfo == null)
                return;
            if (string.IsNullOrEmpty(word))
                return;
            if(!_chapInfo.ConvertWords().Contains(word))
                return;
            if (isAdd)
            {
                if (_isSelectAll)
                    return;
                var words = _chapInfo.ConvertWords();
                for (int i = 0; i < words.Length; ++i)
                {
                    if (!_skipTableProxy.SkipWordList.Contains(words[i].ToString()))
                    {
                        return;
                    }
                }
                _isSelectAll = true;
                _circleIamge.sprite = _selectedSprite;
            }
            else {
                if (!_isSelectAll)
                    return;
                _isSelectAll = false;
                _circleIamge.sprite = _unSelectedSprite;
            }
        }
        /// <summary>
        /// When scrolling up and the item's bottom marker is above upperPos, the item jumps forward
        /// by itemChapterPreSum chapters, unless the result would exceed maxChapter. When scrolling
        /// down and its top marker is below bottomPos, it jumps back, unless the result would be
        /// below 1. Example: with a stride of 4, chapter 2 becomes 6.
        /// </summary>
        public void OnScrollChangeCallBack(bool isUp, Transform upperPos, Transform bottomPos, Transform top, Transform bottm)
        {
            if (isUp)
            {
                if (_bottomPos.position.y > upperPos.position.y)
                {
                    if (_chapter + _skipTableProxy.itemChapterPreSum > _skipTableProxy.maxChapter)
                    {
                        return;
                    }

                    Refresh(_chapter + _skipTableProxy.itemChapterPreSum);
                }
            }
            else {
                if (_upperPos.position.y < bottomPos.position.y)
                {
                    if (_chapter - _skipTableProxy.itemChapterPreSum < 1)
                    {
                        return;
                    }

                    Refresh(_chapter - _skipTableProxy.itemChapterPreSum);
                }
            }
        }

        protected override void InitFinder() {
            itemRectTran = transform.GetComponent<RectTransform>();
            _text = FindObject("Text", transform).GetComponent<TMP_Text>();
            _upperPos = FindObject("upperPos", transform).transform;
            _bottomPos = FindObject("bottomPos", transform).transform;
            // The select-all button and its circle image are found by child path.
            _allButton = FindObject("全选", transform).GetComponent<Button>();
            _circleIamge = FindObject("全选/圆", transform).GetComponent<Image>();
        }
    }
}
