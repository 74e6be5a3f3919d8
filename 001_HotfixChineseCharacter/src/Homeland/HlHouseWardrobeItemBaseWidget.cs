/*
 * Base for wardrobe slots, holding the children a slot cycles through; Init and LoopShow are empty
 * hooks a subclass overrides.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using App.Main;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 卧室 衣柜道具基类
    /// </summary>
    public class HlHouseWardrobeItemBaseWidget : HlHouseToolBaseWidget
    {
        /// <summary>
        /// 解锁列表
        /// </summary>
        protected List<GameObject> _unLockList;

        public virtual void Init()
        {
        }

        /// <summary>
        /// Does nothing here; the hat slot overrides it with its animation loop.
        /// </summary>
        protected virtual void LoopShow()
        {
        }
        protected HlHouseWardrobeItemBaseWidget(Transform transform) : base(transform)
        {
        }
    }
}
