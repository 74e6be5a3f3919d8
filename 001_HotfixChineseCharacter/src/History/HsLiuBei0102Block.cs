/*
 * Runs a straw-collecting round. A pool of scene straws is reordered, four are picked, and item
 * widgets are placed over them on screen. A right answer hides its widget, removes its straw from
 * the pool and flies the straw along a curved path into a bag whose animator controller is loaded
 * at runtime. After the last round, every straw left in the pool vanishes with a disappear effect.
 * The bag then moves to a display point and shakes before the base handler finishes.
 * FindGameObject must run first, because it fills the pool and the bag references the other
 * methods use.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiuBei0102Block";
        private List<Transform> _currentStraw=new List<Transform>();
        private List<Transform> _straws=new List<Transform>();
        /// <summary>
        /// Inputs to GetPath. The arc's bend point sits _scale of the way from start to end, lifted
        /// _offestY along the drop point's up axis and _offestZ along its forward axis.
        /// </summary>
        private readonly float _offestY=1.5f;
        private readonly float _scale=0.75f;
        private readonly float _offestZ = 0.5f;
        private Transform _downTran;
        private Animator _bagAnima;
        private Transform _bagShowTran;
        private Camera _targetCamera;
        private Transform _strawParnet;
        /// <summary>
        /// Shared buffer rewritten by every GetPath call. OnAnswerRight hands it to DOPath right
        /// after filling it.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        private GameObject _dispearEffect;

        /// <summary>
        /// Builds the start point, a raised midpoint and the end point. With start (0,0,0), end
        /// (4,0,0) and an unrotated drop point, the midpoint is (3,0,0) plus (0,1.5,0.5), which
        /// gives (3,1.5,0.5).
        /// </summary>
        Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            var middlePos = (endPos-starPos)*_scale+starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos+_downTran.up*_offestY+_downTran.forward*_offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;

        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as the straw widget type, so InitItems and OnAnswerRight can cast
            // them to reach SetItem, StrawTran and Shadow.
            Items[index] = AddWidget<HsLiuBei0102ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Declared async void, so InitGameData does not wait for it and the controller may be
        /// assigned after the round starts. The Destroyed check skips the assignment once the block
        /// is gone.
        /// </summary>
        private async void LoadBag()
        {
            var bag = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                    $"historystory.seg/animator/背包.controller", Token);

            if (Destroyed)
                return;

            if (bag!=null)
            {
               // The loaded controller is wrapped in an override controller before assignment. The
               // Open, Put and Shake triggers fire on it.
               var replace= new AnimatorOverrideController(bag.Result);
               _bagAnima.runtimeAnimatorController = replace;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraw.Clear();
            // Reorders the pool with OutOfOrder and takes the first four. The loop below reads
            // them up to Items.Length, so the pool needs at least four straws.
            _straws.OutOfOrder();
            for (var i = 0; i < 4; i++)
            {
                _currentStraw.Add(_straws[i]);
            }
            for (var i = 0; i < Items.Length; i++)
            {
                var item = _currentStraw[i];
                // Each widget is placed at its straw's position converted by OnSetPos with the
                // scene camera, then lifted 50 times the UI root's x scale, for example 50 at
                // scale 1.
                var pos = OnSetPos(item.position, _targetCamera);
                pos.y +=50 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = pos;
                ((HsLiuBei0102ItemWidget)Items[i]).SetItem(_currentStraw[i]);

            }
            
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnima.SetTrigger("Open");

            PlayOpenBagSound();

        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLiuBei0102ItemWidget)itemBase;
            item.SpecialHide();
            // Counted at once so the completion callback 1.2 seconds later sees this answer. The
            // straw also leaves the pool, so later rounds and the final sweep skip it.
            _currentRoundCount++;
            _straws.Remove(item.StrawTran);
            // The bag's put trigger and sound wait 0.8 seconds, while the straw is still in
            // flight.
            AddTimeOut(() =>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();
            },0.8f);
            GetPath(item.StrawTran.position,_downTran.position);
            // Shrinking starts at 0.5 seconds and lasts 0.7, so it ends at 1.2 seconds together
            // with the path.
            item.StrawTran.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);
            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.StrawTran.gameObject).OnStart(() =>
            {
                // Layer 0 and the hidden shadow are applied when the flight begins, not at answer
                // time.
                item.StrawTran.gameObject.SetLayer(0);
                item.Shadow.SetActive(false);
            }).OnComplete(() =>
            {
                // Reparented into the bag so the later bag tweens carry it along.
                item.StrawTran.SetParent(_bagAnima.transform);
                if (_currentRoundCount == RoundCount)
                {
                    for (var i = 0; i < _straws.Count; i++)
                    {
                        // The last remaining straw reuses the scene's disappear effect object. The
                        // others get copies under the same parent, so each straw plays its own
                        // effect.
                        if (i == _straws.Count-1)
                        {
                            _dispearEffect.transform.position=_straws[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            var newObj = Object.Instantiate(_dispearEffect, _straws[i].transform.position,
                                Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(newObj.name, newObj);
                        }
                        _straws[i].DOScale(0, 0.3f).SetLink(_straws[i].gameObject);

                    }
                    // After 0.8 seconds the bag scales, rotates and moves to the display transform
                    // over one second. Only then does it shake and hand off to the base handler.
                    AddTimeOut(() =>
                        {
                            _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnima.gameObject).OnComplete(
                                () =>
                                {
                                    _bagAnima.SetTrigger("Shake");
                                    base.OnAnswerRight(item);
                                });
                        },0.8f);
                   return;
                }
                base.OnAnswerRight(item);
            });

        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>($"汉字@背包_剧情_NOani_0/落点位置");
            _bagAnima = FindObjectInGame<Animator>($"汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>($"CameraEnd");
            _strawParnet = FindObjectInGame<Transform>("草");
            // The pool is filled once here, in child order, and removals made in OnAnswerRight
            // persist across rounds.
            for (int index = 0; index < _strawParnet.childCount; index++)
            {
                _straws.Add(_strawParnet.GetChild(index));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
