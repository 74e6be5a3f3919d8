/*
 * Places each answer item over a randomly chosen apple. On a correct answer it flies that apple
 * along a raised three-point path into the next drop slot, scales it to the slot's scale, and
 * parents it to the basket point. Answered apples leave the pool, so later rounds choose among the
 * rest. On the final round every remaining apple is sent to the following slots, and the basket
 * moves to its show point after a 1.5 second delay before the base OnAnswerRight runs.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0103Block : HsGameBaseBlock
    {
        private Vector3[] _path = new Vector3[3];
        private List<Transform> _appleAllLists = new List<Transform>();
        private List<Transform> _currentAppleLists = new List<Transform>();
        /// <summary>
        /// Drop slots are used in order, one per answered apple and then one per apple swept in at
        /// the end.
        /// </summary>
        private List<Transform> _endLists = new List<Transform>();
        private int _currentIndex;      //当前击中物体索引
        public const string NAME = "HsLeiZu0103Block";
        private Camera _targetCamera;
        private Transform _basketPoint;
        private Transform _itemAll;
        private Transform _endAll;
        private Transform _basket;
        private Transform _basketShowPoint;

        protected override void InitGameData()
        {
            base.InitGameData();
            foreach (Transform item in _itemAll)
            {
                _appleAllLists.Add(item);
            }
            foreach (Transform item in _endAll)
            {
                _endLists.Add(item);
            }
        }
        protected override void InitItems(List<string> words)
        {
            _currentAppleLists.Clear();
            //获取随机苹果
            while (_currentAppleLists.Count < Items.Length)
            {
                var index = Random.Range(0, _appleAllLists.Count);
                Transform item = _appleAllLists[index];
                if (!_currentAppleLists.Contains(item))
                {
                    _currentAppleLists.Add(item);
                }
            }
            for (int i = 0; i < Items.Length; i++)
            {
                // Each item is positioned over its apple by projecting the apple through the
                // camera; the apple at list index i belongs to item i.
                var pos = OnSetPos(_currentAppleLists[i].position,_targetCamera);
                Items[i].transform.position = pos;
            }
            base.InitItems(words);
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _basketPoint = FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子/targetPos");
            _itemAll = FindObjectInGame<Transform>("苹果");
            _endAll = FindObjectInGame<Transform>("苹果落点");
            _basket = FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子");
            _basketShowPoint = FindObjectInGame<Transform>("篮子展示点");
        }
        /// <summary>
        /// Builds a linear path whose middle point sits 85% of the way to the end, lifted by 0.9
        /// and at the end's z; for start (0,0,0) and end (2,1,4) the middle point is (1.7,1.75,4).
        /// </summary>
        private Vector3[] OnSetPath(Vector3 startPos, Vector3 endPos)
        {
            Vector3[] path = new Vector3[3];
            var b = (endPos - startPos) * 0.85f + startPos;
            b.y += 0.9f;
            b.z = endPos.z;
            path[0] = startPos;
            path[1] = b;
            path[2] = endPos;
            return path;
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            var apple = _currentAppleLists[System.Array.IndexOf(Items, item)];
            _path = OnSetPath(apple.position, _endLists[_currentIndex].position);
            apple.DOScale(_endLists[_currentIndex].localScale, 1).SetLink(apple.gameObject);
            apple.DOPath(_path, 1, PathType.Linear, PathMode.Full3D, 10).SetLink(apple.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0103001.ogg",Token);
                // Removing the apple keeps the final sweep and later InitItems from moving or
                // picking it again.
                _appleAllLists.Remove(apple);
                apple.parent = _basketPoint;
                _currentIndex++;
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    // The counter is shared by all completion callbacks: each one parents the pool
                    // entry at the counter's current value and then advances it.
                    int count = 0;
                    for (int i = 0; i < _appleAllLists.Count; i++)
                    {
                        Vector3[] path = new Vector3[3];
                        path = OnSetPath(_appleAllLists[i].position, _endLists[_currentIndex].position);
                        _appleAllLists[i].DOScale(_endLists[_currentIndex].localScale, 1).SetLink(_appleAllLists[i].gameObject);
                        _appleAllLists[i].DOPath(path, 1, PathType.Linear, PathMode.Full3D, 10).SetLink(_appleAllLists[i].gameObject).OnComplete(() =>
                        {
                            _appleAllLists[count].SetParent(_basketPoint);
                            count++;
                        });
                        _currentIndex++;
                    }
                    // The 1.5 second delay lets the one-second apple tweens finish before the
                    // basket moves.
                    _basket.DOMove(_basketShowPoint.position, 1).SetDelay(1.5f).SetLink(_basket.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                    return;
                }
                base.OnAnswerRight(item);
            });
        }
    }
}
