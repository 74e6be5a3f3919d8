/*
 * Builds the course-plan entry point and its three stage items, and turns their clicks into facade
 * notifications. Initialize looks up the proxies, reads once whether the homeland guide is forced,
 * wires the main button, and creates one LearningPlanItemWidget per stage node with stage numbers
 * 1 to 3, all sharing OnButtonClick. Every click first passes CheckIsNotClick. The main button
 * then either opens verification or asks for a check of the map-UI addition segments; both
 * requests carry the same finish command name. ShowCoursePlan reuses an existing course-plan
 * window or loads one asynchronously, and SetInteractable pushes one enabled flag to the main
 * button and to all items.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 目录按钮
    /// </summary>
    public class LearningPlanButtonWidget : BaseWidget
    {
        /// <summary>
        /// Holds the three stage items in creation order so that SetInteractable can reach each
        /// one.
        /// </summary>
        private List<LearningPlanItemWidget> _planItems = new List<LearningPlanItemWidget>(); 
        public GameObject Mulu { get;private set; }
        public Button Mulu_Button{ get;private set; }
        public GameObject Level_1 { get;private set; }
        public GameObject Level_2 { get;private set; }
        public GameObject Level_3 { get;private set; }
        
        private StoryMapProxy _mapProxy;
        private SegmentDownloadProxy _downloadProxy;
        private SegmentProxy _segmentProxy;
        private StoryMapGuideProxy _guideProxy;
        private GameProxy _gameProxy;
        /// <summary>
        /// Captured once in Initialize from the map proxy. While it is true, the guide-state block
        /// in CheckIsNotClick is skipped; ClearForceState turns it off for good.
        /// </summary>
        private bool _isForceGuideHomeland;
        private bool _isShowCheck;
        public const string AB = "_com#storymap/prefab/ui/learningplanbutton.prefab";

        public LearningPlanButtonWidget(Transform transform) : base(transform)
        {
        }

        protected LearningPlanButtonWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Initialize uses every one of these objects directly, so these named children must
            // exist under this transform before it runs.
            Mulu = BaseView.FindObject("课程目录按钮", transform);
            Mulu_Button = Mulu.GetComponent<Button>();
            Level_1 = BaseView.FindObject("识字启蒙", transform);
            Level_2 = BaseView.FindObject("识字基础", transform);
            Level_3 = BaseView.FindObject("识字拓展", transform);
        }
        
        protected override void Initialize()
        {
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(StoryMapProxy.NAME);
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            _guideProxy = AppCore.Facade.GetProxy<StoryMapGuideProxy>(StoryMapGuideProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // Read before the listeners are attached, so the very first click already sees the
            // forced-guide state.
            _isForceGuideHomeland = _mapProxy.CheckHomeLandIsNeedGuide();
            
            Mulu_Button.onClick.AddListener(OnClickMulu);
            // Each item receives its 1-based stage number, which it uses as its table key and
            // passes back unchanged through OnButtonClick.
            var item1 = AddWidget<LearningPlanItemWidget>(Level_1.transform);
            item1.Init(1,OnButtonClick);
            _planItems.Add(item1);
            
            var item2 = AddWidget<LearningPlanItemWidget>(Level_2.transform);
            item2.Init(2,OnButtonClick);
            _planItems.Add(item2);
            
            var item3 = AddWidget<LearningPlanItemWidget>(Level_3.transform);
            item3.Init(3,OnButtonClick);
            _planItems.Add(item3);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the listener added in Initialize; each item removes its own button listener
            // in its OnDispose.
            Mulu_Button.onClick.RemoveAllListeners();
        }

        public void ClearForceState()
        {
            _isForceGuideHomeland = false;
        }
        
        private void OnClickMulu()
        {
            if (CheckIsNotClick())
            {
                return;
            }

            _isShowCheck = false;
            // The state defaults to not downloaded and changes only when none of the addition
            // segments needs an update; either way the click is reported with the resulting state.
            var state = SharjahEventProxy.ClickState.未下载;
            var needDownloadSegments = _segmentProxy.GetMapUIAdditionSegments();
            // When nothing needs updating, verification opens straight away; otherwise the popup
            // command checks the addition segments first. Both pass the same finish command name
            // as their argument.
            if (!_downloadProxy.CheckNeedUpdateSegmentAll(needDownloadSegments, false))
            {
                state = SharjahEventProxy.ClickState.已下载;
                AppCore.Facade.SendNotification("appcmd_open_verification", "storymapcmds_download_courseplan_finish");
            }
            else
            {
                AppCore.Facade.SendNotification("storymappopupcmds_check_map_ui_addition", "storymapcmds_download_courseplan_finish");
            }
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendOnClickModule(SharjahEventProxy.ModuleType.学习阶段,state);
        }
        
        public void ShowCoursePlan()
        {
            ShowMuluView();
        }

        private void ShowMuluView()
        {
            // On TV the remote-control cursor is hidden before the window appears.
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
            
            // An existing window is only shown again; only a missing one goes through the slower
            // asset loading in LoadCoursePlan.
            if (AppCore.UI.Exists(UIs.WndCoursePlan))
            {
                AppCore.UI.Show(UIs.WndCoursePlan);
            }
            else
            {
                LoadCoursePlan();
            }
        }

        private bool CheckIsNotClick()
        {
            // Returns true to block a click. Preview mode is checked first because it also sends
            // the full-mode prompt. Next, one guide state blocks the click unless the forced
            // homeland guide is active. Last comes the map proxy's own veto.
            if (ChineseCharacterUtility.IsPreviewMode())
            {
                AppCore.Facade.SendNotification("appcmd_open_enable_full_mode");
                return true;
            }
            
            if (!_isForceGuideHomeland && _guideProxy is {GuideState: StoryMapGuideProxy.GuideType.引导去精灵岛})
            {
                return true;
            }
            
            if (!_mapProxy.CheckCanClick())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fire-and-forget: the waiting UI opens, the font check runs and the addition catalog
        /// loads, then the window shows. Cancellation of ShowAsync is swallowed, and the waiting UI
        /// is closed only if this widget was not disposed during the awaits.
        /// </summary>
        private async void LoadCoursePlan()
        {
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            AppCore.Facade.SendNotification("appcmd_count_waiting_ui", "展示学习计划");
            var assetProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            assetProxy.CheckLoadKaiFont();
            await assetProxy.LoadSegmentCatalog("storymapuiaddition");
            await AppCore.UI.ShowAsync(UIs.WndCoursePlan).SuppressCancellationThrow();
            if (!IsDisposed)
            {
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            }
                
        }

        /// <summary>
        /// Keeps the last clicked stage number; it starts at 1.
        /// </summary>
        private int _grade = 1;
        
        private void OnButtonClick(int grade)
        {
            if (CheckIsNotClick())
            {
                return;
            }
            
            _isShowCheck = true;
            _grade = grade;
            // The stage row is keyed by grade. Its MinCheckpoint is converted to a chapter and
            // compared with the current map. For example, if stage 2 begins in the chapter already
            // shown, a toast appears instead of verification.
            var stage = Hotfix.Table.Finder.Get<StageWordsNumLimit>(_grade);
            // 如果点击当前阶段，弹toast
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            if (configProxy.ConvertToChapter(stage.MinCheckpoint) == _gameProxy.CurrentMapID)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "您已经在该地图上");
            }
            else
            {
                // The grade travels as the notification body with the plan verify command.
                AppCore.Facade.SendNotification("appcmd_open_verification","storymapcmds_plan_verify",grade);
            }
        }

        public void SetInteractable(bool interactable)
        {
            Mulu_Button.interactable = interactable;
            // Items are disabled together with the main button, so no stage can be clicked while
            // the button is off.
            for (var i = 0; i < _planItems.Count; i++)
            {
                _planItems[i].SetButtonState(interactable);
            }
        }
    }
}
