/*
 * Item widget for the pot level that holds a stone model, placed by SetItem and shown again by
 * ShowItem.
 */
using ArabicSupport;

using DG.Tweening;

using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

    public class HsSaoLiuHe0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone
        {
            get;
            private set;
        }

        protected HsSaoLiuHe0202ItemWidget(Transform transform) : base(transform)
        {
        }
        public override void ShowItem()
        {
            Stone.gameObject.SetActive(true);
            base.ShowItem();
        }

        public  void SetItem(Transform item)
        {
            Stone = item;
            // Puts the stone 15 units below the slot centre at 350 scale and makes it the shake
            // target. ShowItem re-activates it after a throw hides it.
            Stone.localPosition = new Vector3(0, -15, 0);
            Stone.localEulerAngles = Vector3.zero;
            Stone.localScale = Vector3.one* 350;
            _shakeTran = item;
        }



    }
}
