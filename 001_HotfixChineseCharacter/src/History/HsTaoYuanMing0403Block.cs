/*
 * Plays a walking puzzle in which each right answer advances a character one waypoint along the
 * `DOTweenPath` found at "路径". The character and the camera are found under that same object. A
 * coroutine runs one answer as a timed sequence: fly the effect to the waypoint, show a target
 * marker, walk the character there, then swap in a disappear marker. The walk moves the path
 * object itself, which carries the character and camera with it. After the last waypoint the
 * character turns happy and faces the camera, and the camera's parent moves to `_cameraEndPoint`
 * before `base.OnAnswerRight` runs. Earlier rounds return the character to idle and call the base
 * at once.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsTaoYuanMing0403Block";
        
        private Animator _characterAnim;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Transform _itemEffectTran;
        private Vector3 _pos;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }


        

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The animator is looked up here because `Load` passes it to
            // `LoadDuobaoCommonAnimator`.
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
            // Caches the single item effect, since `_itemEffectNum` is set to 1.
            _itemEffectTran =  _itemEffectTrans[0];
        }
        

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flying effect once the right-answer sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // A coroutine lets the waits below order the effects and sounds over about 3 seconds.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // `_currentRoundCount` picks the waypoint, and it stays unchanged until the walk ends.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but stays off until the character arrives.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount],0.2f).SetLink(_characterAnim.gameObject);
            // The path object is moved toward the waypoint over 1.5s. The waits of 1.1s and 0.4s
            // below add up to the same 1.5s, so the counter only moves once the walk is done.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The increment comes after every use of the current waypoint index in this answer.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // `AxisConstraint.Y` limits the turn to the vertical axis, so the character faces
                // the camera without tilting.
                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position,0.3f,AxisConstraint.Y).SetLink(_characterAnim.gameObject);
                // The parent moves, not the camera itself. The 0.5s delay plus the 1s move means
                // `base.OnAnswerRight` fires about 1.5s after the happy trigger.
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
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
