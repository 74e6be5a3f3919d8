/*
 * Tracks answers as a row of child images: each answer paints the next point with the right or
 * wrong sprite and counts correct ones. InitProgress needs at least three children, because it
 * takes the normal, wrong and right sprites from the first three as authored and then resets the
 * second and third to normal. ResetSetAllNormal must run before answers, since it sets the
 * counters.
 */
using Cysharp.Threading.Tasks;
using XPI;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayQuestionProgressWidget : BaseWidget
    {
        private Sprite _normal;
        private Sprite _wrong;
        private Sprite _right;
        private Image[] _progressPoint;
        private int _currentIndex;
        private int _rightCount;
        private int _allCount;

        public void InitProgress()
        {
            _progressPoint = new Image[transform.childCount];
            for (int i = 0; i < _progressPoint.Length; i++)
            {
                _progressPoint[i] = transform.GetChild(i).GetComponent<Image>();
            }
            _normal = _progressPoint[0].sprite;
            _wrong = _progressPoint[1].sprite;
            _progressPoint[1].sprite = _normal;
            _right = _progressPoint[2].sprite;
            _progressPoint[2].sprite = _normal;
        }

        public void ResetSetAllNormal()
        {
            _rightCount = 0;
            // _allCount equals the number of points, so IsAllRight means every point was answered
            // right.
            _allCount = _progressPoint.Length;
            _currentIndex = 0;
            for (int i = 0; i < _progressPoint.Length; i++)
            {
                _progressPoint[i].sprite = _normal;
            }
        }

        public void SetAnswerState(bool isSuccess)
        {
            // Once every point is used, further answers are logged and ignored.
            if (CheckIsLast())
            {
                Log.Error("最后了还在执行对错判断 检查");
                return;
            }
            if (isSuccess)
            {
                _progressPoint[_currentIndex].sprite = _right;
                _rightCount++;
            }
            else
            {
                _progressPoint[_currentIndex].sprite = _wrong;
            }
            _currentIndex++;
        }

        public bool CheckIsLast()
        {
            // With three points, _currentIndex reaches 3 after the third answer and this returns
            // true. The panel calls it after SetAnswerState, so it reports whether that answer was
            // the final one.
            return _currentIndex >= _progressPoint.Length;
        }

        public bool IsAllRight()
        {
            return _rightCount == _allCount;
        }


        #region GenerateCode
        protected HlHolidayQuestionProgressWidget(Transform transform) : base(transform)
        {
        }
        #endregion
    }
}
