/*
 * Runs a round in which a correct answer sends two effect objects from the answered item to two
 * hidden clouds, reveals the clouds, and then makes the character hop onto each in turn while the
 * camera rig follows. FindGameObject gathers and hides the clouds. InitGameData reads the camera
 * and character it found, so it must run after FindGameObject. Each correct answer uses up the
 * first two entries of _cloudList. When none are left, the camera moves to an end point and the
 * Happy trigger fires before the base handler runs.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0102Block : HsGameBaseBlock
    {
        private Transform _cameraEndPoint;
        private Transform _cloudParent;
        private Transform _endPoint;
        private Transform _character;
        private Camera _sceneCamera;
        private Animator _characterAnim;
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        /// <summary>
        /// Holds the cloud parent's children in hierarchy order. The first two are removed after
        /// each correct answer, so indices 0 and 1 are always the next pair.
        /// </summary>
        private List<Transform> _cloudList = new List<Transform>();
        private float _jumpHeight = 0.4f;
        /// <summary>
        /// Sets the duration of the jump path in seconds. Jump also uses it to pad the wait after
        /// landing to 0.92 seconds.
        /// </summary>
        private float _jumpTime = 0.45f;
        /// <summary>
        /// Stores the offset from the camera's parent (not the camera itself) to the character.
        /// Jump moves that parent and reapplies this offset after each landing.
        /// </summary>
        private Vector3 _cameraOffset;
        private Vector3 _characterOriginalRot;
        public const string NAME = nameof(HsDaYu0102Block);

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Requests two effect objects, one for each cloud revealed per answer; InitGameData
            // reads _itemEffectTrans[0] and [1].
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
            _cameraOffset = _sceneCamera.transform.parent.position - _character.position;
            _characterOriginalRot = _characterAnim.transform.localEulerAngles;
            PlayLoopSeaSound(true, true);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cameraEndPoint = FindObjectInGame<Transform>("endPoint");
            _cloudParent = FindObjectInGame<Transform>("云");
            _endPoint = FindObjectInGame<Transform>("Camera/Endpoint");
            _character = FindObjectInGame<Transform>("多宝");
            _sceneCamera = FindObjectInGame<Camera>("Camera/Camera");
            _characterAnim = FindObjectInGame<Animator>("多宝/多宝");
            // Every cloud starts hidden; ShowCloud switches each one on only when its effect
            // arrives.
            for (int i = 0; i < _cloudParent.childCount; i++)
            {
                _cloudList.Add(_cloudParent.GetChild(i));
                _cloudList[i].gameObject.SetActive(false);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        private void ShowCloud(Transform cloud, Transform itemEffect, Action callback)
        {
            // Gets a target from OnSetPos for the scene camera and forces z to -50 before tweening
            // the effect there.
            Vector3 newPos = OnSetPos(cloud.position, _sceneCamera);
            newPos.z = -50;
            // Switching the effect off and then on restarts it, even if it is still active from
            // the previous round.
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            itemEffect.DOMove(newPos, 1f).SetLink(itemEffect.gameObject).OnComplete(() =>
            {
                cloud.gameObject.SetActive(true);
                // The callback may be null; the first ShowCloud call in OnAnswerRight passes null.
                callback?.Invoke();
            });
        }

        private void Jump(Transform cloud, Action callback)
        {
            // Builds a three-point arc. The end point is 0.25 above the cloud, and the middle
            // point is the midpoint raised by _jumpHeight. For example, from (0,0,0) to a cloud at
            // (2,0,0) the end is (2,0.25,0) and the middle is (1,0.65,0).
            Vector3[] path = { _character.position, Vector3.zero, cloud.position + Vector3.up * 0.25f };
            path[1] = path[0] + (path[2] - path[0]) * 0.5f + Vector3.up * _jumpHeight;
            _characterAnim.SetTrigger("JumpHigh");
            // The look target keeps the model's own y, so it turns only around the vertical axis.
            _characterAnim.transform.DOLookAt(new Vector3(path[2].x, _characterAnim.transform.position.y, path[2].z), 0.16f).SetLink(_characterAnim.gameObject);
            // The Catmull-Rom path starts 0.3 seconds after the trigger and the turn.
            _character.DOPath(path, _jumpTime, PathType.CatmullRom).SetEase(Ease.InOutQuad).SetDelay(0.3f).SetLink(_character.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09005.ogg", Token, false);
                cloud.GetComponentInChildren<Animator>().SetTrigger("Bounce");
                _sceneCamera.transform.parent.DOMove(_character.position + _cameraOffset, 0.5f).SetDelay(0.1f).SetLink(_sceneCamera.gameObject);
                // Pads the callback so it fires 0.92 seconds after the path starts; with _jumpTime
                // at 0.45 it waits another 0.47 seconds, and a longer jump calls back at once.
                if (_jumpTime < 0.92f)
                {
                    AddTimeOut(() =>
                    {
                        callback?.Invoke();
                    }, 0.92f - _jumpTime);
                }
                else
                {
                    callback?.Invoke();
                }
            });
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            // Both effects start at the item and take the same 1-second tween, so only the second
            // one's completion carries the sequence on.
            _itemEffect1.position = item.transform.position;
            ShowCloud(_cloudList[0], _itemEffect1, null);
            _itemEffect2.position = item.transform.position;
            ShowCloud(_cloudList[1], _itemEffect2, () =>
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09004.ogg", Token, false);
                AddTimeOut(() =>
                {
                    // Detaches the character from whatever it rode before, so the path moves it in
                    // world space and not with a bouncing cloud.
                    _character.SetParent(_view.GamePrefab.transform);
                    Jump(_cloudList[0], () =>
                    {
                        Jump(_cloudList[1], () =>
                        {
                            // Parents the character to a fixed nested child of the second cloud so
                            // it rides that cloud. This relies on that hierarchy depth existing.
                            _character.SetParent(_cloudList[1].GetChild(0).GetChild(0).GetChild(0).GetChild(3));
                            // Drops the used pair so the next answer targets the next two clouds.
                            _cloudList.RemoveRange(0, 2);
                            if (_cloudList.Count > 0)
                            {
                                _characterAnim.transform.DOLocalRotate(_characterOriginalRot, 0.3f).SetDelay(0.1f).SetLink(_characterAnim.gameObject).OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                });
                            }
                            else
                            {
                                _characterAnim.transform.DOLocalRotate(_characterOriginalRot, 0.3f).SetDelay(0.1f).SetLink(_characterAnim.gameObject).OnComplete(() =>
                                {
                                    // This final move targets the camera itself, not the parent
                                    // that Jump moves.
                                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 0.8f).SetLink(_sceneCamera.gameObject);
                                    _characterAnim.SetTrigger("Happy");
                                    base.OnAnswerRight(item);
                                });
                            }
                        });
                    });
                }, 0.3f);
            });
        }
    }
}
