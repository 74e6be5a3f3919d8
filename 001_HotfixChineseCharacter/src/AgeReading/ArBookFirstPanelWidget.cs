/*
 * The first page of the picture-book view holds a close button, a left panel describing the
 * current book and a right panel listing the album's books. InitPanel must run before ShowPanel,
 * because it creates the three child widgets that ShowPanel fills. The left panel's start-read
 * callback forwards the book id to the right panel. ShowPanel, NormalShow and HidePanel also bind
 * and unbind the Escape handler on the close button, so that binding follows the page's
 * visibility.
 */
using Hotfix.ChineseCharacter.AgeReading;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArBookFirstPanelWidget : BaseWidget
    {
        private ArNormalClickBaseWidget _closeButtonWidget;

        private string _albumId;
        private string _id;

        private ArBookLeftPanelWidget _leftPanelWidget;
        private ArBookRightPanelWidget _rightPanelWidget;

        public void InitPanel()
        {
            _closeButtonWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReferSafeArea/Back", transform).transform);
            // Closing leaves the play view entirely and asks the main panel to show again.
            _closeButtonWidget.SetClickCallback(() =>
            {
                AppCore.UI.Close(UIs.WndPicBookPlayView);
                AppCore.Facade.SendNotification("armainpanelcmds_show_main_panel");
            });

            _leftPanelWidget = AddWidget<ArBookLeftPanelWidget>(BaseView.FindObject("LeftPanel", transform).transform);
            _leftPanelWidget.SetClickCallback(OnClickLeftPanelToRightPanel);

            _rightPanelWidget = AddWidget<ArBookRightPanelWidget>(BaseView.FindObject("RightPanel", transform).transform);
        }

        public void ShowPanel(string albumId, string id, AlbumAudioServerResult albumAudio, PictureBookDetailServerResult pictureBookDetail,bool isAutoLocate)
        {
            XPI.Log.Info($"当前面板初始化。专辑{albumId} 绘本{id}");
            _albumId = albumId;
            _id = id;
            // The left panel gets a subtitle from the book detail only on a foreign channel on
            // Android. Elsewhere it gets an empty string and falls back to the album audio entry's
            // own subtitle. The right panel always takes the detail's subtitle.
            string subTitle = "";
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                if (XPI.Sys.Info.IsAndroidPlatform)
                {
                    subTitle = pictureBookDetail.audioInfo?.subTitle;
                }
            }
            _leftPanelWidget.UpdatePanel(_albumId,_id, pictureBookDetail.audioInfo.audioDes,albumAudio.GetTargetAudioData(_id),subTitle);
            _leftPanelWidget.ShowPanel();

            _rightPanelWidget.UpdatePanel(_albumId,_id, pictureBookDetail.audioInfo.subTitle, albumAudio,isAutoLocate);
            _rightPanelWidget.ShowPanel();

            gameObject.SetActive(true);
            // Adaptation is requested after the page is activated, with the
            // SafeAreaAdaptiveContainer under ReferSafeArea passed as the notification's single
            // argument.
            UpdateAdaptiveContainer();
            _closeButtonWidget?.BindEscapeHandler();
        }

        private void UpdateAdaptiveContainer()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", new object[]
            {
                BaseView.FindObject("ReferSafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>()
            });
        }

        public void StopStartButtonLoop()
        {
            _leftPanelWidget.StopLoop();
        }

        public void NormalShow()
        {
            // Returns to the page without rebuilding either panel, and restarts the start button
            // pulse that StopStartButtonLoop halted.
            _leftPanelWidget.StartLoop();
            gameObject.SetActive(true);
            _closeButtonWidget?.BindEscapeHandler();
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
            _closeButtonWidget?.UnBindEscapeHandle();
        }

        private void OnClickLeftPanelToRightPanel(string audioId)
        {
            _rightPanelWidget.OnClickLeftPanelToRightPanel(audioId);
        }

        #region Init

        protected ArBookFirstPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion
    }
}
