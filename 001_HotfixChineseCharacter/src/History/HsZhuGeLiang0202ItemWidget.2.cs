/*
 * Places a given transform at a fixed local pose when it is assigned and records that pose. Each
 * time the item is shown, the transform is put back to that pose, and it also serves as the base
 * widget's shake target.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
using UnityEngine.Animations;
using ILRuntime.Redstone;
using UnityEngine.Timeline;
using UnityEngine.Events;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0202ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriPos = new Vector3();
        private Vector3 _oriScale = new Vector3();

        public Transform SaoBa { get; private set; }

        protected HsZhuGeLiang0202ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            SaoBa = item;
            item.localPosition = new Vector3(-35, -92f, 136f);
            item.localEulerAngles = new Vector3(-35, 15, -25f);
            item.localScale = Vector3.one * 280f;
            // These are read only after the fixed pose is applied, so ShowItem restores exactly
            // that pose, for example a local scale of 280 on each axis.
            _oriPos = SaoBa.localPosition;
            _oriScale = SaoBa.localScale;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            SaoBa.localPosition = _oriPos;
            SaoBa.localScale = _oriScale;
            base.ShowItem();
        }
    }
}
