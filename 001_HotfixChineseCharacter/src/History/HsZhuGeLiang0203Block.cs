/*
 * Runs a round-based answer game. Each correct answer hides the chosen item and flies one shared
 * effect object toward the current waypoint of a DOTweenPath, as seen by the scene camera. The
 * path object, carrying the character and gift animators, then walks to that waypoint.
 * _currentRoundCount indexes the waypoints and advances once per correct answer. After the last
 * round, a happy sequence and a camera move run before the base answer handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using DG.Tweening;
using UnityEngine.Animations;
using ILRuntime.Redstone;
using UnityEngine.Timeline;
using UnityEngine.Events;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0203Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsZhuGeLiang0203Block);

        private Transform _itemEffectTran;
        private Vector3 _pos = new Vector3();
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _bookAnim;

        /// <summary>
        /// 初始助教板数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            // Only one effect is requested, so InitGameData can take index 0 of _itemEffectTrans.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        /// <summary>
        /// 初始化游戏数据
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The shared effect is hidden here because ItemEffectFly reuses it, moving it to the
            // item before enabling it again.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            AddCoroutine(this.ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The current round's waypoint is converted through OnSetPos with the target camera.
            // The effect tweens there over 1 second, which matches the 1-second wait that follows.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1.0f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1.0f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but stays off until the walk is almost over, 1.1
            // seconds later.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _bookAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The whole path object moves, so the character and gift under it move with it. The
            // 1.1 s and 0.4 s waits add up to the 1.5 s tween length.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The count advances only after the walk, so every waypoint read above uses this
            // round's index. With RoundCount 3, the third correct answer reaches 3 and takes the
            // finish branch.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount) // 最后增加的走到目标点之后，播放开心的动效。
            {
                // The gift is moved to the character's parent before its relative X move, so it no
                // longer follows the character's own transform.
                _bookAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _bookAnim.SetTrigger("Happy");
                _bookAnim.transform.DOMoveX(0.2f, 0.2f).SetRelative().SetDelay(0.2f).SetLink(_bookAnim.gameObject);
                this.AddTimeOut(() =>
                {
                    this.PlayDuoBaoHappySound();
                }, 1.1f);
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f).SetDelay(1f).SetLink(_characterAnim.gameObject);
                // Base answer handling waits for this tween to complete, 2.5 seconds after it
                // starts, because of the 1.5 s delay.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(1.5f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _bookAnim.SetTrigger("Idle");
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
            _bookAnim = FindObjectInGame<Animator>("路径/多宝/礼物");
        }
    }
}
