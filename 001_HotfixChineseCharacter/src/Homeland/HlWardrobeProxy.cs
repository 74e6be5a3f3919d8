/*
 * Holds the state and helpers for a wardrobe dress-up screen. On registration it builds the
 * wardrobe table and asset loader, reads the two guide flags from GameProxy, and assembles the
 * unlocked tool list. In editor or debug cheat cases, that list is replaced by every wardrobe
 * tool. Other code reads and writes the public fields (camera, current sprite, drag limit)
 * directly and uses the conversion methods to move positions between main-camera and UI-camera
 * space. Guide completion is written back through GameProxy, and decal support is cached in
 * TempData after the first lookup.
 */
using System.Collections.Generic;
using App.Main.Effects;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Sys;
using static Hotfix.Table.Finder;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlWardrobeProxy : BaseProxy
    {
        public const string NAME = "HlWardrobeProxy";
        public Camera mainCamera;

        public WardrobeTable WardrobeTable => _wardrobeTable;

        public List<string> unlockTools;

        private WardrobeTable _wardrobeTable;

        /// <summary>
        /// 是否进行过首次引导
        /// </summary>
        public bool isFirstGuided;

        /// <summary>
        /// 是否进行过首次挂帽子引导
        /// </summary>
        public bool isFirstInGuided;

        public bool isUsedTool;
        public bool isShowSpriteBar;

        public WardrobeAssetsLoader WardrobeAssetsLoader { get; private set; }
        public EffectPlayer effectPlayer;

        public Transform currentSpriteTf;

        private bool _isOnlyOneTool;

        public float decorativeItemDragRightLimit;

        public Transform decorativeMenuEdge;

        public SpriteWardrobeData spriteWardrobeData;

        public string currentSpriteId;

        public SpriteDecorateType decorateType;

        private const string IS_SUPPORT_DECAL_KEY = "IsSupportDecalKey";

        public HlWardrobeProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // Init runs only here, so unlockTools, the table and the loader stay null until the
            // proxy is registered.
            Init();
        }

        private void Init()
        {
            _wardrobeTable = new WardrobeTable();
            WardrobeAssetsLoader = new WardrobeAssetsLoader();
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            isFirstGuided = gameProxy.HLIsHasWardrobeFirstGuide();
            isFirstInGuided = gameProxy.HLIsHasWardrobeFirstInGuide();
            // Normal unlocks come first, then wardrobe tools the player has unlocked are appended
            // to the same list.
            unlockTools = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).GetHlWardrobeToolNormalUnlockTools();
            unlockTools.AddRange(AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetUnlockTools(HlToolType.衣柜道具, true));
            
            // Because && binds tighter than ||, the override applies in the editor when the cheat
            // object exists, or in a debug build when the TempData flag is set.
            if (Info.IsEditor && GameObject.Find("作弊解锁/开启") != null || Info.IsDebugBuild && TempData.GetBool("UnlockAllWardrobeItems"))
            {
                var items = All<HlWardrobeTool>();
                unlockTools = new List<string>();
                for (int i = 0; i < items.Count; i++)
                {
                    unlockTools.Add(items[i].ID);
                }
            }
            // The flag stays true unless two or more unlocked IDs contain "帽子". For example, one
            // such ID among three leaves it true, while a second one flips it false and ends the
            // loop early.
            _isOnlyOneTool = true;
            int hatToolCount = 0;
            for (int i = 0; i < unlockTools.Count; i++)
            {
                if (unlockTools[i].Contains("帽子"))
                {
                    hatToolCount++;
                }

                if (hatToolCount > 1)
                {
                    _isOnlyOneTool = false;
                    break;
                }
            }
        }

        public bool CheckFirstInGuide()
        {
            // The second guide is offered only after a tool has been used, while at most one hat
            // tool is unlocked, and before that guide was completed.
            return isUsedTool && _isOnlyOneTool && !isFirstInGuided;
        }

        public void SetCompleteFirstGuide()
        {
            isFirstGuided = true;
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlCompleteWardrobeFirstGuide();
        }

        public void SetCompleteFirstInGuide()
        {
            // Returning early keeps repeated calls from writing the completion to GameProxy again.
            if (isFirstInGuided)
            {
                return;
            }
            isFirstInGuided = true;
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlCompleteWardrobeFirstInGuide();
        }

        public void UpdateDecorativeItemDragRightLimit(Vector3 targetPosition)
        {
            // Only x is kept: the UI position is projected into main-camera world space and stored
            // as the right-hand limit.
            decorativeItemDragRightLimit = UIPosToWorldPos(targetPosition).x;
        }

        public static DecoratePartType SpriteDecorateTypeToDecoratePointType(SpriteDecorateType spriteDecorateType)
        {
            switch (spriteDecorateType)
            {
                case SpriteDecorateType.帽子:
                case SpriteDecorateType.头饰:
                    return DecoratePartType.头;
            }

            // Any type other than hats and headwear maps to no decorate point.
            return DecoratePartType.无;
        }

        public List<string> GetUnlockToolsOnName(string typeName)
        {
            return _wardrobeTable.GetAllItemNameInArea(unlockTools, typeName);
        }

        public Vector3 WordToUIPosition(Vector3 wordPos)
        {
            // The point goes from world space to screen pixels through the main camera, then from
            // screen pixels into UI-camera world space. The z from the first step carries through
            // as depth.
            wordPos = mainCamera.WorldToScreenPoint(wordPos);
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        public Vector3 GetSpriteUIPosition()
        {
            if (currentSpriteTf == null)
            {
                return Vector3.zero;
            }

            // The anchor sits half a unit above the sprite's position; with no current sprite the
            // method returns zero instead.
            return WordToUIPosition(currentSpriteTf.position + Vector3.up * 0.5f);
        }

        public Vector3 UIPosToWorldPos(Vector3 targetPos)
        {
            Vector3 screenPos = AppCore.UI.UICamera.WorldToScreenPoint(targetPos);
            // z is reset so the UI camera's depth does not carry over; the result lies at zero
            // distance from the main camera.
            screenPos.z = 0f;
            return mainCamera.ScreenToWorldPoint(screenPos);
        }

        protected override void OnRemoved()
        {
            // The null-conditional covers removal before Init has created the loader.
            WardrobeAssetsLoader?.Dispose(true);
        }

        public static bool IsSupportDecal()
        {
            // A cached answer skips the config lookup on later calls.
            if (TempData.Has(IS_SUPPORT_DECAL_KEY))
            {
                return TempData.GetBool(IS_SUPPORT_DECAL_KEY);
            }
            bool isSupportDecal = JudgeIsSupportDecal();
            TempData.SetBool(IS_SUPPORT_DECAL_KEY, isSupportDecal, false);
            return isSupportDecal;
        }

        private static bool JudgeIsSupportDecal()
        {
            BBJsonObject bBJsonObject = null;
            // In the editor a missing config means supported. On device a null config passes
            // through Format, which returns null, so the result is also true.
            if (Info.IsEditor)
            {
                ConfigPageDataProxy proxy = AppCore.Facade.GetProxy<ConfigPageDataProxy>(ConfigPageDataProxy.NAME);
                bBJsonObject = proxy.GetGlobalConfig("chineseSticker");
                if (bBJsonObject == null)
                    return true;
            }
            else
            {
                var protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
                bBJsonObject = protocolProxy.GetGlobalConfig("chineseSticker");
            }
            string[] unSupportDev = Format(bBJsonObject);
            if(unSupportDev == null)
                return true;
            string deviceModel = UnityEngine.Device.SystemInfo.deviceModel;
            // An exact, case-sensitive match of the device model against the listed entries
            // disables decals.
            if (unSupportDev.HasItem(dev => dev == deviceModel))
                return false;
            
            // Format accepts either a dictionary or a JSON string, and reads unSupportDev as a
            // semicolon-separated list, so "A;B" gives ["A","B"].
            string[] Format(BBJsonObject jsonObject)
            {
                if (jsonObject == null)
                    return null;
                if (!jsonObject.IsDictionary)
                {
                    if (string.IsNullOrEmpty(jsonObject.AsString()))
                        return null;
                    jsonObject = BBJson.Deserialize(jsonObject.AsString());
                }
                var dessertSugarDic = jsonObject.AsDictionary();
                if (dessertSugarDic == null)
                    return null;
                return dessertSugarDic["unSupportDev"].AsString().Split(';');
            }
            // Reached when the device model is not in the list.
            return true;
        }
    }
}
