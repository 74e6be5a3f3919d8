/*
 * On TV builds, removes a GameObject array from the list manifest named by args[0] in a single
 * RemoveRange call.
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class RemoveButtonsCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            RemoteControlListManifest remote =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
            GameObject[] items;
            // An int in args[1] selects the group, with the array in args[2]. Otherwise args[1] is
            // the array and group 0 applies.
            if (args[1] is int)
            {
                items = args[2] as GameObject[];
                remote.RemoveRange((int)args[1], items);
            }
            else
            {
                items = args[1] as GameObject[];
                remote.RemoveRange(0, items);
            }
        }
    }
}
