/*
 * Runs a path-walking round in which each correct answer sends a single item effect flying from
 * the answered item toward the next waypoint of a DOTweenPath. The waypoint is then marked, the
 * path root (with the character and camera under it) is moved onto it, and the round counter
 * advances. InitData finds the animator, Load loads its animations, InitGameData keeps the first
 * effect transform and FindGameObject resolves the scene objects. The coroutine started in
 * OnAnswerRight defers the base answer handling until the whole sequence ends. On the last round
 * it first plays a celebration and moves the camera rig to its end point.
 */
using System;
using System.Collections;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// A0.8多宝点路
    /// </summary>
    public class HsBinMaYong0303Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The animator sits under the 路径 object, so tweening that object in ItemEffectFly
            // carries the character along.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            // 加载duobao上下半身动画
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Only one effect was requested in InitData, so the first transform is the one reused
            // on every round.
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
            // The base answer handling is not called here; ItemEffectFly calls it once its
            // animation finishes, so the next round waits for the walk.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint index equals the number of rounds already finished, so the path needs
            // at least RoundCount waypoints.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // Waits exactly as long as the one-second fly tween before marking the target.
            yield return Coro.Wait(1f);

            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is placed now but kept hidden until the walk is nearly over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            
            yield return Coro.Wait(0.5f);

            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The walk tween runs 1.5 seconds; the 1.1 plus 0.4 second waits add up to the same
            // time, so the marker swaps just before arrival.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Incrementing only after the walk keeps the waypoint index used above equal to the
            // round being played.
            _currentRoundCount += 1;
             PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward a point 10 units along negative z from where it
                // stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f).SetLink(_characterAnim.gameObject);
                // The base handler runs only after the 0.5 second delay and the one-second camera
                // move complete.
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() =>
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
        
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        
        public const string NAME = "HsBinMaYong0303Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
    
}
