/*
 * Walks a character along waypoints, one per OnAnswerRight. The item effect flies from the chosen
 * item to the position OnSetPos derives for the current waypoint, a marker appears there, and the
 * path root, under which the character and camera are found, moves to that waypoint.
 * _currentRoundCount indexes the waypoints and is incremented only after the walk, so wps needs at
 * least RoundCount entries. On the last round the character turns to face -Z and the camera eases
 * to its end point before base handling runs; otherwise the character goes idle and base handling
 * runs at once.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using XPI;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0503Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        /// <summary>
        /// Flight target, recomputed from the current waypoint on every answer.
        /// </summary>
        private Vector3 _pos;

        public const string NAME = "HsLiBing0503Block";

        #region 参数

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;

            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");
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

        protected override async UniTask Load()
        {
            if (!await base.Load().SuppressCancellationThrow())
            {
                // The common animator is loaded only when the base load was not cancelled, and any
                // cancellation of this load is also swallowed.
                await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
            }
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
            // Hides the item and passes the rest to a coroutine, so base handling runs only at the
            // end of that coroutine.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The index is the count before this round's increment, so the first answer targets
            // wps[0].
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // Kept off here and switched on 1.1 s into the walk, so the disappear effect starts
            // fresh at the waypoint.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f)
                .SetLink(_characterAnim.gameObject);
            // Moving the path root carries the character and camera with it. The 1.5 s move ends
            // just as the 1.1 s and 0.4 s waits finish and the round count increments.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f)
                .SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // This equality holds on exactly one answer: the one whose increment brings the count
            // to RoundCount.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject);
                // The camera waits 0.5 s and then moves for 1 s, and base handling is deferred
                // until that move completes.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject)
                    .OnComplete(() =>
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
