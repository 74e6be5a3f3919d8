/*
 * Sets up the scrolling background of the field prefab. InitBackgroundAutoMove adds a control
 * widget on the 移动场景 object that InitFinder finds. It then wraps each child in an item widget with
 * one of three parameter sets, and passes them on with a group count of 4 and a true flag. It must
 * run after InitFinder.
 */
using Animancer;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class ZhuiZhu_FieldWidget : BaseWidget
    {
        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_field.prefab";
        
        /// <summary>
        /// 移动场景
        /// </summary>
        public GameObject Yi_dong_chang_jing { get; private set; }
        
        public BackgroundAutoMoveControlWidget backgroundAutoMoveCtrl;
        
        public void InitBackgroundAutoMove()
        {
            var backTrans = Yi_dong_chang_jing.transform;
            backgroundAutoMoveCtrl = AddWidget<BackgroundAutoMoveControlWidget>(backTrans);

            var bgCount = backTrans.childCount;
            var bgItems = new BackgroundAutoMoveItemWidget[bgCount];
            const int bgNum = 4;
            for (var i = 0; i < bgCount; i++)
            {
                var widget = AddWidget<BackgroundAutoMoveItemWidget>(backTrans.GetChild(i));
                // Children 0-3 get the first set, 4-7 the second, and index 8 on the third. For
                // example, ten children split 4-4-2. Slot order follows sibling order.
                if (i< 4)
                {
                    // 前景1
                    widget.Init(3.5f,7f,-60f,90f);
                }
                else if (i<8)
                {
                    // 前景2
                    widget.Init(2f,4f,-60f,90f);
                }
                else
                {
                    // 后景
                    widget.Init(0.5f,0.8f,-77.88f,116.82f);
                }
                bgItems[i] = widget;
            }
            backgroundAutoMoveCtrl.SetBgItems(bgItems, bgNum,true);
        }

        protected ZhuiZhu_FieldWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Yi_dong_chang_jing = BaseView.FindObject("移动场景", transform);
        }
    }
}
