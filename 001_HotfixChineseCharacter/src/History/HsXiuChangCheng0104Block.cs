/*
 * A path-walking round: each right answer flies the item effect from the answered item toward the
 * next waypoint, marks that waypoint, and then moves the "路径" object, whose children include
 * Duobao and the camera rig, onto it. _currentRoundCount indexes _wayPointsPath.wps and is
 * incremented only after the walk, so waypoint 0 serves the first right answer. The last round
 * turns Duobao toward -z, plays Happy and moves the camera rig to the end point before the base
 * handling runs. Load awaits the base load and then the common Duobao animator for the character
 * found in InitData.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0104Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        public new const string NAME = "HsXiuChangCheng0104Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // Load passes this reference to LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow means a cancelled base load does not throw, and the
            // animator load still runs.
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flying effect is hidden when the right-answer sound plays.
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

        #region 交互逻辑

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        /// <summary>
        /// 运送道具
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // OnSetPos takes the current waypoint and the scene camera to produce the target the
            // effect flies to from the item over 1 s.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            // The marker and the disappear effect are both placed on the waypoint, with the
            // disappear effect kept off until Duobao arrives.
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moving the path root carries the child Duobao and camera with it; the tween lasts
            // 1.5 s, matching the 1.1 s and 0.4 s waits that follow.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The increment comes after every use of wps above, so each of those uses reads the
            // same waypoint.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Duobao turns toward a point 10 units along -z from itself.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject);
                // The camera's parent is moved, not the camera, so the rig under "路径/Camera"
                // reaches the end point; the base handling waits for the move to complete, 1.5 s
                // later.
                _sceneCamera.transform.parent.transform.DORotate(_cameraEndPoint.eulerAngles, 1)
                    .SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject);
                _sceneCamera.transform.parent.transform.DOMove(_cameraEndPoint.position, 1)
                    .SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                // On rounds that are not the last, the base handling runs at once.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        #endregion
    }
}
