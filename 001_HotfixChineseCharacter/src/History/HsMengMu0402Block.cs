/*
 * On each correct answer, the item is hidden and an effect flies from it to the current round's
 * path waypoint. A marker appears at that waypoint, and the character walks there as the whole
 * path object moves. Only after this does the round count go up. After the last round, the camera
 * moves to an end point before the base answer handling runs. _currentRoundCount indexes the
 * waypoints, so there must be at least RoundCount of them.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using System;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0402Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        public const string NAME = "HsMengMu0402Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            // A single common effect is used, and InitGameData reads entry 0 of _itemEffectTrans.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // With cancellation suppressed, a cancelled base load does not throw, and the animator
            // load still runs.
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flying effect is switched off before the right-answer sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The base answer handling runs later, at the end of the coroutine.
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The effect flies to the OnSetPos result for the waypoint, while the marker below is
            // placed at the raw waypoint.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1.0f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1.0f);

            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is placed now but stays off until the marker is switched off
            // 1.4 s later.
            _targetDisapearEffect.SetActive(false);

            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);


            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The character and camera are looked up under the path object, so moving it carries
            // them. The 1.4 s and 0.4 s waits add up to the 1.8 s of this tween.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);

            yield return Coro.Wait(1.4f);

            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);

            yield return Coro.Wait(0.4f);

            // The count goes up only after the walk, so rounds use wps[0] through
            // wps[RoundCount-1].
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // The base call waits for this tween, which is 0.5 s of delay plus 1 s of motion.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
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
    }
}
