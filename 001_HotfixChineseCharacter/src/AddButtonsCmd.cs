/*
 * On TV builds, adds a whole GameObject array to the list manifest named by args[0].
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class AddButtonsCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            RemoteControlListManifest remote =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
            GameObject[] items;
            // With an int in args[1], the array is read from args[2] and added to that group.
            // Otherwise args[1] holds the array and group 0 is used.
            if (args[1] is int)
            {
                items = args[2] as GameObject[];
                remote.AddRange((int)args[1], items);
            }
            else
            {
                items = args[1] as GameObject[];
                remote.AddRange(0, items);
            }
        }
    }
}
