/*
 * Plays the feedback for a right answer in a waypoint walk. The item is hidden, the item effect
 * flies toward the current waypoint and a marker appears there. The path root then slides to that
 * waypoint, carrying the nested character and camera. The round counter shared with the base class
 * selects the waypoint and rises after each walk. On the final round the character celebrates
 * while the camera rig turns and moves to its end point, and base handling waits for that move. On
 * earlier rounds base handling runs once the walk ends.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0302Block : HsGameBaseBlock
    {
        // 角色动画
        private Animator _characterAnim;
        // 道具特效动画
        private Transform _itemEffectTran;
        // 射击物飞行目标点
        private Vector3 _pos;

        public const string NAME = "HsSunSiMiao0302Block";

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
            // Looked up here rather than in FindGameObject because Load passes this Animator to
            // LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow turns cancellation into a returned flag instead of an
            // exception, so the animator load below still runs after a cancelled base load.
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

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();

            // The waypoint list must have at least RoundCount entries, because _currentRoundCount
            // indexes it directly.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);

            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);

            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1f);

            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);

            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);

            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);

            _characterAnim.SetTrigger("Walk");

            PlayDuoBaoWalkSound(true);

            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);

            // 1.4 s plus the 0.4 s below matches the 1.8 s walk, so the markers swap just before
            // arrival and the counter rises as the walk ends.
            yield return Coro.Wait(1.4f);

            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);

            PlayDuoBaoWalkEffectSound(false);

            yield return Coro.Wait(0.4f);

            // Raised only after the walk, so the next answer targets the next waypoint.
            _currentRoundCount++;

            PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");

                PlayDuoBaoHappySound();

                // Turns the character toward -z at once; here the happy sound plays without delay.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                
                // Rotation and move share the 0.5 s delay and 1 s duration, so the rig reaches the
                // end point's angle and position together; base handling hangs off the move's
                // completion.
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject).SetDelay(0.5f);

                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).SetDelay(0.5f).OnComplete(() =>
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
