/*
 * Runs a herb-picking round with a bag. The herb pool holds every child of the herb container.
 * Each round, InitItems reorders the pool, takes its first four herbs and places each answer
 * widget above the on-screen position of one herb. A right answer opens the bag and removes the
 * herb from the pool. The herb then shrinks while flying along a curved path into the bag. After
 * the last round the leftover herbs vanish with effects, and the bag moves to its show point and
 * shakes before the base handler runs. The bag's animator controller loads asynchronously at init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using Action = System.Action;
using static XPI.Res;
using Animator = UnityEngine.Animator;
using AnimatorOverrideController = UnityEngine.AnimatorOverrideController;
using UnityEngine.UI;
using Babybus.Evo.ScriptEngine;


namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    ///0303ZhangHeng
    /// </summary>
    public class HsZhangHeng0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhangHeng0303Block";

        private Transform _endPoint;
        private Animator _anim;
        private Camera _sceneCamera;
        private Transform _showPoint;
        private Transform _itemAll;

        private readonly float _scale = 0.8f;
        private readonly float _offestY = 2;
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// Shared buffer that GetPath overwrites on each call and DOPath reads, so only one path is
        /// built at a time.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        private Vector3 _newPos;

        /// <summary>
        /// Herbs leave this pool once answered correctly, so later rounds and the final cleanup
        /// skip them.
        /// </summary>
        public List<Transform> _itemAllLists = new List<Transform>();
        private List<Transform> _currentShowItemLists = new List<Transform>();

        private GameObject _dispearEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as HsZhangHeng0303ItemWidget so InitItems and OnAnswerRight can
            // cast them.
            Items[index] = this.AddWidget<HsZhangHeng0303ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            // After the await, the Destroyed check stops work on a torn-down block. A null result
            // leaves the animator's controller as it was.
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (res != null)
            {
                AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = animatorOverrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();
            _itemAllLists.OutOfOrder();
            // Exactly four herbs are taken, so the pool must still hold at least four, and
            // Items.Length must not exceed four.
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemLists.Add(_itemAllLists[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {

                _newPos = OnSetPos(_currentShowItemLists[i].position, _sceneCamera);
                // The 70-unit lift is scaled by the UI root's x scale, so with a root scale of
                // 0.01 the widget sits 0.7 units above the herb.
                _newPos.y += 70 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = _newPos;
                ((HsZhangHeng0303ItemWidget)Items[i]).SetItem(_currentShowItemLists[i]);
            }
            // The base runs after the widgets are positioned and bound to their herbs.
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The bag opens here, and OnAnswerRight fires the Put trigger 0.8 s after it starts.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZhangHeng0303ItemWidget)itemBase;
            item.SpecialHide();
            _itemAllLists.Remove(item.Grass);
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
            }, 0.8f);
            // The shrink starts 0.5 s into the 1.2 s path and lasts 0.7 s, so the herb reaches
            // zero size just as it arrives. The put sound starts with the shrink.
            item.Grass.DOScale(0, 0.7f).SetLink(item.Grass.gameObject).SetDelay(0.5f).OnStart(() => 
            {
                PlayPutBagSound();
            });

            // GetPath writes the three points into _paths, which DOPath then receives.
            GetPath(item.Grass.position, _endPoint.position);
            item.Grass.transform.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.Grass.gameObject).OnStart(() =>
            {
                item.Grass.gameObject.SetLayer(0);
            }).OnComplete(() =>
            {
                _currentRoundCount++;
                // Tested only for equality, so the finale runs once, on the round that brings the
                // counter to RoundCount.
                if (_currentRoundCount == RoundCount)
                {
                    for (int i = 0; i < _itemAllLists.Count; i++)
                    {
                        // The last leftover herb uses the scene's own effect object, and each
                        // other herb gets a copy under the same parent, so every herb has its own
                        // effect. Herbs are hidden by zero scale rather than deactivated.
                        if (i == _itemAllLists.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllLists[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            _itemAllLists[i].transform.localScale = Vector3.zero;
                        }
                        else
                        {
                            var effect = GameObject.Instantiate(_dispearEffect, _itemAllLists[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(effect.name, effect);
                            _itemAllLists[i].transform.localScale = Vector3.zero;
                        }
                    }
                    // The three bag tweens share a 0.8 s delay and a 1 s duration. The bag takes
                    // the show point's local scale but its world rotation and position.
                    _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject).SetDelay(0.8f);
                    _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject).SetDelay(0.8f);
                    _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).SetDelay(0.8f).OnComplete(() => 
                    {
                        _anim.SetTrigger("Shake");
                        // The base handler runs 0.5 s after the shake trigger, once the move has
                        // finished.
                        AddTimeOut(() => CallBaseOnAnswerRight(item), 0.5f);
                    });
                }
                else
                    CallBaseOnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endPoint = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _anim = this.FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _showPoint = this.FindObjectInGame<Transform>("Camera/背包显示点 (2)");
            _itemAll = this.FindObjectInGame<Transform>("草药");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllLists.Add(_itemAll.GetChild(i));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            // With _scale 0.8, start (0,0,0) and end (10,0,0), the middle is (8,0,0). If up is +y
            // and forward is +z, the offsets lift it to (8,2,0.5), which bends the Catmull-Rom
            // path upward near the bag.
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        private void CallBaseOnAnswerRight(HsGameItemBaseWidget item)
        {
            // Lets the tween callbacks reach the base handler, since this class overrides
            // OnAnswerRight.
            base.OnAnswerRight(item);
        }
    }
}
