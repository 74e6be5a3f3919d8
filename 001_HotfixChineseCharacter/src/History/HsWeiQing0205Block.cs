/*
 * On a right answer, a coroutine flies the block's single item effect from the item toward the
 * current waypoint and marks that waypoint. It then moves the whole path object onto the waypoint
 * while walk animations and sounds play. The camera, the character and the bucket sit under the
 * path object and move with it. The round counter indexes the waypoints and advances at the end of
 * each walk, so the path needs at least RoundCount waypoints. The last round adds a happy sequence
 * and a camera move before the base right-answer handling runs.
 */
using System.Collections;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0205Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _pos;
        public const string NAME = "HsWeiQing0205Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _barrelAnim;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Requests one common item effect, which InitGameData then takes as _itemEffectTran.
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
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// Replaces the immediate base handling with the coroutine, which calls base.OnAnswerRight
        /// itself once its animation ends.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // _currentRoundCount is not incremented until the end of the walk, so every wps lookup
            // in this coroutine uses the same waypoint.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);

            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);

            _characterAnim.SetTrigger("Walk");
            _barrelAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);

            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);

            // Moving the path object also moves its children 路径/Camera and 路径/多宝. The 1.5 s tween
            // is covered by the 1.1 s and 0.4 s waits that follow.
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
                // Reparents the bucket to the character's parent, so it no longer follows the
                // character's turn and sideways step below.
                _barrelAnim.transform.SetParent(_characterAnim.transform.parent);

                _characterAnim.SetTrigger("Happy");
                _barrelAnim.SetTrigger("Happy");
                AddTimeOut(()=> { PlayDuoBaoHappySound(); }, 2f);

                // After a 2 s delay the character turns toward world -Z and shifts by -0.2 on X.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f)
                    .SetLink(_characterAnim.gameObject).SetDelay(2f);
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetRelative().SetLink(_characterAnim.gameObject).SetDelay(2f);
                // The camera tweens start at 1.5 s and end at 2.5 s, and base.OnAnswerRight runs
                // only when the move completes.
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(1.5f).SetLink(_targetCamera.gameObject);
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(1.5f).SetLink(_targetCamera.gameObject)
                    .OnComplete(
                        () => base.OnAnswerRight(item));
            }
            else
            {
                // Rounds before the last return both animators to idle and hand over at once.
                _characterAnim.SetTrigger("Idle");
                _barrelAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _barrelAnim = FindObjectInGame<Animator>("路径/多宝/水桶");
        }
    }
}
