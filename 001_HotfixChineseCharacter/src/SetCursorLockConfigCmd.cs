/*
 * On TV builds, sets the cursor lock config of the list manifest named by args[0]; a missing
 * manifest is ignored.
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter
{
    public class SetCursorLockConfigCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            RemoteControlListManifest remote =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
            if (remote == null) return;
            // Unlike the as casts in the other commands, this direct cast throws when args[1]
            // holds another type.
            remote.cursorLockConfig = (CursorLockConfig)args[1];
        }
    }
}
