/*
 * Drives the plan-check popup for one grade. When the popup opens, it reads the grade from the
 * view's data and marks that grade's tile with a selected sprite that loads asynchronously. After
 * 1.5 seconds it plays a voice line. It also hides the guide and map activity, reports the
 * learning-stage module and scene, and records the open time. The close button, the mask and, when
 * the back button is enabled, Escape all end in OnClickClose, which stops the voice and reverses
 * those notifications. The Escape handler is unregistered both on close and on removal.
 */
using Cysharp.Threading.Tasks;
using DecalPainting;
using Hotfix.ChineseCharacter.Main;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// UI_Wnd_PlanCheck
    /// </summary>
    public class UI_Wnd_PlanCheckMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_PlanCheckMediator";

        private readonly UI_Wnd_PlanCheckView _view;
        private SharjahEventProxy             _sharjahProxy;
        private GameProxy                     _gameProxy;
        /// <summary>
        /// 1-based grade taken from the view's data, and used as the key for the sprite, the
        /// Content child and the StageWordsNumLimit lookup.
        /// </summary>
        private int                           _grade;
        /// <summary>
        /// Stays null until the delayed voice starts, so close must stop it with a null-conditional
        /// call.
        /// </summary>
        private XPI.Aud.IAudioPlaybackInfo    _audioInfo;
        
        public UI_Wnd_PlanCheckMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_PlanCheckView;
        }
        
        public override List<string> ListenNotices()
        {
            // No notices are subscribed, and HandleNotices is empty to match.
            return null;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            
        }
        
        public override void OnInitData()
        {
            // OnShowed and OnClickClose dereference _sharjahProxy, so these lookups must happen
            // before the window is shown.
            _sharjahProxy    = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _gameProxy       = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
        }
        
        public override void OnInitWidget()
        {
            
        }
        
        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(OnClickClose);
            _view.Mask_Button.onClick.AddListener(OnClickClose);
        }
        
        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveListener(OnClickClose);
            _view.Mask_Button.onClick.RemoveListener(OnClickClose);
            
            // Checks the same condition as the registration in OnShowed, so the handler is dropped
            // even when the window is removed without a close click.
            if(ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            OnClickClose();
            return true;
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Unboxing with (int) needs data[0] to be a boxed int, or an enum with an int base, or
            // it throws InvalidCastException.
            _grade = (int)_view.data[0];
            
            // The load runs fire-and-forget, so the rest of OnShowed does not wait for it.
            LoadGradeImage().Forget();
            
            SendNotification("appcmd_hide_guide");
            SendNotification("storymapcmds_hide_map_activity");
            _sharjahProxy.SendEnterModule(SharjahEventProxy.ModuleType.学习阶段);
            SendNotification("appcmd_send_active_scene", ActiveSceneType.学习阶段);
            AppCore.DataSave.IntValue["LearningPlanLastTime"] = ChineseCharacterUtility.GetCurrentDateTimeInt();
            
            if(ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        async UniTaskVoid LoadGradeImage()
        {
            // For example, grade 2 loads ".../2_selected.png". SuppressCancellationThrow turns
            // cancellation through Token into a returned flag rather than an exception.
            var loadTask = AppCore.Res.LoadAsync<Sprite>($"storymapuiaddition.seg/ui/学习计划/{_grade.ToString()}_selected.png", Token).AsUniTask().SuppressCancellationThrow();
            var (canceled, task) = await loadTask;
            // Stops here if the load was cancelled or the mediator was destroyed while it waited,
            // so no destroyed view is touched.
            if(canceled || Destroyed) 
                return;
            // The childCount check keeps GetChild in range; grade 3 needs at least 3 children and
            // sets child index 2.
            if(task.Result != null && _view.Content.transform.childCount >= _grade)
            {
                var image = _view.Content.transform.GetChild(_grade - 1).GetComponent<Image>();
                image.sprite = task.Result;
            }
            
            // The delay returns true when cancelled, and both that and destruction end the method
            // before any audio starts.
            if(await UniTask.DelaySeconds(1.5f, cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
                return;
            // No voice plays if the popup was hidden during the delay.
            if(!_view.gameObject.activeSelf)
                 return;

            _audioInfo = Audio.Voice.Play("_com#storymap/audio/voice/vdt00106.ogg", false);
        }
        
        private void OnClickClose()
        {
            _audioInfo?.Stop(false, true);
            AppCore.UI.Close(UIs.WndPlanCheck);
            SendNotification("storymapcmds_show_map_activity");
            _sharjahProxy.SendFinishModule(SharjahEventProxy.ModuleType.学习阶段);
            SendNotification("appcmd_send_active_scene", ActiveSceneType.大地图);
            
            if(ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnClickGoto()
        {
            // Any playing voice stops before navigating.
            _audioInfo?.Stop(false, true);
            
            var stageWordsNumLimit = Finder.Get<StageWordsNumLimit>(_grade);
            // Maps the grade's MinCheckpoint to a chapter so it can be compared with the current
            // map.
            var chapter = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").ConvertToChapter(stageWordsNumLimit.MinCheckpoint);
            // A grade whose chapter is already the current map only shows a toast and opens no
            // verification.
            if(chapter == _gameProxy.CurrentMapID)
            {
                SendNotification("appcmd_skip_show_toast", "您已经在该地图上");
                return;
            }
            // Otherwise it opens verification with the command to run after it and the grade as
            // that command's argument.
            SendNotification("appcmd_open_verification", "storymapcmds_plan_verify", _grade);
        }
    }
}
