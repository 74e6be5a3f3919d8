/*
 * Sets up the scrolling layers under Yi_dong_chang_jing, the "移动场景" child found in InitFinder.
 * Each direct child becomes a BackgroundAutoMoveItemWidget with one shared Init set, and the array
 * goes to a new BackgroundAutoMoveControlWidget. CloseForeground reuses the same hierarchy to hide
 * objects named "前景".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class ZhuiZhu_PeachStreamWidget : BaseWidget
    {
        public GameObject Yi_dong_chang_jing { get; private set; }

        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_peachstream.prefab";

        public BackgroundAutoMoveControlWidget backgroundAutoMoveCtrl;


        protected ZhuiZhu_PeachStreamWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Yi_dong_chang_jing = BaseView.FindObject("移动场景", transform);
        }

        public void InitBackgroundAutoMove()
        {
            var parent = Yi_dong_chang_jing.transform;
            backgroundAutoMoveCtrl = AddWidget<BackgroundAutoMoveControlWidget>(parent);
            var childCount       = parent.childCount;
            var items            = new BackgroundAutoMoveItemWidget[childCount];
            int centerChildCount = 4;
            for (var i = 0; i < childCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                item.Init(3.5f, 5f, -81.2f, 121.8f);

                items[i] = item;
            }

            backgroundAutoMoveCtrl.SetBgItems(items, centerChildCount);
        }

        /// <summary>
        /// Looks one level below each direct child of Yi_dong_chang_jing, and only at that child's
        /// first child.
        /// </summary>
        public void CloseForeground()
        {
            foreach(Transform trans in Yi_dong_chang_jing.transform)
            {
                var go = trans.GetChild(0).gameObject;

                // The name must match exactly, so names that only contain this text stay active.
                if(go.name.Equals("前景"))
                {
                    go.SetActive(false);
                }
            }
        }
    }
}
