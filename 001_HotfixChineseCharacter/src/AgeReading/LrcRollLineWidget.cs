/*
 * Draws one scrolling lyric line. It keeps one word widget per child of its grid layout and fills
 * them from a verse's words. Size, color and bold are applied to every word at once. LrcRollWidget
 * drives it: SetWord on PlayPoem, SetWordDefaultState on reset, DoLineTextColor for the animated
 * highlight and DoLineKill to stop those tweens. Word slots grow by cloning the first slot and are
 * never removed; spare slots are hidden instead.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 滚动字幕的每一行
    /// </summary>
    public class LrcRollLineWidget : BaseWidget
    {
        private List<PoemItemWordWidget> _words;
        private Tween _colorWordTween; //文本颜色渐变动画
        private Tween _colorPinyinTween; //拼音颜色渐变动画
        /// <summary>
        /// The RectTransform that LrcRollWidget moves row by row and scales to highlight the line.
        /// </summary>
        public RectTransform lineTran;

        //代表每个诗句组队
        private GridLayoutGroup _layoutGroup; //排列用布局

        /// <summary>
        /// Relies on _layoutGroup, which InitFinder sets.
        /// </summary>
        protected override void Initialize()
        {
            //初始化每个单个字
            _words = new List<PoemItemWordWidget>();
            // One word widget per existing layout child, in child order.
            for (int i = 0; i < _layoutGroup.transform.childCount; i++)
            {
                _words.Add(AddWidget<PoemItemWordWidget>(_layoutGroup.transform.GetChild(i)));
            }
        }

        /// <summary>
        /// 每个单元 改变文字样式
        /// </summary>
        /// <param name="words"></param>
        public void SetWord(List<ArPoemWord> words)
        {
            // A null list blanks every slot but leaves each slot's active state as it was.
            if (words == null)
            {
                for (var i = 0; i < _words.Count; i++)
                {
                    _words[i].SetEmptyWord();
                }

                return;
            }

            // Grows the pool by cloning slot 0, so at least one child must exist; e.g. 5 slots and
            // a 7-word verse add 2 clones.
            if (_words.Count < words.Count)
            {
                var num = words.Count - _words.Count;
                for (int i = 0; i < num; i++)
                {
                    var newWord = GameObject.Instantiate(_words[0].gameObject, _layoutGroup.transform);
                    _words.Add(AddWidget<PoemItemWordWidget>(newWord.transform));
                }
            }

            for (var i = 0; i < _words.Count; i++)
            {
                // Spare slots are deactivated; e.g. 7 slots and a 4-word verse hide slots 4 to 6.
                if (i < words.Count)
                {
                    _words[i].IsActive = true;
                    _words[i].SetWord(words[i]);
                }
                else
                {
                    _words[i].IsActive = false;
                }
            }
        }

        /// <summary>
        /// 设置文字大小
        /// </summary>
        /// <param name="wordSize"></param>
        /// <param name="pinyinSize"></param>
        public void SetWordSize(float wordSize, float pinyinSize)
        {
            for (var i = 0; i < _words.Count; i++)
            {
                _words[i].SetWordSize(wordSize, pinyinSize);
            }
        }

        /// <summary>
        /// 设置文字颜色
        /// </summary>
        /// <param name="wordColor"></param>
        /// <param name="pinyinColor"></param>
        public void SetWordColor(Color wordColor, Color pinyinColor)
        {
            for (var i = 0; i < _words.Count; i++)
            {
                _words[i].SetWordColor(wordColor, pinyinColor);
            }
        }

        /// <summary>
        /// 设置文字Bold显示
        /// </summary>
        /// <param name="isWordBold"></param>
        /// <param name="isPinyinBold"></param>
        public void SetWordBold(bool isWordBold, bool isPinyinBold)
        {
            for (var i = 0; i < _words.Count; i++)
            {
                _words[i].SetWordBold(isWordBold, isPinyinBold);
            }
        }

        /// <summary>
        /// 重置文字
        /// </summary>
        /// <param name="wordSize"></param>
        /// <param name="pinyinSize"></param>
        /// <param name="wordColor"></param>
        /// <param name="pinyinColor"></param>
        public void SetWordDefaultState(float wordSize, float pinyinSize, Color wordColor, Color pinyinColor, bool isClear)
        {
            for (var i = 0; i < _words.Count; i++)
            {
                // isClear only decides whether the text is blanked; size, color and bold are reset
                // every time.
                if (isClear)
                {
                    _words[i].SetEmptyWord();
                }
                _words[i].SetWordSize(wordSize, pinyinSize);
                _words[i].SetWordColor(wordColor, pinyinColor);
                _words[i].SetWordBold(false, false);
            }
        }

        /// <summary>
        /// 关闭文字变更动画
        /// </summary>
        public void DoLineKill()
        {
            // IsActive is false for a tween that has already been killed or completed, so those
            // are skipped.
            if (_colorWordTween != null && _colorWordTween.IsActive())
                _colorWordTween.Kill();

            if (_colorPinyinTween != null && _colorPinyinTween.IsActive())
                _colorPinyinTween.Kill();
        }

        /// <summary>
        /// 改变文字颜色
        /// </summary>
        /// <param name="wordColor"></param>
        /// <param name="pinyinColor"></param>
        /// <param name="duration">动画执行时间</param>
        /// <param name="completeCallback">动画完成回调</param>
        public void DoLineTextColor(Color wordColor, Color pinyinColor, float duration, System.Action completeCallback)
        {
            // Kills running color tweens first so two tweens never write the same text.
            DoLineKill();
            // Start colors come only from the first word; each tween step writes one interpolated
            // color to every word, so all words end up sharing it.
            var oriWColor = _words[0].Self_TextMeshProUGUI.color;
            var oriPColor = _words[0].Pinyin_TextMeshProUGUI.color;
            // SetLink ties each tween to this line's GameObject, so DOTween kills it when that
            // object is destroyed. Only the word tween reports completion.
            _colorWordTween = DOTween.To(() => oriWColor, (x) =>
            {
                for (var i = 0; i < _words.Count; i++)
                {
                    _words[i].Self_TextMeshProUGUI.color = x;
                }
            }, wordColor, duration).SetLink(gameObject).OnComplete(() => { completeCallback?.Invoke(); });
            _colorPinyinTween = DOTween.To(() => oriPColor, (x) =>
            {
                for (var i = 0; i < _words.Count; i++)
                {
                    _words[i].Pinyin_TextMeshProUGUI.color = x;
                }
            }, pinyinColor, duration).SetLink(gameObject);
        }

        protected LrcRollLineWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            lineTran = transform.GetComponent<RectTransform>();
            // The word grid is the GridLayoutGroup on the child named "Text".
            _layoutGroup = BaseView.FindObject("Text", transform).GetComponent<GridLayoutGroup>();
        }
    }
}
