/*
 * Drives a story-map entry button that either opens the locked-checkpoint window or loads the
 * homeland mainland scene. A click passes a disk-space check, then either the buttonStatus branch
 * or the CheckIsLock gate and a TV check, before reaching the base click handling. EnterScene
 * resets the map's new-sprite list, plays a voice that carries across the scene change and loads
 * the scene, reporting back through LoadSuccess or LoadFail. LoadFail undoes the click and guide
 * state so the button can be used again.
 */
using System;
using System.Collections.Generic;
using App.Main;

using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryButtonSpriteWidget: EntryButtonBaseWidget
    {
        /// <summary>
        /// When true, a click can only open the locked-checkpoint window, and only if no other UI
        /// or award is showing; it never reaches CheckIsLock or the base click handling.
        /// </summary>
        public bool buttonStatus = false;
    
        public const string AB = "_com#storymap/prefab/ui/entrybutton/entrybuttonsprite.prefab";
        
        public EffectHolder Button_EffectHolder { get; private set; }
       

        protected EntryButtonSpriteWidget(UnityEngine.Transform transform) : base(transform) { }
        
        #region build-in
        protected override void InitFinder() {
            base.InitFinder();
            Button_EffectHolder = Button.GetComponent<EffectHolder>();
        }
        
        #endregion
        
        protected override async void EnterScene()
        {
            _gameProxy.CheckVirsion();
            _gameProxy.HlCheckIsAllLearnedAccount();
            // 初始化进入精灵场景时，缓存数据
            AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy)).newSpriteForMap = new List<string>();
            (await Audio.Voice.PlayAsync(
                 "_com#storymap/audio/voice/vdt00003.ogg", Token))
                .MarkAsCrossSceneAudio();//切换场景音频淡出操作
            // The result of the load arrives through the two callbacks below, not through an
            // awaited value.
            _assetUtility.LoadScene("homelandmainland.seg/homelandmainland.unity", AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy)).GetEnterMainlandSegment(),ProjectID.Main,
                LoadSuccess,LoadFail);
        }

        void LoadSuccess()
        {
            _gameProxy.SetLastEnterScene(SceneState.精灵岛, 0);
        }

        void LoadFail()
        {
            // Clearing _isClicked, the forced-guide flag and the guide state lets the player press
            // the button again after a failed load; the refresh then rebuilds the button state
            // from the current entry segment.
            _isClicked = false;
            _mapProxy.isForceGuideHomeland = false;
            ClearGuideState();
            RefreshButtonState(_segmentProxy.GetStoryMapUIEntrySpriteSegment(true));
            AppCore.Facade.SendNotification("appcmd_hide_guide");
        }

        public async void ShowGuideEffect() {
            // The load result is not checked; awaiting it only makes ShowHolders run after the
            // effect asset at the holder's address has finished loading.
            await AppCore.Res.LoadAsync<UnityEngine.GameObject>(Button_EffectHolder.Address, Token);
            EffectManager.ShowHolders(Button_EffectHolder.name, gameObject);
        }
        
        /// <summary>
        /// 修改按钮和按钮光效层级一致
        /// </summary>
        public void ChangeButtonAndEffectLayer()
        {
            var parent = transform.Find("Button").gameObject;
            // Adds a Canvas with overrideSorting and a SortingGroup to the child named Button,
            // both on Full Layer: UI under the Canvas draws at order 2, and renderers under the
            // SortingGroup draw at order 1. If there is no child named Button, Find returns null
            // and the .gameObject access throws.
            var canvas = parent.AddComponent<UnityEngine.Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Full Layer";
            canvas.sortingOrder = 2;
            var sortingGroup = parent.AddComponent<UnityEngine.Rendering.SortingGroup>();
            sortingGroup.sortingLayerName = "Full Layer";
            sortingGroup.sortingOrder = 1;
        }

        protected override void ButtonOnClick()
        {
            
            // With no free disk space, neither branch runs and only the parent tip window appears.
            if (!XPI.Sys.Info.HasFreeDiskSpace)
            {
                AppCore.UI.Show(Main.UIs.WndParentTip);
                return;
            }
            if (buttonStatus)
            {
                if (_mapProxy.IsOpenAnyUI()||_mapProxy.IsShowAwardEncouragment())
                {
                    return;
                }
                AppCore.Facade.SendNotification("storymapcmds_open_ui", Main.UIs.WndCheckpointLocked);
            }
            else
            {
                // 检查精灵岛是否携带了引导传送参数,有则直接进入,不用做锁的判定
                try
                {
                    // If CheckIsLock throws, the exception is logged and the button is treated as
                    // unlocked, so the click goes on to the TV check and the base handling.
                    if (CheckIsLock())
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    XPI.Log.Error("检查精灵岛是否锁住报错");
                    XPI.Log.Error(e.Message);
                    
                }
                if (_isTv){
                    AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
                    return;
                }
                base.ButtonOnClick();
            }  
        }
        
        /// <summary>
        /// Returns false, which allows entry, as soon as any exemption holds: all learning is
        /// finished, the guide points here, a homeland guide or forced guide is pending,
        /// HomelandEnterState is not 1, or there are review lessons, new lessons or review times
        /// today. Only when none of these hold does it show a window and return true.
        /// </summary>
        bool CheckIsLock()
        {
            if (_gameProxy.IsAllFinishLearn())
            {
                return false;
            }
            StoryMapGuideProxy _guideProxy = AppCore.Facade.GetProxy<StoryMapGuideProxy>("StoryMapGuideProxy");
            if(_guideProxy!=null && _guideProxy.GuideState == StoryMapGuideProxy.GuideType.引导去精灵岛)
            {
                return false;
            }
            var mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(nameof(StoryMapProxy));
            if(mapProxy.CheckHomeLandIsNeedGuide()|| mapProxy.CheckHomelandIsForceGuide())
            {
                return false;
            }
            var babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof( StorageBabyInfoProxy));
            if (babyInfoProxy.HomelandEnterState != 1)
            {
                // 如果是强制引导,则不检查当日任务
                return false;
            }
            var extensionProxy = AppCore.Facade.GetProxy<StorageExtensionDataProxy>(nameof(StorageExtensionDataProxy));
            {
                var review = extensionProxy.TodayReviewLessons(false);
                if (review.lessons?.Count > 0)
                {
                    return false;
                }
                
                var learned = extensionProxy.TodayNewLearnedLessons(false);
                if (learned.lessons?.Count > 0)
                {
                    return false;
                }

                if (extensionProxy.TodayReviewTimes(false) > 0)
                {
                    return false;
                }
            }

            var commonProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy));
            bool isLimit = false;
            // isLimit can become true only for a logged-in VIP account; in every other case the
            // locked-checkpoint window is shown instead of the learned-limit window.
            if (_gameProxy.IsLoginBaby() && _gameProxy.IsVip())
            {
                isLimit = _gameProxy.IsReachLimit();
            }
            if (isLimit)
            {
                AppCore.UI.Show(Main.UIs.WndLearnedLimit, commonProxy.CurrentLessonId, false);
            }
            else
            {
                AppCore.Facade.SendNotification("storymapcmds_open_ui", Main.UIs.WndCheckpointLocked);
            }
            return true;
        }
    }
}
