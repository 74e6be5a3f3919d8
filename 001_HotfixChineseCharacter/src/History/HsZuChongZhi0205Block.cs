/*
 * Runs a path-walking round game. Each right answer flies a single effect object from the clicked
 * item toward the next waypoint of a DOTweenPath and marks that waypoint. It then walks the
 * character there by tweening the path object itself. _currentRoundCount is the shared index into
 * the waypoint list and advances once per walk, so the path needs at least RoundCount waypoints.
 * The base OnAnswerRight is held back until the walk finishes, and on the last round until the
 * camera has reached its end point.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsZuChongZhi0205Block";
        private Camera _sceneCamera;//场景
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;//行进轨迹
        private Animator _characterAnim;//角色
        private Transform _itemEffectTran;//传送物体
        /// <summary>
        /// Flight target for the effect, recomputed from the current waypoint on every right
        /// answer.
        /// </summary>
        private Vector3 _pos;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Asks the base for exactly one item effect, which InitGameData then reads as
            // _itemEffectTrans[0].
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        async protected override UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The target is the current waypoint converted by OnSetPos with the scene camera; it
            // is read before _currentRoundCount advances later in this coroutine.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish marker is moved to the waypoint but kept hidden here, then switched on at
            // the moment the arrival marker is switched off.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Tweening the path root carries the character and the camera with it, since both are
            // looked up under "路径".
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The marker swap and the round increment happen 1.2 s into the 1.5 s walk, so the
            // next round's index is set while the last 0.3 s of movement is still running.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.1f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // The coroutine increments once per right answer, so reaching RoundCount means this
            // was the final waypoint.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward a point 10 units along world -Z from its own
                // position.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f)
                    .SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject);
                // Both camera tweens wait 0.5 s and last 1 s; the base answer handling runs only
                // when the move completes, 1.5 s in.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                    .SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject)
                    .OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        /// <summary>
        /// Must run before any right answer, because the coroutine reads all five references
        /// without null checks.
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
}
