/*
 * Runs a round-based answer game in which each correct answer sends an item effect flying from the
 * tapped item toward the next waypoint of a DOTweenPath, then walks the character there. InitData
 * picks one common item effect and the character animator, Load adds the shared animator for it,
 * InitGameData caches the single effect transform, and FindGameObject gathers the camera, camera
 * end point, path and target markers. OnAnswerRight hides the item and starts ItemEffectFly, which
 * uses _currentRoundCount as the waypoint index and advances it. The base answer handling waits
 * until the walk ends, and on the last round until the camera tween completes.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0202Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        /// <summary>
        /// World position the item effect flies to, recomputed from the current waypoint each
        /// round.
        /// </summary>
        private Vector3 _pos;

        public const string NAME = "HsXiShi0202Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;

        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // One effect is enough because ItemEffectFly reuses the same instance every round.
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
            // Cached because ItemEffectFly and PlayRightSound both drive this one instance.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flying effect so it does not linger once the right-answer sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // base.OnAnswerRight is not called here; ItemEffectFly calls it after the animation,
            // so the round only completes when the walk is done.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint is indexed by _currentRoundCount, so the path needs at least RoundCount
            // waypoints; OnSetPos derives the flight target from it and the scene camera.
            this._pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // Waits for the 1-second flight to land before showing the target marker.
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but kept hidden until the character arrives.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f)
                .SetLink(_characterAnim.gameObject);
            // The character and the camera are looked up under the path object, so moving the path
            // object over 1.8 s carries both to the waypoint.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f)
                .SetLink(_wayPointsPath.gameObject);
            // 1.4 s plus the 0.4 s below matches the 1.8 s move, so the markers swap shortly
            // before arrival and the counter advances once the move ends.
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Advanced only now, because every waypoint lookup above must stay on the current
            // round.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // Example: with RoundCount 3, the third correct answer raises the count from 2 to 3
            // and takes this finishing branch.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform
                    .DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject);
                // The camera's parent, not the camera, is tweened to the end point after 0.5 s;
                // base handling waits for the move's OnComplete.
                _sceneCamera.transform.parent
                    .DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject).OnComplete(() =>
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
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath =FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
}
