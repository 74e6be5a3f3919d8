/*
 * Runs a round-based pick game in which each answer widget is pinned over a scene prop, and a
 * correct pick flies that prop along a curved path into a bag on the camera. FindGameObject
 * gathers every child of 道具 into _itemList. InitItems applies OutOfOrder and pairs the first four
 * props with the widgets. OnAnswerRight removes the used prop from that shared list, so later
 * rounds and the final clean-up only see props still in play. The bag's animator controller is
 * loaded asynchronously at game start, and after the last round the bag moves to a marked spot and
 * shakes before the base completion runs.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0503Block : HsGameBaseBlock
    {
        private Camera _targetCamera;
        private Transform _endPosition;
        private Animator _bagAnim;
        private Transform _bagMovePos;
        private Transform _itemAll;
        /// <summary>
        /// Fraction of the start-to-end distance at which GetPath places the middle waypoint; the
        /// two offsets then lift it along the end point's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 1f;
        private readonly float _offestZ = 0.5f;

        public const string NAME = nameof(HsQiJiGuang0503Block);
        private List<Transform> _currentItems = new List<Transform>();
        /// <summary>
        /// Three-waypoint buffer overwritten by every GetPath call.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _itemList = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _endPosition = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _bagMovePos = FindObjectInGame<Transform>("Camera/sp");
            _itemAll = FindObjectInGame<Transform>("道具");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQiJiGuang0503ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block can be torn down while the load is awaited, and the bag animator must not
            // be touched after that.
            if (Destroyed)
            {
                return;
            }

            if (res != null)
            {
                // If the load fails, the bag keeps whatever controller it already had.
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            _itemList.OutOfOrder();

            // Needs at least four props left in _itemList, and Items.Length must not exceed four
            // because widgets index into _currentItems.
            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                // Each widget is placed where OnSetPos maps the prop's world position for the
                // scene camera, so the widget sits over its prop.
                Items[i].transform.position = OnSetPos(_currentItems[i].position, _targetCamera);
                ((HsQiJiGuang0503ItemWidget)Items[i]).SetItem(_currentItems[i]);
            }

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsQiJiGuang0503ItemWidget)itemBase;
            item.SpecialHide();
            // Removing the prop here keeps it out of later InitItems calls and out of the final
            // shrink loop.
            _itemList.Remove(item.Effect);
            _currentRoundCount++;
            // The Put trigger fires 0.8s in, while the prop is still on its 1.2s flight.
            AddTimeOut(() =>
            {
                PlayPutBagSound();
                _bagAnim.SetTrigger("Put");
            }, 0.8f);

            item.Effect.gameObject.SetLayer(0, true);
            GetPath(item.Effect.position, _endPosition.position);
            // The shrink runs from 0.5s to 1.2s, so the prop reaches zero scale just as the path
            // ends.
            item.Effect.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.Effect.gameObject);
            item.Effect.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                // On the last round the remaining props shrink away. The bag then moves, rotates
                // and scales to _bagMovePos over 0.8–1.8s and shakes when it arrives, and base
                // completion follows 2.3s after the flight.
                if (_currentRoundCount == RoundCount)
                {
                    for (int i = 0; i < _itemList.Count; i++)
                    {
                        _itemList[i].transform.DOScale(0, 0.3f).SetLink(_itemList[i].gameObject);
                    }

                    _bagAnim.transform.DOScale(_bagMovePos.localScale, 1f).SetDelay(0.8f)
                        .SetLink(_bagAnim.gameObject);
                    _bagAnim.transform.DORotate(_bagMovePos.eulerAngles, 1f).SetDelay(0.8f)
                        .SetLink(_bagAnim.gameObject);
                    _bagAnim.transform.DOMove(_bagMovePos.position, 1f).SetDelay(0.8f)
                        .SetLink(_bagAnim.gameObject).OnComplete(() => _bagAnim.SetTrigger("Shake"));
                    AddTimeOut(() => base.OnAnswerRight(item), 2.3f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            // With start (0,0,0) and end (10,0,0), trans is (8,0,0), and the middle waypoint is
            // then offset 1 along the end point's up and 0.5 along its forward; the CatmullRom
            // path passes through it.
            Vector3 trans = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = trans + _endPosition.up * _offestY + _endPosition.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
