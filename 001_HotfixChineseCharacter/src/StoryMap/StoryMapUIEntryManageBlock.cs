/*
 * Mediator for the story-map view's four corner button groups and player info widget. On
 * registration it caches the view, the groups' RectTransforms and two proxies, shows the entry
 * menu and tells it to set up and move in at once. After that it handles notifications: it toggles
 * UI clicking, refreshes player info, shows network state, starts the entry-button download and
 * slides the corner groups with DOTween. Every slide first kills the previous tweens and then
 * forwards a matching EntryMenuCmd notification, and removal kills the tweens too.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.WordTable;
using PureMVC.Interfaces;
using UnityEngine;
using PureMVC.Patterns.Proxy;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapUIEntryManageBlock : BlockMediator
    {
        /// <summary>
        /// Declared new so this block's name hides the base constant; the constructor passes it to
        /// the base.
        /// </summary>
        public new const string NAME = "StoryMapUIEntryManageBlock";

        private UI_Frm_StoryMapView _view;

        private StoryMapProxy _mapProxy;

        private RectTransform _leftTopRect;
        private RectTransform _topCenterRect;
        private RectTransform _rightTopRect;
        private RectTransform _leftDownRect;
        
        private Tweener _leftTopTween;
        private Tweener _topCenterTween;
        private Tweener _rightTopTween;
        private Tweener _leftDownTween;
        
        private SegmentDownloadProxy _downloadProxy;
        
        /// <summary>
        /// Passes a null view component. OnRegistered casts ViewComponent, so the view must be
        /// assigned before registration or _view and the four rects stay null.
        /// </summary>
        public StoryMapUIEntryManageBlock() : base(NAME, null)
        {
            
        }
        
        /// <summary>
        /// Returns null rather than an empty list, because this block registers no proxies of its
        /// own.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }
        /// <summary>
        /// Adds ShowAwardWallCmd under the award-wall notification name, the only command type this
        /// block adds.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> dic = new Dictionary<string, Type>();
            dic.Add("awardwallcmds_show_award_wall", typeof(ShowAwardWallCmd));
            return dic;
        }

        /// <summary>
        /// Must list every name HandleNotices switches on; a case whose name is missing here would
        /// never be reached. All nine listed names have a case.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("appcmd_exit_parent_center");
            notices.Add(StoryMapCmds.OPEN_CONTROL);
            notices.Add(StoryMapCmds.CLOSE_CONTROL);
            notices.Add(StoryMapCmds.MOVE_OUT_UI);
            notices.Add(StoryMapCmds.MOVE_IN_UI);
            notices.Add(StoryMapCmds.ENTRY_BUTTON_VERIFY);
            notices.Add(StoryMapCmds.REFRESH_USER_HEAD);
            notices.Add("networkstatuscmds_network_connected");
            notices.Add("networkstatuscmds_network_disconnected");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_exit_parent_center": 
                    // args[0] must be a boxed bool, and an empty args array throws. Only false
                    // exits the parent center and refreshes player info; true does nothing.
                    bool isX = (bool) args[0];
                    if (!isX)
                    {
                        SendNotification(EntryMenuCmd.EXIT_PARENT);
                        _view.PlayerInfo_Widget.RefreshInfo();
                    }
                    break;
                case StoryMapCmds.OPEN_CONTROL:
                    _mapProxy.SetUiCanClick(true);
                    _view.PlayerInfo_Widget.SetCanClick(true);
                    break;
                case StoryMapCmds.CLOSE_CONTROL:
                    _mapProxy.SetUiCanClick(false);
                    _view.PlayerInfo_Widget.SetCanClick(false);
                    break;
                case "networkstatuscmds_network_connected":
                    // Unlike the disconnected case below, the widget is not null-checked here, so
                    // a null widget throws on connect but not on disconnect.
                    _view.PlayerInfo_Widget.NetWorkConnect(true);
                    break;
                case "networkstatuscmds_network_disconnected":
                    _view.PlayerInfo_Widget?.NetWorkConnect(false);
                    break;
                case StoryMapCmds.REFRESH_USER_HEAD:
                    _view.PlayerInfo_Widget.RefreshInfo();
                    break;
                case StoryMapCmds.MOVE_OUT_UI:
                    MoveOut();
                    break;
                case StoryMapCmds.MOVE_IN_UI:
                    // Default slide time when no argument is given; a supplied argument must be a
                    // float.
                    float time = 0.3f;
                    if (args != null && args.Length > 0)
                    {
                        time = (float)args[0];
                    }
                    MoveIn(time);
                    break;
                case StoryMapCmds.ENTRY_BUTTON_VERIFY: 
                    // The ?. makes this a no-op when the map proxy has no entry button widget yet.
                    _mapProxy.entryBtnWidget?.StartDownload();
                    break;
            }
        }
        
        protected override void OnRegistered()
        {
            // The as cast gives null for any other view type. The ?. guards keep the rect lookups
            // from throwing, but leave the rects null.
            _view = ViewComponent as UI_Frm_StoryMapView;
            _leftTopRect = _view?.LeftTop.GetComponent<RectTransform>();
            _topCenterRect = _view?.TopCenter.GetComponent<RectTransform>();
            _rightTopRect = _view?.RightTop.GetComponent<RectTransform>();
            _leftDownRect = _view?.LeftDown.GetComponent<RectTransform>();
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            // The entry menu is shown first, then initialised and given its right-down button.
            // MOVE_IN with 0f puts it in place without animation.
            AppCore.UI.Show(UIs.FrmEntryMenu);
            SendNotification(EntryMenuCmd.INIT_ENTRY_MENU_BUTTON);
            SendNotification(EntryMenuCmd.SET_RIGHT_DOWN_BUTTON, true);
            SendNotification(EntryMenuCmd.MOVE_IN, 0f);
            
        }

        protected override void OnRemoved()
        {
            // Kills any slide still running and sends KILL_MOVE_TWEEN when the block is removed.
            KillTween();
        }
        

        private void MoveOut()
        {
            KillTween();
            // Zero duration, so the groups jump at once: the top three groups to y 500 and the
            // bottom-left group to y -500. SetLink ties each tween to its group's GameObject.
            _leftTopTween = _leftTopRect.DOAnchorPosY(500, 0).SetLink(_view.LeftTop);
            _topCenterTween = _topCenterRect.DOAnchorPosY(500, 0,false).SetLink(_view.TopCenter);
            _rightTopTween = _rightTopRect.DOAnchorPosY(500, 0, false).SetLink(_view.RightTop);
            _leftDownTween = _leftDownRect.DOAnchorPosY(-500, 0, false).SetLink(_view.LeftDown);
            
            SendNotification(EntryMenuCmd.MOVE_OUT);
        }

        private void MoveIn(float timer)
        {
            KillTween();
            // The left-top group snaps to y 0 at once, whatever the timer. The other three animate
            // over the timer, so with 0.3 they reach y -50, -50 and 50 after 0.3 seconds.
            _leftTopTween = _leftTopRect.DOAnchorPosY(0, 0).SetLink(_view.LeftTop);
            _topCenterTween = _topCenterRect.DOAnchorPosY(-50, timer, false).SetLink(_view.TopCenter);
            _rightTopTween = _rightTopRect.DOAnchorPosY(-50, timer, false).SetLink(_view.RightTop);
            _leftDownTween = _leftDownRect.DOAnchorPosY(50, timer, false).SetLink(_view.LeftDown);
            
            SendNotification(EntryMenuCmd.MOVE_IN);
        }

        /// <summary>
        /// Called at the start of both slides, so each MOVE_IN or MOVE_OUT is preceded by
        /// KILL_MOVE_TWEEN. Killing a tween leaves its group where it stopped.
        /// </summary>
        private void KillTween()
        {
            _leftTopTween?.Kill();
            _topCenterTween?.Kill();
            _rightTopTween?.Kill();
            _leftDownTween?.Kill();
            
            SendNotification(EntryMenuCmd.KILL_MOVE_TWEEN);
        }
    }
}
