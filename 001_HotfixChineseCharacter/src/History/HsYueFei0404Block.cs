/*
 * Plays each right answer as a coroutine: the shared item effect flies to a point derived from the
 * next waypoint, a target marker appears there, and the character and its cart walk by moving the
 * path root to that waypoint. _currentRoundCount indexes the path's waypoints, so there must be at
 * least RoundCount of them. After the walk the round count rises. The last round turns the
 * character, detaches the cart and moves the camera to its end point before the base answer
 * handling runs, while other rounds return both animators to idle and hand off at once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsYueFei0404Block";

        private Camera _targetCamera;

        private Transform _cameraEndPoint;

        private DOTweenPath _wayPointsPath;

        private GameObject _targetEffect;

        private GameObject _targetDisapearEffect;

        private Transform _itemEffect;

        private Vector3 _pos;
        
        private Animator _characterAnim;
        
        private Animator _cannonAnim;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Only the first effect is used, matching the single effect requested in InitData.
            _itemEffect = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flown effect before its right-answer sound.
            _itemEffect.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base handling is deferred until the coroutine finishes.
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint index is the round count, which is raised only near the end of this
            // coroutine, so every step here uses the same waypoint.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount] ,_targetCamera);
            _itemEffect.transform.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(_pos, 1).SetLink(_itemEffect.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is placed at the waypoint but stays hidden until the walk is
            // nearly over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _cannonAnim.SetTrigger("Walk");
            Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0404001.ogg",Token, true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 2.5f).SetLink(_wayPointsPath.gameObject);
            // The waits of 2.1 and 0.4 seconds add up to the 2.5 second move, so the count rises
            // only once the path root has arrived.
            yield return Coro.Wait(2.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            // Stops the walking sound started before the move; ?. skips the stop when no info is
            // returned.
            Audio.Sound.GetInfo("hscharacteryuefei.seg/audio/sound/yf0404001.ogg")?.Stop(true, true);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                // Reparenting to the character's parent lets the cart move 0.2 units along Z on
                // its own before going idle.
                _cannonAnim.transform.SetParent(_characterAnim.transform.parent);
                _cannonAnim.transform.DOMoveZ(0.2f, 0.3f).SetRelative().SetLink(_cannonAnim.gameObject).OnComplete(() =>
                {
                    _cannonAnim.SetTrigger("Idle");
                });
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject).OnStart(() =>
                    {
                        PlayDuoBaoHappySound();
                    });
                // Both camera tweens wait 0.5 seconds and last 1 second, and the base handling
                // runs when the move completes.
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_targetCamera.gameObject);
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                    
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _cannonAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint (1)");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _cannonAnim = FindObjectInGame<Animator>("路径/多宝/车");
        }
    }
}
