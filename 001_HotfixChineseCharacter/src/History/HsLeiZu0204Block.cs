/*
 * Runs a path-walking round game. Each right answer flies the item effect from the tapped item to
 * the screen position of a waypoint and shows a target marker there. It then moves the path root,
 * which carries the character and camera as children, to that waypoint. Waypoints are indexed by
 * _currentRoundCount + RoundCount, so with RoundCount 3 the rounds use wps[3], wps[4] and wps[5].
 * After the last round the camera rig moves to the end point before the base right-answer handling
 * runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0204Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        public new const string NAME = "HsLeiZu0204Block";

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // Load awaits loading the shared character animator after the base load.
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
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The effect stays hidden until the coroutine moves it to the item.
            _itemEffectTran.gameObject.SetActive(false);
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The fly target uses OnSetPos with the scene camera on the current round's waypoint.
            // The count is not yet incremented, so every wps lookup in this pass uses the same
            // index.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount + RoundCount], _sceneCamera);
            // The effect is positioned on the item before activation, so it does not appear at its
            // old spot.
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1)
                .SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount + RoundCount];
            _targetEffect.SetActive(true);
            // The disappear marker is placed now but stays inactive until arrival.
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount + RoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount + RoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moving the path root moves the character and the camera under it, over 1.5 s.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount + RoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The 1.1 s and 0.4 s waits add up to the 1.5 s move, so the count rises as the walk
            // ends.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(
                        _characterAnim.transform.position + new Vector3(0, 0, -10),
                        0.3f)
                    .SetLink(_characterAnim.gameObject);
                // The camera's parent moves to the end point after a 0.5 s delay, and
                // base.OnAnswerRight runs on completion.
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() => base.OnAnswerRight(item));
            }
            else
            {
                // Earlier rounds return the character to idle and hand off to the base handling at
                // once.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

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
