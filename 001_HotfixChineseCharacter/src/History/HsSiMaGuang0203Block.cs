/*
 * Runs a stone-picking round in which item widgets sit over stones in the 3D scene, and each
 * correct pick flies its stone into an animated bag. FindGameObject gathers every child of
 * _itemAll into _itemList. Each InitItems call takes the first four entries after OutOfOrder and
 * binds one widget to each stone. OnAnswerRight removes the answered stone from _itemList, so once
 * the final round ends the stones that were never picked are the ones cleared with the vanish
 * effect. The bag then moves to the BagShow pose before the base handler runs.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0203Block : HsGameBaseBlock
    {
        private readonly float _scale = 0.7f;
        private readonly float _offestY = 2.5f;
        private readonly float _offestZ = 0.5f;

        public const string NAME = "HsSiMaGuang0203Block";

        private Camera _targetCamera;
        private Transform _downTran;
        private Animator _bagAnima;
        private Transform _wrongEffectTran;
        private Transform _bagShowTran;
        private Transform _itemAll;
        private GameObject _dispearEffect;

        private List<Transform> _currentItems = new List<Transform>();
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _itemList = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            // Set before any loading or item setup that the base block does later.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            // Target of the throw path and source of the up and forward axes that lift its middle
            // point.
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/EndPoint");
            _bagAnima = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _wrongEffectTran = FindObjectInGame<Transform>("石头抖动特效");
            _bagShowTran = FindObjectInGame<Transform>("BagShow");
            _itemAll = FindObjectInGame<Transform>("石头");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        /// <summary>
        /// Widgets are created as HsSiMaGuang0203ItemWidget, so the casts in InitItems,
        /// OnAnswerRight and OnAnswerWrong rely on this override.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSiMaGuang0203ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Fire-and-forget load of the bag controller. If the result is null, the bag keeps
        /// whatever controller it already had.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token, ReleasePolicy.Scene);

            // The block may be torn down while the load is awaited; returning here avoids touching
            // a destroyed Animator.
            if (Destroyed)
                return;

            if (res != null)
            {
                AnimatorOverrideController animator = new AnimatorOverrideController(res.Result);
                _bagAnima.runtimeAnimatorController = animator;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            // Needs at least four stones left in _itemList. Items.Length must not exceed four, or
            // _currentItems[i] runs out of range.
            _itemList.OutOfOrder();

            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                // OnSetPos maps each stone's world position through _targetCamera, so the widget
                // lands on top of the stone it now stands for.
                Items[i].transform.position = OnSetPos(_currentItems[i].position, _targetCamera);
                ((HsSiMaGuang0203ItemWidget)Items[i]).SetItem(_currentItems[i]);
            }

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // A correct answer opens the bag here, before OnAnswerRight sends the stone along its
            // flight path.
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// Builds a three-point curve in the shared _paths array. The middle point lies 70% of the
        /// way to the end, raised 2.5 along _downTran.up and pushed 0.5 along _downTran.forward.
        /// Example: start (0,0,0), end (10,0,0), with _downTran axes equal to world Y and Z, gives
        /// a middle point of (7, 2.5, 0.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3 pos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = pos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsSiMaGuang0203ItemWidget item = (HsSiMaGuang0203ItemWidget)itemBase;
            item.SpecialHide();
            // Counted at click time, so the round check in the path's OnComplete already includes
            // this answer.
            _currentRoundCount++;

            // Keeps answered stones out of the final vanish sweep and out of later rounds' picks.
            _itemList.Remove(item.StoneTran);

            // At 0.8 s the stone is still in flight; the Put trigger overlaps the end of the 1.2 s
            // path.
            AddTimeOut(() =>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);

            // The return value is ignored because DOPath below reads _paths directly.
            GetPath(item.StoneTran.position, _downTran.position);
            // The shrink starts at 0.5 s and lasts 0.7 s, so it finishes at 1.2 s, together with
            // the path.
            item.StoneTran.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.StoneTran.gameObject);
            item.StoneTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetLink(item.StoneTran.gameObject).OnStart(() =>
            {
                item.StoneTran.gameObject.SetLayer(0, true);
            }).OnComplete(() =>
            {
                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(() =>
                    {
                        for (int i = 0; i < _itemList.Count; i++)
                        {
                            // Every stone except the last gets a fresh clone of the effect. The
                            // last one moves and reuses the original object, so one effect plays
                            // per remaining stone. An empty list plays none.
                            if (i != _itemList.Count - 1)
                            {
                                GameObject temp = GameObject.Instantiate(_dispearEffect, _itemList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(temp.name, temp);
                            }
                            else
                            {
                                _dispearEffect.transform.position = _itemList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            _itemList[i].gameObject.SetActive(false);

                        }

                        _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1f).SetLink(_bagAnima.gameObject);
                        _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1f).SetLink(_bagAnima.gameObject);
                        _bagAnima.transform.DOMove(_bagShowTran.position, 1f).SetLink(_bagAnima.gameObject).OnComplete(() =>
                        {
                            _bagAnima.SetTrigger("Shake");
                            // On the last round the base handler runs only after the bag has
                            // finished moving to BagShow.
                            base.OnAnswerRight(item);
                        });
                    }, 1.6f);
                    return;
                }
                base.OnAnswerRight(item);
            });
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget itemBase)
        {
            HsSiMaGuang0203ItemWidget item = (HsSiMaGuang0203ItemWidget)itemBase;
            // The single shake effect is reparented onto the wrong stone, so a later wrong answer
            // moves it to that stone instead.
            _wrongEffectTran.SetParent(item.StoneTran.transform);
            _wrongEffectTran.localPosition = Vector3.zero;
            _wrongEffectTran.localEulerAngles = Vector3.zero;
            _wrongEffectTran.localScale = Vector3.one * 0.5f;
            EffectManager.PlayHolders(_wrongEffectTran.name, _wrongEffectTran.gameObject);
            base.OnAnswerWrong(item);
        }
    }

    public class HsSiMaGuang0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform StoneTran { get; private set; }

        protected HsSiMaGuang0203ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Points the base widget's shake fields at the stone, with a shake vector of (5,5,0).
        /// </summary>
        public void SetItem(Transform item)
        {
            StoneTran = item;
            _shakeVec3 = new Vector3(5, 5, 0);
            _shakeTran = item;
        }
    }
}
