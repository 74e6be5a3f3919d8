/*
 * Runs a round-based answer game in which each correct answer flies a single effect to the next
 * waypoint of a DOTweenPath and marks that waypoint. It then moves the path's root object there,
 * taking the camera and the character and tool animators found under it along. Round n uses
 * waypoint n, so the path needs at least RoundCount waypoints. ItemEffectFly is a timed coroutine
 * whose waits line up with the tweens it starts. It calls the base answer handling only after the
 * move, or on the last round after the fall animations and the camera rig's swing to CameraEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0203Block : HsGameBaseBlock
    {


        private Transform _itemEffectTran;

        private Vector3 _pos;
        public const string NAME = "HsFengHuang0203Block";
        /// <summary>
        /// Its wps list supplies each round's target; the camera, character and tool are looked up
        /// under this object, so moving its transform carries them along.
        /// </summary>
        private DOTweenPath _wayPointsPath;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _toolAnima;

      
        # region 初始化

        /// <summary>
        /// 特效预制体路径、池大小
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        /// <summary>
        /// 获取场景中对象
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEnd");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _toolAnima = FindObjectInGame<Animator>("路径/水桶");
            
        }

        /// <summary>
        /// 初始化值
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }
        #endregion

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the effect left from the previous round before the flight coroutine re-enables
            // it at the chosen item.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// 回答正确执行的内容
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint goes through OnSetPos with the scene camera to give the effect's
            // destination.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount],_sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);

            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
           
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // Kept off here and switched on when the marker hides, so it plays at the waypoint as
            // the move ends.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            
            yield return Coro.Wait(0.5f);
           
            _characterAnim.SetTrigger("Walk");
            _toolAnima.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            // The character turns toward the waypoint in 0.2 seconds, while the root takes 1.5
            // seconds to reach it.
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject); 
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f)
                .SetLink(_wayPointsPath.gameObject);
            
            // This 1.1 seconds plus the later 0.4 equals the 1.5-second move, so the round count
            // advances just as the root arrives.
            yield return Coro.Wait(1.1f);
           
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            
            yield return Coro.Wait(0.4f);
           
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // On the final round the happy sound plays at 2 seconds, when the character also turns
            // to face 10 units along -z and shifts by -0.2 in x. At 3.5 seconds the camera's
            // parent rotates and moves to CameraEnd over 1 second, and the base handling runs on
            // completion.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Idle");
                _characterAnim.SetTrigger("Fall");
                _toolAnima.SetTrigger("Idle");
                _toolAnima.SetTrigger("Fall");
                AddTimeOut(()=>
                {
                    PlayDuoBaoHappySound();
                },2);
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f)
                    .SetLink(_characterAnim.gameObject).SetDelay(2);
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetRelative().SetLink(_characterAnim.gameObject)
                    .SetDelay(2);
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(3.5f).SetLink(_sceneCamera.transform.parent.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(3.5f).SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(()=>
                {
                    base.OnAnswerRight(item);
                });
               
            }
            else
            {
                // Other rounds return both animators to "Idle" and hand straight back to the base
                // handling.
                _characterAnim.SetTrigger("Idle");
                _toolAnima.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
