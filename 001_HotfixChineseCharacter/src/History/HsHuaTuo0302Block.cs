/*
 * Runs a round-based game in which each correct answer walks a character one waypoint along a
 * DOTweenPath, ending with a celebration and a camera move on the last round. The animator is
 * found in InitData and then given a shared animator setup in Load, so InitData has to run before
 * Load. OnAnswerRight hides the item and starts ItemEffectFly, a timed coroutine of effect flight,
 * target markers and the walk. That coroutine calls the base handler only when its sequence ends.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

using UnityEngine;
using DG.Tweening;

using XPI;
using static XPI.Res;

using App.Main;
using static Hotfix.Audio;

using Coro = ILRuntime.Redstone.Coro;
namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0302Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        public const string NAME = "HsHuaTuo0302Block";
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
            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");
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
            item.SpecialHide();

            AddCoroutine(ItemEffectFly(item));
        }

        /// <summary>
        /// The round index is read before it is incremented at the end, so every step of one call
        /// targets the same waypoint, wps[_currentRoundCount]. The wps list therefore needs at
        /// least RoundCount entries. The waits add up to 1 + 0.5 + 1.1 + 0.4 = 3 s before the round
        /// ends.
        /// </summary>
        private System.Collections.IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The flight target is the waypoint mapped through OnSetPos with the scene camera,
            // while the markers below use the raw waypoint.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1f);

            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but stays hidden until the walk is nearly over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f)
                .SetLink(_characterAnim.gameObject);

            // The whole path object is moved over 1.5 s. The character and the camera are found
            // under it, so both travel with it.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f)
                .SetLink(_wayPointsPath.gameObject);
            
            // This 1.1 s plus the 0.4 s wait below matches the 1.5 s move, so the round finishes
            // as the walk does.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The count is incremented only after the walk, so the next call uses the next
            // waypoint. For example, the first answer walks to wps[0] and leaves the count at 1.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character to face a point 10 units toward -Z from its current
                // position.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject);
                // The camera's rotation and move share a 0.5 s delay and a 1 s duration, and the
                // base handler waits for the move to finish.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject)
                    .OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
            }
            else
            {
                // On earlier rounds the character returns to Idle, and the base handler runs
                // without waiting.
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
    }
}
