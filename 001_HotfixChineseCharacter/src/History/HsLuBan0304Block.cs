/*
 * Walks the character one waypoint forward on each right answer. A single pooled effect flies from
 * the tapped item to the character's neck bone. Then the character plays its walk trigger and
 * moves to the next child of MovePos over two seconds, while the camera keeps the offset it had at
 * setup. When the walk ends the round is counted. On the final round the character turns, plays
 * the happy trigger and sound, and the camera moves to its end point before base handling. On
 * other rounds the character returns to idle right away.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// HsLuBan0304Block
    /// </summary>
    public class HsLuBan0304Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsLuBan0304Block);
        private List<Transform> _moveLists = new List<Transform>();
        private Transform _characterPoint;
        private Transform _moveRoot;
        private Transform _cameraPos;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        /// <summary>
        /// Taken once in InitGameData as camera position minus character position; adding it to a
        /// waypoint keeps the same framing at every stop.
        /// </summary>
        private Vector3 _cameraOffset;
        private Animator _characterAnima;
        private Transform _moveEffect;

        /// <summary>
        /// Waypoint index; it starts at 1 and rises by two, so only waypoints 1, 3, 5 and so on are
        /// visited. Three rounds therefore need at least six MovePos children.
        /// </summary>
        private int _currentIndex = 1;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The animator is found here because Load passes it to LoadDuobaoCommonAnimator.
            _characterAnima = FindObjectInGame<Animator>("多宝");
        }
        
        protected override async UniTask Load()
        {
            // Both awaits suppress cancellation, so a cancelled load ends this method quietly
            // instead of throwing.
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnima).SuppressCancellationThrow();
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _characterPoint = FindObjectInGame<Transform>("多宝/pelvis/Spine1/Spine2/ribcage/Neck1");
            _moveRoot = FindObjectInGame<Transform>("MovePos");
            _cameraPos = FindObjectInGame<Transform>("Camera/CameraPos");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            foreach (var item in _moveRoot)
            {
                var target = (Transform)item;
                _moveLists.Add(target);
            }
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _moveEffect = _itemEffectTrans[0];
            _cameraOffset = _sceneCamera.transform.position - _characterAnima.transform.position;
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The effect is deactivated before it is moved and reactivated afterwards, so it
            // restarts at the item's position.
            _moveEffect.gameObject.SetActive(false);
            _moveEffect.position = item.transform.position;
            _moveEffect.gameObject.SetActive(true);
            _moveEffect.DOMove(OnSetPos(_characterPoint.position, _sceneCamera), 1f).SetLink(_moveEffect.gameObject)
                .OnComplete(() =>
                 {
                     // The camera and the character both move over two seconds, so the character
                     // stays framed through the whole walk.
                     _sceneCamera.transform.DOMove(_cameraOffset + _moveLists[_currentIndex].position, 2f).SetLink(_sceneCamera.gameObject);
                     Audio.Sound.PlayAsync(
                         "hscharacterluban.seg/audio/sound/gsp0304001.ogg", Token);
                     _characterAnima.SetTrigger("Walk");
                     _characterAnima.transform.DOMove(_moveLists[_currentIndex].position, 2f).SetLink(_characterAnima.gameObject)
                         .OnComplete(() =>
                          {
                              // The index advances only after the walk completes, so the camera
                              // target above and this walk both use the same waypoint.
                              _currentIndex += 2;
                              _currentRoundCount++;
                              if (_currentRoundCount == RoundCount)
                              {
                                  // The local rotation is set to y = 180 regardless of the walking
                                  // direction, and the remaining finale waits for that 0.3-second
                                  // turn.
                                  _characterAnima.transform.DOLocalRotate(new Vector3(0,180,0),0.3f).SetLink(_characterAnima.gameObject).OnComplete(() =>
                                   {
                                       _characterAnima.SetTrigger("Happy");
                                       PlayDuoBaoHappySound();
                                       _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1F)
                                           .SetLink(_sceneCamera.gameObject).OnComplete(() =>
                                            {
                                                base.OnAnswerRight(item);
                                            });
                                   });
                                  return;
                              }
                              _characterAnima.SetTrigger("Idle");
                              base.OnAnswerRight(item);
                          });
                 });
        }
    }
}
