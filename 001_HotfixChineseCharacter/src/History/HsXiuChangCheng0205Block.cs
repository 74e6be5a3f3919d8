/*
 * Runs a path-following round game in which every right answer sends the one shared item effect
 * from the chosen item toward the current waypoint. A marker then appears at that waypoint and the
 * character and cart walk there, while the marker turns into its disappearing effect.
 * `_currentRoundCount` selects the waypoint in `wps`, so the path needs at least `RoundCount`
 * points. After the last round the character turns and cheers, and the camera rig glides to
 * `_cameraEndPoint` before control returns to `base.OnAnswerRight`.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0205Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _pos;
        public const string NAME = "HsXiuChangCheng0205Block";
        private Camera _targetCamera;
        private  DOTweenPath _wayPointsPath;
        private Transform _cameraEndPoint;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _toolAnim;
        protected override void InitData()
        {
            base.InitData();
            // One effect is requested, so `_itemEffectTrans` holds a single entry that
            // `InitGameData` takes as the shared flying effect.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // The same transform is reused every round: it is repositioned and re-shown in
            // `ItemEffectFly` and hidden again in `PlayRightSound`.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint (1)");
            _targetEffect = FindObjectInGame("目标点标识 (1)");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = this.FindObjectInGame<Animator>("路径/人物推车/多宝");
            _toolAnim = this.FindObjectInGame<Animator>("路径/人物推车/车");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flying effect once the right-answer sound plays, so it does not stay on
            // screen into the next round.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Base handling is deferred: `ItemEffectFly` calls `base.OnAnswerRight` only after the
            // walk, or after the camera move on the last round.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The target is derived from the current round's waypoint, so round 0 flies toward
            // `wps[0]`, round 1 toward `wps[1]`, and so on.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount] , _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The 1 s tween matches the 1 s wait that follows, so the marker appears as the effect
            // arrives.
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is placed at the waypoint but kept inactive until the walk
            // nearly ends.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _toolAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 
                0.2f, AxisConstraint.None)
                .SetLink(_characterAnim.gameObject);
            // The camera, character and cart are found under this path object, so moving it
            // carries all of them to the waypoint together.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f)
                .SetLink(_wayPointsPath.gameObject);
            _toolAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 
                0.2f, AxisConstraint.None)
                .SetLink(_toolAnim.gameObject);
            // The waits total 1.1 s plus 0.4 s, which equals the 1.5 s move, so the marker swaps
            // to its disappear effect 0.4 s before arrival.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The count is raised only after the walk, so it is compared with `RoundCount` as the
            // number of finished rounds.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Idle");
                _toolAnim.SetTrigger("Idle");
                yield return Coro.Wait(0.2f);
                PlayDuoBaoHappySound();
                _characterAnim.SetTrigger("Happy");
                // Turns the character toward a point 10 units along negative Z from where it
                // stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 
                    0.3f, AxisConstraint.None)
                    .SetLink(_characterAnim.gameObject);
                // Rotation and move share the same 0.5 s delay and 1 s duration; only the move's
                // completion hands off to the base.
                _targetCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1f)
                    .SetDelay(0.5f).SetLink(_targetCamera.gameObject);
                _targetCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f)
                    .SetDelay(0.5f)
                    .SetLink(_targetCamera.gameObject)
                    .OnComplete(() => base.OnAnswerRight(item));
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _toolAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
