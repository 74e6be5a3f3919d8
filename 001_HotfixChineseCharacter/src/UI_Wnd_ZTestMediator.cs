/*
 * Drives a test window: OnRegistered wires each button on UI_Wnd_ZTestView to a handler, and most
 * handlers just send a notification for sprite paging, an animation test, or an EffectType value
 * with "ztestcmds_change_effect". Two handlers do more. UnlockAllSprite turns sprite IDs from the
 * SpriteData table into segment names through SegmentProxy, gives them to a SegmentDownloadWidget
 * and requests their download, and DownloadComplete logs the result. OnClickTvHead first makes
 * sure the "parentcenter" segment is present, downloading it if needed, then loads its catalog and
 * opens the head-select window.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ZTestMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_ZTestMediator";

        /// <summary>
        /// The constructor fills this with an as cast, so it is null when the view component is
        /// some other type, and OnRegistered then fails on its first button access.
        /// </summary>
        private readonly UI_Wnd_ZTestView _view;

        /// <summary>
        /// Created once in OnRegistered and reused by every sprite download request from this
        /// window.
        /// </summary>
        private SegmentDownloadWidget _downloadWidget;

        public UI_Wnd_ZTestMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ZTestView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // The widget needs a transform to attach to, so a new GameObject named after the
            // mediator is made for it.
            var _downloadGo = new GameObject(NAME);
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_downloadGo.transform);
            _view.Next_Button.onClick.AddListener(OnClickNextButton);
            _view.Last_Button.onClick.AddListener(OnClickLastButton);
            _view.LoadAll_Button.onClick.AddListener(OnClickDownloadSrpite);
            _view.CleanEffect_Button.onClick.AddListener(OnClickEffect_CleanAll);
            _view.AnimacerTest_Button.onClick.AddListener(OnClickAnimacerTest);
            _view.Happy_Button.onClick.AddListener(OnClickAnimacerHappy);
            _view.HuoYan_Button.onClick.AddListener(OnClickEffect_HuoYan);
            _view.BingKuai_Button.onClick.AddListener(OnClickEffect_BingKuai);
            _view.FangPi_Button.onClick.AddListener(OnClickEffect_FangPi);
            _view.PenHuo_Button.onClick.AddListener(OnClickEffect_PenHuo);
            _view.JiaoDiZhaoHuo_Button.onClick.AddListener(OnClickEffect_JiaoDiZhaoHuo);
            _view.PaoMo_Button.onClick.AddListener(OnClickEffect_PaoMo);
            _view.TvHead_Button.onClick.AddListener(OnClickTvHead);
        }


        protected override void OnRemoved()
        {
            _view.Next_Button.onClick.RemoveAllListeners();
            _view.Last_Button.onClick.RemoveAllListeners();
            _view.LoadAll_Button.onClick.RemoveAllListeners();
            _view.CleanEffect_Button.onClick.RemoveAllListeners();
            _view.AnimacerTest_Button.onClick.RemoveAllListeners();
            _view.HuoYan_Button.onClick.RemoveAllListeners();
            _view.BingKuai_Button.onClick.RemoveAllListeners();
            _view.FangPi_Button.onClick.RemoveAllListeners();
            _view.PenHuo_Button.onClick.RemoveAllListeners();
            _view.JiaoDiZhaoHuo_Button.onClick.RemoveAllListeners();
            _view.PaoMo_Button.onClick.RemoveAllListeners();
            _view.TvHead_Button.onClick.RemoveAllListeners();
        }

        private void OnClickLastButton()
        {
            SendNotification("ztestcmds_init_last_sprite");
        }

        private void OnClickNextButton()
        {
            SendNotification("ztestcmds_init_next_sprite");
        }

        private void OnClickDownloadSrpite()
        {
            UnlockAllSprite();
        }

        /// <summary>
        /// Collects IDs from the SpriteData rows starting at index 1, asks SegmentProxy which
        /// segments hold those sprites, and starts their download; success or failure comes back
        /// through DownloadComplete.
        /// </summary>
        private void UnlockAllSprite()
        {
            var spriteData = Finder.All<SpriteData>();

            List<string> spriteNames = new List<string>();

            for (var index = 1; index < spriteData.Count; index++)
            {
                spriteNames.Add(spriteData[index].ID);
            }

            Log.Info("检查精灵是否下载：" + spriteNames.Count);
            // Despite its name, the variable holds the segment names returned for the sprite IDs.
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetSpriteSegmentNames(spriteNames);
            // The widget gets the segment names and DownloadComplete before the download
            // notification goes out; ToArray is called here and again below, so the widget and the
            // command each receive their own array.
            _downloadWidget.Init(segmentProxy.ToArray(), null, null, DownloadComplete);
            SendNotification("segmentdownloadmanagecmds_download_segment", segmentProxy.ToArray());
        }

        /// <summary>
        /// A null exception means the download succeeded; otherwise the text from
        /// ChineseCharacterUtility.GetDownloadExTip is appended to the error log.
        /// </summary>
        private void DownloadComplete(Exception exception)
        {
            if (exception == null)
            {
                Log.Info(" ========   精灵下载完成   ==========", Color.red);
            }
            else
            {
                Log.Error(" ========   精灵下载失败   ==========" + ChineseCharacterUtility.GetDownloadExTip(exception));
            }
        }

        private void OnClickEffect_CleanAll()
        {
            // Sends 空 instead of one of the named effect values that the other effect buttons
            // send.
            AppCore.Facade.SendNotification("ztestcmds_change_effect", ZTestProxy.EffectType.空);
        }

        private void OnClickAnimacerTest()
        {
            AppCore.Facade.SendNotification("ztestcmds_animacer_test");
        }


        private void OnClickAnimacerHappy()
        {
            AppCore.Facade.SendNotification("ztestcmds_animacer_happy");
        }

        private void OnClickEffect_HuoYan()
        {
            AppCore.Facade.SendNotification("ztestcmds_change_effect", ZTestProxy.EffectType.火焰特效);
        }

        private void OnClickEffect_BingKuai()
        {
            AppCore.Facade.SendNotification("ztestcmds_change_effect", ZTestProxy.EffectType.冰块特效);
        }

        private void OnClickEffect_FangPi()
        {
            AppCore.Facade.SendNotification("ztestcmds_change_effect", ZTestProxy.EffectType.放屁特效);
        }

        private void OnClickEffect_PenHuo()
        {
            AppCore.Facade.SendNotification("ztestcmds_change_effect", ZTestProxy.EffectType.喷火特效);
        }

        private void OnClickEffect_JiaoDiZhaoHuo()
        {
            AppCore.Facade.SendNotification("ztestcmds_change_effect", ZTestProxy.EffectType.脚底着火特效);
        }

        private void OnClickEffect_PaoMo()
        {
            AppCore.Facade.SendNotification("ztestcmds_change_effect", ZTestProxy.EffectType.泡沫特效);
        }

        /// <summary>
        /// Both branches lead to ShowHeadSelect. When CheckNeedUpdateSegment reports that
        /// "parentcenter" needs updating, GlobalEventProxy downloads it with ShowHeadSelect as the
        /// callback; otherwise ShowHeadSelect is called at once.
        /// </summary>
        private void OnClickTvHead()
        {
            SegmentDownloadProxy proxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            if (proxy.CheckNeedUpdateSegment("parentcenter", false))
            {
                AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(new []{"parentcenter"},ShowHeadSelect);
            }
            else
            {
                ShowHeadSelect();
            }
        }
        
        /// <summary>
        /// Declared async void, so callers cannot await it and no exception is handed back to them.
        /// </summary>
        private async void ShowHeadSelect()
        {
            AssetUtilityProxy _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            bool ret = await _assetUtilityProxy.LoadSegmentCatalog("parentcenter", ProjectID.Main);
            // The window may be torn down while the catalog loads; if Destroyed is set by then,
            // the head-select window is not opened.
            if (Destroyed)
                return;
            // A false result from LoadSegmentCatalog leaves the window closed and logs nothing.
            if (ret)
            {
                await UI.ShowAsync(UIs.WndHeadSelect);
            }
        }
    }
}
