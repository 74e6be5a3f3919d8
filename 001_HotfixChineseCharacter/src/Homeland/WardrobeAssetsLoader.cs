/*
 * Loads the wardrobe's UI sprites, item prefab and decal material through AppCore.Res. Every load
 * runs through LoadAsset, which passes the token of the TokenRing created in the constructor and
 * returns the loaded object. Preload awaits its loads one at a time and stores the decoration
 * results in DecorationInstantiate. Dispose releases the token ring.
 */
using System;
using Hotfix.ChineseCharacter.UnitTesting;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class WardrobeAssetsLoader : ISubDisposable
    {
        /// <summary>
        /// Supplies the cancellation token for every load in this class. It is created once per
        /// loader and released in Dispose.
        /// </summary>
        private TokenRing _tokenRing;
        public WardrobeAssetsLoader()
        {
            this._tokenRing = TokenRing.Create();
        }

        /// <summary>
        /// Decoration assets kept by Preload; null until it has run.
        /// </summary>
        public WardrobeDecorationAssets DecorationInstantiate { get; private set; }

        /// <summary>
        /// Loads the item prefab, selection sprite and decal material one after another, then the
        /// decoration tab images, and keeps the decoration assets in DecorationInstantiate.
        /// </summary>
        public async UniTask Preload()
        {

            var prefab = await LoadDecorativeItemPrefab();
            var select = await LoadSelectItemSprite();
            var openButton = await LoadDecalMaterial();

            // The prefab != null check leaves Decorative_item_001 null when the prefab did not
            // load, instead of throwing on .transform. UnityEngine.Object equality also treats a
            // destroyed object as null.
            DecorationInstantiate = new WardrobeDecorationAssets
            {
                Decorative_item_001 = prefab != null ? prefab.transform : null,
                Decorative_ToolSelectImage = select,
                Decorative_labelSelect = await LoadAsset<Sprite>("homelandwardrobe.seg/ui/resui/标签_选中.png"),
                Decorative_labelUnSelect = await LoadAsset<Sprite>("homelandwardrobe.seg/ui/resui/标签_未选中.png"),
                DecorarativeWidgetBg_Hat = await LoadAsset<Sprite>("homelandwardrobe.seg/ui/resui/底板_帽子.png"),
                DecorarativeWidgetBg_HeadGear = await LoadAsset<Sprite>("homelandwardrobe.seg/ui/resui/底板_头饰.png"),
                DecorarativeWidgetBg_BrandedAffixed = await LoadAsset<Sprite>("homelandwardrobe.seg/ui/resui/底板_贴贴纸.png"),
            };
        }

        public async UniTask<GameObject> LoadDecorativeItemPrefab()
        {
            return await LoadAsset<GameObject>("homelandwardrobe.seg/prefab/decorativeitem.prefab");
        }

        public async UniTask<Sprite> LoadSelectItemSprite()
        {
            return await LoadAsset<Sprite>("homelandwardrobe.seg/ui/resui/道具底板_选中.png");
        }

        public async UniTask<Material> LoadDecalMaterial()
        {
            return await LoadAsset<Material>("homelandwardrobe.seg/material/decal.mat");
        }

        public async UniTask<Sprite> GetOpenSpriteButton()
        {
            return await LoadAsset<Sprite>("homelandwardrobe.seg/ui/resui/收回按钮.png");
        }

        public async UniTask<Sprite> GetToolSprite(string propName)
        {
            Log.Info($"获取【{propName}】图片");
            // The path comes from GetToolSpriteUrl, so propName must match a sprite file name
            // under the wardrobe folder.
            return await LoadAsset<Sprite>(GetToolSpriteUrl(propName));
        }
        
        private async UniTask PreLoadToolSprites()
        {
            // The token is read once before the loop, so every sprite load in this pass uses the
            // same token.
            var token = this._tokenRing.Token;
            var list = AppCore.Facade.GetProxy<HlWardrobeProxy>().unlockTools;

            foreach (var toolName in list)
            {
                Log.Info($"衣柜，预加载获取【{toolName}】图片");

                var url = GetToolSpriteUrl(toolName);

                // When no sprite exists at the tool's own path, a fixed fallback sprite path is
                // loaded in its place.
                if (!await AppCore.Res.HasAssetAsync<Sprite>(url))
                {
                    url= "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子1.png";
                }

                // The loaded result is not kept or returned here.
                await AppCore.Res.LoadAsync<Sprite>(url,token);
            }
        }

        private  string  GetToolSpriteUrl(string toolName)
        {
            // The tool name is joined to the folder with no checks. For example, "hat1" becomes
            // "homelandtool.seg/ui/wardrobe/hat1.png".
            return "homelandtool.seg/ui/wardrobe/" + toolName+ ".png";
        }
        private async UniTask<T> LoadAsset<T>(string url) where T : UnityEngine.Object
        {
            var result = await AppCore.Res.LoadAsync<T>(url,this._tokenRing.Token);
            // Unwraps the load handle, so callers get the asset itself rather than the handle.
            return result.Result;
        }
        public void Dispose(bool destroyObject)
        {
            // The null-conditional call means Dispose does not throw if the ring was never set.
            this._tokenRing?.Dispose();
        }
    }
}
