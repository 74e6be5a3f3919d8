/*
 * Holds the embroidery step's gift choice and per-stroke pacing. SetIsFixedCommonGift decides
 * whether the gift is fixed, which is true when the character has no interference audio. It also
 * divides a level budget of 7, 14 or 21 embroidery steps among the character's strokes, and
 * GetNeedEmbroiderNum then reports each stroke's share. GetFixedModel asks the shared
 * EmbroiderItemData to draw an item for the stroke band, maps it to a prefab path and loads it
 * asynchronously.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Res;
using Color = UnityEngine.Color;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_EmbroiderProxy : BaseProxy
    {
        public const string NAME = nameof(W_EmbroiderProxy);

        /// <summary>
        /// Quotient and remainder of the level budget over the stroke count, set by
        /// SetIsFixedCommonGift.
        /// </summary>
        private int _num, _extraIndex;
        private EmbroiderItemData _embroiderItemData;

        public bool IsFixedGift { get; private set; }

        /// <summary>
        /// Looked up from the facade on every access rather than cached.
        /// </summary>
        public WriteStepProxy WriteStepProxy => AppCore.Facade.GetProxy<WriteStepProxy>(WriteStepProxy.NAME);

        public W_EmbroiderProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // Reuses the instance held by WriteStepProxy, so the drawn-item history kept there is
            // not reset when this proxy is created anew.
            if (_embroiderItemData == null)
                _embroiderItemData = WriteStepProxy.embroiderItemData;
        }

        public void SetIsFixedCommonGift(string character)
        {
            string tipAudio = WriteStepProxy.GetInterferenceTermAudio(character);
            //是否固定反馈物，true固定，false随机
            IsFixedGift = string.IsNullOrEmpty(tipAudio);

            int strokeCount = WriteStepProxy.strokeCount;

            // strokeCount must be non-zero. Example: 5 strokes in the 7 band give _num 1 and
            // _extraIndex 2; 10 strokes in the 14 band give 1 and 4.
            _num = GetLevelStrokeNum() / strokeCount;
            _extraIndex = GetLevelStrokeNum() %strokeCount;

            Log.Info($"是否是固定反馈物=={IsFixedGift}", Color.yellow);
        }

        public async UniTask<GameObject> GetFixedModel()
        {
            string prefabPath = GetFixedPrefabPath(WriteStepProxy.strokeCount);
            IRes<GameObject> loadRes = await AppCore.Res.LoadAsync<GameObject>(prefabPath, Token);
            // Returns null when loading failed or the proxy was destroyed while the load was
            // pending.
            if (loadRes.IsLoaded && !Destroyed)
            {
                return loadRes.Result;
            }

            return null;
        }

        private string GetFixedPrefabPath(int strokeCount)
        {
            // Must run first: it fills the list read at index 0 below, using the same stroke bands
            // as this method.
            _embroiderItemData.SetGiftItemData(WriteStepProxy, strokeCount);
            if (strokeCount <= 7)
            {
                EmbroiderFixedItemType1 itemType = _embroiderItemData.itemType1List[0];
                Log.Info($"{WriteStepProxy.CurCharacter}={strokeCount}==固定反馈物：{itemType}", Color.yellow);
                return GetFixedType1PrefabPath(itemType);
            }
            if (strokeCount > 14)
            {
                EmbroiderFixedItemType3 itemType = _embroiderItemData.itemType3List[0];
                Log.Info($"{WriteStepProxy.CurCharacter}={strokeCount}==固定反馈物：{itemType}", Color.yellow);
                return GetFixedType3PrefabPath(itemType);
            }
            else
            {
                EmbroiderFixedItemType2 itemType = _embroiderItemData.itemType2List[0];
                Log.Info($"{WriteStepProxy.CurCharacter}={strokeCount}==固定反馈物：{itemType}", Color.yellow);

                return GetFixedType2PrefabPath(itemType);
            }
        }


        string GetFixedType1PrefabPath(EmbroiderFixedItemType1 fixedItem)
        {
            // Enum values without a case keep this default path.
            string path = $"writestep_embroider.seg/prefab/固定反馈物_公主裙.prefab";

            switch (fixedItem)
            {
                case EmbroiderFixedItemType1.公主裙:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_公主裙.prefab";
                    break;
                case EmbroiderFixedItemType1.甜甜圈:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_甜甜圈.prefab";
                    break;
                case EmbroiderFixedItemType1.笑脸太阳:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_笑脸太阳.prefab";
                    break;
                case EmbroiderFixedItemType1.小火箭:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_小火箭.prefab";
                    break;
            }

            return path;
        }

        string GetFixedType2PrefabPath(EmbroiderFixedItemType2 fixedItem)
        {
            string path = $"writestep_embroider.seg/prefab/固定反馈物_玩具车.prefab";

            switch (fixedItem)
            {
                case EmbroiderFixedItemType2.坐月亮的兔子:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_坐月亮的兔子.prefab";
                    break;
                case EmbroiderFixedItemType2.抱着爱心的小熊:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_抱着爱心的小熊.prefab";
                    break;
                case EmbroiderFixedItemType2.机器人2:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_机器人.prefab";
                    break;
                case EmbroiderFixedItemType2.玩具车2:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_玩具车.prefab";
                    break;
            }

            return path;
        }

        string GetFixedType3PrefabPath(EmbroiderFixedItemType3 fixedItem)
        {
            string path = $"writestep_embroider.seg/prefab/固定反馈物_游乐园.prefab";

            switch (fixedItem)
            {
                case EmbroiderFixedItemType3.宇航员:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_宇航员.prefab";
                    break;
                case EmbroiderFixedItemType3.小动物野餐:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_小动物野餐.prefab";
                    break;
                case EmbroiderFixedItemType3.小精灵花园:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_小精灵花园.prefab";
                    break;
                case EmbroiderFixedItemType3.游乐园:
                    path = $"writestep_embroider.seg/prefab/固定反馈物_游乐园.prefab";
                    break;
            }

            return path;
        }

        /// <summary>
        /// Same bands as EmbroiderItemData.SetGiftItemData: 7 or fewer strokes gives 7, more than
        /// 14 gives 21, otherwise 14.
        /// </summary>
        private int GetLevelStrokeNum()
        {
            if (WriteStepProxy.strokeCount <= 7)
            {
                return 7;
            }
            else if (WriteStepProxy.strokeCount > 14)
            {
                return 21;
            }
            else
            {
                return 14;
            }
        }

        /// <summary>
        /// Strokes numbered up to _extraIndex get one extra, so the remainder goes to the earliest
        /// strokes. With 5 strokes, _num is 1 and _extraIndex is 2, so curStroke up to 2 gets 2 and
        /// later strokes get 1. With 25 strokes in the 21 band, _num is 0, so strokes past 21 get
        /// 0.
        /// </summary>
        public int GetNeedEmbroiderNum(int curStroke)
        {
            if (curStroke <= _extraIndex)
                return _num + 1;

            return _num;
        }

        protected override void OnRemoved()
        {
        }
    }
}
