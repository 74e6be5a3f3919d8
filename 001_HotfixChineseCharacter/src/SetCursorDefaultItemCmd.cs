/*
 * On TV builds, makes args[1] the cursor's default item on the list manifest named by args[0].
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class SetCursorDefaultItemCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlListManifest remote =
                    RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
                // A missing manifest, or an args[1] that is null or not a GameObject, leaves the
                // current default unchanged.
                if (remote != null)
                {
                    GameObject item = args[1] as GameObject;
                    if (item != null)
                        remote.cursorDefaultItem = item;
                }
            }
        }
    }
}
