/*
 * Drives the player-info panel and its flower effect from notifications. ListenNotices subscribes
 * to show/hide, widget-request, move-flower and network-status notices, and HandleNotices routes
 * each one to a private method or to the PlayerInfoWidget. OnInitWidget must run before those
 * handlers do real work: it creates the widget, records the flower's starting local pose and parks
 * the panel at y = -250. Show and Hide tween the panel's anchored Y between 50 and -250.
 * MoveFlower can take one flower off the widget, then fly a flower sprite from the panel toward a
 * point in the scene.
 */
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter
{
    using System.Collections.Generic;
    using Babybus.CodingTools;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// UI_Wnd_PlayerInfo
    /// </summary>
    public class UI_Wnd_PlayerInfoMediator : ViewMediator
    {
        /// <summary>
        /// UI_Wnd_PlayerInfo
        /// </summary>
        public const string NAME = "UI_Wnd_PlayerInfoMediator";
        
        /// <summary>
        /// UI_Wnd_PlayerInfo视图对象
        /// </summary>
        private readonly UI_Wnd_PlayerInfoView _view;
        
        /// <summary>
        /// Captured once in OnInitWidget. Each MoveFlower call restores the flower to this position
        /// and scale, so every flight starts from the same pose even after an earlier flight left
        /// it at scale 1.3.
        /// </summary>
        private Vector3 _flowerOriPos;
        private Vector3 _flowerOriScale;

        /// <summary>
        /// Null until OnInitWidget runs. The network cases guard with ?. for that reason, and a
        /// widget request that arrives earlier is answered with null.
        /// </summary>
        private PlayerInfoWidget _playerInfoWidget;
        

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewComponent">视图对象</param>
        public UI_Wnd_PlayerInfoMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_PlayerInfoView;
        }
        
        /// <summary>
        /// 监听通知
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notificationList = new List<string>();

            notificationList.Add("_segmentcmds_show_player_info");           
            notificationList.Add("_segmentcmds_hide_player_info");
            notificationList.Add("_segmentcmds_request_player_info_widget");
            
            notificationList.Add("_segmentcmds_move_flower");
            
            notificationList.Add("networkstatuscmds_network_connected");
            notificationList.Add("networkstatuscmds_network_disconnected");

            return notificationList;
        }

        /// <summary>
        /// 通知处理
        /// </summary>
        /// <param name="name">通知名称</param>
        /// <param name="args">通知数据</param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "_segmentcmds_show_player_info":
                    Show();
                    break;
                case "_segmentcmds_hide_player_info":
                    Hide();
                    break;
                
                case "_segmentcmds_request_player_info_widget":
                    // Answers the request with a notice that carries the widget reference itself,
                    // so other mediators can reach the widget without holding this mediator.
                    SendNotification("_segmentcmds_accept_player_info_widget", _playerInfoWidget);
                    break;
                case "_segmentcmds_move_flower":
                    // Payload is [Camera, Vector3 world target, optional bool]. With only two
                    // elements, MoveFlower's default applies and one flower is reduced.
                    if (args.Length > 2)
                    {
                        MoveFlower(args[0] as Camera, (Vector3)args[1], (bool)args[2]);
                    }
                    else
                    {
                        MoveFlower(args[0] as Camera, (Vector3)args[1]);
                    }
                    break;
                
                case "networkstatuscmds_network_connected":
                    _playerInfoWidget?.NetWorkConnect(true);
                    break;
                case "networkstatuscmds_network_disconnected":
                    _playerInfoWidget?.NetWorkConnect(false);
                    break;
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void OnInitData()
        { }

        /// <summary>
        /// 初始化组件
        /// </summary>
        public override void OnInitWidget()
        {
            _playerInfoWidget = AddWidget<PlayerInfoWidget>(_view.PlayerInfo.transform);
            _flowerOriPos = _view.Flower.localPosition;
            _flowerOriScale = _view.Flower.localScale;
            // Starts the panel at local y -250, the same value Hide tweens the anchored Y to, so
            // the panel begins in its hidden place.
            _view.PlayerInfo_RectTransform.localPosition = new Vector3(165f, -250f, 0);
        }

        /// <summary>
        /// 视图注册事件
        /// </summary>
        protected override void OnRegistered()
        { }

        /// <summary>
        /// 视图移除事件
        /// </summary>
        protected override void OnRemoved()
        { }

        private void Show()
        {
            _playerInfoWidget.SetHintPartActive(false);
            // Hides the widget's hint part first, then slides the panel up to anchored Y 50 over
            // 0.5 s. SetLink ties the tween to the view object's lifetime.
            _view.PlayerInfo_RectTransform.DOAnchorPosY(50, 0.5f).SetLink(_view.gameObject);
        }

        private void Hide()
        {
            _view.PlayerInfo_RectTransform.DOAnchorPosY(-250, 0.5f).SetLink(_view.gameObject);
        }

        private void MoveFlower(Camera sceneCam, Vector3 targetPos, bool isReduceFlower = true)
        {
            if (isReduceFlower)
            {
                _playerInfoWidget.ReduceFlower(1);
            }

            // Maps the scene-space target into UI space. The scene camera projects it to screen
            // pixels, and the UI camera turns those pixels back into a world point on its own
            // plane.
            var target = AppCore.UI.UICamera.ScreenToWorldPoint(sceneCam.WorldToScreenPoint(targetPos));
            var flower = _view.Flower;
            flower.localPosition = _flowerOriPos;
            flower.localScale = _flowerOriScale;
            flower.gameObject.SetActive(true);
            // The 0.25 s grow to 1.3 runs at the same time as the curved move below.
            flower.DOScale(Vector3.one * 1.3f, 0.25f).SetLink(flower.gameObject);
            CurveMover.Move(
                flower.gameObject,
                target,
                Vector3.up,
                0.5f,
                () =>
                {
                    // Deactivates the flower when the move finishes, ready for the next call to
                    // reset and reuse it.
                    _view.Flower.gameObject.SetActive(false);
                },
                0.5f,Ease.OutCubic);
        }

    }
}
