/*
 * Chooses and loads the fixed feedback prefab for painting and works out how many painting units
 * each stroke contributes. Stroke counts fall into three tiers: up to 7, 8 to 14, and above 14.
 * The tier decides both the target total (7, 14 or 21) and which enum of prefabs is drawn from.
 * PaintingItemData, taken from WriteStepProxy when the proxy registers, keeps a per-tier history
 * of drawn items, so items cycle through the set before repeating. SetIsFixedCommonGift must run
 * before GetNeedPaintingNum, since it fills the quotient and remainder that method reads.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// W_描图画
    /// </summary>
    public class W_PaintingProxy : BaseProxy
    {
        public new const string NAME = "W_PaintingProxy";

        /// <summary>
        /// Set in OnRegistered from WriteStepProxy, so the proxy must be registered before
        /// GetFixedModel resolves a path.
        /// </summary>
        private PaintingItemData _paintingItemData;
        /// <summary>
        /// Quotient of the tier total divided by the stroke count; each stroke gets at least this
        /// many.
        /// </summary>
        private int _num;           //余数除的倍数
        /// <summary>
        /// Remainder of the same division; strokes whose index is at most this value get one more.
        /// </summary>
        private int _extraIndex;    //第几个需要+1个数量

        public bool IsFixedGift { get; private set; }   //巡游部分是固定还是扰动

        #region 数据

        /// <summary>
        /// Looked up from the facade on every access rather than cached.
        /// </summary>
        public WriteStepProxy WriteStepProxy => AppCore.Facade.GetProxy<WriteStepProxy>(WriteStepProxy.NAME);

        #endregion


        #region 构造函数

        public W_PaintingProxy() : base(NAME)
        {
        }

        #endregion


        #region 重写方法
        protected override void OnRegistered()
        {
            if (_paintingItemData == null)
            { _paintingItemData = WriteStepProxy.paintingItemData; }
        }

        #endregion

        #region 公有方法

        public void SetIsFixedCommonGift(string character)
        {
            string interferenceTermAudio = WriteStepProxy.GetInterferenceTermAudio(character);
            // True when the character has no interference audio, that is, null or empty.
            IsFixedGift = string.IsNullOrEmpty(interferenceTermAudio);
            //描图余数计算
            int totalLength = WriteStepProxy.strokeCount;//总长度
            // strokeCount must be non-zero, or the integer division throws. Example: 5 strokes
            // fall in the 7 tier, giving _num 1 and _extraIndex 2; 10 strokes give 14 / 10, so
            // _num is 1 and _extraIndex is 4.
            _num = GetLevelStrokeNum() / totalLength;
            _extraIndex = (GetLevelStrokeNum() % totalLength);

            Log.Info("是否是固定反馈物==" + IsFixedGift, Color.yellow);
        }
        #region GetFixedModel
        public async UniTask<GameObject> GetFixedModel()
        {
            var path = GetFixedPrefabPath(WriteStepProxy.strokeCount);

            // The load is tied to the proxy's Token; null comes back when the asset failed to load
            // or the proxy was destroyed while awaiting.
            IRes<GameObject> item = (await AppCore.Res.LoadAsync<GameObject>(path, Token));
            if (item.IsLoaded && !Destroyed)
            {
                return item.Result;
            }
            return null;
        }

        private string GetFixedPrefabPath(int strokeCount)
        {
            // Rebuilds the tier's item list first, so each call draws a new item, and the element
            // at index 0 is the pick.
            _paintingItemData.SetGiftItemData(WriteStepProxy, strokeCount);



            // A strokeCount of 7 or less takes this branch, 8 to 14 falls to the last branch, and
            // above 14 takes the middle one, matching GetLevelStrokeNum.
            if (strokeCount <= 7)
            {
                PaintingFixedItemType1 itemType1 = _paintingItemData.itemType1List[0];
                Log.Info($"{WriteStepProxy.CurCharacter}={strokeCount}==固定反馈物：{itemType1}", Color.yellow);
                return GetFixedType1PrefabPath(itemType1);
            }
            else if (strokeCount > 14)
            {
                PaintingFixedItemType3 itemType3 = _paintingItemData.itemType3List[0];
                Log.Info($"{WriteStepProxy.CurCharacter}={strokeCount}==固定反馈物：{itemType3}", Color.yellow);
                return GetFixedType3PrefabPath(itemType3);
            }
            else
            {
                PaintingFixedItemType2 itemType2 = _paintingItemData.itemType2List[0];
                Log.Info($"{WriteStepProxy.CurCharacter}={strokeCount}==固定反馈物：{itemType2}", Color.yellow);
                return GetFixedType2PrefabPath(itemType2);
            }
        }

        private string GetFixedType1PrefabPath(PaintingFixedItemType1 fixedItem)
        {
            // The initial value matches one of the cases and is what any unmatched enum value
            // returns.
            string path = "writestep_painting.seg/prefab/固定反馈物_大风车.prefab";

            switch (fixedItem)
            {
                case PaintingFixedItemType1.大风车:
                    path = "writestep_painting.seg/prefab/固定反馈物_大风车.prefab";
                    break;
                case PaintingFixedItemType1.冰淇淋:
                    path = "writestep_painting.seg/prefab/固定反馈物_冰淇淋.prefab";
                            break;
                case PaintingFixedItemType1.星星:
                    path = "writestep_painting.seg/prefab/固定反馈物_星星.prefab";
                            break;
                case PaintingFixedItemType1.彩虹热气球:
                    path = "writestep_painting.seg/prefab/固定反馈物_彩虹热气球.prefab";
                            break;
            }

            return path;
        }

        private string GetFixedType2PrefabPath(PaintingFixedItemType2 fixedItem)
        {
            string path = "writestep_painting.seg/prefab/固定反馈物_海洋小世界.prefab";

            switch (fixedItem)
            {
                case PaintingFixedItemType2.小狐狸荡秋千:
                    path = "writestep_painting.seg/prefab/固定反馈物_小狐狸荡秋千.prefab";
                    break;
                case PaintingFixedItemType2.小猪吹泡泡:
                    path = "writestep_painting.seg/prefab/固定反馈物_小猪吹泡泡.prefab";
                    break;
                case PaintingFixedItemType2.恐龙生日趴:
                    path = "writestep_painting.seg/prefab/固定反馈物_恐龙生日趴.prefab";
                    break;
                case PaintingFixedItemType2.海洋小世界:
                    path = "writestep_painting.seg/prefab/固定反馈物_海洋小世界.prefab";
                    break;
            }

            return path;
        }

        private string GetFixedType3PrefabPath(PaintingFixedItemType3 fixedItem)
        {
            string path = "writestep_painting.seg/prefab/固定反馈物_动物音乐会.prefab"; ;

            switch (fixedItem)
            {
                case PaintingFixedItemType3.动物音乐会:
                    path = "writestep_painting.seg/prefab/固定反馈物_动物音乐会.prefab"; ;
                    break;
                case PaintingFixedItemType3.滑雪兔兔:
                    // This asset name differs from the enum member name 滑雪兔兔.
                    path = "writestep_painting.seg/prefab/固定反馈物_滑雪.prefab";
                    break;
                case PaintingFixedItemType3.猫咪下午茶:
                    path = "writestep_painting.seg/prefab/固定反馈物_猫咪下午茶.prefab";
                    break;
                case PaintingFixedItemType3.鸭鸭一家:
                    path = "writestep_painting.seg/prefab/固定反馈物_鸭鸭一家.prefab";
                    break;
            }

            return path;
        }
        #endregion

        #region GetNeedPaintingNum
        /// <summary>
        /// Rounds the stroke count up to its tier total: 3 gives 7, 9 gives 14 and 20 gives 21.
        /// </summary>
        private int GetLevelStrokeNum()
        {
            if (WriteStepProxy.strokeCount <= 7)
            { return 7; }
            else if (WriteStepProxy.strokeCount > 14)
            { return 21; }
            return 14;
        }

        /// <summary>
        /// 获取喷绘时候对应的笔画的个数
        /// </summary>
        public int GetNeedPaintingNum(int curStroke)
        {
            // With 5 strokes (_num 1, _extraIndex 2), curStroke 0, 1 and 2 return 2, and higher
            // values return 1.
            if (curStroke <= _extraIndex)
            {
                return _num + 1;
            }
            else
            {
                return _num;
            }
        }
        #endregion
        #endregion

        protected override void OnRemoved()
        {
        }


    }

    /// <summary>
    /// Holds the fixed item picked for each tier and the items already drawn, so SetGiftItemData
    /// can rotate through every enum member.
    /// </summary>
    public class PaintingItemData
    {
        public List<PaintingFixedItemType1> itemType1List;
        public List<PaintingFixedItemType2> itemType2List;
        public List<PaintingFixedItemType3> itemType3List;

        //测试
        private bool _isTest;

        //移除
        private List<PaintingFixedItemType1> _useItemType1List = new List<PaintingFixedItemType1>();
        /// <summary>
        /// Each _useItemType list records the items drawn for its tier in the current cycle;
        /// reaching the enum's member count starts a new cycle.
        /// </summary>
        private List<PaintingFixedItemType2> _useItemType2List = new List<PaintingFixedItemType2>();
        private List<PaintingFixedItemType3> _useItemType3List = new List<PaintingFixedItemType3>();

        /// <summary>
        /// Only the list for the stroke-count tier is rebuilt; the other two keep their last
        /// values.
        /// </summary>
        public void SetGiftItemData(WriteStepProxy writeStepProxy, int strokeCount)
        {
            if (strokeCount <= 7)
            {
                itemType1List ??= new List<PaintingFixedItemType1>();
                itemType1List.Clear();

                // When _isTest is set, a fixed item is used and the history is left unchanged.
                if (_isTest)
                {
                    itemType1List.Add(PaintingFixedItemType1.大风车);
                    return;
                }
                // A full cycle: the last drawn item is remembered, the history is cleared, and
                // drawing repeats while the new first item equals it, so a cycle boundary never
                // shows the same item twice in a row.
                if (_useItemType1List.Count == Enum.GetNames(typeof(PaintingFixedItemType1)).Length)
                {
                    PaintingFixedItemType1 lastItem = _useItemType1List[_useItemType1List.Count - 1];
                    _useItemType1List.Clear();
                    itemType1List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType1>(1, _useItemType1List.ToArray());
                    while (lastItem == itemType1List[0])
                    {
                        itemType1List.Clear();
                        itemType1List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType1>(1, _useItemType1List.ToArray());
                    }
                }
                else
                {
                    itemType1List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType1>(1, _useItemType1List.ToArray());
                    
                }
                // The drawn item joins the history, growing it toward the member count checked
                // above.
                _useItemType1List.AddRange(itemType1List);
            }
            else if (strokeCount > 14)
            {
                // Same cycle logic as the lowest tier, using the third enum and its own history.
                itemType3List ??= new List<PaintingFixedItemType3>();
                itemType3List.Clear();

                if (_isTest)
                {
                    itemType3List.Add(PaintingFixedItemType3.动物音乐会);
                    return;
                }

                if (_useItemType3List.Count == Enum.GetNames(typeof(PaintingFixedItemType3)).Length)
                {
                    PaintingFixedItemType3 lastItem = _useItemType3List[_useItemType3List.Count - 1];
                    _useItemType3List.Clear();
                    itemType3List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType3>(1, _useItemType3List.ToArray());
                    while (lastItem == itemType3List[0])
                    {
                        itemType3List.Clear();
                        itemType3List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType3>(1, _useItemType3List.ToArray());
                    }
                }
                else
                {
                    itemType3List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType3>(1, _useItemType3List.ToArray());

                }
                _useItemType3List.AddRange(itemType3List);
            }
            else
            {
                // Same cycle logic again for the middle tier, using the second enum and its
                // history.
                itemType2List ??= new List<PaintingFixedItemType2>();
                itemType2List.Clear();

                if (_isTest)
                {
                    itemType2List.Add(PaintingFixedItemType2.小狐狸荡秋千);
                    return;
                }
                if (_useItemType2List.Count == Enum.GetNames(typeof(PaintingFixedItemType2)).Length)
                {
                    PaintingFixedItemType2 lastItem = _useItemType2List[_useItemType2List.Count - 1];
                    _useItemType2List.Clear();
                    itemType2List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType2>(1, _useItemType2List.ToArray());
                    while (lastItem == itemType2List[0])
                    {
                        itemType2List.Clear();
                        itemType2List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType2>(1, _useItemType2List.ToArray());
                    }
                }
                else
                {
                    itemType2List = writeStepProxy.MultiRangeEnum<PaintingFixedItemType2>(1, _useItemType2List.ToArray());

                }
                _useItemType2List.AddRange(itemType2List);
            }
        }

    }
}
