/*
 * Runs a round-based scene in which each right answer moves the first remaining book into a bag.
 * The single item effect flies from the chosen item to the book's screen position. The book then
 * carries a magic effect along a three-point Catmull-Rom arc to the bag's drop point. On the way
 * it turns and scales to match the drop point, and at the end it is hidden, reparented to the bag
 * and removed from the front of _bookTrans. The bag's animator controller loads asynchronously;
 * the bag opens on the right sound and plays "Put" during the arc. After the last book, the bag
 * moves to a display transform and shakes before base.OnAnswerRight runs.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0103Block : HsGameBaseBlock
    {
        public new const string NAME = "HsCaoChong0103Block";

        private Camera _targetCamera;
        /// <summary>
        /// GetPath overwrites these three control points each round, and DOPath reads them.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private Transform _downTran;
        private Vector3 _moveEnd;

        private Transform _bagShowTran;

        private List<Transform> _bookTrans = new List<Transform>();
        /// <summary>
        /// Sets how far along the straight line, from 0 to 1, the arc's middle point lies.
        /// </summary>
        private readonly float _scale = 0.75f;
        /// <summary>
        /// These two offsets lift the middle point along the drop point's up axis and pull it back
        /// along its forward axis.
        /// </summary>
        private readonly float _offestY = 0.5f;
        private readonly float _offestZ = -1f;

        private Transform _itemEffectTran;
        private Transform _bookEffectTran;
        private Animator _bagAnima;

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
            LoadBag();
        }

        protected override void InitItems(List<string> words)
        {
            // The four item parents get fixed x positions, about 285 units apart, before
            // base.InitItems fills them with words.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }


        /// <summary>
        /// Runs as async void, so the controller is assigned whenever loading finishes. If the
        /// block was destroyed meanwhile, it stops. If the result is null, the bag keeps no new
        /// controller.
        /// </summary>
        private async void LoadBag()
        {
            IRes<RuntimeAnimatorController> controller = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (controller != null)
            {
                AnimatorOverrideController ctrl = new AnimatorOverrideController(controller.Result);
                _bagAnima.runtimeAnimatorController = ctrl;
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count goes up before the animations, so the last-round check in the inner
            // callback already counts this answer.
            _currentRoundCount++;
            // Books are removed from the front when they land, so each round takes the next child
            // of "书" in hierarchy order. At least RoundCount children are needed.
            var book = _bookTrans[0];
            _moveEnd = OnSetPos(book.position, _targetCamera);
            PlayItemEffectFlySound();
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(delegate
            {
                AddTimeOut(() =>
                {
                    _bagAnima.SetTrigger("Put");
                    PlayPutBagSound();
                }, 1.3f);
                // Fills _paths before DOPath reads it below.
                GetPath(book.position, _downTran.position);

                // With the book as its parent and a zeroed local transform, the magic effect
                // follows the book along the arc.
                _bookEffectTran.SetParent(_bookTrans[0]);
                _bookEffectTran.localPosition = Vector3.zero;
                _bookEffectTran.localEulerAngles = Vector3.zero;
                _bookEffectTran.localScale = Vector3.one;
                EffectManager.PlayHolders(_bookEffectTran.name, _bookEffectTran.gameObject);

                // Timed from the effect's arrival: the turn and the arc start at 0.5 s, the
                // scaling at 1 s, and "Put" fires at 1.3 s. The 1.2 s arc ends at 1.7 s.
                book.DOScale(_downTran.lossyScale, 0.7f).SetDelay(1f).SetLink(book.gameObject);
                book.DORotate(_downTran.eulerAngles, 0.7f).SetDelay(0.5f).SetLink(book.gameObject);
                book.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetDelay(0.5f).SetLink(book.gameObject).OnStart(delegate
                {
                    // Putting the book on layer 0 when the arc starts takes it out of the layer it
                    // had before.
                    book.gameObject.SetLayer(0);
                    _itemEffectTran.gameObject.SetActive(false);
                }).OnComplete(delegate
                {
                    EffectManager.StopHolders(_bookEffectTran.name, _bookEffectTran.gameObject);
                    // A zero scale hides the book once it is inside the bag.
                    book.localScale = Vector3.zero;
                    book.SetParent(_bagAnima.transform);
                    _bookTrans.RemoveAt(0);
                    if (_currentRoundCount == RoundCount)
                    {
                        // After 1.6 s the bag spends 1 s matching the display transform's scale,
                        // rotation and position.
                        AddTimeOut(() =>
                        {
                            _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1f).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1f).SetLink(_bagAnima.gameObject);
                            // DOMove is given a world position, so this matches the show point
                            // whatever offset the bag's parent carries.
                            _bagAnima.transform.DOMove(_bagShowTran.position, 1f).SetLink(_bagAnima.gameObject).OnComplete(() =>
                            {
                                _bagAnima.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });
                        }, 1.6f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // For example, start (0,0,0) and end (4,0,0) give a middle of (3,0,0), before the up
            // and forward offsets are added.
            Vector3 middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagShowTran = FindObjectInGame<Transform>("背包展示位置");
            _bagAnima = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bookEffectTran = FindObjectInGame<Transform>("魔法移动书特效");
            // Every child of "书" becomes a book, kept in hierarchy order.
            var parent = FindObjectInGame<Transform>("书");
            for (int i = 0; i < parent.childCount; i++)
            {
                _bookTrans.Add(parent.GetChild(i));
            }
        }
    }
}
