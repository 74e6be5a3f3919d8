/*
 * Keeps a pool of reusable item widgets under this widget's transform. GetItem and GetItemByType
 * take a free item if there is one, or clone the template when the pool is empty. They register
 * AddItem as the item's recycle callback, so a recycled item goes back into the pool and is reset.
 * The template comes from InitFinder, and InitPool can replace it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class ItemPoolWidget : BaseWidget
    {
        private Transform _itemParent;
        private GameObject _itemPreObj;

        /// <summary>
        /// Free items. They are handed out from the front and returned to the back.
        /// </summary>
        private List<ItemInPoolBaseWidget> _pool = new List<ItemInPoolBaseWidget>();

        public void InitPool(GameObject preObj)
        {
            _itemPreObj = preObj;
        }

        public ItemInPoolBaseWidget GetItem()
        {
            ItemInPoolBaseWidget item;
            if (_pool.Count <= 0)
            {
                var child = Object.Instantiate(_itemPreObj, _itemParent).transform;
                item = AddWidget<ItemInPoolBaseWidget>(child);
            }
            else
            {
                item = _pool[0];
                _pool.RemoveAt(0);
            }
            item.AddRecycleCallback(AddItem);

            return item;
        }

        public T GetItemByType<T>() where T : ItemInPoolBaseWidget
        {
            T item = null;
            if (_pool.Count <= 0)
            {
                var child = Object.Instantiate(_itemPreObj, _itemParent).transform;
                item = AddWidget<T>(child);
            }
            else
            {
                item = _pool[0] as T;
                _pool.RemoveAt(0);
            }
            item.AddRecycleCallback(AddItem);

            return item;
        }

        /// <summary>
        /// Removing the item first keeps one entry per item, so returning it twice cannot hand the
        /// same widget to two callers.
        /// </summary>
        public void AddItem(ItemInPoolBaseWidget item)
        {
            _pool.Remove(item);
            _pool.Add(item);

            item.ResetItem();
        }

        protected ItemPoolWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _itemParent = transform;
            // The first child is the default template, so the prefab needs at least one child.
            _itemPreObj = transform.GetChild(0).gameObject;
        }
    }
}
