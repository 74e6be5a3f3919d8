/*
 * Runs a sorting game over twelve targets drawn from a pot group and a stool group. At game start
 * RandomTargetList fixes a random order of targets. Each round, InitItems gives the matching
 * answer item that round's target and gives the other items distractor models chosen by
 * GetOtherItemKind. A right answer moves the chosen item onto the current target and then advances
 * the round. After the last round the camera moves to an end point before the base handling runs,
 * so the game only continues once each move finishes.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
using static Hotfix.Audio;
using System.Collections.Generic;
namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 陶器 木具 判断
    /// 孟母二 02
    /// </summary>
    public class HsMengMu0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsMengMu0202Block";

        Camera _sceneCamera;
        Transform _cameraEndPoint;
        Transform _potParent;
        Transform _stoolParent;
        Transform[] _potKindList;
        Transform[] _stoolKindList;

        /// <summary>
        /// Holds the targets in round order; InitItems reads it by _currentRoundCount, so it covers
        /// up to twelve rounds.
        /// </summary>
        List<Transform> _sortTargetList;
        Transform _currentTarget;
        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            var item = AddWidget<HsMengMu0202ItemWidget>(tran);
            Items[index] = item;

            // Each item's anchor is the child with the same index under this container, so the
            // container needs at least as many children as there are items.
            var parent = FindObjectInGame<Transform>("工具");
            item.SetPos(parent.GetChild(index));
            // The anchor's world position is mapped through OnSetPos with the scene camera to
            // place the item widget.
            item.transform.position = OnSetPos(item.ItemPos.position, _sceneCamera);
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _sortTargetList = new List<Transform>();
            RandomTargetList();
        }

        protected override void InitItems(List<string> words)
        {
            // Models are assigned first, and base.InitItems then runs with the same words.
            _currentTarget = _sortTargetList[_currentRoundCount];

            var kindList = GetOtherItemKind(_currentTarget);
            for (int i = 0; i < Items.Length; i++)
            {
                var item = (HsMengMu0202ItemWidget)Items[i];

                // Only the item whose word is the current word gets the real target. Every other
                // item takes the next entry of kindList, which holds three entries, so at most
                // three items can be distractors.
                if (words[i] == _currentWord.WORD)
                {
                    item.SetItem(_currentTarget);
                }
                else
                {
                    var otherKind = kindList[0];
                    item.SetItem(otherKind);
                    kindList.Remove(otherKind);
                }
            }

            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsMengMu0202ItemWidget)itemBase;
            item.SpecialHide();

            item.MoveToTarget(_currentTarget, () =>
            {
                // The round advances only inside the move callback, so _currentTarget stays the
                // right target during the animation.
                _currentRoundCount++;

                if (_currentRoundCount >= RoundCount)
                {
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                     .SetLink(_sceneCamera.gameObject)
                    .OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        private void RandomTargetList()
        {
            _sortTargetList.Clear();

            var potList = new List<Transform>();
            var stoolList = new List<Transform>();
            // Children are added from last to first, so taking a list's last entry yields children
            // in ascending index order. For example, pots p0, p1, p2 are listed as [p2, p1, p0]
            // and p0 is taken first. Both lists use the pot count, so the stool group needs at
            // least as many children as the pot group.
            for (int i = _potParent.childCount - 1; i >= 0; i--)
            {
                potList.Add(_potParent.GetChild(i));
                stoolList.Add(_stoolParent.GetChild(i));
            }

            for (int i = 0; i < 12; i++)
            {
                Transform pos = null;
                int kind = 0;
                // When one list runs out, the other kind is forced; otherwise Range(0, 2) picks 0
                // or 1, because its integer upper bound is excluded. Twelve picks need twelve
                // children in total across both lists.
                if (potList.Count <= 0)
                {
                    kind = 1;
                }
                else if (stoolList.Count <= 0)
                {
                    kind = 0;
                }
                else
                {
                    kind = UnityEngine.Random.Range(0, 2);
                }
                switch (kind)
                {
                    case 0:
                        pos = potList[potList.Count - 1];
                        _sortTargetList.Add(pos);
                        potList.Remove(pos);
                        break;
                    case 1:
                        pos = stoolList[stoolList.Count - 1];
                        _sortTargetList.Add(pos);
                        stoolList.Remove(pos);
                        break;
                }
            }
        }

        private List<Transform> GetOtherItemKind(Transform target)
        {
            var items = new List<Transform>();
            // The distractor pool depends on the target's group. For a pot target it holds one
            // random pot kind and both stool kinds; for a stool target it holds one random stool
            // kind and two random pot kinds, which may be the same.
            if (target.parent == _potParent)
            {
                items.Add(_potKindList[UnityEngine.Random.Range(0, _potKindList.Length)]);
                items.Add(_stoolKindList[0]);
                items.Add(_stoolKindList[1]);
            }
            else
            {
                items.Add(_stoolKindList[UnityEngine.Random.Range(0, _stoolKindList.Length)]);
                items.Add(_potKindList[UnityEngine.Random.Range(0, _potKindList.Length)]);
                items.Add(_potKindList[UnityEngine.Random.Range(0, _potKindList.Length)]);
            }

            var result = new List<Transform>();
            // Three random draws without replacement shuffle the three-entry pool into the
            // returned order.
            for (int i = 0; i < 3; i++)
            {
                var index = items[UnityEngine.Random.Range(0, items.Count)];
                result.Add(index);
                items.Remove(index);
            }

            return result;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _potParent = FindObjectInGame<Transform>("陶罐");
            _stoolParent = FindObjectInGame<Transform>("木具");

            _potKindList = new Transform[3];
            _potKindList[0] = FindObjectInGame<Transform>("陶罐/陶碗");
            _potKindList[1] = FindObjectInGame<Transform>("陶罐/新汉字-孟母关卡2-罐子02");
            _potKindList[2] = FindObjectInGame<Transform>("陶罐/新汉字-孟母关卡2-罐子03 (2)");

            _stoolKindList = new Transform[2];
            _stoolKindList[0] = FindObjectInGame<Transform>("木具/长凳");
            _stoolKindList[1] = FindObjectInGame<Transform>("木具/新汉字-孟母关卡2-凳子02");
        }
    }
}
