/*
 * Item widget that keeps UI copies of the four objects and makes the visible copy the target the
 * base widget shakes.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0203ItemWidget : HsGameItemBaseWidget
    {
        private int _index;

        public GameObject[] ItemUIs { get; private set; }

        public int Index
        {
            set
            {
                _index = value;
                ItemUIs[_index].SetActive(true);
                // Only the previous copy is hidden, so the setter relies on indices rising one
                // step at a time.
                if (_index > 0)
                    ItemUIs[_index - 1].SetActive(false);

                _shakeTran = ItemUIs[_index].transform;
            }
        }

        protected HsBoLe0203ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(GameObject[] items)
        {
            _index = 0;
            ItemUIs = items;
            for (var index = 0; index < items.Length; index++)
                items[index].SetActive(_index == index);

            _shakeTran = ItemUIs[_index].transform;
        }
    }
}
