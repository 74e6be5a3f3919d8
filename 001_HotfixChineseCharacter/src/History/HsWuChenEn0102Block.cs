/*
 * Runs a path-walking answer game. Each right answer hides the item and flies an effect to the
 * position that `OnSetPos` derives from the current waypoint. Next it shows a marker there and
 * moves the whole path object, carrying the character and its barrel, to that waypoint.
 * `_currentRoundCount` indexes `_wayPointsPath.wps` before it is incremented, so the path needs at
 * least RoundCount waypoints. After the last round, the barrel is detached, both play a happy
 * trigger, and the camera glides to `_cameraEndPoint` before the base right-answer handling runs.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsWuChenEn0102Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        private Animator _characterAnim;
        private Animator _barrelAnim;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // The camera sits under the path object, so moving that object carries the camera
            // along each round.
            _targetCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");
            _barrelAnim = this.FindObjectInGame<Animator>("路径/多宝/水桶");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the fly effect once the correct sound plays.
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
            // The waypoint is read before the round count rises, so round 0 targets `wps[0]`,
            // round 1 `wps[1]`, and so on.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // This 1-second move matches the 1-second wait that follows, so the marker appears as
            // the effect arrives.
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but kept hidden until the walk nearly ends, when
            // it swaps in for the target marker.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _barrelAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The walk tween lasts 1.5 seconds, and the waits after it total 1.1 + 0.4 = 1.5. The
            // round count therefore rises only once the move has finished.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                // Reparenting the barrel to the character's parent means the later turn and
                // sideways step of the character no longer carry the barrel.
                _barrelAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _barrelAnim.SetTrigger("Happy");
                AddTimeOut(()=>
                {
                    PlayDuoBaoHappySound();
                },2);
                // After a 2-second delay, the character turns to face 10 units toward negative Z
                // from where it stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0,0,-10),0.3f).SetLink(_characterAnim.gameObject).SetDelay(2);
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetRelative().SetLink(_characterAnim.gameObject).SetDelay(2);
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles,1).SetDelay(1.5f).SetLink(_targetCamera.gameObject);
                // The base handling waits for the camera move to finish: 1.5 seconds of delay plus
                // 1 second of travel, so 2.5 seconds after this point.
                _targetCamera.transform.DOMove(_cameraEndPoint.position,1).SetDelay(1.5f).SetLink(_targetCamera.gameObject).OnComplete(()=>base.OnAnswerRight(item));
                // Ends the coroutine so the final round skips the Idle triggers below.
                yield break;
            }
            // Non-final rounds return both animators to Idle and finish at once.
            _characterAnim.SetTrigger("Idle");
            _barrelAnim.SetTrigger("Idle");
            base.OnAnswerRight(item);
        }
    }
}
