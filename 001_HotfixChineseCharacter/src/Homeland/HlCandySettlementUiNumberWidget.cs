/*
 * Animates rolling digit reels for the settlement rows. Each child of the first child is one reel:
 * a vertical text strip whose lines are stacked digits. Init caches the reels and the line
 * spacing, while SetStart and SetNumber show a resting face or a fixed value. Play builds a strip
 * that ends on the target digit and starts PlayToNumber on the current scene's coroutine runner,
 * which scrolls every reel to that line and then calls back. Bringing line n into view means
 * setting the reel's y to _oriY + n * _step.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandySettlementUiNumberWidget : BaseWidget
    {
        /// <summary>
        /// Last value set by SetNumber or Play, parsed from its digit string.
        /// </summary>
        public int number;

        RectTransform[] _numberRects;

        int _range;
        string _startWith;
        TextMeshProUGUI[] _texts;
        /// <summary>
        /// Distance between digit lines: one tenth of the gap between the reels' starting y and
        /// 915.
        /// </summary>
        float _step;


        /// <summary>
        /// Scroll time per strip line; a strip of n + 1 lines gets 0.2 * (n + 1) seconds.
        /// </summary>
        float _stepD;
        float _endY;

        bool _isIgnoreStart;

        float _oriY;


        /// <summary>
        /// range is the exclusive upper digit. With ignoreStart, the random and trailing digits run
        /// from 1 to range - 1 instead of 0 to range - 1. Reels are looked up only once, and each
        /// call moves them back to the top line.
        /// </summary>
        public void Init(int range, string start, bool ignoreStart = false)
        {
            if (_numberRects == null)
            {
                Transform parent = transform.GetChild(0);
                _numberRects = new RectTransform[parent.childCount];
                _texts = new TextMeshProUGUI[_numberRects.Length];
                for (int i = 0; i < _numberRects.Length; i++)
                {
                    _numberRects[i] = parent.GetChild(i).GetComponent<RectTransform>();
                    _texts[i] = _numberRects[i].GetComponent<TextMeshProUGUI>();
                }

                _oriY = _numberRects[0].anchoredPosition.y;
                _endY = 915f;
                _step = (_endY - _oriY) / 10;

                _stepD = 0.2f;
            }
            _isIgnoreStart = ignoreStart;
            _range = range;
            _startWith = start;

            for (int i = 0; i < _numberRects.Length; i++)
            {
                _numberRects[i].anchoredPosition = new Vector2
                    (_numberRects[i].anchoredPosition.x, _oriY);
            }
        }

        public void SetStart()
        {
            for (int i = 0; i < _numberRects.Length; i++)
            {
                _texts[i].text = _startWith;
                _numberRects[i].anchoredPosition = new Vector2
                    (_numberRects[i].anchoredPosition.x, _oriY);
            }
        }

        public void SetNumber(string num)
        {
            number = int.Parse(num);
            char[] chars = num.ToCharArray();
            for (int i = 0; i < _numberRects.Length; i++)
            {
                _numberRects[i].anchoredPosition = new Vector2
                    (_numberRects[i].anchoredPosition.x, int.Parse(chars[i].ToString()) * _step + _oriY);
            }
        }

        /// <summary>
        /// Each reel's strip holds the start face, baseCount - 3 random digits, the target digit
        /// and two digits after it, so the target sits on line baseCount - 2. rank 0 adds 12 lines
        /// (baseCount 10 becomes 22) and rank 2 adds 4. Returns the longest reel time plus a 0.2 s
        /// stagger per reel index; baseCount 22 on three reels gives ds 4.6 and a return value of
        /// 4.6 + 0.4 = 5.0.
        /// </summary>
        public float Play(string num, int rank, int baseCount, System.Action callback = null)
        {
            number = int.Parse(num);
            char[] chars = num.ToCharArray();
            int[] targets = new int[chars.Length];

            for (int i = 0; i < targets.Length; i++)
            {
                targets[i] = int.Parse(chars[i].ToString());
            }

            //数字数量系数
            int[] baseCounts = new int[chars.Length];
            float[] ds = new float[chars.Length];

            // num must have at least as many characters as there are reels, since the arrays are
            // sized by its length.
            for (int i = 0; i < _texts.Length; i++)
            {
                baseCounts[i] = baseCount + (3 - rank) * 4;
                _texts[i].text = _startWith;

                for (int j = 1; j < baseCounts[i] - 2; j++)
                {
                    if (_isIgnoreStart)
                        _texts[i].text += $"\n{UnityEngine.Random.Range(1, _range)}";
                    else
                        _texts[i].text += $"\n{UnityEngine.Random.Range(0, _range)}";
                }

                _texts[i].text += $"\n{targets[i]}";

                // The two lines after the target wrap within the digit range, giving the OutBack
                // ease something to show when it overshoots.
                for (int j = 1; j < 3; j++)
                {
                    if (_isIgnoreStart)
                        _texts[i].text += $"\n{((targets[i] + j) % (_range - 1)) + 1}";
                    else
                        _texts[i].text += $"\n{(targets[i] + j) % _range}";
                }

                ds[i] = _stepD * (baseCounts[i] + 1);
            }

            float maxT = float.NegativeInfinity;
            for (int i = 0; i < ds.Length; i++)
            {
                if (maxT < ds[i] + 0.2f * i)
                    maxT = ds[i] + 0.2f * i;
            }

            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayToNumber(baseCounts, ds, maxT, callback));

            return maxT;
        }



        /// <summary>
        /// Each reel runs linearly to two lines short of its target in ds - 2 seconds, then eases
        /// onto the target in 0.6 s with an OutBack overshoot. Leading reels beyond the value's
        /// digit count are hidden 0.4 s into the ease, so 42 on three reels hides reel 0. The
        /// callback fires after d - 2 + 0.6 seconds, where d is Play's return value.
        /// </summary>
        IEnumerator PlayToNumber(int[] counts, float[] ds, float d, System.Action callback)
        {
            int numRange = CheckNumRange();
            for (int i = 0; i < _numberRects.Length; i++)
            {
                _numberRects[i].gameObject.SetActive(true);
                // _endY is overwritten per reel here; the 915 it held in Init served only to
                // compute the spacing.
                _endY = _oriY + _step * (counts[i] - 2);

                DOTween.Sequence()
                    .Append(_numberRects[i].DOAnchorPosY(_endY - _step * 2, ds[i] - 2).SetEase(Ease.Linear).SetLink(_numberRects[i].gameObject))
                    .Append(_numberRects[i].DOAnchorPosY(_endY, 0.6f).SetEase(Ease.OutBack, 1.5f).SetLink(_numberRects[i].gameObject))
                    .SetTarget(_numberRects[i])
                    .SetLink(_numberRects[i].gameObject);


                if (i < _numberRects.Length - numRange)
                {
                    RectTransform go = _numberRects[i];
                    DOTween.Sequence().AppendInterval(ds[i] - 2 + 0.4f).AppendCallback(() =>
                    {
                        go.gameObject.SetActive(false);
                    }).SetLink(go.gameObject);
                }
            }


            yield return Coro.Wait(d - 2 + 0.6f);
            callback?.Invoke();
        }

        /// <summary>
        /// Counts the decimal digits of number, with a minimum of 1: 0 to 9 give 1, 42 gives 2 and
        /// 100 gives 3.
        /// </summary>
        private int CheckNumRange()
        {
            int range = 1;
            int temp = 1;
            while ((number - range * 10) >= 0)
            {
                range *= 10;
                temp++;
            }
            return temp;
        }

        protected HlCandySettlementUiNumberWidget(Transform transform) : base(transform)
        {
        }
    }
}
