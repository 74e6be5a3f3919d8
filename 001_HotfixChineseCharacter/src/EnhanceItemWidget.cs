using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 滚轮选择器 (EnhanceScrollViewWidget) 的一项：a subclass shows a value and its look as the
    /// wheel moves it.
    /// </summary>
    public abstract class EnhanceItemWidget : BaseWidget
    {
        /// <summary>
        /// The item's slot in the wheel's list.
        /// </summary>
        public int CurveOffsetIndex { get; set; }

        protected EnhanceItemWidget(Transform trans) : base(trans)
        {
        }

        public virtual void Init(int value)
        {
        }

        public virtual void Init(int value, string suffix)
        {
        }

        public virtual void Init(string value)
        {
        }

        public virtual int GetValue()
        {
            return 0;
        }

        public virtual string GetStrValue()
        {
            return null;
        }

        /// <summary>
        /// Called once when the wheel is laid out for the first time.
        /// </summary>
        public void Start()
        {
            OnStart();
        }

        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// Places the item; depthCurveValue is 1 at the centre and falls to 0 at the far ends.
        /// </summary>
        public void UpdateScrollViewItems(Vector3 localPosition, float scale, float depthCurveValue, int depthFactor, float itemCount)
        {
            transform.localPosition = localPosition;
            transform.localScale = new Vector3(scale, scale, 1);
            SetItemDepth(depthCurveValue, depthFactor, itemCount);
        }

        protected virtual void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
        {
        }

        public virtual void SetSelectState(bool isCenter)
        {
        }
    }
}
