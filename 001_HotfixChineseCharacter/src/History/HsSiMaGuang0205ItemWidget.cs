/*
 * Keeps a stone transform for a game item. SetItem puts it at a fixed local offset, clears its
 * rotation, scales it by 350 and makes it the shake target. ShowItem turns it on before the base
 * show, so SetItem must run first.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0205ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone { get; private set; }
        protected HsSiMaGuang0205ItemWidget(Transform transform) : base(transform) { }


        public void SetItem(Transform item)
        {
            Stone = item;
            item.localPosition = new Vector3(0, 8, 0);
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 350;

            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Stone.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
