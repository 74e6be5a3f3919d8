/*
 * Mediator that attaches a camera widget to the wardrobe scene view's main camera and moves it
 * between the sprite view and a decorative view when notified. When each move finishes, its
 * callback sends the scene-mask notice. HlWardrobeSpriteBlock handles that notice by showing the
 * mask after the sprite view and hiding it after the decorative view.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Homeland.Args;
using Hotfix.ChineseCharacter.UnitTesting;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlWardrobeCameraBlock : BlockMediator
    {
        public new const string NAME = "HlWardrobeCameraBlock";
        private HomelandWardrobeSceneView _view;
        private HlWardrobeCameraWidget _cameraWidget;

        public HlWardrobeCameraBlock() : base(NAME) { }

        public override List<PureMVC.Interfaces.IProxy> RegisterProxies() => null;

        public override Dictionary<string, Type> RegisterCommandTypes() => null;

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("homelandwardrobecmds_change_to_sprite_view");
            list.Add("homelandwardrobecmds_change_to_decorative_view");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandwardrobecmds_change_to_sprite_view":
                    // The null-conditional skips notices that arrive before OnRegistered has
                    // created the widget.
                    _cameraWidget?.ChangeToSpriteView(() => AppCore.Facade.SendNotification("homelandwardrobecmds_change_scene_mask", true));
                    break;
                case "homelandwardrobecmds_change_to_decorative_view":
                    // args[0] must hold the SpriteDecorateType to frame.
                    _cameraWidget?.ChangeToDecorativeView((SpriteDecorateType)args[0], () => AppCore.Facade.SendNotification("homelandwardrobecmds_change_scene_mask", false));
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandWardrobeSceneView;
            // Requires ViewComponent to be a HomelandWardrobeSceneView; the widget is parented to
            // its main camera's transform.
            _cameraWidget = AddWidget<HlWardrobeCameraWidget>(_view.MainCamera.transform);
            _cameraWidget.Init();
        }

        protected override void OnRemoved()
        {
        }
    }
}
