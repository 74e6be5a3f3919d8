/*
 * Routes the 0x7532 interaction's notifications to a First_InstanceWaterPipeController, which
 * OnRegistered creates over the view's transform. Handlers start the instance, show the option bar
 * or forward the hide request, and pass option-item presses and releases to the widget at the
 * index in args[1]. They also add or remove those option widgets as TV remote buttons. RefSObject
 * is created in OnRegister and disposed either when the view's gameObject is destroyed or when the
 * mediator is removed.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class UI_Wnd_0x7532Mediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_0x7532Mediator";

        private readonly UI_Wnd_0x7532View _view;
        public ISObject RefSObject { get; private set; } 
        /// <summary>
        /// Assigned in OnRegistered. The handlers below use it without a null check, so notices
        /// must arrive only after registration.
        /// </summary>
        public First_InstanceWaterPipeController first_InstanceWaterPipeController;

        public UI_Wnd_0x7532Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x7532View;
        }

        public override List<string> ListenNotices()
        {
            List<string> items = new List<string>();
            items.Add("z_0x7532cmds_begin_instance");
            items.Add("z_0x7532cmds_show_option_bar");
            items.Add("z_0x7532cmds_hide_option_bar");
            items.Add("interactionstepcmds_down_common_option_item");
            items.Add("interactionstepcmds_up_common_option_item");
            items.Add("z_0x7532cmds_register_option_button");
            items.Add("z_0x7532cmds_unregister_option_button");
            return items;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "z_0x7532cmds_begin_instance")
            {
                // args[0] must be the Interaction_0x7532_Widget that the instance runs against.
                first_InstanceWaterPipeController.BeginInstance((Interaction_0x7532_Widget)args[0]);
            }
            else if (name == "z_0x7532cmds_show_option_bar")
            {
                first_InstanceWaterPipeController.ShowOptionBar();
            }
            else if (name == "z_0x7532cmds_hide_option_bar")
            {
                SendNotification("interactionstepcmds_hide_common_option_bar");
            }
            else if (name == "interactionstepcmds_down_common_option_item")
            {
                // Only args[1], the option index, is read here.
                first_InstanceWaterPipeController.optionWidgets[(int)args[1]].DownMethod();
            }
            else if (name == "interactionstepcmds_up_common_option_item")
            {
                // The cast expects the slot to hold an OptionItemObjBase0Widget. Its _index is set
                // to the same index before UpMethod runs.
                var widget = (OptionItemObjBase0Widget)first_InstanceWaterPipeController.optionWidgets[(int)args[1]];
                widget._index = (int)args[1];
                widget.UpMethod();
            }
            else if (name == "z_0x7532cmds_register_option_button")
            {
                BindTvButton();
            }
            else if (name == "z_0x7532cmds_unregister_option_button")
            {
                UnBindTvButton();
            }
        }
        
        /// <summary>
        /// Registers each option widget's parent object with the default remote manifest, then
        /// makes the first one the default focus. This means optionWidgets must hold at least one
        /// entry.
        /// </summary>
        private void BindTvButton()
        {
            for (int i = 0; i < first_InstanceWaterPipeController.optionWidgets.Length; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button",
                    TVRemoteProxy.DefaultManifestName,
                    first_InstanceWaterPipeController.optionWidgets[i].transform.parent.gameObject);
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                first_InstanceWaterPipeController.optionWidgets[0].transform.parent.gameObject);
        }

        /// <summary>
        /// Removes the same parent objects that BindTvButton added. The default item is not
        /// changed.
        /// </summary>
        private void UnBindTvButton()
        {
            for (int i = 0; i < first_InstanceWaterPipeController.optionWidgets.Length; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                    TVRemoteProxy.DefaultManifestName,
                    first_InstanceWaterPipeController.optionWidgets[i].transform.parent.gameObject);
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
            first_InstanceWaterPipeController = AddWidget<First_InstanceWaterPipeController>(_view.transform);
        }

        public override void OnRegister()
        {
            base.OnRegister();
            RefSObject = new SObjectInternal();
            // Disposes RefSObject if the view's gameObject is destroyed while the mediator is
            // still registered.
            _view.gameObject.HandleOnDestroyEvent(OnDestroy);
        }

        private void OnDestroy()
        {
            RefSObject?.Dispose();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Unhooks the destroy callback before disposing, so a later destruction of the view
            // does not call OnDestroy.
            _view.gameObject.UnHandleOnDestroyEvent(OnDestroy);
            RefSObject?.Dispose();
        }
    }
}
