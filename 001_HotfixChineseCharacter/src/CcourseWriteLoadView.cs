/*
 * Spawns the loading prefab as a DontDestroyOnLoad object so it survives scene switches; Dispose
 * destroys it and skips an object Unity already reports destroyed.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary> 单独写的读取画面 不需要用UI代码来实现 因为只是一个用来等待的Loading界面 界面也是单一 </summary>
    public class CcourseWriteLoadView
    {
        private GameObject _parent;
        public CcourseWriteLoadView(GameObject prefab)
        {
            var nt = GameObject.Instantiate(prefab);
            GameObject.DontDestroyOnLoad(nt);
            _parent = nt;
        }

        public void Dispose()
        {
            if(_parent)
                GameObject.Destroy(_parent);
        }
    }
}
