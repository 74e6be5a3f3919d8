/*
 * Finds the camera point, the page content and the tail-effect path in the prefab. It builds one
 * scale-in PageItemInfo per page-content child and sets the juicer's sprite node as the tail's
 * last point.
 */
using Hotfix.ChineseCharacter.CharacterLearning;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public partial class MakeJuiceWidget
    {
        protected override void InitFinder()
        {
            base.InitFinder();
            farCameraPoint = BaseView.FindObject("相机位置", transform).transform;
            pageItem = BaseView.FindObject("书页内容", transform);
            infoDic = new System.Collections.Generic.Dictionary<int, PageItemInfo>();
            // Each child's delay is its index × 0.05 s (child 4 waits 0.2 s), and it scales from 0
            // up to its own current x scale.
            for (int i = 0; i < pageItem.transform.childCount; i++)
            {
                infoDic.Add(i, new PageItemInfo()
                {
                    side = PageItemSide.中间,
                    showType = PageItemShowType.缩放,  
                    showDelay = i * 0.05f,
                    sizeRange = new Vector2(0,pageItem.transform.GetChild(i).localScale.x)
                });
            }
            // The first five children of the path node give five tail points. The last point is
            // the same sprite node that JuicerWidget finds, reached through the juicer's parent
            // node.
            tailEffectMovePath = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
            }
            tailMoveLastPoint = new  Transform[1]; 
            tailMoveLastPoint[0] = BaseView.FindObject("书页内容/榨汁机/汉字新字教学@榨汁机_NOani_0/榨汁机01_1/榨汁机01_2/榨汁机01_3/榨汁机01_20/榨汁机01_21/精灵", transform).transform;

        }
    }
}
