/*
 * Drives a round-based mini-game in which each right answer sends one item effect flying to a
 * screen position derived from the next waypoint. After the flight, the waypoint rig is tweened
 * onto that waypoint, and that rig holds both the character and the scene camera. InitData and
 * FindGameObject locate the scene objects, and InitGameData picks the single effect transform.
 * OnAnswerRight hides the chosen item and starts the ItemEffectFly coroutine. The coroutine
 * advances _currentRoundCount only after the walk ends. On the last round it turns the character
 * and swings the camera to _cameraEndPoint before handing control to the base class.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0302Block";
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Transform _itemEffectTran;

        /// <summary>
        /// Fly-target position for the current round's waypoint, recomputed on every answer.
        /// </summary>
        private Vector3 _pos;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The character sits under the path object, so it moves whenever the path transform is
            // tweened.
            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");
        }
        
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // Both awaits suppress cancellation, so Load finishes quietly instead of throwing when
            // the token is cancelled.
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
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

        protected override void InitGameData()
        {
            base.InitGameData();
            // InitData requests a single item effect, so index 0 is the one shared effect reused
            // every round.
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
        
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Waypoints are indexed by the round count, so wps must hold at least RoundCount
            // entries.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // Kept inactive here so that enabling it after the walk restarts the vanishing effect.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount],0.2f).SetLink(_characterAnim.gameObject);
            // Moves the path root, carrying the character and camera with it; the 1.1 s and 0.4 s
            // waits below add up to this 1.5 s walk.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
           
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            
            // Incremented only after the walk, so every waypoint index above referred to the
            // current round.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0,0,-10), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles,1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // On the final round the base handler runs only when this tween completes, 1.5 s
                // after it starts once the 0.5 s delay is counted.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position,1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(()=>base.OnAnswerRight(item));
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
