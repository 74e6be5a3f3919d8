/*
 * Sets up the scrolling background of this scene prefab: InitFinder stores its "移动场景" child as
 * Yi_dong_chang_jing, and InitBackgroundAutoMove wraps each direct child of it in a
 * BackgroundAutoMoveItemWidget. Each item is set up with Init and the items go as one array to a
 * BackgroundAutoMoveControlWidget through SetBgItems. The second overload does the same for any
 * parent passed in. Each call replaces the controller stored earlier.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class ZhuiZhu_HillWidget : BaseWidget
    {
        public GameObject Yi_dong_chang_jing { get; private set; }

        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_hill.prefab";

        public BackgroundAutoMoveControlWidget backgroundAutoMoveCtrl;


        protected ZhuiZhu_HillWidget(Transform transform) : base(transform)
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
            // Only children with an index below this count get the first Init set. With six
            // children, indices 0–3 get (3.5, 5, -60, 90) and 4–5 get (2, 1.6, -79.2, 118.8).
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
                    item.Init(2f, 1.6f, -79.2f, 118.8f);
                }

                items[i] = item;
            }

            backgroundAutoMoveCtrl.SetBgItems(items, centerChildCount);
        }
        
        /// <summary>
        /// Every child gets one fixed Init set here, and the caller's centerCount (default 2) plus
        /// false go to SetBgItems.
        /// </summary>
        public void InitBackgroundAutoMove(Transform parent, int centerCount = 2)
        {
            backgroundAutoMoveCtrl = AddWidget<BackgroundAutoMoveControlWidget>(parent);

            var childCount = parent.childCount;
            var items      = new BackgroundAutoMoveItemWidget[childCount];
            for (var i = 0; i < childCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                
                item.Init(1.2f, 0f, -48, 48f);

                items[i] = item;
            }

            backgroundAutoMoveCtrl.SetBgItems(items, centerCount,false);
        }
    }
}
