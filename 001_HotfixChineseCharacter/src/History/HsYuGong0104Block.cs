/*
 * Walks the character one waypoint of a DOTween path per right answer, with the camera riding
 * along as a child of the path object. Load first prepares the character's common animator, then
 * awaits the base load. On a right answer a coroutine flies an effect to the current waypoint and
 * shows a marker there. It then turns the character and moves the whole path object to that
 * waypoint, swapping the marker for its vanish effect. The last round makes the character happy
 * and swings the camera parent to its end pose before base handling; other rounds set it to idle
 * and hand on at once.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsYuGong0104Block";
        private Animator _characterAnim;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private Camera _sceneCamera;
        private Transform _itemEffectTran;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Vector3 _pos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The animator is looked up here instead of in FindGameObject; Load passes it to
            // LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected async override UniTask Load()
        {
            await LoadDuobaoCommonAnimator(_characterAnim);
            await base.Load();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flown effect is hidden before the right sound is played.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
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

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint index is the count before this answer's increment: round 0 targets
            // wps[0]. wps therefore needs at least RoundCount entries.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);

            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return ILRuntime.Redstone.Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish effect is placed at the waypoint now but kept off until the walk is
            // nearly done.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moving the path object carries the character and camera under it. The later waits,
            // 1.1 plus 0.4, add up to this 1.5 s move, so the count only rises once the move has
            // had time to finish.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return ILRuntime.Redstone.Coro.Wait(1.1f);

            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return ILRuntime.Redstone.Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward a point 10 units along negative z from where it now
                // stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                // The rotation and the move share the 0.5 s delay and 1 s length; only the move's
                // completion hands on to base handling.
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f)
                    .SetLink(_sceneCamera.transform.parent.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f)
                    .SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() =>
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
