/*
 * Loads an arrow prefab and attaches an instance to each answer item. On a right answer it plays a
 * chained sequence: the item's arrow flies into the scene, the bow turns toward the current target
 * and shoots, and the target topples to a random pose and vanishes. Only then does the base
 * right-answer handling run. FindGameObject collects the scene references, and InitGameData
 * records the bow's starting rotation and the shot effect's starting position so each round can
 * restore them. _currentRoundCount selects the target in _straw and is advanced only at the end of
 * the chain.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0403Block : HsGameBaseBlock
    {
        /// <summary>
        /// Added to the scene camera's z position to form the depth passed to ScreenToWorldPoint
        /// when the item's screen point is carried into the scene.
        /// </summary>
        private readonly float                 _relativeDep = 75f;
        private          Vector3               _oriAngle;
        private          Vector3               _oriEffectPos;
        public const     string                NAME = nameof(HsXiuChangCheng0403Block);
        private          GameObject            _itemPre;
        private          Camera                _sceneCamera;
        private          Transform             _flyArrow;
        private          GameObject            _selfArrow;
        private          Animator              _arrowAnim;
        private          Transform             _strawRoot;
        private          Transform             _effect;
        private          Transform             _attackEffect;
        private          Transform             _deathRotation;
        private          Transform             _disEffect;
        /// <summary>
        /// Direct children of the target root in hierarchy order; the entry at index n is the
        /// target hit in round n.
        /// </summary>
        private          List<Transform>       _straw          = new List<Transform>();
        /// <summary>
        /// Children whose world euler angles serve as candidate fallen poses; one is picked at
        /// random for each hit.
        /// </summary>
        private          List<Transform>       _deathRotations = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera       = FindObjectInGame<Camera>("Camera");
            _flyArrow          = FindObjectInGame<Transform>("弓箭 (2)/移动箭");
            _selfArrow         = FindObjectInGame("弓箭 (2)/汉字@弓箭_互动_撘弓_0/新汉字-箭");
            _arrowAnim         = FindObjectInGame<Animator>("弓箭 (2)/汉字@弓箭_互动_撘弓_0");
            _strawRoot         = FindObjectInGame<Transform>("稻草人");
            _effect            = FindObjectInGame<Transform>("弓箭 (2)/汉字@弓箭_互动_撘弓_0/射箭特效_修长城");
            _attackEffect      = FindObjectInGame<Transform>("射箭受创_修长城");
            _deathRotation     = FindObjectInGame<Transform>("死亡旋转");
            _disEffect         = FindObjectInGame<Transform>("通用变身效果01_场景层");

            // Enumerating a Transform yields only its direct children, not deeper descendants.
            foreach (Transform tran in _strawRoot)
            {
                _straw.Add(tran);
            }

            foreach (Transform tran in _deathRotation)
            {
                _deathRotations.Add(tran);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // If the block was destroyed during the await, base.Load is skipped. A failed or empty
            // load leaves _itemPre null, and AddItemWidget then creates widgets without an arrow
            // instance.
            var res = await Res.LoadAsync<GameObject>("hscharacterxiuchangcheng.seg/prefab/item/箭.prefab", Token);
            if (Destroyed == false)
            {
                if (res != null && res.Result != null)
                {
                    this._itemPre = res.Result;
                }

                // SuppressCancellationThrow returns cancellation as a result instead of throwing
                // it out of Load.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXiuChangCheng0403ItemWidget>(tran);
            // Without the prefab, SetItem is never called and the widget's Effect stays null.
            if (this._itemPre != null)
            {
                var obj = Object.Instantiate(this._itemPre, tran);
                ((HsXiuChangCheng0403ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // World euler angles of the bow animator's parent, which the final DORotate of each
            // hit returns to after the bow has turned toward a target.
            _oriAngle     = _arrowAnim.transform.parent.eulerAngles;
            _oriEffectPos = _effect.localPosition;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsXiuChangCheng0403ItemWidget)itemBase;

            // Example: with the scene camera at z = -10, pos.z becomes 65, so the point lands 65
            // units in front of the scene camera at the item's screen position.
            var pos   = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            pos.z = _sceneCamera.transform.position.z + _relativeDep;
            pos   = _sceneCamera.ScreenToWorldPoint(pos);
            item.Effect.gameObject.SetActive(false);
            _flyArrow.gameObject.SetActive(true);
            // From() makes each tween run from the given value to the arrow's current one. Over
            // one second the arrow shrinks from scale 3, turns from the given angles, and flies
            // from the item's converted position to where it sits in the scene.
            _flyArrow.DOScale(3f, 1f).From().SetLink(_flyArrow.gameObject);
            _flyArrow.DORotate(new Vector3(-124f, -46f, -164f), 1).SetEase(Ease.Linear).From().SetLink(_flyArrow.gameObject);
            _flyArrow.DOMove(pos, 1f).From().SetLink(_flyArrow.gameObject)
                .OnComplete(() =>
                {
                    _flyArrow.gameObject.SetActive(false);
                    _selfArrow.SetActive(true);
                    // After a 0.3 s delay, the bow turns over 1 s to look at a point 2.5 units
                    // above and 4 units back along -z from the current target.
                    _arrowAnim.transform.parent.DOLookAt(_straw[_currentRoundCount].position + Vector3.up * 2.5f + Vector3.back * 4, 1f).SetDelay(0.3f).SetLink(_arrowAnim.gameObject)
                        .OnComplete(() =>
                        {
                            Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0403001.ogg", Token);
                            _arrowAnim.SetTrigger("Ready");
                            // Both timeouts are scheduled together, so the shot at 0.3 s happens
                            // before the knockdown step at 0.5 s.
                            AddTimeOut(() =>
                            {
                                _selfArrow.SetActive(false);
                                _effect.localPosition = _oriEffectPos;
                                App.Main.EffectManager.PlayHolders(_effect.name, _effect.gameObject);
                                _arrowAnim.SetTrigger("Shoot");
                                // The hit effect is hidden before it is moved and played again, so
                                // it restarts at the current target.
                                App.Main.EffectManager.HideHolders(_attackEffect.name, _attackEffect.gameObject);
                                _attackEffect.position = _straw[_currentRoundCount].position;
                                App.Main.EffectManager.PlayHolders(_attackEffect.name, _attackEffect.gameObject);
                                Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0403002.ogg", Token);
                            }, 0.3f);

                            AddTimeOut(() =>
                            {
                                App.Main.EffectManager.HideHolders(_effect.name, _effect.gameObject);
                                // Random.Range with int bounds excludes the maximum, so any index
                                // of _deathRotations can be chosen. The rotation starts 0.38 s
                                // after this step and lasts 0.5 s.
                                _straw[_currentRoundCount].DORotate(_deathRotations[UnityEngine.Random.Range(0, _deathRotations.Count)].eulerAngles, 0.5f)
                                    .SetDelay(0.38f).SetLink(_straw[_currentRoundCount].gameObject)
                                    .OnComplete(() =>
                                    {
                                        AddTimeOut(() =>
                                        {
                                            App.Main.EffectManager.HideHolders(_disEffect.name, _disEffect.gameObject);
                                            _disEffect.position = _straw[_currentRoundCount].position;
                                            App.Main.EffectManager.PlayHolders(_disEffect.name, _disEffect.gameObject);
                                            // Zero scale hides the target while keeping it in
                                            // _straw, so list indices stay aligned with rounds.
                                            _straw[_currentRoundCount].localScale = Vector3.zero;
                                            // Every earlier closure reads _currentRoundCount when
                                            // it runs, so the whole chain works on the same target
                                            // as long as nothing else changes the count before
                                            // this point.
                                            _currentRoundCount++;
                                            _arrowAnim.transform.parent.DORotate(_oriAngle, 0.5f).SetLink(_arrowAnim.gameObject);

                                            // Reached about 4.18 s after the answer: 1 s fly, 0.3
                                            // s delay, 1 s turn, 0.5 s timeout, 0.38 s delay, 0.5
                                            // s topple, 0.5 s timeout.
                                            base.OnAnswerRight(item);
                                        }, 0.5f);
                                    });
                            }, 0.5f);
                        });
                });
        }
    }
}
