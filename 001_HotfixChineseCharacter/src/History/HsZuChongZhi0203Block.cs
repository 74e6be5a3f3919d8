/*
 * Runs a round in which four scene books, taken from the front of the book list after OutOfOrder,
 * back the item widgets, and each right answer flies its book into an animated bag. A right answer
 * removes the book from the list, fires the bag's "Put" trigger after 0.8 s and sends the book
 * along a three-point curve to the bag's drop point. On arrival the book is parented into the bag.
 * On the final round, 1.6 s later, every book still in the list vanishes with an effect, and the
 * bag moves to its show pose and shakes; only then does base handling run.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0203Block : HsGameBaseBlock
    {
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        public new const string NAME = "HsZuChongZhi0203Block";
        private Camera _targetCamera;
        private Transform _downTran;
        private Animator _bagAnim;
        private Transform _bagShowTran;
        private Transform _bookAll;
        private GameObject _dispearEffect;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;

        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZuChongZhi0203ItemWidget>(tran);
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }
        /// <summary>
        /// Not awaited by its caller. The loaded controller is wrapped in a new
        /// AnimatorOverrideController before the bag gets it, and nothing is set if the block was
        /// destroyed in the meantime.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (!Destroyed)
            {
                if (res != null)
                {
                    var cloneAnim = new AnimatorOverrideController(res.Result);
                    _bagAnim.runtimeAnimatorController = cloneAnim;

                }
            }
        }
        protected override void InitItems(List<string> words)
        {
            _currentBooks.Clear();
            _books.OutOfOrder();
            // Needs at least four books, and Items.Length must not exceed four, because each item
            // indexes _currentBooks.
            for (int i = 0; i < 4; i++)
            {
                _currentBooks.Add(_books[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                var pos = OnSetPos(_currentBooks[i].GetChild(0).position, _targetCamera);
                Items[i].transform.position = pos;
                (Items[i] as HsZuChongZhi0203ItemWidget).SetItem(_currentBooks[i]);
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
            HsZuChongZhi0203ItemWidget item = itemBase as HsZuChongZhi0203ItemWidget;
            item.SpecialHide();
            _currentRoundCount++;
            // Removing answered books leaves only unanswered ones for the end-of-game sweep below.
            _books.Remove(item.BookTran);
            AddTimeOut(() => {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            },0.8f);
            // The return value is unused; the call fills _paths, which DOPath reads.
            GetPath(item.BookTran.position, _downTran.position);
            item.BookTran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f).SetLink(item.BookTran.gameObject);
            item.BookTran.DORotate(_downTran.eulerAngles, 0.7f).SetDelay(0.5f).SetLink(item.BookTran.gameObject);
            item.BookTran.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.BookTran.gameObject).OnStart(() => {
                item.BookTran.gameObject.SetLayer(0);
            }).OnComplete(() => {
                // The book is parented to the bag so it follows the bag's later move, scale and
                // rotation.
                item.BookTran.SetParent(_bagAnim.transform);
                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(() => {
                        for (int i = 0; i < _books.Count; i++)
                        {
                            // The last remaining book reuses the scene effect object itself, and
                            // the others get clones under the same parent; with three books left
                            // that is two clones plus the original.
                            if (i == _books.Count - 1)
                            {
                                _dispearEffect.transform.position = _books[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var effect = GameObject.Instantiate(_dispearEffect, _books[i].transform.position,Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effect.name, effect);
                            }
                            _books[i].gameObject.SetActive(false);
                        }
                        _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnim.gameObject);

                        _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() => {
                            _bagAnim.SetTrigger("Shake");
                            base.OnAnswerRight(item);
                        });
                    }, 1.6f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
        /// <summary>
        /// The middle point lies 75% of the way from start to end, raised 2 along the drop point's
        /// up and 0.5 along its forward. Start (0,0,0) and end (4,0,0), with up along Y and forward
        /// along Z, give (3, 2, 0.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3 center = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = center + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        private List<Transform> _currentBooks = new List<Transform>();
        /// <summary>
        /// Reused three-point buffer, overwritten by each GetPath call.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _books = new List<Transform>();
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0 (1)/落点位置");
            _bagAnim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0 (1)");
            _bagShowTran = FindObjectInGame<Transform>("背包展示位置");
            _bookAll = FindObjectInGame<Transform>("书");
            for (int i = 0; i < _bookAll.childCount; i++)
            {
                _books.Add(_bookAll.GetChild(i));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
