/*
 * Item widget around a cloned prefab exposed as Effect. SetItem places the clone at a fixed local
 * pose, records that position and scale, and hands the clone to the base's _shakeTran. ShowItem
 * restores the recorded pose, undoing any move or shrink applied to the clone elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 字-孔-活动-快速划分三阶段长句
    /// 条目
    /// </summary>
    public class HsKongZi0504ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect
        {
            get;
            private set;
        }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        protected HsKongZi0504ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            Effect.localPosition = new Vector3(-10, 33, 0);
            Effect.localEulerAngles = new Vector3(0, 180, 0);
            Effect.localScale = Vector3.one * 348f;
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Requires SetItem to have run first, otherwise Effect is null.
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            base.ShowItem();
        }


    }
}
