/*
 * Owns one instance of a prefab, kept alive across scene loads with DontDestroyOnLoad, and
 * destroys it on Dispose if Unity still reports it alive.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class LoadingView
    {
        private GameObject _parent;
        public LoadingView(GameObject prefab)
        {
            var go = Object.Instantiate(prefab);
            Object.DontDestroyOnLoad(go);
            _parent = go;
        }

        public void Dispose()
        {
            if (_parent)
            {
                Object.Destroy(_parent);
            }
        }

    }
}
