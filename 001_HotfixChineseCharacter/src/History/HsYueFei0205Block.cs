/*
 * Moves a character and camera step by step along a DOTweenPath's waypoints, one step per right
 * answer. Each right answer starts a coroutine. It flies the single common item effect to a point
 * derived from the current waypoint, walks the path root to that waypoint, and advances the round.
 * On the final round it plays a happy animation, turns the character and moves the camera to an
 * end point before the base handling runs. Otherwise base handling runs at once.
 */
using Cysharp.Threading.Tasks;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;

/// <summary>
///  岳飞
/// </summary>
namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0205Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        
        private Transform _itemEffectTran;
        private Vector3 _pos;
        
        public const string NAME = "HsYueFei0205Block";
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private DOTweenPath _wayPointsPath;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one effect is requested, and InitGameData keeps the first entry for every
            // round.
            _itemEffectNum = 1;
            // Load passes this animator to LoadDuobaoCommonAnimator, so it has to be found before
            // Load runs.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            // The character and camera are children of this path object, so moving its transform
            // carries both of them.
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Base right-answer handling is deferred to the end of the coroutine rather than
            // called here.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Reads the waypoint for the round before it is incremented, so wps needs at least
            // RoundCount entries.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            // The one-second wait matches the fly tween, so the walk starts as the effect arrives.
            yield return Coro.Wait(1);
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06009.ogg", Token);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.5f);
            _itemEffectTran.gameObject.SetActive(false);
            // Incremented before the completion check: with RoundCount 3, the third right answer
            // makes it 3 and takes the happy branch.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward a point 10 units along negative z from where it
                // stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.5f);
                // Both camera tweens start after 0.5 s and last 1 s, so base handling runs only
                // once the camera reaches the end point.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.5f).OnComplete(() =>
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
