/*
 * Adds a set of debug cheat buttons to the app's cheat group when this block is registered on the
 * story map, and removes the same entries when it is removed. Each button sends a story-map
 * notification, opens or closes a UI window, or shows the push window built from global config. A
 * per-frame hook on the map camera widget also turns O and P key presses into notifications. The
 * _entries list is the state that ties registration to removal.
 */
using Babybus.Uno;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;
using Hotfix.Scripts.Settlement;
using Hotfix.Scripts.Settlement.Args;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using XPI;
using static XPI.Cheat;
using Task = Cysharp.Threading.Tasks.UniTask;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class CheatManageBlock : BlockMediator
    {
        public const string NAME = "CheatManageBlock";
        /// <summary>
        /// The exact list handed to CheatGroup, kept so OnRemoved can remove the same entries it
        /// added.
        /// </summary>
        List<Entry> _entries;
        private StoryMapBaseSceneView _view;

        public CheatManageBlock() : base(NAME)
        {
        }

        /// <summary>
        /// This block adds no proxies, commands or notice listeners of its own; it works only
        /// through cheat buttons and outgoing notifications.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {

        }

        protected override void OnRegistered()
        {
            _entries = new List<Entry>();
            _entries.Add(Entry.Button("打开BOSS展示", DisplayBoss));
            _entries.Add(Entry.Button("精灵岛按钮提示", TipSpriteIsland));
            _entries.Add(Entry.Button("打开抽卡-种子", () => { DisplayDrawcard(DrawCardType.学习限制); }));
            _entries.Add(Entry.Button("打开抽卡-服饰贴纸", () => { DisplayDrawcard(DrawCardType.新字测试); }));
            _entries.Add(Entry.Button("关闭抽卡", () => { AppCore.UI.Close(UIs.WndDrawCards); }));
            _entries.Add(Entry.Button("汉字推送", () =>
            {
                var specialPushConfig = GetPushData();
                // A DisplaySwitch of 0 leaves the push window closed, so the button does nothing
                // visible.
                if (specialPushConfig.DisplaySwitch != 0)
                {
                   AppCore.UI.Show(UIs.WndSpecialuserPush, specialPushConfig);
                }
            }));
            AppCore.CheatGroup.AddCheats(_entries);

            // The key hook is attached only when the view is a StoryMapBaseSceneView; with any
            // other view the O and P shortcuts never run.
            _view = ViewComponent as StoryMapBaseSceneView;
            if (_view != null)
            {
                _view.MapCamera_Widget.gameObject.HandleUpdateEvent(Update);
            }

        }


        private SpecialPushConfig GetPushData()
        {
            BBJsonObject res = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy")
                .GetGlobalConfig("specialuserPush");
            // The native config lookup always runs, but in the editor its result is replaced by
            // ConfigPageDataProxy's copy.
            if (UnityEngine.Application.isEditor)
            {
                res = AppCore.Facade.GetProxy<ConfigPageDataProxy>("ConfigPageDataProxy")
                    .GetGlobalConfig("specialuserPush");
            }

            return new SpecialPushConfig(res);
        }



        private void Update()
        {
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.O))
            {
                SendNotification("storymapcmds_cheat_show_sprite_box_effect");
            }

            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.P))
            {
                SendNotification("display_first_enter_map");
            }
        }

        protected override void OnRemoved()
        {
            AppCore.CheatGroup.RemoveCheats(_entries);
        }

        void DisplayBoss()
        {
            SendNotification("storymapcmds_display_map_boss");
        }

        void TipSpriteIsland()
        {
            SendNotification("storymapcmds_tip_click_sprite_island_ui");
        }

        private void DisplayssLimit()
        {
            AppCore.UI.Show(UIs.WndLearnedLimit, 5, true);
        }

        void DisplayDrawcard(DrawCardType type)
        {
            // Opens the draw-card window after a 2-second delay; SetLink ties the delayed call to
            // the view's GameObject, so DOTween kills it if that object is destroyed first.
            DOVirtual.DelayedCall(2,()=>{ AppCore.UI.Show(UIs.WndDrawCards, new ShowDrawCardArgs { drawType = type });}).SetLink(_view.gameObject);
        }
    }
}
