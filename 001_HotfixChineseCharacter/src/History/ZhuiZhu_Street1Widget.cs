/*
 * Builds the scrolling background for this prefab from the direct children of Yi_dong_chang_jing,
 * the "移动场景" child set in InitFinder. Each child becomes a BackgroundAutoMoveItemWidget, and the
 * array goes to a new BackgroundAutoMoveControlWidget.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class ZhuiZhu_Street1Widget : BaseWidget
    {
        public GameObject Yi_dong_chang_jing { get; private set; }

        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_street1.prefab";

        public BackgroundAutoMoveControlWidget backgroundAutoMoveCtrl;


        protected ZhuiZhu_Street1Widget(Transform transform) : base(transform)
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
            // With five children, indices 0–3 get (3.5, 5, -60, 90) and index 4 gets (1, 2,
            // -52.48, 77.22). The count is also passed to SetBgItems.
            int centerChildCount = 4;
            for (var i = 0; i < childCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                if (i < centerChildCount)
                {
                    item.Init(3.5f, 5f, -60f, 90f);
                }
                else
                {
                    item.Init(1f, 2f, -52.48f, 77.22f);
                }

                items[i] = item;
            }

            backgroundAutoMoveCtrl.SetBgItems(items, centerChildCount);
        }
    }
}
