/*
 * Runs a round game in which each correct answer flies an effect to the next waypoint, marks that
 * waypoint, and walks the character there by moving the whole object at "路径", which also holds the
 * character and the camera rig. OnAnswerRight only starts the ItemEffectFly coroutine. That
 * coroutine sequences the tweens with fixed waits and then advances _currentRoundCount. Because
 * the counter indexes _wayPointsPath.wps, the path needs at least RoundCount waypoints. After the
 * last round the camera rig turns and moves to the end point before the base handler runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector4 = UnityEngine.Vector4;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiMeng0204Block";

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Vector3 _pos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The animator is found here rather than in FindGameObject, and Load passes it on to
            // LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load();
            await LoadDuobaoCommonAnimator(_characterAnim);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Caches the single effect transform, which PlayRightSound and ItemEffectFly both use.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flown effect at the moment the right-answer sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // _pos holds the current waypoint converted through OnSetPos with the scene camera,
            // and it serves as the effect's flight target.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // This wait matches the 1 s flight, so the marker appears only after the effect lands.
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is moved into place now but kept hidden until the walk nearly
            // ends.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moving the "路径" object carries the character and the camera along, since both are
            // found beneath it.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The 1.1 s here plus the 0.4 s wait below equals the 1.5 s move, so the counter
            // advances only when the walk is done; a full round takes 1 + 0.5 + 1.5 = 3 s.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character to face a point 10 units along negative Z from where it
                // stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                // The camera's parent is rotated and moved, each after a 0.5 s delay, and the base
                // handler waits for the move to complete.
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                // Stopping here keeps the Idle trigger and the second base call below from running
                // on the last round.
                yield break;
            }
            _characterAnim.SetTrigger("Idle");
            base.OnAnswerRight(item);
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
    }
}
