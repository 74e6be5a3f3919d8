/*
 * Registers the flower items with the TV remote-control system and removes them again.
 * BindTVButton builds one config entry per remaining flower, sends the add notifications, and
 * picks a default item only before any flower is picked. UnbindTVButton sends the matching remove
 * notifications. The two methods share _isBindTVButton so removal happens only after a bind. Both
 * do nothing unless _isTV is set.
 */
using Babybus.Evo.RemoteControl;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public partial class PutFlowerInVaseControl
    {
        public void BindTVButton()
        {
            if (_isTV)
            {
                // The flag is set before the notifications are sent, so a later UnbindTVButton
                // knows there is something to remove.
                _isBindTVButton = true;
                var manifestName = TVRemoteProxy.DefaultManifestName;
                RemoteControlItemConfig config = gameObject.AddComponent<RemoteControlItemConfig>();
                var buttons = new GameObject[pickFlowerItemList.Count];
                var sceneCam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                for (var i = 0; i < pickFlowerItemList.Count; ++i)
                {
                    buttons[i] = pickFlowerItemList[i].gameObject;
                    RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                    info.item = buttons[i];
                    // Each flower needs a child named TipPos; Find returns null otherwise and
                    // reading .gameObject on it throws.
                    info.anchor = pickFlowerItemList[i].transform.Find("TipPos").gameObject;
                    info.camera = sceneCam;
                    config.configs.Add(info);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", manifestName, buttons);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", manifestName, config);
                // A default item is set only while no flower has been picked. Once any item
                // reports isPicked, the early return leaves the remote's current focus alone.
                if (pickFlowerItemList.Count > 0)
                {
                    for (int i = 0; i < pickFlowerItemList.Count; i++)
                    {
                        if (pickFlowerItemList[i].isPicked)
                        {
                            return;
                        }
                    }
                    SetDefaultButton(pickFlowerItemList[0].gameObject);
                }
            }
        }

        private void SetDefaultButton(GameObject go)
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, go);
        }

        public void UnbindTVButton()
        {
            // Unity's overloaded bool check catches an object that is already destroyed, so this
            // is safe to call during disposal.
            if (!gameObject)
            {
                return;
            }
            if (!_isBindTVButton)
            {
                return;
            }
            if (_isTV)
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                // The array is built from the list as it is now. RemoveFlower calls this before it
                // removes the item, so the item being removed is still unregistered.
                var buttons = new GameObject[pickFlowerItemList.Count];
                for (int i = 0; i < pickFlowerItemList.Count; i++)
                {
                    buttons[i] = pickFlowerItemList[i].gameObject;
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", manifestName, buttons);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", manifestName);
                _isBindTVButton = false;
                // Also hides the remote cursor once the buttons are gone.
                RemoteControlManager.IsShowCursor = false;
            }
        }
    }
}
