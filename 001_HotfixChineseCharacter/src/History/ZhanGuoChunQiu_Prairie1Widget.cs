/*
 * Sets up the scrolling background of the prairie prefab. InitBackgroundAutoMove adds a control
 * widget on the 移动场景 object that InitFinder finds. It then wraps each child of that object in an
 * item widget with one of three parameter sets, and hands the items to the controller with a group
 * count of 2 and a false flag. It must run after InitFinder.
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
    public class ZhanGuoChunQiu_Prairie1Widget : BaseWidget
    {
        public const string AB = "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_prairie1.prefab";
        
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
            const int bgNum = 2;
            // Array slot i holds the widget for sibling i, so reordering children in the prefab
            // changes which parameter set each child gets.
            for (var i = 0; i < bgCount; i++)
            {
                var widget = AddWidget<BackgroundAutoMoveItemWidget>(backTrans.GetChild(i));
                // Children 0-1 get the first set, 2-3 the second, and every child from index 4 on
                // gets the third. For example, six children split 2-2-2.
                if (i < 2)
                {
                    // 后景
                    widget.Init(16.5f,25f,-47f,58f);
                }
                else if (i< 4)
                {
                    // 前景1
                    widget.Init(12.5f,15f,-58f,58f);
                }
                else
                {
                    // 前景2
                    widget.Init(8f,12f,-69.6f,69.6f);
                }

                bgItems[i] = widget;
            }
            backgroundAutoMoveCtrl.SetBgItems(bgItems, bgNum,false);
        }

        protected ZhanGuoChunQiu_Prairie1Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Yi_dong_chang_jing = BaseView.FindObject("移动场景", transform);
        }
    }
}
