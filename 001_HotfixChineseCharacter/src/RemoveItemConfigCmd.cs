/*
 * On TV builds, clears the item config of the list manifest named by args[0] by setting it to
 * null, undoing what AddItemConfigCmd stores.
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter
{
    public class RemoveItemConfigCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if(!ChineseCharacterUtility.IsTV()) return;
            RemoteControlListManifest remote =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
            remote.config = null;
        }
    }
}
