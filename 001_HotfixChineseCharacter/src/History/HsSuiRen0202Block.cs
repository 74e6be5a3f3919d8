/*
 * Runs a walking round game in which each right answer moves the character one waypoint along a
 * DOTweenPath. The answered item is hidden and one flight effect travels from it to the next
 * waypoint. A target marker appears there, the path's root transform is tweened to it, and the
 * marker is swapped for its disappear effect. The character and the camera are found under that
 * root, so they move with it. ItemEffectFly runs as a coroutine and raises _currentRoundCount only
 * after the walk, so the waypoint index uses the round still in play. The final round turns the
 * character, tweens the camera rig to an end point and calls base.OnAnswerRight when that tween
 * completes.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0202Block : HsGameBaseBlock
    {
        #region Field And Properties

        public const string NAME = "HsSuiRen0202Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private Animator _characterAnim;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Transform _itemEffectTran;
        private Vector3 _pos;

        #endregion

        #region Init

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // Load passes this animator to LoadDuobaoCommonAnimator after the base load.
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

        #endregion

        #region SoundEffect

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        #endregion

        #region Select

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Hidden first so the coroutine can place it at the item before it is shown again.
            _itemEffectTran.gameObject.SetActive(false);
            AddCoroutine(ItemEffectFly(item));
        }

        #endregion

        #region Private

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Waypoints are read from index RoundCount onward, so wps needs at least 2 *
            // RoundCount entries: with RoundCount 3 the rounds use wps[3], wps[4] and wps[5].
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount + RoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount + RoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount + RoundCount];
            // The disappear effect is placed here but stays off until the marker is removed.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount + RoundCount], 0.2f)
                .SetLink(_characterAnim.gameObject);
            // Moving the path root carries the character and camera with it; the 1.8 s move
            // matches the 1.4 s and 0.4 s waits that follow.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount + RoundCount], 1.8f)
                .SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Raised only now, after every waypoint lookup for this round has used the old value.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward a point 10 units down world z from where it stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject);
                // The camera's parent is tweened rather than the camera, so the camera's offset
                // inside the rig is kept; both tweens start after 0.5 s.
                _sceneCamera.transform.parent.DORotate((_cameraEndPoint.eulerAngles), 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.transform.parent.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        #endregion

        #region FindObject

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        #endregion
    }
}
