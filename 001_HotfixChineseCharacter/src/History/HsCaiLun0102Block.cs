/*
 * Each correct pick flies one shared effect object from the picked item toward the current round's
 * source transform. That source then moves along a curved three-point path into its matching slot
 * on the board, taking on the slot's scale and rotation. Sources and slots are paired by round
 * index, and _currentRoundCount advances only when the path tween ends. On the last round the
 * camera glides to an end point before the base class finishes the answer.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 划过关第一轮，蔡伦的汉字挂在木板上
    /// </summary>
    public class HsCaiLun0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaiLun0102Block";

        private Camera _sceneCamera;

        private Transform _oriAll;

        private Transform _endAll;

        private Transform _cameraEndPoint;

        /// <summary>
        /// Filled once in InitGameData from the children of _endAll, so sources later reparented
        /// under _endAll are not added to it.
        /// </summary>
        private List<Transform> _endLists = new List<Transform>();

        private List<Transform> _oriLists = new List<Transform>();

        private Transform _itemEffectTran;

        /// <summary>
        /// 平滑路线
        /// </summary>
        private Vector3[] _path = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // Iterating a Transform yields its direct children in sibling order, so child i of
            // _oriAll pairs with child i of _endAll; each parent needs at least RoundCount
            // children, or the round index runs past the list.
            foreach (var ori in _oriAll)
            {
                _oriLists.Add((Transform)ori);
            }

            foreach (var end in _endAll)
            {
                _endLists.Add((Transform)end);
            }
        }

         protected override void FindGameObject()
         {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _oriAll = FindObjectInGame<Transform>("竹简");
            _endAll = FindObjectInGame<Transform>("新汉字-蔡伦关卡-木板");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        private void OnSetPath(Vector3 startPos, Vector3 endPos)
        {
            _path[0] = startPos;
            // The middle point sits 70% of the way to the end and one unit higher, bowing the path
            // upward; from (0,0,0) to (10,0,0) it is (7,1,0).
            _path[1] = (endPos - startPos) * 0.7f + startPos + new Vector3(0, 1f, 0);
            _path[2] = endPos;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
            // Turning the effect off and on again restarts whatever it plays on enable, so each
            // round replays it from the start.
            _itemEffectTran.gameObject.SetActive(true);
            var tran = _oriLists[_currentRoundCount];
            _itemEffectTran.DOMove(OnSetPos(tran.position, _sceneCamera), 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                OnSetPath(tran.position, _endLists[_currentRoundCount].position);
                // Reparenting first puts the source in the same space as the slot, so the slot's
                // localScale and localEulerAngles are valid targets, while SetParent keeps the
                // world position the path starts from.
                tran.SetParent(_endAll);
                tran.DOScale(_endLists[_currentRoundCount].localScale, 1.5f).SetLink(tran.gameObject);
                tran.DOLocalRotate(_endLists[_currentRoundCount].localEulerAngles, 1.5f).SetLink(tran.gameObject);
                tran.DOPath(_path, 1.5f).SetLink(tran.gameObject).OnComplete(() =>
                {
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }
    }
}
