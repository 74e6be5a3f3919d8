/*
 * Walks a character along a waypoint path, one step per right answer. Each answer hides the item
 * and flies the single item effect to the point OnSetPos gives for the current waypoint. It then
 * marks that waypoint and walks the character by moving the whole path root, which also holds the
 * scene camera. _currentRoundCount picks the waypoint and is raised near the end of the coroutine.
 * In the final round the character turns to the camera and the camera rig moves to the end point
 * before the base answer handling runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History {
    public class HsDaYu0403Block : HsGameBaseBlock {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        public new const string NAME = "HsDaYu0403Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData() {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");
        }

        protected override void FindGameObject() {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect =FindObjectInGame("目标点标识消失");
        }

        protected override async UniTask Load() {
            await base.Load();
            await LoadDuobaoCommonAnimator(_characterAnim);
            await LoadDuobaoDarkMaterial(_characterAnim.transform);
        }

        protected override void InitGameData() {
            base.InitGameData();
            // Only one effect is made for this block, so the first entry is cached and reused
            // every round.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound() {
            base.PlayRightSound();
            // ItemEffectFly switches the effect on again at the start of each flight.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item) {
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item) {
            PlayItemEffectFlySound();
            // The target is fixed before any wait, using the waypoint of the round that is still
            // current. wps needs at least RoundCount entries.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            //道具特效时间
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is placed at the same waypoint but kept off. Switching it on
            // later, when the marker goes away, plays it there.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The path root travels for 1.8 s. The waits of 1.4 s and 0.4 s also add up to 1.8 s,
            // so the counter and walk sound change as the move ends.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Raising the count only here, after the move, keeps every earlier wps lookup in this
            // coroutine on the same waypoint.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount) {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position,0.3f,AxisConstraint.Y).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // Both camera-rig tweens start after 0.5 s and last 1 s. So base.OnAnswerRight
                // runs about 1.5 s after the happy trigger.
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink( _sceneCamera.gameObject).OnComplete(() => {
                    base.OnAnswerRight(item);
                });
            }
            else {
                // In rounds that are not the last, base.OnAnswerRight runs at once, with no camera
                // move.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
