/*
 * Moves a character with a handcart step by step along the waypoints of a DOTweenPath, one
 * waypoint per correct answer. The camera, character and cart sit under the path object, so moving
 * that object carries them all. Each answer hides the item and flies the common effect to the
 * screen position of the current waypoint. A target marker then shows, the group walks there, and
 * the round counter advances. Because _currentRoundCount indexes wps, the path needs at least
 * RoundCount waypoints. The last round ends with a cheer and a camera move to CameraEndPoint
 * before the base handler runs.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0202Block";

        #region 参数声明
        
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _handcartAnim;
        
        #endregion

        #region 数据初始化
        
        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffectTran = _itemEffectTrans[0];
        }

        #endregion

        #region 游戏逻辑处理

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The base OnAnswerRight is called only at the end of this coroutine, so round
            // progression waits for the whole walk.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            
            // Uses the counter before it is incremented, so round 0 targets the first waypoint.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The 1s flight matches the 1s wait below, so the marker appears as the effect
            // arrives.
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // Placed now but kept hidden until the walk is nearly done.
            _targetDisapearEffect.SetActive(false);
            
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _handcartAnim.SetTrigger("Walk");
            Audio.Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0202001.ogg", Token);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            
            // A 1.5s move, of which 1.1s pass before the marker swaps to its vanish effect and
            // 0.4s more before the walk sound stops.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The null-conditional skips Stop when GetInfo finds no entry for that clip.
            Audio.Sound.GetInfo("hscharacterbole.seg/audio/sound/bl0202001.ogg")?.Stop();

            _currentRoundCount++;
            if (_currentRoundCount == RoundCount)
            {
                // Re-parenting frees the cart from the character's transform, so the character's
                // turn to face -z below does not swing the cart.
                _handcartAnim.transform.SetParent(_characterAnim.transform.parent);
                _handcartAnim.transform.DOMoveX(0.2f, 0.2f).SetRelative().SetDelay(0.2f).SetLink(_handcartAnim.gameObject);

                _characterAnim.SetTrigger("Happy");
                _handcartAnim.SetTrigger("Idle");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(
                        _characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetDelay(0.5f).SetLink(_characterAnim.gameObject);
                
                // Both camera tweens start after 1.5s, giving the cheer time to play; the base
                // handler runs only when the move completes.
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(1.5f).SetLink(_targetCamera.gameObject);
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(1.5f).SetLink(_targetCamera.gameObject).OnComplete(() => base.OnAnswerRight(item));
            }
            else
            {
                // Intermediate rounds return both animators to Idle and hand control straight back
                // to the base logic.
                _characterAnim.SetTrigger("Idle");
                _handcartAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        #endregion
        
        #region 找节点

        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");

            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失 (2)");
            
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _handcartAnim = FindObjectInGame<Animator>("路径/多宝/车");
        }

        #endregion
    }
}
