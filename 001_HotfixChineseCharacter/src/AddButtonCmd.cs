/*
 * On TV builds only, looks up a list manifest by the key in args[0] and adds the GameObjects
 * passed after it; elsewhere the command does nothing.
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class AddButtonCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            RemoteControlListManifest remote =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
            GameObject[] items;
            // A boxed int in args[1] is the group id, and items then start at args[2]. Without it,
            // items start at args[1] and go to group 0. Arguments that are not GameObjects become
            // null entries through the as cast.
            if (args[1] is int)
            {
                items = new GameObject[args.Length - 2];
                for (int i = 2; i < args.Length; i++)
                {
                    items[i - 2] = args[i] as GameObject;
                }

                remote.AddRange((int)args[1], items);
            }
            else
            {
                items = new GameObject[args.Length - 1];
                for (int i = 1; i < args.Length; i++)
                {
                    items[i - 1] = args[i] as GameObject;
                }

                remote.AddRange(0, items);
            }
        }
    }
}
