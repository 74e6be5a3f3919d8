/*
 * Runs a round-based answer game in which each correct answer sends one shared effect from the
 * chosen item toward the current waypoint of a DOTweenPath, then walks the path object to that
 * waypoint while marker effects appear and vanish. FindGameObject supplies the camera, end point,
 * path and markers, and InitData asks for exactly one item effect, which InitGameData takes.
 * _currentRoundCount, shared with the base class, selects the waypoint and only advances once the
 * walk ends. The base OnAnswerRight runs only after the animation, and on the last round only
 * after the camera reaches its end point.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0403Block : HsGameBaseBlock
    {
        /// <summary>
        /// Animator for the character object found under the path object, driven by the Walk, Idle
        /// and Happy triggers.
        /// </summary>
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        public const string NAME = nameof(HsWeiQing0403Block);
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // One effect instance, which is why InitGameData can take index 0 and reuse it every
            // round.
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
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
            // The base answer handling is deferred to the end of ItemEffectFly, so the game does
            // not move on until the walk sequence finishes.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Waypoints are indexed by _currentRoundCount, which runs from 0 to RoundCount - 1, so
            // wps needs at least RoundCount entries.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The one-second move matches the one-second wait below, so the target marker appears
            // as the effect arrives.
            _itemEffectTran.DOMove(_pos, 1.0f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish marker is placed now but kept hidden until the walk is nearly over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The path object itself is moved, and the character and camera are looked up beneath
            // it.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The 1.1 s and 0.4 s waits add up to the 1.5 s move, so the round counter advances
            // just as the move ends.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Incremented only after every waypoint lookup for this round, so all of them use the
            // same index.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10f), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // On the final round the base handler waits for this tween: 0.5 s delay plus 1 s
                // of movement.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
}
