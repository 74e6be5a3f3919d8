/*
 * Runs each correct answer in a piece-assembly round. The answered item is hidden, and a magic
 * effect flies from it toward the current loose part. That part then travels along a curved path
 * and turns to the pose of the matching placed part. Loose parts and their targets are paired by
 * child index, so the two containers found in FindGameObject need the same order and at least
 * RoundCount children each. _currentRoundCount picks the pair and advances only once the part
 * lands. The base answer handling then runs, and on the last round the camera first moves to its
 * end point.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsBinMaYong0102Block";
        Camera _sceneCamera;
        Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flying effect when the right-answer sound plays, so it does not stay
            // visible where it landed.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// A two-point path that GetPath fills in place before each DOPath call.
        /// </summary>
        private Vector3[] _paths = new Vector3[2];


        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemColorEffectFlySound();
            var posT = OnSetPos(_parts[_currentRoundCount].position, _sceneCamera);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(posT, 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                GetPath(_parts[_currentRoundCount].position, _partsPos[_currentRoundCount]);
                var layer = _parts[_currentRoundCount].gameObject.layer;
                // The part's layer is saved so it can fly on layer 0 and get its own layer back
                // when it lands.
                _parts[_currentRoundCount].gameObject.SetLayer(0, true);
                _parts[_currentRoundCount].DORotateQuaternion(_partsPos[_currentRoundCount].rotation, 1).SetLink(_parts[_currentRoundCount].gameObject);
                // CatmullRom through the raised midpoint gives an arc instead of a straight line.
                // The last argument sets the path resolution.
                _parts[_currentRoundCount].DOPath(_paths, 1, PathType.CatmullRom, PathMode.Full3D, 10)
                    .SetLink(_parts[_currentRoundCount].gameObject).OnComplete(() =>
                    {
                        _parts[_currentRoundCount].gameObject.SetLayer(layer, true);
                        // The round advances only after landing, so _currentRoundCount points at
                        // the same part in every callback above.
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            // On the final round, the camera waits 0.5 s, moves to the end point,
                            // and only then does the base handling run.
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                                .SetLink(_sceneCamera.gameObject).SetDelay(0.5f).OnComplete(() => { base.OnAnswerRight(item); });
                            return;
                        }

                        AddTimeOut(() => { base.OnAnswerRight(item); }, 0.2f);
                    });
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            // Example: a start of (0,0,0) and an end of (10,0,0) give a point 60% along at
            // (6,0,0), lifted one unit to (6,1,0), followed by the end (10,0,0). The returned
            // array is the _paths field itself, so callers can ignore the return value.
            var zhongjianPos = (endPos.position - starPos) * 0.6f + starPos;
            _paths[0] = zhongjianPos + Vector3.up;
            _paths[1] = endPos.position;
            return _paths;
        }

        private List<Transform> _parts = new List<Transform>();
        private List<Transform> _partsPos = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            var beginParts = FindObjectInGame<Transform>("散乱的竹简");
            for (int i = 0; i < beginParts.childCount; i++)
            {
                _parts.Add(beginParts.GetChild(i));
            }

            var endParts = FindObjectInGame<Transform>("摆好的竹简");
            for (int i = 0; i < endParts.childCount; i++)
            {
                _partsPos.Add(endParts.GetChild(i));
            }
        }
    }
}
