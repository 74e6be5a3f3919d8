/*
 * Runs a mini-game round in which each correct answer flies an item effect to the next waypoint of
 * a DOTweenPath, and the walking character then travels there. InitData finds the character
 * animator, Load loads its shared animator, InitGameData takes the single effect transform, and
 * FindGameObject resolves the camera, end point, path and marker objects. _currentRoundCount
 * indexes the path's waypoints and is advanced inside the ItemEffectFly coroutine. The base
 * right-answer handling is therefore deferred until each walk ends, and after the last round until
 * the camera reaches its end point.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0402Block : HsGameBaseBlock
    {
        private Animator _characterAnim;

        private Transform _itemEffectTran;

        private Vector3 _pos;

        public const string NAME = "HsXuXiaKe0402Block";

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private DOTweenPath _wayPointsPath;

        private GameObject _targetEffect;

        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            // With one item effect, the effect list has a single entry, which InitGameData reads
            // as index 0.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            // Cancellation is swallowed rather than thrown, so the animator load below still runs
            // after an interrupted base load.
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
            // The flying effect is hidden once its job is done, and ItemEffectFly shows it again
            // next round.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The item is hidden at once, but base.OnAnswerRight is only called at the end of
            // ItemEffectFly, so the round does not advance mid-animation.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The effect's target comes from OnSetPos applied to the current waypoint and the
            // scene camera, not the raw world waypoint.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1.0f).SetLink(_itemEffectTran.gameObject);
            // This wait matches the 1.0 s move tween, so the markers appear as the effect arrives.
            yield return Coro.Wait(1.0f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed at the waypoint now but stays hidden until the walk
            // is nearly over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The path's root object is moved, and the character and camera are looked up beneath
            // it, so they travel with it. The tween lasts 1.8 s, matching the 1.4 s plus 0.4 s
            // waits before the counter advances.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The increment comes only after every read of wps[_currentRoundCount] above; moving
            // it earlier would send the effect and walk to the following waypoint.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // With RoundCount of 3, the third correct answer raises the counter to 3 and takes the
            // final branch.
            if ((_currentRoundCount) == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // The character turns to face 10 units toward negative z from where it stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).
                    SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.0f).SetDelay(0.5f).
                    SetLink(_sceneCamera.gameObject);
                // The base handler runs in OnComplete, about 1.5 s later counting the delay, so
                // the game only moves on after the camera settles.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete((() =>
                                                                                                                    {
                                                                                                                        base.OnAnswerRight(item);
                                                                                                                    }));
            }
            else
            {
                // In non-final rounds the character returns to idle and the base handler runs
                // immediately.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }           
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
    }
}
