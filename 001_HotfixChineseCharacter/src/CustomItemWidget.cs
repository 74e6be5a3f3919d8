/*
 * Shows one selectable entry of an enhance scroll view as TextMeshPro text. The Init overloads
 * store a number or a string and write it to the label, and the Get methods hand that stored value
 * back to callers. SetItemDepth and SetSelectState restyle the entry as the view moves it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class CustomItemWidget : EnhanceItemWidget
    {
        public TextMeshProUGUI ContentText { get; private set; }
        #region Generate Code
        protected override void InitFinder() {
            base.InitFinder();
            var Time = BaseView.FindObject("Time",transform);
            ContentText = Time.GetComponent<TextMeshProUGUI>();
        }
        #endregion


        protected CustomItemWidget(Transform trans) : base(trans)
        {
        }
        private readonly Color32 _chooseColor = new Color32(84, 120, 238, 255);
        public readonly Color32 _unChooseColor = new Color32(151, 157, 189, 255);
        private int _value;
        private string _strValue;
        public override void Init(int value)
        {
            _value = value;
            ContentText.text = value.ToString();
        }
        //当value为int时
        public override void Init(int value, string suffix)
        {
            _value = value;
            ContentText.text = value.ToString()+suffix;
        }

        /// <summary>
        /// Only the string field is set here, so GetValue keeps returning whatever number an
        /// earlier Init stored, or 0 if none did.
        /// </summary>
        public override void Init(string value)
        {
            _strValue = value;
            ContentText.text = value;
        }

        public override int GetValue()
        {
            return _value;
        }

        public override string GetStrValue()
        {
            return _strValue;
        }

        protected override void OnStart()
        {
        }

        protected override void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
        {
            // The curve value is scaled by the item count, so 0.5 with 8 items gives sibling index
            // 4, and a higher index draws this item above its lower siblings.
            var siblingIndex = (int)(depthCurveValue * itemCount);
            transform.SetSiblingIndex(siblingIndex);
        }

        public override void SetSelectState(bool isCenter)
        {
            ContentText.color = isCenter ? _chooseColor : _unChooseColor;
        }
    }
}
