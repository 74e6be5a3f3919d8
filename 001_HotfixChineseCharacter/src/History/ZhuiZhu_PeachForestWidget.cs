/*
 * Wraps each direct child of the "移动场景" object, found in InitFinder and kept as
 * Yi_dong_chang_jing, in a BackgroundAutoMoveItemWidget. All items get the same Init values and go
 * as one array to a new BackgroundAutoMoveControlWidget, which replaces the one stored earlier.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class ZhuiZhu_PeachForestWidget : BaseWidget
    {
        public GameObject Yi_dong_chang_jing { get; private set; }

        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_peachforest.prefab";

        public BackgroundAutoMoveControlWidget backgroundAutoMoveCtrl;


        protected ZhuiZhu_PeachForestWidget(Transform transform) : base(transform)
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
            // No branch here reads this count, since every child takes the same Init values. It
            // only reaches SetBgItems.
            int centerChildCount = 4;
            for (var i = 0; i < childCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                item.Init(3.5f, 5f, -60f, 90f);

                items[i] = item;
            }

            backgroundAutoMoveCtrl.SetBgItems(items, centerChildCount);
        }
    }
}
