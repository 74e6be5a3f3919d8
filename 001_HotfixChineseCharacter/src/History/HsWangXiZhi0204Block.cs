/*
 * Runs a round in which each right answer moves a character one waypoint along a DOTweenPath. On a
 * right answer, ItemEffectFly flies the item effect to the next waypoint on screen and shows a
 * marker there. It then walks the character by moving the path's own transform, which carries the
 * character and camera found under it, and advances _currentRoundCount. After the last waypoint
 * the character turns to face the camera, the camera moves to its end pose, and the base handler
 * runs. Earlier rounds return the character to idle and call the base handler at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0204Block : HsGameBaseBlock
    {
        #region By Key

        public const string NAME = "HsWangXiZhi0204Block";

        #endregion

        #region AssetsPath

        #endregion

        private Transform _itemEffectTran;
        private Vector3 _pos;
        


        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The animator is looked up here, early, because Load passes it to
            // LoadDuobaoCommonAnimator.
            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");
        }

        /// <summary>
        /// Cancellation is suppressed on both awaits, so a cancelled base load does not throw, and
        /// the code goes on to load the character animator.
        /// </summary>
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
            // Hiding the effect here makes the SetActive(true) in ItemEffectFly a fresh enable
            // each round.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The sequence runs as a coroutine because its steps are spaced by fixed waits, not
            // tween callbacks.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Waypoint index equals _currentRoundCount, so round 0 targets wps[0]; the path needs
            // at least RoundCount waypoints.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], .2f).SetLink(_characterAnim.gameObject);
            // Moving the "路径" transform carries the character ("路径/多宝") and camera
            // ("路径/Camera/Camera") along with it.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The 1.1 s and 0.4 s waits add up to the 1.5 s move, so the round count advances only
            // after the walk ends.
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
                // Faces the character toward -z, away from its walk direction, for the closing
                // pose.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), .3f).SetLink(_characterAnim.gameObject); 
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(.5f).SetLink(_sceneCamera.gameObject);
                // The base handler waits for the camera: a 0.5 s delay plus a 1 s move.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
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
            _sceneCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        private Animator _characterAnim;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;

        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
    }
}
