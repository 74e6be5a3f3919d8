/*
 * On TV builds, removes the GameObjects passed after args[0] from the list manifest it names, with
 * one Remove call per argument.
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class RemoveButtonCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            RemoteControlListManifest remote =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
            GameObject item;
            // A boxed int in args[1] selects the group, and items then start at args[2]. Otherwise
            // items start at args[1] and group 0 is used. Arguments that are not GameObjects are
            // passed to Remove as null.
            if (args[1] is int)
            {
                int id = (int)args[1];
                for (int i = 2; i < args.Length; i++)
                {
                    item = args[i] as GameObject;
                    remote.Remove(id, item);
                }
            }
            else
            {
                for (int i = 1; i < args.Length; i++)
                {
                    item = args[i] as GameObject;
                    remote.Remove(0, item);
                }
            }
        }
    }
}
