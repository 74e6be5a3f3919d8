/*
 * Wraps one straw object for an item: SetItem places it at a fixed local pose under the item,
 * records that pose and makes it the shake target. ShowItem restores the pose and grows the straw
 * from zero to the recorded scale over 0.3s before the base show.
 */
using Animancer;
using App;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    //稻草
    public class HsLiuBei0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }
        private Vector3 _oriLoStrawPos;
        private Vector3 _oriLoStrawEulerAngle;
        private Vector3 _oriLoStrawScale;

        protected HsLiuBei0103ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            StrawTran = item;
            // A fixed pose of scale 168, saved just below as the values ShowItem returns to.
            item.localPosition = new Vector3(35, -39.2f, 140);
            item.localEulerAngles = new Vector3(-25, 15, 35);
            item.localScale = Vector3.one * 168;
            _oriLoStrawPos = StrawTran.localPosition;
            _oriLoStrawEulerAngle = StrawTran.localEulerAngles;
            _oriLoStrawScale = StrawTran.localScale;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // ShowItem uses StrawTran, so it depends on SetItem having run for this widget.
            StrawTran.localPosition = _oriLoStrawPos;
            StrawTran.localEulerAngles = _oriLoStrawEulerAngle;
            StrawTran.localScale = Vector3.zero;
            StrawTran.transform.DOScale(_oriLoStrawScale, 0.3f).SetLink(StrawTran.gameObject);
            base.ShowItem();
        }
    }
}
