/*
 * Routes the bubble window's three notices to its FantasyFrame: showing the frame, showing its
 * effect and fading it off. The frame is created in OnRegistered on the view's Bubble object. When
 * its show completes, ShowEnd reports the world position of FantasyPoint's first child through
 * show_frame_end, and the interaction block stores that position as its frame target.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    using System.Collections.Generic;
    using App.Main;
    using UnityEngine;

    public class UI_Wnd_WantBubble0x4e86Mediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_WantBubble0x4e86Mediator";

        private readonly UI_Wnd_WantBubble0x4e86View _view;
        
        public FantasyFrame frame;
        
        public UI_Wnd_WantBubble0x4e86Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast yields null for any other view type.
            _view = viewComponent as UI_Wnd_WantBubble0x4e86View;
        }

        public override List<string> ListenNotices()
        {
            // The list is built anew on each call; any other notice name falls through to the
            // default case and does nothing.
            var list = new List<string>
            {
                "interaction_0x4e86cmds_show_frame", 
                "interaction_0x4e86cmds_show_effect",
                "interaction_0x4e86cmds_frame_fade_off",
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interaction_0x4e86cmds_show_frame":
                    Show();
                    break;
                case "interaction_0x4e86cmds_show_effect":
                    ShowEffect();
                    break;
                case "interaction_0x4e86cmds_frame_fade_off":
                    FadeFrame();
                    break;
                default:
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }
        
        protected override void OnRegistered()
        {
            frame = AddWidget<FantasyFrame>(_view.Bubble.transform);
        }

        private void Show()
        {
            frame.Show(ShowEnd);
        }

        private void ShowEffect()
        {
            // Expects the Bubble's third child (index 2) to carry an EffectHolder.
            _view.Bubble.transform.GetChild(2).GetComponent<EffectHolder>().Show();
        }

        private void FadeFrame()
        {
            frame.FadeOff();
        }

        private void ShowEnd()
        {
            // The position is sent as a world-space Vector3, which the block unboxes from args[0].
            SendNotification("interaction_0x4e86cmds_show_frame_end", frame.FantasyPoint.GetChild(0).position);
        }

        protected override void OnRemoved()
        {
        }
    }
}
