/*
 * Looks up the scene objects the chase block animates: the enemy animator (started on its `Run`
 * trigger at once), the camera and its end point, and the effect objects under the enemy and the
 * character.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public partial class HsKongZi0202Block
    {
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("汉字@强盗_互动_待机");
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("汉字@强盗_互动_待机/喘气特效");
            _enemyRunEffect = FindObjectInGame("汉字@强盗_互动_待机/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
