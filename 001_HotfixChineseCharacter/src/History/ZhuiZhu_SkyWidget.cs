/*
 * Drives the scrolling background under Yi_dong_chang_jing, the "移动场景" child found in InitFinder.
 * InitBackgroundAutoMove gives each direct child one of four Init sets, chosen by its index, and
 * passes them to a new BackgroundAutoMoveControlWidget. HideAllCloud works on the same children
 * and deactivates the ones whose names contain "云".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class ZhuiZhu_SkyWidget : BaseWidget
    {
        public GameObject Yi_dong_chang_jing { get; private set; }

        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_sky.prefab";

        public BackgroundAutoMoveControlWidget backgroundAutoMoveCtrl;


        protected ZhuiZhu_SkyWidget(Transform transform) : base(transform)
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
            // Only SetBgItems reads this value. The branch below compares against the literal 4,
            // so the two must be changed together.
            int centerChildCount = 4;
            for (var i = 0; i < childCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                if (i < 4)
                {
                    // 0-96f is -96 and 96f +48 is 144. Indices 0–3 get (3, 5, -96, 144).
                    item.Init(3f, 5f, 0-96f, 96f +48);
                }
                else
                {
                    // Indices 4–7 get 0.3 and 8–11 get 0.5, both with 0 as the second value and
                    // -96 and 144 after it. Index 12 and above get (0.5, 1.5, -85.6, 128.5).
                    if (i < 8)
                    {
                        item.Init(0.3f, 0f, 0-96f, 96f +48);
                    }
                    else if (i < 12)
                    {
                        item.Init(0.5f, 0f, 0-96f, 96f +48);
                    }
                    else
                    {
                        item.Init(0.5f, 1.5f, 0-85.6f, 128.5f);
                    }
                }

                items[i] = item;
            }

            backgroundAutoMoveCtrl.SetBgItems(items, centerChildCount);
        }

        /// <summary>
        /// Checks only direct children of Yi_dong_chang_jing. A match anywhere in the name counts,
        /// so a deeper object or a child without "云" in its name stays visible.
        /// </summary>
        public void HideAllCloud()
        {
            var parent = Yi_dong_chang_jing.transform;
            for (var i = 0; i < parent.childCount; i++)
            {
                var go = parent.GetChild(i).gameObject;
                if (go.name.Contains("云"))
                {
                    go.SetActive(false);
                }
            }
        }
    }
}
