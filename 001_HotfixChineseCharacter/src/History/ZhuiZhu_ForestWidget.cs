/*
 * Sets up the scrolling background of the forest prefab. InitBackgroundAutoMove adds a control
 * widget on the 移动场景 object that InitFinder finds. It then wraps each child in an item widget with
 * one of two parameter sets, and passes them on with a group count of 4 and a true flag. It must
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
    public class ZhuiZhu_ForestWidget : BaseWidget
    {
        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_forest.prefab";
        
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
                // The group count doubles as the split: the first four children get the front set
                // and every later child the back set. For example, six children split 4-2.
                if (i< bgNum)
                {
                    // 前景
                    widget.Init(3.5f,5f,-60f,90f);
                }
                else
                {
                    // 后景
                    widget.Init(1f,2f,-79.2f,118.8f);
                }
                bgItems[i] = widget;
            }
            backgroundAutoMoveCtrl.SetBgItems(bgItems, bgNum,true);
        }

        protected ZhuiZhu_ForestWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Yi_dong_chang_jing = BaseView.FindObject("移动场景", transform);
        }
    }
}
