/*
 * Moves a character along a waypoint route one step per correct pick, run as a coroutine so each
 * stage waits for the one before. The object found as "路径" parents both the camera and the
 * character, so moving it to a waypoint carries both, while its DOTweenPath waypoints give one
 * target per round. Each round flies the effect to that waypoint, shows a target marker, walks
 * there and swaps the marker for its disappear effect before advancing _currentRoundCount. After
 * the last round the character plays a happy sequence, and the camera turns and moves to an end
 * point before the base class finishes the answer.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 蔡伦看似简单
    /// </summary>
    public class HsCaiLun0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaiLun0104Block";

        private Camera _targetCamera;

        private Transform _cameraEndPoint;

        private DOTweenPath _wayPointsPath;

        private GameObject _targetEffect;
        
        private GameObject _targetDisapearEffect;

        private Transform _itemEffectTran;
        
        private Animator _characterAnim;

        private Animator _bookAnim;

        private Vector3 _pos;
        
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

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // This is the only place the block turns the effect off; ItemEffectFly only turns it
            // on, so without this it would stay active between rounds.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }
        
         protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝_NOani_0");
            _bookAnim = FindObjectInGame<Animator>("路径/多宝_NOani_0/汉字@多宝_互动_抱书走_dj");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }


        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Read before the increment below, so round i flies toward waypoint i; the route needs
            // at least RoundCount waypoints.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position= _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _bookAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.None).SetLink(_characterAnim.gameObject);
            // The 1.5 s move matches the 1.1 s and 0.4 s waits below, so the round counter
            // advances only once the walk has finished.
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
                // Moving the book under the character's parent detaches it before the happy
                // animations, so the character's turn below no longer carries it.
                _bookAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _bookAnim.SetTrigger("Happy");
                AddTimeOut(() =>
                {
                    PlayDuoBaoHappySound();
                }, 1.16f);
                // Turns the character to face the -z direction, toward a point 10 units away along
                // -z, after a 1 s delay.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f, AxisConstraint.None).SetDelay(1f).SetLink(_characterAnim.gameObject);
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles,1).SetDelay(1.5f).SetLink(_targetCamera.gameObject);
                // Only this move's completion hands control to the base class; the rotation above
                // runs with the same delay and duration.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(1.5f).SetLink(_targetCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _bookAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
