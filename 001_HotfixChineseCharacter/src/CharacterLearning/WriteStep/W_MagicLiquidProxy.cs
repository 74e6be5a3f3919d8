/*
 * Supplies the magic-liquid step with gift data. It decides whether the current character gets a
 * fixed gift and loads the fixed gift prefab. The MagicLiquidItemData instance comes from
 * WriteStepProxy, so this proxy and WriteStepProxy share one pick history. GetFixedModel needs
 * OnRegistered to have run first.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_MagicLiquidProxy : BaseProxy
    {
        public const string NAME = "W_MagicLiquidProxy";
        private MagicLiquidItemData _magicLiquidItemData;
        public bool IsFixedGift { get; private set; }//是否是固定礼物（true:固定奖励，false:随机奖励）
        
        /// <summary>
        /// Looked up from the facade on every access rather than stored.
        /// </summary>
        public WriteStepProxy WriteStepProxy => AppCore.Facade.GetProxy<WriteStepProxy>(WriteStepProxy.NAME);

        public W_MagicLiquidProxy() : base(NAME)
        {
            
        }

        protected override void OnRegistered()
        {
            // Takes the shared instance only once; later registrations keep the cached reference.
            if (_magicLiquidItemData==null)
            {
                _magicLiquidItemData = WriteStepProxy.magicLiquidItemData;
            }
        }

        //设置是否为固定礼物
        public void SetIsFixedCommonGift(string character)
        {
            // A fixed gift applies when the character has no interference audio, whether null or
            // empty.
            string interfereAudioName = WriteStepProxy.GetInterferenceTermAudio(character);
            IsFixedGift = string.IsNullOrEmpty(interfereAudioName);
            Log.Info("是否是固定反馈物=="+IsFixedGift.ToString(),Color.yellow);
        }

        //获取固定反馈预设物
        public async UniTask<GameObject> GetFixedModel()
        {
            // Advances the shared history by one pick, then uses the type at index 0.
            _magicLiquidItemData.SetGiftItemData(WriteStepProxy);
            var itemType = _magicLiquidItemData.itemTypeList[0];
            Log.Info(string.Format("{0}===固定反馈物：{1}",WriteStepProxy.CurCharacter,itemType),Color.yellow);
            string path = GetFixedPrefabPath(itemType);
            var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            // Returns null when loading failed or the proxy was destroyed during the await.
            if (res.IsLoaded && !Destroyed)
            {
                return res.Result;
            }

            return null;
        }

        private string GetFixedPrefabPath(MagicLiquidFixedItemType fixedItem)
        {
            // The balloon path is the default, so any type without its own case, the balloon type
            // included, loads the balloon prefab.
            string itemPath = "writestep_magicliquid.seg/prefab/固定反馈物_多彩气球.prefab";
            switch (fixedItem)
            {
                case MagicLiquidFixedItemType.恐龙玩偶:
                    itemPath = "writestep_magicliquid.seg/prefab/固定反馈物_恐龙玩具.prefab";
                    break;
                case MagicLiquidFixedItemType.披风小超人玩偶:
                    itemPath = "writestep_magicliquid.seg/prefab/固定反馈物_超人玩具.prefab";
                    break;
                case MagicLiquidFixedItemType.炫酷摩托车:
                    itemPath = "writestep_magicliquid.seg/prefab/固定反馈物_摩托车玩具.prefab";
                    break;
                case MagicLiquidFixedItemType.蝴蝶:
                    itemPath = "writestep_magicliquid.seg/prefab/固定反馈物_蝴蝶玩具.prefab";
                    break;
                case MagicLiquidFixedItemType.水晶头冠:
                    itemPath = "writestep_magicliquid.seg/prefab/固定反馈物_水晶头冠.prefab";
                    break;
                case MagicLiquidFixedItemType.橡皮鸭:
                    itemPath = "writestep_magicliquid.seg/prefab/固定反馈物_橡皮鸭.prefab";
                    break;
                case MagicLiquidFixedItemType.爆米花:
                    itemPath = "writestep_magicliquid.seg/prefab/固定反馈物_爆米花.prefab";
                    break;
            }

            return itemPath;
        }

        protected override void OnRemoved()
        {
            
        }
    }
}
