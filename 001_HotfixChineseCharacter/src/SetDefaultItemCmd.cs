/*
 * On TV builds, sets or refreshes the focused item of the list manifest keyed by args[0]; other
 * platforms and unknown keys are ignored. A GameObject in args[1] becomes the manifest's default
 * item and is selected at once if that manifest is the current one. A null or non-GameObject
 * args[1], or no second argument at all, leads to an automatic selection instead.
 */
using Babybus.Evo.RemoteControl;
using PureMVC.Interfaces;
using PureMVC.Patterns.Proxy;

namespace Hotfix.ChineseCharacter
{
    public class SetDefaultItemCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifest = RemoteControlManager.GetManifest<Babybus.Evo.RemoteControl.RemoteControlListManifest>(args[0].ToString());
                if (manifest != null)
                {
                    if (args.Length > 1)
                    {
                        // The as-cast yields null for any argument that is not a GameObject, which
                        // sends that case to the auto-select branch below.
                        var defaultItem = args[1] as UnityEngine.GameObject;
                        if (defaultItem != null)
                        {
                            manifest.defaultItem = defaultItem;
                            if (RemoteControlManager.CurrentManifest == manifest)
                            {
                                manifest.Select(defaultItem);
                            }
                        }
                        else
                        {
                            // Auto-select runs only on the current manifest and only when mouse
                            // mode is off or being ignored, so a manifest in the background or
                            // under an active mouse is left as it is.
                            if (RemoteControlManager.CurrentManifest == manifest &&
                                (!RemoteControlManager.MouseMode || RemoteControlManager.IsIgnoreMouseMode))
                            {
                                manifest.AutoSelect();
                            }
                        }
                    }
                    else
                    {
                        if (RemoteControlManager.CurrentManifest == manifest)
                        {
                            if (!RemoteControlManager.MouseMode || RemoteControlManager.IsIgnoreMouseMode)
                            {
                                manifest.AutoSelect();
                            }
                        }
                    }
                }
            }
        }
    }
}
