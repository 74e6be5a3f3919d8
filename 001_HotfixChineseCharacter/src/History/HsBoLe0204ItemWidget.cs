/*
 * Item widget that remembers its scene goods in Goods and makes them the object the base widget
 * shakes.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform Goods { get; private set; }

        protected HsBoLe0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Goods = item;
            _shakeTran = item;
        }
    }
}
