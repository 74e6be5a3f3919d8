/*
 * Plays a correct-answer sequence over several rounds: a single item effect flies from the tapped
 * item toward the point that _targetCamera gives for the current waypoint, then the character and
 * its horse walk while the "路径" root tweens to that waypoint. The character, horse and camera all
 * lie under "路径", so moving that root carries them along. ItemEffectFly runs as a coroutine of
 * timed waits, about three seconds per round, and bumps _currentRoundCount before it decides the
 * outcome. Only the last round turns the character and moves the camera to _cameraEndPoint, and in
 * every round the base answer handling runs only after the sequence ends.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0305Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _pos;

        public new const string NAME = "HsBoLe0305Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _horseAnim;

        protected override void InitData()
        {
            base.InitData();
            // Only one common item effect is requested, and InitGameData reads just entry 0 of
            // _itemEffectTrans.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // Load passes this animator to LoadDuobaoCommonAnimator, so it has to be set before
            // Load runs.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            // The cancellation result is discarded, so the animator load below still runs even
            // when the base load was cancelled.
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
            // The effect stays hidden until ItemEffectFly places it on the tapped item, so it
            // never shows at a stale position.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint index is the current round, so round 0 uses wps[0], and wps must hold
            // at least RoundCount points.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish marker is placed now but kept off until the walk ends, when it is
            // switched on at the same point.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _horseAnim.SetTrigger("Walk");
            Audio.Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0305001.ogg", Token, true);
            // The character turns toward the waypoint in 0.2s while the whole path root slides
            // there in 1.5s; the waits that follow (1.1s + 0.4s) cover that move.
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            // The walk sound started earlier is stopped here, once the move and the vanish marker
            // are done.
            Audio.Sound.GetInfo("hscharacterbole.seg/audio/sound/bl0305001.ogg")?.Stop(true, true);
            // On the last round the horse is taken out from under the character first, so the
            // character's turn toward -Z below does not swing the horse with it.
            if (_currentRoundCount == RoundCount)
            {
                //游戏完成    
                _horseAnim.transform.SetParent(_characterAnim.transform.parent);
                _horseAnim.SetTrigger("Idle");
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_targetCamera.gameObject);
                // The camera moves and rotates to _cameraEndPoint after a 0.5s delay over 1s, and
                // the base handler waits for the move to finish, so game completion follows the
                // camera shot.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // On earlier rounds both animators return to idle and the base handler runs
                // straight away.
                _characterAnim.SetTrigger("Idle");
                _horseAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint (1)");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识 (1)");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _horseAnim = FindObjectInGame<Animator>("路径/多宝/马");
        }
    }
}
