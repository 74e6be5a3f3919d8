/*
 * Wires TV remote-control support into the PureMVC-style framework. The block maps remote-control
 * command names to command classes, listens for manifest notices, and owns one GameObject that
 * carries the RemoteControlManager and every manifest component the block creates. On TV builds,
 * registration creates that object with a default list manifest under the key "Default" and opens
 * it. Later notices add, open, close, remove or clear further manifests on the same object, and
 * the extras are tracked in a list so they can be destroyed together. Non-TV builds skip all of
 * this, and each manifest handler checks the platform again.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Registered by the block; it holds no state, only the default manifest key and the
    /// button-group ids exposed as statics.
    /// </summary>
    public class TVRemoteProxy : BaseProxy
    {
        public new const string NAME = "TVRemoteProxy";

        /// <summary>
        /// Key given to the manifest created in OnRegistered; ClearManifest looks the default
        /// manifest up by this key.
        /// </summary>
        public static readonly string DefaultManifestName = "Default";

        /// <summary>
        /// Button groups of the default manifest: the map's checkpoints, then the left, right and
        /// bottom button columns of the map screen.
        /// </summary>
        public static readonly int DefaultGroupId = 0;
        public static readonly int LeftGroupId = 1;
        public static readonly int RightGroupId = 2;
        public static readonly int BottomGroupId = 3;

        public TVRemoteProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }

    public class TVRemoteControllerBlock : BlockMediator
    {
        public new const string NAME = "TVRemoteControllerBlock";

        /// <summary>
        /// Created only on TV builds; it hosts the manager and all manifest components, so
        /// destroying it in OnRemoved removes them all.
        /// </summary>
        private GameObject _controllerGameObject;

        private TVRemoteProxy _proxy;

        /// <summary>
        /// Manifests added after the default one; ClearManifest destroys these but keeps the
        /// default.
        /// </summary>
        private List<RemoteControlManifest> _otherManifests = new List<RemoteControlManifest>();

        public TVRemoteControllerBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            _proxy = new TVRemoteProxy();
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(_proxy);
            return proxies;
        }

        /// <summary>
        /// Maps each command name to the command type run for it. The wrap-around entry uses a
        /// literal name rather than a constant, so senders must use exactly that string.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> protocol2Commands = new Dictionary<string, Type>();
            protocol2Commands.Add(TVRemoteControllerCmds.ADD_BUTTON, typeof(AddButtonCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.REMOVE_BUTTON, typeof(RemoveButtonCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.ADD_BUTTONS, typeof(AddButtonsCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.REMOVE_BUTTONS, typeof(RemoveButtonsCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.SET_DEFAULT_ITEM, typeof(SetDefaultItemCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.SET_CURSOR_DEFAULT_ITEM, typeof(SetCursorDefaultItemCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.ADD_ITEM_CONFIG, typeof(AddItemConfigCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, typeof(RemoveItemConfigCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.SET_NAVIGATION_MODE, typeof(SetNavigationModeCmd));
            protocol2Commands.Add("tvremotecontrollercmds_set_warp_around", typeof(SetWrapAroundCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.SET_NAVIGATION_DOT, typeof(SetNavigationDotCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.SET_MEMBER_AUTO_ROTATE_CURSOR_AT_EDGE,
                typeof(SetMemberAutoRotateCursorAtEdgeCmd));
            protocol2Commands.Add(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, typeof(SetCursorLockConfigCmd));

            return protocol2Commands;
        }

        /// <summary>
        /// Only these five names reach HandleNotices; each carries the manifest key in args[0],
        /// except CLEAR_MANIFEST, which reads no arguments.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notifications = new List<string>();
            notifications.Add(TVRemoteControllerCmds.ADD_MANIFEST);
            notifications.Add(TVRemoteControllerCmds.REMOVE_MANIFEST);
            notifications.Add(TVRemoteControllerCmds.CLEAR_MANIFEST);
            notifications.Add(TVRemoteControllerCmds.OPEN_MANIFEST);
            notifications.Add(TVRemoteControllerCmds.CLOSE_MANIFEST);
            return notifications;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case TVRemoteControllerCmds.ADD_MANIFEST:
                    AddManifest(args[0].ToString());
                    break;
                case TVRemoteControllerCmds.REMOVE_MANIFEST:
                    RemoveManifest(args[0].ToString());
                    break;
                case TVRemoteControllerCmds.CLEAR_MANIFEST:
                    ClearManifest();
                    break;
                case TVRemoteControllerCmds.OPEN_MANIFEST:
                    OpenManifest(args[0].ToString());
                    break;
                case TVRemoteControllerCmds.CLOSE_MANIFEST:
                    CloseManifest(args[0].ToString());
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // The manager component is added before any manifest, and the key and flag are set
            // before Open, so the default manifest is opened with them already in place.
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.OnUIMangerRegistered += OnSceneLoaded;
                _controllerGameObject = new GameObject("[TVRemoteController]");
                _controllerGameObject.AddComponent<RemoteControlManager>();
                var manifest = _controllerGameObject.AddComponent<RemoteControlListManifest>();
                manifest.isSelectDefaultItem = false;
                manifest.key = TVRemoteProxy.DefaultManifestName;
                RemoteControlManager.Open(manifest);
            }
        }

        protected override void OnRemoved()
        {
            // Clearing the list drops the references; the components themselves go with the
            // destroyed GameObject.
            _otherManifests.Clear();
            UnityEngine.Object.Destroy(_controllerGameObject);
        }

        async void OnSceneLoaded(string sceneName)
        {
            
        }

        /// <summary>
        /// Adds a new component on every call; OpenManifest looks the key up first and only falls
        /// back here when none is found.
        /// </summary>
        private void AddManifest(string key)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifest = _controllerGameObject.AddComponent<RemoteControlListManifest>();
                manifest.key = key;
                manifest.isSelectDefaultItem = false;
                RemoteControlManager.Open(manifest);
                _otherManifests.Add(manifest);
            }
        }

        /// <summary>
        /// Closes, untracks and destroys the manifest; an unknown key does nothing.
        /// </summary>
        private void RemoveManifest(string key)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(key);
                if (manifest != null)
                {
                    RemoteControlManager.Close(manifest);
                    _otherManifests.Remove(manifest);
                    UnityEngine.Object.Destroy(manifest);
                }
            }
        }

        /// <summary>
        /// Unlike RemoveManifest, this keeps the component on the host object, so it can be
        /// reopened with OpenManifest.
        /// </summary>
        private void CloseManifest(string key)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(key);
                if (manifest != null)
                {
                    RemoteControlManager.Close(manifest);
                }
            }
        }

        /// <summary>
        /// Reopens a manifest by key, or creates and opens a new one if the lookup returns null, so
        /// callers need not add a manifest before opening it.
        /// </summary>
        private void OpenManifest(string key)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(key);
                if (manifest != null)
                {
                    RemoteControlManager.Open(manifest);
                }
                else
                {
                    AddManifest(key);
                }
            }
        }

        /// <summary>
        /// Empties the default manifest in place and destroys only the extra manifests; the default
        /// component itself survives. Expects the default manifest still to be registered, as
        /// created in OnRegistered.
        /// </summary>
        private void ClearManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(TVRemoteProxy.DefaultManifestName);
                manifest.ClearAll();
                if (_otherManifests.Count > 0)
                {
                    for (int i = 0; i < _otherManifests.Count; i++)
                    {
                        UnityEngine.Object.Destroy(_otherManifests[i]);
                    }

                    _otherManifests.Clear();
                }
            }
        }
    }
}
