/*
 * Walks the character along the waypoints of a DOTweenPath, one waypoint per right answer.
 * ItemEffectFly, started from OnAnswerRight, flies the item effect to the current waypoint and
 * shows a target marker there. It then moves the path object's transform onto that waypoint while
 * the character walks, and finally advances the shared round count. The last round ends with the
 * character celebrating and the camera moving to its end point before the base class handles the
 * answer; earlier rounds return the character to idle and hand over at once.
 */
using UnityEngine;
using System.Collections;
using App.Main;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Object = UnityEngine.Object;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0202Block : HsGameBaseBlock
    {
        public new const string NAME = "HsHuaTuo0202Block";
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private DOTweenPath _wayPointsPath;
        
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        public HsHuaTuo0202Block() : base()
        {
            
        }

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
            // The common animator load is awaited after the base load; cancellation of either is
            // suppressed rather than thrown.
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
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

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint index is the round count before its increment, so the first answer
            // targets wps[0] and the path needs at least RoundCount waypoints.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but stays hidden until the walk is nearly over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // It is the path object's transform that moves onto the waypoint; the character's own
            // transform only turns toward it.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // 1.1 s into the 1.5 s move the marker swaps to its disappear effect; the 0.4 s wait
            // below lets the move finish before the round count rises.
            yield return Coro.Wait(1.1f);
            
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // On the final round the base call waits for the camera tween to complete, a 0.5 s
            // delay plus 1 s.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(()=>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Earlier rounds reset the character to Idle and pass the answer to the base
                // without waiting.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
