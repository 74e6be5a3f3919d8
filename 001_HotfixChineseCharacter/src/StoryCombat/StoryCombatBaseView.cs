/*
 * Base scene view whose finder looks up the scene's collider object under the scene path.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class StoryCombatBaseView : SceneView
    {
        public GameObject Chang_jing_peng_zhuang_ti { get; private set; }

        protected override void InitFinder()
        {
            Chang_jing_peng_zhuang_ti = FindObject("场景/场景碰撞体"); 
        }
    }
}
