/*
 * On TV builds, stores args[1] as the item config of the list manifest named by args[0].
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class AddItemConfigCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if(!ChineseCharacterUtility.IsTV()) return;
            RemoteControlListManifest remote =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
            // A value of any other type is stored as null through the as cast.
            remote.config = args[1] as RemoteControlItemConfig;
        }
    }
}
