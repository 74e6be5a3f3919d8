/*
 * Runs a round-based level in which each correct answer sends a single reusable effect from the
 * chosen item to one house part, reveals that part, and moves the scene camera on. Camera poses
 * come from cameras under each house part, read in FindGameObject, while the final pose comes from
 * a separate end camera. _cameraIndex and the base's _currentRoundCount advance separately and
 * together decide which pose and which part each round uses. Every camera move tweens near clip
 * plane, rotation and position together, and the base answer handling is deferred until the move
 * finishes.
 */
using System;
using DG.Tweening;
using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsBiSheng0302Block";

        /// <summary>
        /// Wait between the effect reaching its house part and that part being shown.
        /// </summary>
        private readonly float _fixDelayTime = 1.2f;
        
        private UnityEngine.Camera _sceneCamera;
        private UnityEngine.Camera _endCamera;
        
        /// <summary>
        /// Indexed by _cameraIndex; slot i holds the camera found under house part i.
        /// </summary>
        private UnityEngine.Camera[] _cameraPosLists;
        
        private UnityEngine.Transform _itemEffectTran;
        private UnityEngine.Transform[] _houseParts;
        
        /// <summary>
        /// Always one pose ahead of the current round: the first item consumes pose 0 and each
        /// non-final answer consumes the next.
        /// </summary>
        private int _cameraIndex;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/锤子特效/锤子特效.prefab";//资源路径，如果有特效则进行处理
            // Only one effect is asked for, which is why InitGameData uses index 0 alone.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // That one transform is reused by every answer, so a new answer repositions and
            // restarts the same object.
            this._itemEffectTran = this._itemEffectTrans[0];
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();

            // The first item moves the camera to pose 0 over 1 s, tweening near plane, rotation
            // and position together so they arrive at once.
            DOTween.To(() => { return _sceneCamera.nearClipPlane; }, (x) => { _sceneCamera.nearClipPlane = x; }, _cameraPosLists[_cameraIndex].nearClipPlane, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DORotate(_cameraPosLists[_cameraIndex].transform.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraPosLists[_cameraIndex].transform.position, 1f).SetLink(_sceneCamera.gameObject);
            _cameraIndex++;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            
            // A correct answer also plays the item effect's own sound after the base right sound.
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemColorEffectFlySound();

            // Placed at the answered item, then turned off and on, which re-enables it even if an
            // earlier answer left it active.
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            
            // The house part position is converted with OnSetPos and the scene camera before the 1
            // s flight.
            _itemEffectTran.transform
                           .DOMove(OnSetPos(_houseParts[_currentRoundCount].position, _sceneCamera), 1f)
                           .SetLink(_itemEffectTran.gameObject)
                           .OnComplete(()=> 
                                       {
                                           Audio.Sound.PlayAsync("hscharacterbisheng.seg/audio/sound/bs0302001.ogg", Token);
                                           AddTimeOut(()=> 
                                                      {
                                                          // Uses _currentRoundCount before incrementing it, so
                                                          // round 0 reveals part 0, round 1 reveals part 1,
                                                          // and so on.
                                                          _houseParts[_currentRoundCount].gameObject.SetActive(true);
            
                                                          _currentRoundCount++;
            
                                                          // Example with RoundCount 3: after the third reveal
                                                          // the count is 3, so the camera goes to the end
                                                          // camera instead of reading pose 3.
                                                          if (_currentRoundCount == RoundCount)
                                                          {
                                                              // All three end tweens share the 0.72 s delay and 1
                                                              // s duration; the base handler runs only after the
                                                              // move completes.
                                                              DOTween.To(() => { return _sceneCamera.nearClipPlane; }, (x) => { _sceneCamera.nearClipPlane = x; }, _endCamera.nearClipPlane, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.72f);
                                                              _sceneCamera.transform.DORotate(_endCamera.transform.eulerAngles, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.72f);
                                                              _sceneCamera.transform.DOMove(_endCamera.transform.position, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.72f).OnComplete(()=> 
                                                                                                                                                                                        {
                                                                                                                                                                                            base.OnAnswerRight(item);
                                                                                                                                                                                        });
                                                          }
                                                          else
                                                          {
                                                              DOTween.To(() => { return _sceneCamera.nearClipPlane; }, (x) => { _sceneCamera.nearClipPlane = x; }, _cameraPosLists[_cameraIndex].nearClipPlane, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.72f);
                                                              _sceneCamera.transform.DORotate(_cameraPosLists[_cameraIndex].transform.eulerAngles, 1f).SetLink( _sceneCamera.gameObject).SetDelay(0.72f);
                                                              // Reads pose _cameraIndex before incrementing it;
                                                              // the increment happens only when the move
                                                              // completes, just before base handling.
                                                              _sceneCamera.transform.DOMove(_cameraPosLists[_cameraIndex].transform.position, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.72f).OnComplete(()=>
                                                                                                                                                                                                                                                                      {
                                                                                                                                                                                                                                                                          _cameraIndex++;
                                                                                                                                                                                                                                                                          base.OnAnswerRight(item);
                                                                                                                                                                                                                                                                      });
                                                          }
            
                                                      }, _fixDelayTime);
                                       });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            this._sceneCamera = this.FindObjectInGame<Camera>("镜头旋转/Camera");
            this._endCamera = this.FindObjectInGame<Camera>("镜头旋转/EndCamera");
            
            // Both arrays are fixed at 12, so the house object may have at most 13 children.
            this._houseParts = new Transform[12];
            this._cameraPosLists = new Camera[12];

            var box = FindObjectInGame<Transform>("新汉字-毕昇关卡-房子");

            // Child 0 is skipped; child i maps to slot i - 1 in both arrays.
            for (int i = 1; i < box.childCount; i++)
            {
                _houseParts[i - 1] = box.GetChild(i);
                // Passing true also finds cameras on inactive objects, since house parts stay
                // hidden until their round.
                _cameraPosLists[i - 1] = box.GetChild(i).GetComponentInChildren<Camera>(true);
            }
        }
    }
}
