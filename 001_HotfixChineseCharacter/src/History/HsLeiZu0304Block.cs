/*
 * Runs a path-walking game in which each correct answer starts a coroutine. The coroutine flies a
 * single item effect toward a waypoint, shows a target marker there, walks the character and the
 * path object to that waypoint, and then passes the answer to the base block. Waypoints are read
 * from the DOTweenPath at the index round plus RoundCount. Once the round count reaches
 * RoundCount, the character turns toward -z and the camera's parent rotates and moves to an end
 * point before the base handling runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using UnityEngine;
    using System.Collections;
    using ILRuntime.Redstone;

    public class HsLeiZu0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsLeiZu0304Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            // Uses one shared effect taken from the common path, which InitGameData picks as the
            // flying effect.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow keeps a cancelled base load from throwing, so execution
            // still reaches the animator load.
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
            // The flying effect is hidden as part of the right-answer feedback, before its own
            // right sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Defers base.OnAnswerRight to the end of the coroutine, so the round only advances
            // after the whole walk sequence.
            AddCoroutine(ItemEffectFly(item));
        }

        /// <summary>
        /// 道具特效飞行
        /// </summary>
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Waypoints are offset by RoundCount: with RoundCount 3, round 0 targets wps[3] and
            // round 1 targets wps[4]. The waypoint and camera are passed to OnSetPos, and its
            // result is where the effect flies.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount + RoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // Waits out the 1 s flight before placing the target marker and parking the disappear
            // marker, inactive, at the same waypoint.
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount + RoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount + RoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount + RoundCount], 0.2f)
                .SetLink(_characterAnim.gameObject);
            // Moves the DOTweenPath's own transform to the waypoint over 1.5 s. The 1.1 s and 0.4
            // s waits below add up to that duration, so the counter only rises after the move
            // ends.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount + RoundCount], 1.5f)
                .SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            // Swaps the target marker for its disappear effect shortly before the move finishes.
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                // On the final round the happy animation plays and the character turns toward a
                // point 10 units back on z. After a 0.5 s delay, the camera's parent rotates and
                // moves to the end point over 1 s, and the base handling runs when that move
                // completes.
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.transform.parent.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                // Other rounds return the character to idle and hand the answer to the base block
                // at once.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // The camera and end point are looked up under "路径", the same object that holds the
            // DOTweenPath and the character.
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
}
