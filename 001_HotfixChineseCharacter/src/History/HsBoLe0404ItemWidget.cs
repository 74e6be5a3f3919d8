/*
 * Item widget that holds a whip prop. SetProp places the block's cloned whip under the item, takes
 * the Animator on its first child, records the resulting pose and makes the whip the shake target.
 * ShowItem puts the prop back to that pose and reactivates it, undoing the flight and zero scale
 * that the block leaves it in.
 */
using UnityEngine;
using DG.Tweening;
using App.Main;
using App;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Prop { get; private set; }
        public Animator PropAni { get; private set; }
        Vector3 _oriScle;
        Vector3 _oriPos;
        protected HsBoLe0404ItemWidget(Transform transform) : base(transform)
        {
        }
        public void SetProp(Transform prop)
        {
            Prop = prop;
            PropAni = prop.transform.GetChild(0).GetComponent<Animator>();
            prop.localPosition = Vector3.forward * (-54.05f);
            prop.localEulerAngles = Vector3.zero;
            prop.localScale = Vector3.one;
            prop.gameObject.SetLayer(gameObject.layer);
            _oriScle = Prop.localScale;
            _oriPos = Prop.localPosition;
            _shakeTran = prop;
        }
        public override void ShowItem()
        {
            Prop.localPosition = _oriPos;
            Prop.localScale = _oriScle;
            Prop.localEulerAngles = Vector3.zero;
            Prop.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
