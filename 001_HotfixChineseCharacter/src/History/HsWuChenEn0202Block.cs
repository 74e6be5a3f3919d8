/*
 * Moves a character along the waypoints of a DOTweenPath, one waypoint per right answer. Each
 * answer hides the item and flies a single shared effect to the screen position of the current
 * waypoint. The block then shows a target marker, turns the character and moves the path root
 * there, and the character and camera are found under that same root. The round counter doubles as
 * the waypoint index. After the last round the character plays its happy animation, and the camera
 * moves to an end point before the base answer handler runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections;
    using DG.Tweening;
    using Cysharp.Threading.Tasks;
    using ILRuntime.Redstone;
    using UnityEngine;

    public class HsWuChenEn0202Block : HsGameBaseBlock
    {
        #region Data

        public const string NAME = nameof(HsWuChenEn0202Block);

        private Animator _characterAnim;

        private Transform _itemEffectTran;

        private Vector3 _pos;

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private DOTweenPath _wayPointsPath;

        private GameObject _targetEffect;

        private GameObject _targetDisapearEffect;

        #endregion

        #region Init

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one item effect is used, and InitGameData takes element 0 of the list.
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // The character animator found in InitData is loaded only after the base load.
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
            // The flying effect is hidden as soon as the right sound plays.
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
            // Round n targets wps[n], so the path needs at least RoundCount waypoints. The world
            // point is converted through OnSetPos for the flight.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f)
                .SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // Placed at the waypoint but kept hidden; it swaps with _targetEffect after the move.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f)
                .SetLink(_characterAnim.gameObject);
            // The 1.5 s move matches the 1.1 s and 0.4 s waits that follow, so the round count
            // advances just as the move ends.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f)
                .SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // Equality holds only on the answer that completes the last round.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character to face world -Z.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject);
                // Rotation and move share the 0.5 s delay, and the base handler waits for the move
                // to complete.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f)
                    .SetLink(_sceneCamera.gameObject)
                    .SetDelay(0.5f);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                    .SetLink(_sceneCamera.gameObject)
                    .SetDelay(0.5f)
                    .OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        #endregion

        #region 初始化

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        #endregion
    }
}
