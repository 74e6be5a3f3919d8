/*
 * Plays a walking sequence for each right answer. A single item effect flies from the answered UI
 * item to the screen point of the current waypoint of a DOTweenPath. The path object then moves to
 * that waypoint while target markers, walk animation and sounds play on fixed waits in a
 * coroutine. After the last round, the character plays a happy animation and the camera moves to
 * an end point. In every round, base.OnAnswerRight runs only at the end of the sequence.
 */
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 王羲之(0202) - 游戏部分Block
    /// </summary>
    public class HsWangXiZhi0202Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;

        private Vector3 _pos;

        public const string NAME = "HsWangXiZhi0202Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            // Exactly one common item effect is requested, which is why InitGameData can take
            // _itemEffectTrans[0].
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // Load passes this animator to LoadDuobaoCommonAnimator, so it must be found before
            // Load runs.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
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

        protected override async UniTask Load()
        {
            // Cancellation of the base load does not throw here, so the character animator load is
            // still attempted afterwards.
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
            // The effect is hidden now and shown again at the answered item by ItemEffectFly.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base call is left out here and made at the end of ItemEffectFly, after the walk
            // has finished.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            // 道具声音
            PlayItemEffectFlySound();
            // Item从手上跳出来
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            // The waypoint index is _currentRoundCount, which rises only after all of this round's
            // uses, so wps needs at least RoundCount entries.
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but stays off until the walk is almost over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            // Walk
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The path's own transform moves, not the character's; the character animator was
            // looked up under this same path object.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The 1.1 s and 0.4 s waits add up to the 1.5 s move, so the count rises just as the
            // move ends.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // The character turns toward a point 10 units along negative z from where it
                // stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // The camera tween starts 0.5 s late and lasts 1 s, and the base class is told
                // about the answer only once it has completed.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
