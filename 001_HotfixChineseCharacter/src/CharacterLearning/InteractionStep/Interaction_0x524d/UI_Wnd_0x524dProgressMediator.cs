/*
 * Mediates the progress window. It shows up to five progress pips, scales the panel in and out,
 * and, while following is on, places the panel each frame over a 3D point seen by the main camera.
 * Other code drives it only through the six listened notification names, each reading args[0] as
 * the type its case casts to. The focus point must arrive before following is turned on, because
 * Update reads _followPoint.position. OnInitWidget builds the pip array, so SetProgress needs it
 * to have run.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using PureMVC.Patterns.Mediator;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class UI_Wnd_0x524dProgressMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_0x524dProgressMediator";

        private readonly UI_Wnd_0x524dProgressView _view;

        public GameObject[] progressItems;

        /// <summary>
        /// This is the number of pips already shown, and it is where the next SetProgress starts
        /// activating.
        /// </summary>
        public int currentIndex = 0;

        /// <summary>
        /// The panel's original z, captured once, so following moves the panel only on screen and
        /// keeps its depth.
        /// </summary>
        private float _z;
        
        private bool _isFollow = false;

        private Vector3 _pos;

        private Camera _mainCam;

        private Transform _followPoint;

        /// <summary>Mediator的构造方法</summary>
        public UI_Wnd_0x524dProgressMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x524dProgressView;
        }

        /// <summary>获取此Mediator关注的通知名称列表</summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "z_0x524dcmds_init_focus_point", //初始化跟随点
                "z_0x524dcmds_change_follow_state", //设置跟随状态
                "z_0x524dcmds_change_progress",
                "z_0x524dcmds_show_progress",
                "z_0x524dcmds_hide_progress",
                "z_0x524dcmds_show_effect", // 显示砸雪球屏幕效果
            };
        }

        /// <summary>处理Notice</summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "z_0x524dcmds_init_focus_point":
                {
                    _followPoint = (Transform)args[0];
                    break;
                }
                case "z_0x524dcmds_change_follow_state":
                {
                    _isFollow = (bool)args[0];
                    break;
                }
                case "z_0x524dcmds_change_progress":
                {
                    SetProgress((int)args[0]);
                    break;
                }
                case "z_0x524dcmds_show_progress":
                {
                    Show();
                    break;
                }
                case "z_0x524dcmds_hide_progress":
                {
                    Hide((bool)args[0]);
                    break;
                }
                case "z_0x524dcmds_show_effect":
                {
                    ShowEffect();
                    break;
                }
            }
        }

        public override void OnInitData()
        {
            _isFollow = false;
        }

        public override void OnInitWidget()
        {
            // The z value is recorded before any follow update changes the position.
            _z = _view.Progress.transform.position.z;
            
            progressItems = new[]
            {
                _view.Image,
                _view.Image__1,
                _view.Image__2,
                _view.Image__3,
                _view.Image__4,
            };

            _mainCam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            
            // Update is registered on the Progress object, so following runs only while that
            // object receives updates.
            _view.Progress.HandleUpdateEvent(Update);
        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {

        }

        /// <summary>
        /// The index is a count of shown pips, not a position. For example, with currentIndex 1 and
        /// index 3, items 1 and 2 are activated. A lower index hides nothing, and any index above 5
        /// is ignored.
        /// </summary>
        public void SetProgress(int index)
        {
            if (index > progressItems.Length)
            {
                return;
            }

            for (var i = currentIndex; i < index; i++)
            {
                progressItems[i].SetActive(true);
            }

            currentIndex = index;
        }

        public void Show()
        {
            // SetLink ties the tween to the Progress object, so DOTween kills it if that object is
            // destroyed.
            _view.Progress.transform.DOScale(1f, 0.3f).SetLink(_view.Progress);
        }
        
        public void Hide(bool snap)
        {
            if (snap)
            {
                // When snap is true, the panel is hidden at once with no tween.
                _view.Progress.transform.localScale = Vector3.zero;
            }
            else
            {
                _view.Progress.transform.DOScale(0f, 0.3f).SetLink(_view.Progress);
            }
        }
        
        private void Update()
        {
            if (_isFollow)
            {
                // The point one unit along world forward from the follow point is projected to
                // screen by the main camera, then back to world by the UI camera. Its z is then
                // replaced by the saved depth.
                _pos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(_followPoint.position +Vector3.forward * 1f));
                _pos.z = _z;
                _view.Progress.transform.position = _pos;
            }
        }

        private void ShowEffect()
        {
            // The screen effect object is shown through EffectManager under its own name.
            EffectManager.ShowHolders(_view.Za_xue_qiu_ping_mu_xiao_guo.name, _view.Za_xue_qiu_ping_mu_xiao_guo);
        }
    }
}
