/*
 * Item widget that keeps an instantiated prefab transform as both its Effect and its shake target.
 * It turns that transform on whenever the item is shown.
 */
using Hotfix.ChineseCharacter.History;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0303ItemWidget: HsGameItemBaseWidget
    {
        public Transform                                              Effect { get; private set; }
        protected HsZhengHe0303ItemWidget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// Must be called before ShowItem, which dereferences Effect.
        /// </summary>
        public void SetItem(Transform item)
        {
            Effect      = item;
            _shakeTran  = item;
        }

        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            base.ShowItem();     
        }
    }
}
