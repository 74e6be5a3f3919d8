/*
 * Routes balloon-machine notices to a balloon area widget that arrives by notice rather than being
 * built here. The get-widget notice has to come first, because the other cases call into
 * _balloonAreaWidget. Each case casts its args by position, so senders must pass them in the order
 * and types that case expects. Camera drags and sprite drags between walls also arrive here, so
 * the balloons' layer can change along with them. Putting a sprite into a balloon is not done
 * directly: it is passed on as a check notice carrying the sprite's name and the target balloon
 * widget.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 家园气球机中介
    /// </summary>
    public class HlHouseBalloonMachineBlock : BlockMediator
    {
        /// <summary>
        /// new hides the base NAME; the same string is passed to the base constructor.
        /// </summary>
        public new const string NAME = "HlHouseBalloonMachineBlock";
        
        /// <summary>
        /// Set only by the get_balloonarea_widget notice and stays null until that notice arrives.
        /// </summary>
        private HlHouseBalloonAreaWidget _balloonAreaWidget; //气球区域插件
        public HlHouseBalloonMachineBlock() : base(NAME) { }
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// HandleNotices ignores any name without a matching case, so each name added here needs a
        /// case there.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("hlhouseballoonmachinecmds_get_balloonarea_widget");  // 拿到气球与气球机按钮的插件
            list.Add("hlhouseballoonmachinecmds_click_balloon_btn"); // 点击气球按钮
            list.Add("hlhouseballoonmachinecmds_blow_balloon"); // 开始左吹气球
            list.Add("hlhouseballoonmachinecmds_broken_balloon"); // 气球破了
            list.Add("hlhouseballoonmachinecmds_balloons_move"); // 气球移动
            list.Add("hlhouseballoonmachinecmds_fail_get_balloon"); // 失败!!!!!  重置场景， 气球移动归位， 重置按钮
            list.Add("hlhouseballoonmachinecmds_put_sprite_to_balloon"); // 把精灵加到气球
            list.Add("hlhousecameracmds_camera_draging");
            list.Add("homelandspritehousecmds_drag_sprite_between_wall");
            list.Add("homelandspritehousecmds_enddrag__sprite_between_wall");

            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "hlhouseballoonmachinecmds_get_balloonarea_widget":
                    // An as cast leaves the field null if args[0] is some other type, which the
                    // blow case then reports.
                    _balloonAreaWidget = args[0] as HlHouseBalloonAreaWidget;
                    break;
                case "hlhouseballoonmachinecmds_click_balloon_btn":
                    _balloonAreaWidget.ClickBalloonBtn((int) args[0]);
                    break;
                case "hlhouseballoonmachinecmds_blow_balloon":
                    // Here a missing widget is logged in red and the case returns without
                    // generating a balloon.
                    if (_balloonAreaWidget == null)
                    {
                        XPI.Log.Info("没有获取到_balloonAreaWidget，_balloonAreaWidget = null", Color.red);
                        return;
                    }
                    // args[0] must be a boxed Vector2; it is passed straight on as the spawn
                    // input.
                    _balloonAreaWidget.GenerateBalloon((Vector2) args[0]);
                    break;
                case "hlhouseballoonmachinecmds_broken_balloon":
                    _balloonAreaWidget.RemoveBalloon((HlHouseBalloonWidget)args[0]);
                    break;
                case "hlhouseballoonmachinecmds_balloons_move":
                    // Three positional args (an int, a float and a bool) go to MoveBalloons
                    // unchanged.
                    _balloonAreaWidget.MoveBalloons((int)args[0], (float)args[1], (bool)args[2]);
                    break;
                case "hlhouseballoonmachinecmds_fail_get_balloon":
                    _balloonAreaWidget.ResetMachine();
                    break;
                case "hlhouseballoonmachinecmds_put_sprite_to_balloon":
                    PutSpriteToBalloon((Transform) args[0], (Transform) args[1]);
                    break;
                case "hlhousecameracmds_camera_draging":
                    _balloonAreaWidget.ChangeBalloonsLayer();
                    break;
                case "homelandspritehousecmds_drag_sprite_between_wall":
                    // Dragging a sprite uses its own layer change; the end-drag case goes back to
                    // ChangeBalloonsLayer, the same call used for camera drags.
                    _balloonAreaWidget.DragSpriteChangeBalloonsLayer();
                    break; 
                case "homelandspritehousecmds_enddrag__sprite_between_wall":
                    _balloonAreaWidget.ChangeBalloonsLayer();
                    break;
            }
        }
        protected override void OnRegistered()
        {
            
        }
        
        protected override void OnRemoved()
        {
            
        }

        /// <summary>
        /// Looks up the balloon widget for the given transform and asks for the check only when
        /// that balloon has no sprite yet, so a filled balloon ignores further puts.
        /// </summary>
        private void PutSpriteToBalloon(Transform balloonTf, Transform spriteTf)
        {
            var balloonWidget = _balloonAreaWidget.GetBalloonWidget(balloonTf);
            if (balloonWidget.SpriteTf == null)
            {
                // The sprite is identified by its GameObject name, not by its Transform.
                AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_check_sprite_to_balloon", spriteTf.name , balloonWidget); // 验证精灵是否符合条件 符合则飞行进气球
            }
        }

    }
}
