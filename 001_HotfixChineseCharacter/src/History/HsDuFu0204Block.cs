/*
 * Runs a round-based collection game: each item widget floats above one of four straws picked from
 * the scene, and a right answer flies that straw along a curved path into a bag. InitItems pairs
 * straws with widgets, OnAnswerRight animates the straw and the bag, and GetPath fills the shared
 * _paths array that the path tween reads. _straws keeps only the straws not yet collected, so when
 * the final round completes, every straw still in it is hidden with a disappear effect. The bag
 * then moves to the BagShow pose and shakes. The bag's animator controller is loaded
 * asynchronously once game data is initialised.
 */
using App.Main;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0204Block : HsGameBaseBlock
    {
        public new const string NAME = "HsDuFu0204Block";

        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = -2f;
        private Vector3 _newPos;
        private Camera _targetCamera;
        private GameObject _dispearEffect;
        private Transform _strawParent;
        /// <summary>
        /// _currentStraws holds the four straws taken for the current item set, in the same order
        /// as Items.
        /// </summary>
        private List<Transform> _currentStraws = new List<Transform>();
        /// <summary>
        /// Starts as every child of the straw parent and loses each straw as it is collected.
        /// </summary>
        private List<Transform> _straws = new List<Transform>();
        /// <summary>
        /// Start, raised control point and end; GetPath refills these before each path tween.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private Transform _downTran;
        private Animator _bagAnim;
        private Transform _bagShowTran;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _strawParent = FindObjectInGame<Transform>("草药");
            for (int i = 0; i < _strawParent.childCount; i++)
            {
                _straws.Add(_strawParent.GetChild(i));
            }
            _downTran = FindObjectInGame<Transform>("背包/落点位置");
            _bagAnim = FindObjectInGame<Animator>("背包");
            _bagShowTran = FindObjectInGame<Transform>("BagShow");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsDuFu0204ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var anim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block can be destroyed while the load awaits, so the animator must not be
            // touched after that.
            if (Destroyed) return;
            if (anim != null)
            {
                var animCtrl = new AnimatorOverrideController(anim.Result);
                _bagAnim.runtimeAnimatorController = animCtrl;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraws.Clear();
            _straws.OutOfOrder();
            // Only four straws are taken, so Items.Length must not exceed four and the straw
            // parent needs at least four children.
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                _newPos = OnSetPos(_currentStraws[i].position, _targetCamera);
                // Lifts the widget 70 units above the position OnSetPos returns for the straw,
                // scaled by the UI root's x scale.
                _newPos.y += 70f* AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = _newPos;
                ((HsDuFu0204ItemWidget)Items[i]).SetItem(_currentStraws[i]);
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
            var item = (HsDuFu0204ItemWidget)itemBase;
            item.SpecialHide();
            // Removing it here leaves in _straws only the straws that the final round makes
            // disappear.
            _straws.Remove(item.StrawTran);
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.StrawTran.transform.position, _downTran.position);
            // Shrinking waits 0.4 s and lasts 0.8 s, so the straw reaches zero scale just as the
            // 1.2 s path ends.
            item.StrawTran.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.StrawTran.gameObject);
            item.StrawTran.transform.DOPath(_paths, 1.2f, PathType.CatmullRom)
                .OnStart(() => item.StrawTran.gameObject.SetLayer(0))
                .OnComplete(() =>
                {
                    _currentRoundCount++;
                    item.StrawTran.gameObject.SetActive(false);
                    if (_currentRoundCount >= RoundCount)
                    {
                        for (int i = 0; i < _straws.Count; i++)
                        {
                            // The last remaining straw reuses the scene effect object itself;
                            // every other straw gets its own instantiated copy under the same
                            // parent.
                            if (i == _straws.Count - 1)
                            {
                                _dispearEffect.transform.position = _straws[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                _straws[i].transform.localScale = Vector3.zero;
                            }
                            else
                            {
                                var newEffect = Object.Instantiate(_dispearEffect, _straws[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(newEffect.name, newEffect);
                                _straws[i].transform.localScale = Vector3.zero;
                            }
                        }
                        // The bag tweens start 0.8 s after the last straw lands, and the base
                        // OnAnswerRight for that item runs 0.5 s after the Shake trigger.
                        _bagAnim.transform.DOScale(_bagShowTran.localScale, 1f)
                        .SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1f).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_bagShowTran.position, 1f).SetDelay(0.8f).SetLink(_bagAnim.gameObject).OnComplete(()=>
                        {
                            _bagAnim.SetTrigger("Shake");
                            AddTimeOut(()=>
                            {
                                base.OnAnswerRight(item);
                            },0.5f);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }).SetLink(item.StrawTran.gameObject);

        }

        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            // Example: start (0,0,0), end (4,0,0), _downTran.up (0,1,0) and forward (0,0,1) give
            // middle (3,0,0) and control point (3,2,-2).
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
