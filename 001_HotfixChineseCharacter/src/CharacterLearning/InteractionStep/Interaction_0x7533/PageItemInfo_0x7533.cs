/*
 * Builds the display settings for the items shown on the 0x7533 book page, as a dictionary keyed 0
 * to 19 that the constructor fills once. Entries of type 位移 slide an item from startPos to endPos,
 * and entries of type 缩放 carry only a side and a showDelay. Consumers look settings up by key, so
 * a key's meaning is fixed by its position in this list. Dictionary.Add throws ArgumentException
 * on a repeated key, so calling SetPageItemInfo a second time on the same instance fails on key 0.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533
{
    public class PageItemInfo_0x7533
    {
        /// <summary>
        /// Holds exactly 20 entries, keys 0 to 19, once the constructor returns.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>(); //UI上的物品的信息显示

        public PageItemInfo_0x7533()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // One variable is reused, but each block assigns a new PageItemInfo before Add, so no
            // two keys share an object.
            PageItemInfo pageItemInfo = null;

            // 围栏
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -0.21f),
                endPos = new Vector3(-0.27f, 0, -0.21f)
            };
            // Keys 0 to 4 form a row of fence items at x −0.27, each rising 0.3 from y −0.3 to 0,
            // with z stepping by 0.47: −0.21, −0.68, −1.15, −1.62, −2.09.
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -0.68f),
                endPos = new Vector3(-0.27f, 0, -0.68f)
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -1.15f),
                endPos = new Vector3(-0.27f, 0, -1.15f)
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -1.62f),
                endPos = new Vector3(-0.27f, 0, -1.62f)
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -2.09f),
                endPos = new Vector3(-0.27f, 0, -2.09f)
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            
            // 横
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.位移,
                startPos = new Vector3(0.88f, -3.1f, -0.21f),
                endPos = new Vector3(0.88f, -2.83f, -0.21f),
            };
            // Key 5 sits on the left side and rises 0.27, from y −3.1 to −2.83, at x 0.88.
            pageItemInfoDic.Add(5, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -2.56f),
                endPos = new Vector3(-0.27f, 0, -2.56f)
            };
            // Keys 6 to 10 continue the fence row from key 4 at z −2.56, −3.02, −3.49, −3.96 and
            // −4.43; the step from 6 to 7 is 0.46 and the others are 0.47.
            pageItemInfoDic.Add(6, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.02f),
                endPos = new Vector3(-0.27f, 0, -3.02f)
            };
            pageItemInfoDic.Add(7, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.49f),
                endPos = new Vector3(-0.27f, 0, -3.49f)
            };
            pageItemInfoDic.Add(8, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.96f),
                endPos = new Vector3(-0.27f, 0, -3.96f)
            };
            pageItemInfoDic.Add(9, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -4.43f),
                endPos = new Vector3(-0.27f, 0, -4.43f)
            };
            pageItemInfoDic.Add(10, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(0, -0.3f, 0f),
                endPos = new Vector3(0, 0f, -0f)
            };
            // Key 11 slides at x 0 and z 0 from y −0.3 to 0; −0f compares equal to 0.
            pageItemInfoDic.Add(11, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                disappearTweenEase = DG.Tweening.Ease.Linear,
                startPos = new Vector3(0.88f, -3.8f, -0.226f),
                endPos = new Vector3(0.88f, -2.916f, -0.226f),
            };
            // Key 12 is the only entry with a linear disappear ease, and it rises 0.884 from y
            // −3.8 to −2.916 at x 0.88, close to key 5 but at z −0.226.
            pageItemInfoDic.Add(12, pageItemInfo);
 
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.16f
            };
            // Keys 13 to 19 scale in rather than slide, so they set no positions; showDelay values
            // between 0.16 and 0.2 s stagger them, and only 15 and 18 are on the right side.
            pageItemInfoDic.Add(13, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(14, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(15, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(16, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(17, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(18, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(19, pageItemInfo);
        }
    }
}
