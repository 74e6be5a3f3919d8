/*
 * Plays a cloud-hopping sequence in which each right answer sends an item effect to the next
 * hidden cloud, shows that cloud, and jumps the character onto it. Clouds are collected in child
 * order and consumed from the front of `_cloudList`, so the list's count tells whether the final
 * cloud has been reached. After each hop the camera follows the character using the offset
 * captured in InitGameData. After the last cloud the character leaps toward the end point, shrinks
 * and hides, and the camera moves to its end point. The base right-answer handling runs only when
 * these tweens finish.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

    public class HsTaoYuanMing0505Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        /// <summary>
        /// Extra height added to the hop's middle control point, which lifts the arc above the
        /// straight line to the cloud.
        /// </summary>
        private readonly float _jumpHeight = 0.6f;
        private readonly float _jumpTime = 0.6f;
        /// <summary>
        /// Seconds after the final leap starts before the character is hidden. The leap runs 0.3 +
        /// 1.2 = 1.5 s, so the character disappears at 1.38 s, just before the path ends.
        /// </summary>
        private readonly float _hideDelay = 1.38f;
        /// <summary>
        /// Local rotation of the animated model, captured once in InitGameData and restored after
        /// every hop except the last.
        /// </summary>
        private Vector3 _characterOriginalRot;

        #region GameObject
        public const string NAME = "HsTaoYuanMing0505Block";
        private Camera _sceneCamera;
        private Transform _cloudParent;
        private List<Transform> _cloudList = new List<Transform>();
        private Transform _endPoint;
        private Transform _character;
        private Animator _characterAnim;
        private Transform _cameraEndPoint;
        private Vector3 _cameraOffset;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera/Camera");
            _cloudParent = FindObjectInGame<Transform>("云");
            _endPoint = FindObjectInGame<Transform>("终点特效 (1)/穿过去点");
            _character = FindObjectInGame<Transform>("起始点/汉字@白云_互动_抖动_1 (1)/Point001/Point002/Point006/多宝");
            _characterAnim = FindObjectInGame<Animator>("起始点/汉字@白云_互动_抖动_1 (1)/Point001/Point002/Point006/多宝/多宝_NOani_0");
            _cameraEndPoint = FindObjectInGame<Transform>("Camera/endPoint (1)");

            // Every cloud starts hidden and is only shown when its answer is given, in child
            // order.
            for (var i = 0; i < _cloudParent.childCount; i++)
            {
                _cloudList.Add(_cloudParent.GetChild(i));
                _cloudList[i].gameObject.SetActive(false);
            }
        }
        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Fog is set from 25 to 65 units in white.
            RenderSettings.fog = true;
            RenderSettings.fogColor = Color.white;
            RenderSettings.fogStartDistance = 25f;
            RenderSettings.fogEndDistance = 65f;
            _itemEffectTran = _itemEffectTrans[0];
            // Camera-to-character offset. Example: camera at (0,5,-10) and character at (0,0,0)
            // give (0,5,-10); after a landing at (3,1,2) the camera moves to (3,6,-8).
            _cameraOffset = _sceneCamera.transform.position - _character.position;
            _characterOriginalRot = _characterAnim.transform.localEulerAngles;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The first remaining cloud is always the target, because each finished hop removes it
            // from the front of the list.
            var cloud = _cloudList[0];
            var pos = OnSetPos(cloud.position, _sceneCamera);
            // Z is forced to -50 after OnSetPos converts the cloud position for the camera.
            pos.z = -50;
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            // Turning the effect off and then on runs its enable logic again, even if it is still
            // active from the previous answer.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(pos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("historystory.seg/audio/sound/hdty09004.ogg", Token);
                cloud.gameObject.SetActive(true);
                var path = new Vector3[3];
                path[0] = _character.position;
                path[2] = cloud.position + Vector3.up * 0.25f;
                // Control point 40% of the way along plus the jump height. Example: start (0,0,0)
                // and cloud (5,0,0) give end (5,0.25,0) and middle (2,0.7,0).
                path[1] = path[0] + (path[2] - path[0]) * 0.4f + Vector3.up * _jumpHeight;
                // The character is moved to the game prefab before the world-space path, so the
                // old parent's transform does not carry it.
                _character.SetParent(_view.GamePrefab.transform);
                // Both the turn and the path wait 0.3 s. The Jump trigger fires as the turn
                // starts, which keeps the animation in step with the hop.
                _characterAnim.transform.DOLookAt(path[2], 0.3f).SetDelay(0.3f).SetLink(_characterAnim.gameObject).OnStart(() =>
                {
                    _characterAnim.SetTrigger("Jump");
                });
                _character.DOPath(path, _jumpTime, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.3f).SetEase(Ease.InQuad).SetLink(_character.gameObject).OnComplete(() =>
                {
                    // The character is attached to a nested child of the cloud so it rides the
                    // cloud's Bounce animation. This needs at least that depth of children.
                    _character.SetParent(cloud.GetChild(0).GetChild(0).GetChild(0).GetChild(3));
                    cloud.GetComponentInChildren<Animator>().SetTrigger("Bounce");
                    Sound.PlayAsync("historystory.seg/audio/sound/hdty09005.ogg", Token);
                    // Removing the landed cloud is what advances to the next target, and an empty
                    // list marks the final hop.
                    _cloudList.RemoveAt(0);
                    _sceneCamera.transform.DOMove(_character.position + _cameraOffset, 0.5f).SetLink(_sceneCamera.gameObject);
                    if (_cloudList.Count <= 0)
                    {
                        var path1 = new Vector3[3];
                        path1[0] = _character.position;
                        path1[2] = _endPoint.position;
                        // The control point for the final leap sits at 20% of the distance to the
                        // end point and 0.55 above it.
                        path1[1] = path1[0] + (path1[2] - path1[0]) * 0.2f + Vector3.up * 0.55f;
                        // The turn toward the end point is constrained to the Y axis.
                        _characterAnim.transform.DOLookAt(path1[2], 0.3f, AxisConstraint.Y).SetLink(_characterAnim.gameObject);
                        AddTimeOut(() =>
                        {
                            _characterAnim.SetTrigger("TakeOff");
                        }, 0.1f);
                        // The character shrinks to half size between 0.8 s and 1.6 s. It is hidden
                        // by the 1.38 s timeout, part way through the shrink.
                        _character.DOScale(0.5f, 0.8f).SetDelay(0.8f).SetLink(_character.gameObject);
                        AddTimeOut(() =>
                        {
                            _character.gameObject.SetActive(false);
                        }, _hideDelay);
                        _character.DOPath(path1, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.InQuad, 1).SetLink(_character.gameObject).SetDelay(0.3f).OnStart(() =>
                        {
                            // The character is detached from the cloud at leap start so the path
                            // is not moved by the bouncing cloud.
                            _character.SetParent(_view.GamePrefab.transform);
                        }).OnComplete(() =>
                        {
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 0.8f).SetLink(_sceneCamera.gameObject);
                            _character.gameObject.SetActive(false);
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        // After a non-final hop the model turns back to its original local
                        // rotation, so each jump starts from the same facing.
                        _characterAnim.transform.DOLocalRotate(_characterOriginalRot, 0.3f).SetDelay(0.3f).SetLink(_characterAnim.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                });
            });
        }
    }
}
