/*
 * Wraps an answer item that carries a hoe model parented under it. The widget records the hoe's
 * starting local position and scale, so ShowItem can put it back after the block moves, shrinks
 * and hides it. SetItem must run before ShowItem, because ShowItem reads HoeTransform.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0102ItemWidget : HsGameItemBaseWidget
    {
        private UnityEngine.Vector3 _oriPos;
        private UnityEngine.Vector3 _oriScale;
        public UnityEngine.Transform HoeTransform { get; private set; }
        
        protected HsTaoYuanMing0102ItemWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        public void SetItem(UnityEngine.Transform item)
        {
            this.HoeTransform = item;
            this.HoeTransform.localPosition = new UnityEngine.Vector3(-91, -55, -12);
            this.HoeTransform.localEulerAngles = new UnityEngine.Vector3(7.517f, 149.942f, 58.959f);
            this.HoeTransform.localScale = UnityEngine.Vector3.one * 252;
            // The position and scale are read back after being set above, so ShowItem restores
            // exactly these values.
            this._oriScale = this.HoeTransform.localScale;
            this._oriPos = this.HoeTransform.localPosition;
            // The base class's _shakeTran is pointed at the hoe as well.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            this.HoeTransform.localPosition = _oriPos;
            this.HoeTransform.localScale = _oriScale;
            this.HoeTransform.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
