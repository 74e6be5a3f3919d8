/*
 * Hands out reusable item widgets built from a template object and takes them back when they are
 * recycled. InitFinder takes the widget's first child as the template and its own transform as the
 * parent of new copies; InitPool can replace the template later. A new copy is made only when the
 * list is empty. Otherwise the item at the front is reused, so the earliest returned item goes out
 * first. Every item handed out gets AddItem as its recycle callback, which puts the item back at
 * the end of the list and resets it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Cinemachine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 对象池组件
    /// </summary>
    public class ItemPoolWidget: BaseWidget
    {
        //物体池
        private List<ItemInPoolBaseWidget> _pool = new List<ItemInPoolBaseWidget>();

        //生成对象的父物体
        private Transform _itemParent;

        //缓存的对象的目标预制体对象
        private GameObject _itemPreObj;

        /// <summary>
        /// 初始化对象池
        /// </summary>
        /// <param name="preObj"></param>
        public void InitPool(GameObject preObj)
        {
            _itemPreObj = preObj;
        }

        /// <summary>
        /// 获取一个对象
        /// </summary>
        /// <returns></returns>
        public ItemInPoolBaseWidget GetItem()
        {
            ItemInPoolBaseWidget item = null;
            if(_pool.Count <= 0)
            {
                // An empty list means every earlier item is still in use, so a fresh copy of the
                // template is made under the pool's transform and wrapped as a widget.
                item = AddWidget<ItemInPoolBaseWidget>(GameObject.Instantiate(_itemPreObj, _itemParent).transform);
            }
            else
            {
                item = _pool[0];
                _pool.RemoveAt(0);
            }
            // This hooks the item back to this pool, so recycling the item calls AddItem with it.
            item.AddRecycleCallback(AddItem);
            return item;
        }

        /// <summary>
        /// 获取某种子类对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetItemByType<T>() where T : ItemInPoolBaseWidget
        {
            T item = null;
            if (_pool.Count <= 0)
            {
                item = AddWidget<T>(GameObject.Instantiate(_itemPreObj, _itemParent).transform);
            }
            else
            {
                // The front item is cast to T, so when this method is used, the list should hold
                // only items of type T.
                item = _pool[0] as T;
                _pool.RemoveAt(0);
            }
            item.AddRecycleCallback(AddItem);
            return item;
        }

        /// <summary>
        /// 回收一个对象
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(ItemInPoolBaseWidget item)
        {
            // Removing the item first and then adding it keeps each item in the list once and
            // moves a returned duplicate to the end.
            if (_pool.Contains(item))
                _pool.Remove(item);

            _pool.Add(item);
            item.ResetItem();
        }

        //找元素赋值的初始化找元素函数
        protected override void InitFinder()
        {
            base.InitFinder();
            _itemParent = transform;
            //当前作为第一个子物体
            _itemPreObj = transform.GetChild(0).gameObject;
        }

        protected ItemPoolWidget(Transform transform) : base(transform)
        {
        }
    }
}
