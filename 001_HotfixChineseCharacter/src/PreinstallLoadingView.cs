/*
 * Holds one clone of a prefab that survives scene loads until Dispose destroys it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class PreinstallLoadingView
    {
        private GameObject _parent;

        public PreinstallLoadingView(GameObject prefab)
        {
            var instance = Object.Instantiate(prefab);
            Object.DontDestroyOnLoad(instance);
            _parent = instance;
        }

        public void Dispose()
        {
            // Unity's null check also skips a clone that is already destroyed, so calling Dispose
            // again does nothing.
            if (_parent)
            {
                Object.Destroy(_parent);
            }
        }
    }
}
