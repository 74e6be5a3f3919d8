/*
 * Runs a round-based stone-laying game. FindGameObject collects the scattered stones and the child
 * slots of a target assembly. InitItems reorders the stones and pins four item widgets over the
 * first four. Each right answer flies that widget's stone along a two-point arc into the slot
 * indexed by `_currentRoundCount` and then reveals that slot. After the last round, every leftover
 * stone vanishes behind a copy of the vanish effect and the assembly moves to the display point
 * before the base handler runs.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0202Block: HsGameBaseBlock
    {
        /// <summary>
        /// Height added to the arc's waypoint. With start (0,0,0) and end (10,0,0), the waypoint
        /// becomes (8,2.5,0).
        /// </summary>
        private readonly float _high = 2.5f;
        /// <summary>
        /// Fraction of the straight start-to-end line where the arc's waypoint sits before it is
        /// lifted by `_high`.
        /// </summary>
        private readonly float _scale = 0.8f;

        private Camera _targetCamera;
        private Transform _rightRoot;
        private Transform _itemAll;
        private Transform _showPoint;
        private List<Transform> _currentShowItemLists = new ();
        private GameObject _dispearEffect;
        /// <summary>
        /// Shared waypoint buffer that GetPath refills and DOPath reads on each answer.
        /// </summary>
        private Vector3[] _paths = new Vector3[2];
        private List<Transform> _itemAllLists = new ();
        private List<Transform> _itemAllRightLists = new ();
       
        public const string NAME = "HsXiuChangCheng0202Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _rightRoot = FindObjectInGame<Transform>("新汉字-曹冲关卡-木车");
            _itemAll = FindObjectInGame<Transform>("散落砖块");
            _showPoint = FindObjectInGame<Transform>("展示点");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            foreach (Transform item in _itemAll)
            {
                _itemAllLists.Add(item);
            }
            // Slot order matters: the child at index i is revealed on round i, so the assembly
            // needs at least RoundCount children.
            foreach (Transform item in _rightRoot)
            {
                _itemAllRightLists.Add(item);
            }
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXiuChangCheng0202ItemWidget>(tran);
        }
        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();

            // The list is reordered in place before picking, so the four shown stones come from
            // the front of the reordered list.
            _itemAllLists.OutOfOrder();
           
            // Needs at least four scattered stones, or the indexer throws.
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemLists.Add(_itemAllLists[i]);
            }
           
            // Items.Length must not exceed four, since each widget indexes
            // `_currentShowItemLists`.
            for (int i = 0; i < Items.Length; i++)
            {
                // Places the widget at OnSetPos of its stone's world position for the scene
                // camera, then binds the stone to the widget.
                Items[i].transform.position = OnSetPos(_currentShowItemLists[i].position, _targetCamera);
                (Items[i] as HsXiuChangCheng0202ItemWidget).SetItem(_currentShowItemLists[i]);
            }
            base.InitItems(words);
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsXiuChangCheng0202ItemWidget item = itemBase as HsXiuChangCheng0202ItemWidget;
            item.SpecialHide();
            item.Stone.gameObject.SetLayer(0, true);
            // GetPath's return value is unused; it writes into `_paths`, which the DOPath call
            // below reads.
            GetPath(item.Stone.position,  _itemAllRightLists[_currentRoundCount]);
            // The 0.2 s delay plus 1 s duration ends together with the 1.2 s path tween.
            item.Stone.DOScale(0.8f, 1f).SetDelay(0.2f).SetLink(item.Stone.gameObject);
            item.Stone.DORotate(_itemAllRightLists[_currentRoundCount].eulerAngles, 1f).SetDelay(0.2f).SetLink(item.Stone.gameObject);
            item.Stone.DOPath(_paths, 1.2f, PathType.Linear, PathMode.Full3D).SetLink(item.Stone.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0202001.ogg", Token, false); 
                // Hides the flown stone by zero scale; the slot child activated next takes its
                // place.
                item.Stone.localScale = Vector3.zero;

                _itemAllRightLists[_currentRoundCount].gameObject.SetActive(true);
            
                // Dropping the placed stone leaves only unused stones in the list for the final
                // cleanup.
                _itemAllLists.Remove(item.Stone);
                // Incremented only after the slot at the old index has been activated.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    // The last leftover reuses the original effect object, and every other
                    // leftover gets a clone under the same parent. With three leftovers, two
                    // clones are made.
                    for (int i = 0; i < _itemAllLists.Count; i++)
                    {
                        if (i == _itemAllLists.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllLists[i].transform.position;
                            
                            App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            GameObject dispearEffect = GameObject.Instantiate(_dispearEffect,_itemAllLists[i].transform.position,Quaternion.identity,_dispearEffect.transform.parent);
                            App.Main.EffectManager.PlayHolders(dispearEffect.name,dispearEffect);
                        }
                        _itemAllLists[i].transform.localScale = Vector3.zero;
                    }
                    _rightRoot.transform.DORotate(_showPoint.eulerAngles, 1f).SetDelay(0.8f).SetLink(_rightRoot.gameObject);    
                    _rightRoot.transform.DOScale(_showPoint.localScale, 1f).SetDelay(0.8f).SetLink(_rightRoot.gameObject);
                    // The base handler runs only when the move finishes; the return below keeps it
                    // from also running at the end of the callback.
                    _rightRoot.transform.DOMove(_showPoint.position, 1f).SetDelay(0.8f).SetLink(_rightRoot.gameObject).OnComplete(()=>base.OnAnswerRight(item));
                    return;
                }

                base.OnAnswerRight(item);
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            Vector3 targetMiddle = (endPos.position - starPos) * _scale + starPos;
            _paths[0] = targetMiddle + Vector3.up * _high;
            _paths[1] = endPos.position;
           
            return _paths;
        }
    }

    public class HsXiuChangCheng0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone { get; private set; }

        protected HsXiuChangCheng0202ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Makes the stone the widget's shake target, with shake vector (5,0,5) in place of the
        /// base widget's defaults.
        /// </summary>
        public void SetItem(Transform item)
        {
            Stone = item;
            _shakeVec3 = new Vector3(5, 0, 5);
            _shakeTran = item;
        }
    }
}
