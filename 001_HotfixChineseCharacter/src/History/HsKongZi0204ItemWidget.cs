/*
 * An item widget that carries a prop. `SetProp` moves the given transform under the widget, then
 * sets its position and scale according to its name. `ShowItem` shows the prop together with the
 * item.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKongZi0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform Prop { get; private set; }

        protected HsKongZi0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetProp(Transform prop)
        {
            Prop = prop;
            Prop.SetParent(transform);
            // A name not listed here keeps the prop's existing local position and scale.
            switch (prop.name)
            {
                case "木箱":
                    Prop.localPosition = new Vector3(0, -47, 100);
                    Prop.localScale = Vector3.one * 250;
                    break;
                case "陶罐":
                    Prop.localPosition = new Vector3(0, -70, 100);
                    Prop.localScale = Vector3.one * 250;
                    break;
                case "木桶":
                    Prop.localPosition = new Vector3(0, -65, 100);
                    Prop.localScale = Vector3.one * 230;
                    break;
                case "篮子":
                    Prop.localPosition = new Vector3(0, -47, 100);
                    // The basket is the only prop given a non-uniform scale.
                    Prop.localScale = new Vector3(150, 200, 200);
                    break;
            }
        }

        public override void ShowItem()
        {
            base.ShowItem();
            Prop.gameObject.SetActive(true);
        }
    }
}
