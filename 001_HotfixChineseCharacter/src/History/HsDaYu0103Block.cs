/*
 * Runs a cloud-hopping round that uses one cloud per correct answer. InitGameData puts the
 * character on a starting cloud chosen from RoundCount and trims the list so one cloud remains for
 * each round. Each correct answer flies the effect to _cloudList[0], reveals that cloud, jumps the
 * character onto it, parents the character to it and removes it from the list. After the last
 * cloud, the character makes a higher jump to _endPoint, the background is detached from the
 * camera, the camera moves to its end point and the Happy trigger fires.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0103Block : HsGameBaseBlock
    {
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _backGround;
        private Transform _startCloud;
        private Transform _cloudParent;
        private Transform _endPoint;
        private Transform _character;
        private Transform _itemEffect;
        private Animator _characterAnim;
        /// <summary>
        /// Filled with the cloud parent's children in order and all of them hidden. InitGameData's
        /// index arithmetic treats the list as holding 18 entries.
        /// </summary>
        private List<Transform> _cloudList = new List<Transform>();
        private readonly float _jumpHeight = 0.5f;
        private readonly float _jumpTime = 0.65f;
        private Vector3 _cameraOffset;
        private Vector3 _characterOriginalRot;
        public const string NAME = nameof(HsDaYu0103Block);

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Stores the camera's own offset to the character at init; it is reapplied after each
            // landing and used once to place the camera on the starting cloud.
            _cameraOffset = _sceneCamera.transform.position - _character.position;
            _characterOriginalRot = _characterAnim.transform.localEulerAngles;
            // Picks the cloud just before the last RoundCount entries as the start. With
            // RoundCount 5 it activates index 12, places the character 0.25 above it, then removes
            // indices 0 to 12, leaving five clouds for five rounds.
            _cloudList[18 - RoundCount - 1].gameObject.SetActive(true);
            _character.position = _cloudList[18 - RoundCount - 1].position + Vector3.up * 0.25f;
            _sceneCamera.transform.position = _character.position + _cameraOffset;
            _cloudList.RemoveRange(0, 18 - RoundCount);
            _itemEffect = _itemEffectTrans[0];
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("结束点/endPoint");
            // The background is found under the camera and follows its moves until the finale
            // reparents it.
            _backGround = FindObjectInGame<Transform>("Camera/Camera/通用背景");
            _startCloud = FindObjectInGame<Transform>("起始点");
            _cloudParent = FindObjectInGame<Transform>("云");
            _endPoint = FindObjectInGame<Transform>("结束点/Endpoint");
            _character = FindObjectInGame<Transform>("多宝");
            _characterAnim = FindObjectInGame<Animator>("多宝/多宝");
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

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            Transform cloud = _cloudList[0];
            Vector3 newPos = OnSetPos(cloud.position, _sceneCamera);
            newPos.z = -50;
            PlayItemEffectFlySound();
            _itemEffect.position = item.transform.position;
            // Switching the effect off and then on restarts it, even if it is still active from
            // the previous answer.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(newPos, 1f).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09004.ogg", Token, false);
                cloud.gameObject.SetActive(true);
                AddTimeOut(() =>
                {
                    // Builds an arc peaking _jumpHeight above the midpoint. From (0,0,0) to a
                    // cloud at (2,0,0) the points are (0,0,0), (1,0.75,0) and (2,0.25,0).
                    Vector3[] path = { _character.position, Vector3.zero, cloud.position + Vector3.up * 0.25f };
                    path[1] = path[0] + (path[2] - path[0]) * 0.5f + Vector3.up * _jumpHeight;
                    // Detaches the character from the previous cloud so the path runs in world
                    // space.
                    _character.SetParent(_view.GamePrefab.transform);
                    _characterAnim.transform.DOLookAt(path[2], 0.3f).SetLink(_characterAnim.gameObject);
                    _characterAnim.SetTrigger("Jump");
                    _character.DOPath(path, _jumpTime, PathType.CatmullRom).SetEase(Ease.InOutQuad).SetLink(_character.gameObject).OnComplete(() =>
                    {
                        Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09005.ogg", Token, false);
                        // Parents the character to a fixed nested child of the landed cloud so it
                        // rides the cloud's Bounce animation.
                        _character.SetParent(cloud.GetChild(0).GetChild(0).GetChild(0).GetChild(3));
                        cloud.GetComponentInChildren<Animator>().SetTrigger("Bounce");
                        // Removes the landed cloud so the next answer's _cloudList[0] is the next
                        // cloud.
                        _cloudList.RemoveAt(0);
                        _sceneCamera.transform.DOMove(_character.position + _cameraOffset, 0.5f).SetLink(_sceneCamera.gameObject);
                        if (_cloudList.Count > 0)
                        {
                            _characterAnim.transform.DOLocalRotate(_characterOriginalRot, 0.3f).SetDelay(0.3f).SetLink(_characterAnim.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }
                        else
                        {
                            // The final hop goes to _endPoint with a fixed arc 1 unit above the
                            // midpoint and starts 0.3 seconds after the turn.
                            Vector3[] _path = { _character.position, Vector3.zero, _endPoint.position };
                            _path[1] = _path[0] + (_path[2] - _path[0]) * 0.5f + Vector3.up * 1f;
                            _characterAnim.transform.DOLookAt(_path[2], 0.3f).SetLink(_characterAnim.gameObject);
                            _characterAnim.SetTrigger("Jump");
                            _character.DOPath(_path, _jumpTime, PathType.CatmullRom).SetEase(Ease.InOutQuad).SetDelay(0.3f).SetLink(_character.gameObject).OnComplete(() =>
                            {
                                _characterAnim.transform.DOLocalRotate(_characterOriginalRot, 0.3f).SetDelay(0.1f).SetLink(_characterAnim.gameObject).OnComplete(() =>
                                {
                                    // Reparenting the background out from under the camera keeps
                                    // it in place while the camera moves to the end point.
                                    _backGround.SetParent(_view.GamePrefab.transform.parent);
                                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 0.8f).SetLink(_sceneCamera.gameObject);
                                    _characterAnim.SetTrigger("Happy");
                                    base.OnAnswerRight(item);
                                });
                            });
                        }
                    });
                }, 0.3f);
            });
        }
    }
}
