/*
 * Sets up the scrolling background of the gobi prefab. InitBackgroundAutoMove adds a control
 * widget on the 移动场景 object that InitFinder finds. It then wraps every child in an item widget and
 * passes them on with a group count of 4 and a true flag. It must run after InitFinder.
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
    public class ZhuiZhu_GobiWidget : BaseWidget
    {
        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_gobi.prefab";
        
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
                // 四层移动一致
                var widget = AddWidget<BackgroundAutoMoveItemWidget>(backTrans.GetChild(i));
                // Every child gets the same four values, so child count and order do not change
                // the settings; with no children, an empty array is passed.
                widget.Init(3.5f,7f,-60f,90f);
                bgItems[i] = widget;
            }
            backgroundAutoMoveCtrl.SetBgItems(bgItems, bgNum,true);
        }

        protected ZhuiZhu_GobiWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Yi_dong_chang_jing = BaseView.FindObject("移动场景", transform);
        }
    }
}
