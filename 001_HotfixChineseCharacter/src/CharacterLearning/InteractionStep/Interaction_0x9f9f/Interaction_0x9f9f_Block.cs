/*
 * Sets up one character-learning interaction step and relays screen input to its widget.
 * SetInteractionInfo supplies the prefab and page texture paths. InitWidget creates the
 * Interaction_0x9f9f_Widget on the interaction transform and keeps a typed reference to it.
 * StartInteraction hands Finish to that widget as its completion callback. The three screen
 * notices added in ListenNotices arrive in HandleNotices and are forwarded as down, drag and up
 * calls, so they depend on _widget having been assigned in InitWidget. Finish runs the base finish
 * and then sends a notice that disables the prop camera.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f9f
{
    public class Interaction_0x9f9f_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x9f9f_Block";

        private Interaction_0x9f9f_Widget _widget;

        public Interaction_0x9f9f_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x9f9f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Adds the three 2D screen notices to the list that the base call fills, then returns that
        /// same list, so the base notices stay registered alongside them.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_drag_screen_event_2d_triggered");
            _listenNotices.Add("screendowncmds_down_screen_event_2d_triggered");
            _listenNotices.Add("screendowncmds_enddrag_screen_event_2d_triggered");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "screendowncmds_down_screen_event_2d_triggered":
                {
                    // args[0] is unboxed straight to Vector2, so the sender must put a Vector2
                    // first; any other boxed type throws InvalidCastException.
                    Vector2 downPos = (Vector2) args[0];
                    _widget.OnScreenDown(downPos);
                }
                    break;
                case "screendowncmds_drag_screen_event_2d_triggered":
                {
                    Vector2 dragPos = (Vector2) args[0];
                    _widget.OnScreenDrag(dragPos);
                }
                    break;
                case "screendowncmds_enddrag_screen_event_2d_triggered":
                {
                    Vector2 endPos = (Vector2) args[0];
                    _widget.OnScreenUp(endPos);
                }
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x9f9f.seg/prefab/interaction_0x9f9f.prefab";
            _bookPageTexturePath = "z_0x9f9f.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget and _widget are the same object; the cast gives the typed methods.
            _interactionWidget = AddWidget<Interaction_0x9f9f_Widget>(_interactionTrans);
            _widget = _interactionWidget as Interaction_0x9f9f_Widget;
            // The character is copied onto the widget here; the widget later passes it on to the
            // pull control it creates.
            _widget.character = _character;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Three page items keyed 0 to 2. Item 0 moves at fixed x and z from y -3.65 to y
            // -2.916, a lift of 0.734. Items 1 and 2 use the same side and show type and differ
            // only in delay, 0.15 against 0.20.
            Dictionary<int, PageItemInfo> dic = new Dictionary<int, PageItemInfo>();
            PageItemInfo info = null;
            info = new PageItemInfo();
            info.side = PageItemSide.中间;
            info.showType = PageItemShowType.位移;
            info.showDelay = 0.3f;
            info.disappearDuration = 0.15f;
            info.startPos = new Vector3(0.857f, -3.65f, -0.226f);
            info.endPos = new Vector3(0.857f, -2.916f, -0.226f);
            dic.Add(0, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.15f;
            dic.Add(1, info);


            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.20f;
            dic.Add(2, info);

            // The dictionary travels in the same notification as the widget's PageItems, so the
            // receiver gets both together.
            SendNotification("interactionstepcmds_page_items_configuration_complete", dic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The type is assigned ahead of base.GetAudioReady, so it is already in place when the
            // base method runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9f9f.z_0x9f9f_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this value wins over anything base.InitInteraction
            // assigns.
            _isNeedInteractionCharacter = true;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // Finish is passed in as a callback; the widget stores it and later hands it to the
            // pull control in its own Init.
            _widget.Init(Finish);
        }

        public override void Finish()
        {
            base.Finish();
            SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
