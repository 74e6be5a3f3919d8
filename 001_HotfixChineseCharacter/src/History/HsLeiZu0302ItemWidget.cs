/*
 * Wraps the animator that the block finds for each item and caches its authored position, rotation
 * and scale. It starts the tool at zero scale, and `ShowItem` restores the pose and grows it back
 * over 0.5 s. `Hide` collapses it again, and a custom shake vector is applied to the tool.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0302ItemWidget : HsGameItemBaseWidget
    {
        public Animator ToolAnima { get; private set; }

        public GameObject PullWaterEffect { get; private set; }
        public GameObject TakeWaterEffect { get; private set; }

        private Vector3 _oriSale;
        private Vector3 _oriEuler;
        private Vector3 _oriPos;

        protected HsLeiZu0302ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            ToolAnima = item.GetComponent<Animator>();
            // Both child paths must exist. Otherwise `Find` returns null and reading `.gameObject`
            // throws.
            PullWaterEffect = item.Find("shaozi_00/倒水特效").gameObject;
            TakeWaterEffect = item.Find("舀水特效").gameObject;
            _oriPos = ToolAnima.transform.localPosition;
            _oriEuler = ToolAnima.transform.localEulerAngles;
            _oriSale = ToolAnima.transform.localScale;
            _shakeVec3 = new Vector3(0.1f, 0.1f, 0f);
            _shakeTran = item;
            // Shrunk only after the scale is recorded, so `_oriSale` keeps the authored size.
            ToolAnima.transform.localScale = Vector3.zero;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            ToolAnima.transform.localPosition = _oriPos;
            ToolAnima.transform.localEulerAngles = _oriEuler;
            // Reset to zero first so the grow tween always starts from nothing, even if the tool
            // is already visible.
            ToolAnima.transform.localScale = Vector3.zero;
            ToolAnima.transform.DOScale(_oriSale, 0.5f).SetLink(ToolAnima.gameObject);
        }

        public override void Hide()
        {
            base.Hide();
            // Skipped when `SetItem` has not assigned an animator.
            if (ToolAnima != null)
            {
                ToolAnima.transform.localScale = Vector3.zero;
            }
        }
    }
}
