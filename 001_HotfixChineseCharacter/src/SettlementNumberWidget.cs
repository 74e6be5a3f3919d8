/*
 * Drives one rolling digit of a settlement counter: OnUpdate moves the text vertically by each
 * change in the driving value, and wraps it back down while advancing the shown digit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class SettlementNumberWidget : BaseWidget
    {
        private UnityEngine.UI.Text _text;
        private RectTransform _rectTran;
        private int _num;
        private Vector3 _pos;
        private float _lastValue;

        protected SettlementNumberWidget(Transform transform) : base(transform) { }


        protected override void InitFinder()
        {
            _text = transform.GetComponent<UnityEngine.UI.Text>();
            _rectTran = transform.GetComponent<RectTransform>();
        }

        protected override void Initialize()
        {
            _pos = _rectTran.anchoredPosition3D;
            int.TryParse(_text.text, out _num);
        }

        public void OnUpdate(float value)
        {
            // Only the change since the previous call moves the text, and _lastValue starts at 0.
            // Past 84 the position wraps by 252: y 90 becomes -162, and digit 8 becomes 11, then
            // 1.
            _pos.y += value - _lastValue;
            if (_pos.y > 84)
            {
                _pos.y = -168 + (_pos.y - 84);
                _num += 3;
                if (_num > 9)
                {
                    _num -= 10;
                }

                _text.text = _num.ToString();
            }

            _rectTran.anchoredPosition3D = _pos;
            _lastValue = value;
        }
    }
}
