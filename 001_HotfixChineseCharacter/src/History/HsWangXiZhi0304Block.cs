/*
 * Drives one game step where each correct answer sends an item effect along a waypoint path and
 * walks the character to the next point. `ItemEffectFly` uses `_currentRoundCount` to choose the
 * waypoint. It increments the counter only after every tween for that point has finished, so all
 * lookups in one pass read the same index. The objects it uses are bound in `InitData` and
 * `FindGameObject`. `InitGameData` takes the single effect from the base's loaded effect list. On
 * the last round, the base correct-answer handling waits until the camera has moved to its end
 * point.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0304Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        public const string NAME = "HsWangXiZhi0304Block";
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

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
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Takes index 0 because `InitData` requests exactly one item effect.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flown effect when the right sound plays, so a finished flight leaves no
            // copy on screen.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Runs as a coroutine so the base handling can be delayed until the walk, and on the
            // last round the camera move, is done.
            AddCoroutine(ItemEffectFly(item));
        }
        
        System.Collections.IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The fly target is derived by `OnSetPos` from the current waypoint and the scene
            // camera. The path needs more waypoints than rounds, or the index runs out.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount],_sceneCamera);
            
            
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // Waits as long as the 1 second fly tween before placing the marker.
            yield return ILRuntime.Redstone.Coro.Wait(1);
            
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is moved to the point but kept hidden until the walk is almost
            // done.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            
            
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount],0.2f).SetLink(_characterAnim.gameObject);
            // The path root is tweened rather than the character, which is looked up under that
            // root's name, as is the camera.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount],1.5f).SetLink(_wayPointsPath.gameObject);
            
            
            // The waits of 1.1 and 0.4 seconds add up to the 1.5 second move. The marker swaps 0.4
            // seconds before arrival, and the counter advances only once the move ends.
            yield return ILRuntime.Redstone.Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return ILRuntime.Redstone.Coro.Wait(0.4f);
            
            // Incremented after all uses of the current waypoint index in this pass.
            _currentRoundCount++;
            
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward world -Z, offset 10 units from its own position.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10f), 0.3f)
                    .SetLink(_characterAnim.gameObject);
                //摄像机镜头变化DOMove
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // Both camera tweens start after 0.5 seconds and last 1 second, so base handling
                // runs about 1.5 seconds after the last walk.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject)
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
