/*
 * Holds the hammer instance shown on an answer item. SetItem applies a fixed local pose and
 * records it. ShowItem puts that pose back and turns the hammer on again before the base show,
 * which undoes the block's fly-in tweens that move, rotate, scale and hide it.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0302ItemWidget : HsGameItemBaseWidget
    {
        Vector3 _oriLoHammerPos;
        Vector3 _oriLoHammerEulerAngle;
        Vector3 _oriLoHammerScale;
        public Transform HammerTran
        {
            get;private set;
        }

        protected HsLiuBei0302ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            HammerTran = item;
            item.localPosition = new Vector3(37f,-60f,19f);
            item.localEulerAngles = new Vector3(-33.249f,40.965f,32.272f);
            item.localScale = Vector3.one * 350;
            _oriLoHammerPos = HammerTran.localPosition;
            _oriLoHammerEulerAngle = HammerTran.localEulerAngles;
            _oriLoHammerScale = HammerTran.localScale;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // HammerTran is set only by SetItem, so ShowItem needs SetItem to have run first.
            HammerTran.localPosition = _oriLoHammerPos;
            HammerTran.localEulerAngles = _oriLoHammerEulerAngle;
            HammerTran.localScale = _oriLoHammerScale;
            HammerTran.gameObject.SetActive(true);
            base.ShowItem();
        }

    }
}
