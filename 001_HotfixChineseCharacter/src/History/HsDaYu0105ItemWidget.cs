/*
 * Item widget that carries two prop transforms. SetProp gives both props a fixed local pose and
 * the widget's layer, records that pose and makes the first prop the shake target. ShowItem
 * restores every prop to the recorded pose but reactivates only the first.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0105ItemWidget : HsGameItemBaseWidget
    {
        public Transform[] Props { get; private set; }

        private Vector3 _oriScle;
        private Vector3 _oriPos;
        protected HsDaYu0105ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetProp(Transform[] props)
        {
            Props = props;
            for (var i = 0; i < props.Length; i++)
            {
                Transform prop = props[i];
                // Fixed pose: 6.6 up, turned 180 degrees about y, scale 1000.
                prop.localPosition = Vector3.up * 6.60f;
                prop.localEulerAngles = Vector3.up * 180f;
                prop.localScale = Vector3.one * 1000;
                prop.gameObject.SetLayer(gameObject.layer, true);
            }

            // Read after the loop, so this is the shared fixed pose that ShowItem restores on
            // every prop.
            this._oriScle = props[0].localScale;
            this._oriPos = props[0].localPosition;
            this._shakeTran = props[0];
        }

        public override void ShowItem()
        {
            //切换海洋时把隐藏的先显示出来
            for (var i = 0; i < Props.Length; i++)
            {
                Transform prop = Props[i];
                prop.localPosition = _oriPos;
                prop.localScale = _oriScle;

                // Only the first prop is reactivated; the second stays as it was until the block's
                // OnAnswerRight switches it on.
                if (i == 0)
                {
                    prop.gameObject.SetActive(true);
                }
            }
            base.ShowItem();
        }
    }
}
