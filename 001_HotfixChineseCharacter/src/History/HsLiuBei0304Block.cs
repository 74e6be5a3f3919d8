/*
 * Plays the reward sequence for each right answer. One effect object flies from the chosen item
 * toward the current waypoint, a marker appears at that waypoint, and the "路径" object moves there,
 * carrying the animated character, barrel and camera that FindGameObject finds beneath it.
 * _currentRoundCount indexes _wayPointsPath.wps, so the path needs at least RoundCount waypoints.
 * The base OnAnswerRight runs only after the walk ends, and on the last round only after a camera
 * move to _cameraEndPoint ends too.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0304Block : HsGameBaseBlock
    {
        public new const string NAME = "HsLiuBei0304Block";

        private Transform _itemEffectTran;

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _barrelAnim;
        private Vector3 _pos;

        protected override void InitData()
        {
            base.InitData();
            // One shared effect is requested, and InitGameData reads it back from index 0.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flown effect is hidden once the right-answer sound starts, so it does not linger
            // at the waypoint.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base handler is not called here: the coroutine calls it when the animation ends,
            // so the next round waits for the walk.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // OnSetPos takes the waypoint's world position and _targetCamera. The 1-second DOMove
            // below matches the 1-second wait that follows it.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1.0f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1.0f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is placed now but stays hidden until the walk is nearly over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _barrelAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The path object moves for 1.5 seconds, and the waits below add up to 1.1 + 0.4 = 1.5
            // seconds, so the round finishes when the move does.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The count goes up only after the walk. With RoundCount 3, rounds use wps[0], wps[1]
            // and wps[2], and the third increment reaches 3 and starts the finale.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                // The barrel was found under the character, so reparenting it keeps it still
                // during the character's later turn and side step.
                _barrelAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _barrelAnim.SetTrigger("Happy");
                AddTimeOut(()=>
                {
                    PlayDuoBaoHappySound();
                },2.0f);
                // Both character tweens wait 2 seconds, the same delay as the happy sound, and
                // then turn it toward -Z and shift it 0.2 left relative to where it is.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetDelay(2.0f).SetLink(_characterAnim.gameObject);
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetDelay(2.0f).SetRelative().SetLink(_characterAnim.gameObject);
                // The camera starts at 1.5 seconds and arrives at 2.5 seconds, and the base
                // handler runs only once the move completes.
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.0f).SetDelay(1.5f).SetLink(_targetCamera.gameObject);
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetDelay(1.5f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // On a round that is not the last, both animators return to Idle and the next
                // round is allowed straight away.
                _characterAnim.SetTrigger("Idle");
                _barrelAnim.SetTrigger("Idle");
                
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");
            _barrelAnim = this.FindObjectInGame<Animator>("路径/多宝/水桶");
        }
    }
}
