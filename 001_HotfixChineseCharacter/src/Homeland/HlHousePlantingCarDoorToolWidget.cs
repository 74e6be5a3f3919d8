/*
 * Handles the door that leads from the garden to the challenge tower. Initialize checks whether
 * the tower is unlocked; if it is locked, it shows a flower price tag whose reduceCallBack is
 * CheckNeedDownload. A door click shows a click mask and goes to CheckUnlock. An unlocked tower
 * goes straight to the download check. A locked tower is paid for with flowers when the player has
 * enough, and shakes the price tag when not. The download check either enters the tower scene,
 * starts a download, or asks for download confirmation. Each failure path calls OpenClick, which
 * hides the mask and re-arms the door.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using XPI;
using ILRuntime.Redstone;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePlantingCarDoorToolWidget : HlHouseToolBaseWidget
    {
        private int _price;
        /// <summary>
        /// One-shot guard: cleared on each click and set again only by ShowTool or OpenClick, so
        /// repeated taps do nothing while a request is in progress.
        /// </summary>
        private bool _isCanClickDoor;
        private bool _isUnlockTower;

        private GameProxy _gameProxy;
        private HLFlowerTagBaseWight _flowerTagBaseWight;
        /// <summary>
        /// Filled by CheckIsNeedDownload and read by CheckDownload and StartDownloadCallback, which
        /// rely on that check having run first.
        /// </summary>
        private string[] _downloadSegments;

        protected override void Initialize()
        {
            _gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
            // The price tag is created only when the tower is still locked, so _flowerTagBaseWight
            // stays null for an unlocked tower.
            _isUnlockTower = !_gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.挑战塔);
            if (!_isUnlockTower)
            {
                int price = _gameProxy.HlGetBuildingPrice(HlBuildingType.挑战塔);
                Transform flowerTagTrans = BaseView.FindObject("道具价格标签", transform).transform;
                var m_PriceText = BaseView.FindObject("道具价格标签/Text (TMP)", transform)
                    .GetComponent<TMPro.TMP_Text>();
                _flowerTagBaseWight = AddWidget<HLFlowerTagBaseWight>(flowerTagTrans);
                _flowerTagBaseWight.InitFlowerBar(flowerTagTrans, m_PriceText, price);
                _flowerTagBaseWight.reduceCallBack = CheckNeedDownload;
                _flowerTagBaseWight.ShowFlowerBarWithoutScale();
            }

            gameObject.OnClick(OnClickDoor);
        }

        public void ShowTool(bool isPlayTips)
        {
            // Showing the door re-arms clicking; the voice line plays only when isPlayTips is
            // true.
            _isCanClickDoor = true;
            if (isPlayTips)
            {
                Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01250.ogg", false);
            }

            gameObject.SetActive(true);
        }

        public void HideTool()
        {
            gameObject.SetActive(false);
        }

        private void OnClickDoor()
        {
            if (!_isCanClickDoor)
            {
                return;
            }

            _isCanClickDoor = false;
            // The mask stays up until OpenClick hides it; the success paths that load the scene
            // never hide it here.
            Facade.SendNotification("homelandcmds_show_click_mask");
            CheckUnlock();
        }

        /// <summary>
        /// Reports the module finish and records the entrance type before loading the tower scene
        /// with the tower's segments. Only the failure callback reopens clicking.
        /// </summary>
        private void EnterScene()
        {
            SharjahEventProxy sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            sharjahEventProxy.SendSpriteFinish(SharjahEventProxy.SpriteHomeModule.精灵之家);
            Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
            _gameProxy.SetEnterType(EntranceType.精灵之家);
            List<string> downloadSegments = Facade.GetProxy<SegmentProxy>("SegmentProxy")
                .GetTargetBuildingSegments(HlBuildingType.挑战塔);
            AssetUtilityProxy assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            assetUtilityProxy.LoadSceneNotUnloadSegmentCatalog("homelandchallengetower.seg/homelandchallengetower.unity", downloadSegments.ToArray(),
                ProjectID.Main, null, () =>
                {
                    Log.Info("加载场景失败 重新开启点击", Color.red);
                    OpenClick();
                });
        }

        /// <summary>
        /// Besides answering whether an update is needed, this caches the tower segment list in
        /// _downloadSegments for the later download steps.
        /// </summary>
        private bool CheckIsNeedDownload()
        {
            SegmentDownloadProxy downloadProxy = Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            List<string> downloadSegments = Facade.GetProxy<SegmentProxy>("SegmentProxy")
                .GetTargetBuildingSegments(HlBuildingType.挑战塔);
            _downloadSegments = downloadSegments.ToArray();
            //检查是否需要可下载
            return downloadProxy.CheckNeedUpdateSegmentAll(downloadSegments, false);
        }

        private void CheckDownload()
        {
            SegmentDownloadProxy downloadProxy = Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            NetworkStatusProxy networkStatusProxy = Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            // Without a network connection, a tip is shown and the door is re-armed at once.
            if (!networkStatusProxy.CheckNetworkConnected())
            {
                Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                OpenClick();
                return;
            }

            // When DownloadNetworkCheck returns true, the download starts immediately. Otherwise
            // the callback opens a verification dialog with the total segment size and the command
            // name "hlhouseplantingcmds_start_download_tower". The door stays locked and masked
            // here.
            if (networkStatusProxy.DownloadNetworkCheck(_downloadSegments, () =>
                {
                    long size = downloadProxy.GetSegmentSize(_downloadSegments);
                    //弹出WiFi检查框
                    Facade.SendNotification("appcmd_open_download_verification", "hlhouseplantingcmds_start_download_tower",
                        size);
                }))
            {
                StartDownloadCallback();
            }
        }

        /// <summary>
        /// Creates a progress widget on the "进度条" child. On success it enters the scene, and on
        /// failure it re-arms the door.
        /// </summary>
        public void StartDownloadCallback()
        {
            HlHouseDownloadTipWidget m_DownloadTipWidget = AddWidget<HlHouseDownloadTipWidget>(BaseView
                .FindObject("进度条", transform).transform);
            m_DownloadTipWidget.SetDownloadData(HlBuildingType.挑战塔, _downloadSegments, DownloadSuccess, DownloadFail);
            m_DownloadTipWidget.StartDownload();
        }

        private void DownloadSuccess(HlBuildingType buildingType)
        {
            EnterScene();
        }

        private void DownloadFail(HlBuildingType buildingType)
        {
            OpenClick();
            Log.Info("DownloadFail 下载失败咯  重置可点击状态" + buildingType, Color.red);
        }

        /// <summary>
        /// Paying marks the tower unlocked and sends the cost notification with the tag widget, but
        /// does not enter the scene from here. That tag's reduceCallBack is CheckNeedDownload.
        /// </summary>
        private void CheckUnlock()
        {
            if (_isUnlockTower)
            {
                CheckNeedDownload();
                return;
            }

            int price = _flowerTagBaseWight.price;
            if (_gameProxy.HlCheckFlowerIsEnough(price))
            {
                Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", price);
                 _isUnlockTower = true;
                _gameProxy.HlAddUnlockBuilding(HlBuildingType.挑战塔);
                // Converts the tag position, shifted by (-0.16, 0.05, 0), to a screen point with
                // the house camera. It then converts that point to UI world space with the UI
                // camera and sets z to 0, so the cost effect starts beside the tag.
                Vector3 screenPos = Facade.GetProxy<HlHouseProxy>("HlHouseProxy").mainCamera
                    .WorldToScreenPoint(_flowerTagBaseWight.transform.position +
                                        new Vector3(-0.16f, 0.05f, 0));
                screenPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
                screenPos.z = 0;
                Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", price, screenPos, "精灵之家道具", _flowerTagBaseWight);
            }
            else
            {
                PlayFlowerNotEnough();
            }
        }

        private void CheckNeedDownload()
        {
            // The tag exists only if the tower was locked at Initialize, so the call is
            // null-conditional.
            _flowerTagBaseWight?.HideFlowerBar();
            if (!CheckIsNeedDownload())
            {
                EnterScene();
                return;
            }

            CheckDownload();
        }

        private void PlayFlowerNotEnough()
        {
            _flowerTagBaseWight.ShakeFlowerBar();
            Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
            OpenClick();
            Log.Info("小红花不够解锁挑战塔");
        }

        /// <summary>
        /// Shared recovery step for every failed path: hides the click mask and lets the door be
        /// clicked again.
        /// </summary>
        public void OpenClick()
        {
            Facade.SendNotification("homelandcmds_hide_click_mask");
            _isCanClickDoor = true;
        }

        protected HlHousePlantingCarDoorToolWidget(Transform transform) : base(transform)
        {
        }
    }
}
