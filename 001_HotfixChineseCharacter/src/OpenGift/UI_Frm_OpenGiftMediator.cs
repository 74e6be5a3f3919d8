/*
 * Mediator for the open-gift frame window. When data is initialized, it shows the entry menu,
 * sends that menu's buttons out, loads the player-info panel into the lower-left area, parks the
 * panel off screen, and forwards the chosen flower point to the entry commands. After that it
 * reacts to notifications that toggle the mask, move the sprite buttons, slide the player panel in
 * or out, add flowers, and move a feedback effect onto a given point.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class UI_Frm_OpenGiftMediator : ViewMediator
    {
    #region 成员变量

        // 通知常量

        public new const string NAME = "UI_Frm_OpenGiftMediator";

        // 数据引用

        private readonly UI_Frm_OpenGiftView _view;

    #endregion

    #region 构造函数

        public UI_Frm_OpenGiftMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_OpenGiftView;
        }

    #endregion

    #region 通知处理

        public override List<string> ListenNotices()
        {
            // Each name here must match a case in HandleNotices; a name only in the switch is
            // never delivered.
            var notices = new List<string>
            {
                "opengiftcommoncmds_is_show_mask",
                "opengiftcommoncmds_sprite_button_move",
                "opengiftcommoncmds_user_info_panel_move",
                "opengiftcommoncmds_add_flower",
                "opengiftcommoncmds_add_tool_sprite"
            };

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Every notice reads a single args[0] cast to bool, int or Transform, so a sender
            // passing another type throws an InvalidCastException. The flower and panel-move cases
            // use fields set by InitUI, so they depend on the player panel having finished
            // loading.
            switch (name)
            {
                case "opengiftcommoncmds_is_show_mask":
                    _view.Mask.SetActive((bool)args[0]);
                    break;
                case "opengiftcommoncmds_sprite_button_move":
                    SpriteButtonMove((bool)args[0]);
                    break;
                case "opengiftcommoncmds_user_info_panel_move":
                    UserInfoPanelMove((bool)args[0]);
                    break;
                case "opengiftcommoncmds_add_flower":
                    _playerInfoWidget.AddFlower((int)args[0]);
                    break;
                case "opengiftcommoncmds_add_tool_sprite":
                    Transform pointTran = (Transform)args[0];
                    // The effect is reparented under the point with a zero local offset so it sits
                    // exactly on it, then the named effect holders on that point are shown and
                    // played.
                    _view.SpriteLightEF.transform.SetParent(pointTran);
                    _view.SpriteLightEF.transform.localPosition = Vector3.zero;
                    App.Main.EffectManager.ShowHolders("精灵飞出效果_反馈", pointTran.gameObject);
                    App.Main.EffectManager.PlayHolders("精灵飞出效果_反馈", pointTran.gameObject);
                    break;
            }
        }

    #endregion

    #region 功能函数

        public override void OnInitData()
        {
            InitUI();
        }

        public override void OnInitWidget()
        {
            // The first child of TopCenter must carry a Canvas; its sorting layer is changed here.
            var canvas = _view.TopCenter.transform.GetChild(0).GetComponent<Canvas>();
            canvas.sortingLayerName = "Full Layer";
        }

        // 初始化UI显示
        public async void InitUI()
        {
            // Steps run in order across awaits: the menu opens, its buttons are sent out, then the
            // player panel loads. As an async void method, exceptions raised here are not returned
            // to OnInitData.
            await AppCore.UI.ShowAsync(Main.UIs.FrmEntryMenu);
            SendNotification("entrycmds_set_right_down_button", false);
            SendNotification("entrycmds_move_out");

            var res = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/playerinfo.prefab", Token);
            // If the mediator was destroyed while the load was pending, stop before instantiating
            // into a view that may be gone.
            if (Destroyed) return;

            var infoGo = Object.Instantiate(res.Result, _view.LeftDown.transform);
            _playerInfoWidget = AddWidget<PlayerInfoWidget>(infoGo.transform);

            _playInfoRT = infoGo.GetComponent<RectTransform>();
            _playInfoOriPos = _playInfoRT.anchoredPosition;
            // The hidden position is 300 units straight below the original, so an original of
            // (100, 50) hides at (100, -250); the panel starts hidden until
            // UserInfoPanelMove(true).
            _playInfoHidePos = _playInfoOriPos - Vector3.up * 300f;
            _playInfoRT.anchoredPosition = _playInfoHidePos;


            // FlowerPoint1 is the default and FlowerPoint2 replaces it when GameProxy reports
            // IsLoginBaby.
            Transform flowerPointTran = _playerInfoWidget.FlowerPoint1.transform;
            var proxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            if (proxy.IsLoginBaby())
            {
                flowerPointTran = _playerInfoWidget.FlowerPoint2.transform;
            }

            SendNotification("entrycmds_bridge_entry_button", "opengiftcommoncmds_send_common_ui", 4, 1, flowerPointTran);
        }

    #endregion

    #region 新手指引

        private float _oriY;
        private RectTransform _playInfoRT;
        private Vector3 _playInfoOriPos;
        private Vector3 _playInfoHidePos;

        public void SpriteButtonMove(bool isUp = true)
        {
            SendNotification(isUp ? "entrycmds_move_in" : "entrycmds_move_out");
        }

        private PlayerInfoWidget _playerInfoWidget;

        public void UserInfoPanelMove(bool isUp = true)
        {
            // Killing running tweens first stops an earlier slide from fighting the new one when
            // calls come quickly.
            _playInfoRT.DOKill();
            if (isUp)
            {
                // The hint part is hidden only when sliding in; sliding out leaves it as it was.
                _playerInfoWidget.SetHintPartActive(false);
                // Both slides take 0.3 seconds, and SetLink ties each tween to the panel's
                // GameObject.
                _playInfoRT.DOAnchorPos3D(_playInfoOriPos, 0.3f).SetLink(_playInfoRT.gameObject);
            }
            else
            {
                _playInfoRT.DOAnchorPos3D(_playInfoHidePos, 0.3f).SetLink(_playInfoRT.gameObject);
            }
        }

    #endregion
    }
}
