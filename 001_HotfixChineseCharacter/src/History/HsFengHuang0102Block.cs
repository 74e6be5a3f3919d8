/*
 * Moves a character along the waypoints of a DOTweenPath, one waypoint per correct answer. The
 * character, the camera and the path share the root object found as "路径". The path component sits
 * on that root, so tweening its transform carries the character and the camera together.
 * OnAnswerRight hides the chosen item and starts the ItemEffectFly coroutine. That coroutine
 * sequences the effect flight, the waypoint markers, the walk and the round count before handing
 * over to the base handling. The final round adds a happy animation and a camera move to an end
 * point.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0102Block : HsGameBaseBlock
    {
        private Animator _characterAnim;

        private Transform _itemEffectTran;
        private Vector3 _pos;
        public const string NAME = nameof(HsFengHuang0102Block);
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;

            // Looked up in InitData, before Load, because Load passes this animator to
            // LoadDuobaoCommonAnimator.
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
            // Cached once, and every round reuses the same single effect.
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
            // Hidden first so the effect does not show at its old position before being moved onto
            // the item.
            _itemEffectTran.gameObject.SetActive(false);
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint for the current round is turned into a position through OnSetPos with
            // the scene camera. This is the end point of the effect's flight.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            // Waits out the 1-long flight tween before the target marker appears.
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is moved to the waypoint while still hidden, ready to replace
            // the target marker once the walk ends.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moves the whole path root, and with it the character and camera, to this round's
            // waypoint over 1.5.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The waits of 1.1 and 0.4 add up to the 1.5 of the walk tween, so the round is
            // counted only once the move has finished.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(.4f);
            // Incremented after all reads of wps for this round, so every step above used the same
            // waypoint index.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward a point 10 units along negative z from where it
                // stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject);
                // The camera's parent is moved and rotated, not the camera, and the base handling
                // runs only when the move completes, after a delay of 0.5 plus a move of 1.
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() =>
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
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
}
