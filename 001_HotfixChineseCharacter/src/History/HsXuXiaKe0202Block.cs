/*
 * Moves a character to one waypoint of a path per right answer. OnAnswerRight hides the item and
 * starts a coroutine. The coroutine flies the shared effect toward the current waypoint, marks the
 * target, and moves the path object there while the character walks. It then swaps the marker for
 * its disappearing effect. The coroutine raises _currentRoundCount itself, so the path needs at
 * least RoundCount waypoints. On the final round the character turns to the camera and celebrates
 * while the camera moves to its end pose, and the base handling runs after that.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0202Block";
        Animator _characterAnim;
        Transform _itemEffectTran;
        Camera _sceneCamera;
        Transform _cameraEndPoint;
        DOTweenPath _wayPointsPath;
        GameObject _targetEffect;
        GameObject _targetDisapearEffect;
        Vector3 _pos;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // Load relies on this lookup for the shared animator and the dark material.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }
        protected override async UniTask Load()
        {
            // Cancellation is returned instead of thrown at each step, so the following loads
            // still run.
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
            await LoadDuobaoDarkMaterial(_characterAnim.transform).SuppressCancellationThrow();
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera");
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
            // _pos is the point OnSetPos gives, with _sceneCamera, for this round's waypoint.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappearing effect is placed at the waypoint now but stays hidden until
            // arrival.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The 1.8-second move matches the waits that follow: 1.4 seconds before swapping
            // markers plus 0.4 before the round advances.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // Compares the raised count, so this holds once the last waypoint has been reached.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y).SetLink(_characterAnim.gameObject);
                // Camera rotation and move both start after 0.5 seconds and last 1 second. The
                // base handling waits for the move to finish.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // On earlier rounds the character returns to idle and the base handling runs at
                // once.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
