/*
 * Wraps each direct child of Yi_dong_chang_jing, the "移动场景" object found in InitFinder, in a
 * BackgroundAutoMoveItemWidget. It then hands the array and the count of 4 to a new
 * BackgroundAutoMoveControlWidget.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class ZhuiZhu_SeaWidget : BaseWidget
    {
        public GameObject Yi_dong_chang_jing { get; private set; }

        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_sea.prefab";

        public BackgroundAutoMoveControlWidget backgroundAutoMoveCtrl;


        protected ZhuiZhu_SeaWidget(Transform transform) : base(transform)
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
            // Both Init sets end with -64.14 and 96.21, so the split only changes the first two
            // values. With five children, indices 0–3 get (2, 4) and index 4 gets (1, 2).
            int centerChildCount = 4;
            for (var i = 0; i < childCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                if (i < centerChildCount)
                {
                    item.Init(2f, 4f, -64.14f, 96.21f);
                }
                else
                {
                    item.Init(1f, 2f, -64.14f, 96.21f);
                }

                items[i] = item;
            }

            backgroundAutoMoveCtrl.SetBgItems(items, centerChildCount);
        }
    }
}
