/*
 * Runs an axe-chopping round in which each right answer flies that item's axe into a tree-cutting
 * animation. Load fetches the axe prefab before the base load, and AddItemWidget places a copy of
 * it under each item widget when the prefab is present. On a right answer the axe is pulled out of
 * its item and tweened toward the tree's axe point. CutTree then plays two chops driven by an
 * integer animator parameter. After the last round the animal runs along its DOTweenPath before
 * the base handler finishes.
 */
using System;

namespace Hotfix.ChineseCharacter.History
{
    using System.Collections;
    using UnityEngine;
    using XPI;
    using DG.Tweening;
    using static UnityEngine.Object;
    using App.Main;
    using Cysharp.Threading.Tasks;
    using ILRuntime.Redstone;
    using static Hotfix.Audio;

    public class HsMengMu0503Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsMengMu0503Block);

        private readonly float _animalScale = 1f;
        private Vector3 _targetPos;
        private Vector3 _targetRotation;
        private float _targetScale;

        private Camera _sceneCamera;
        private Animator _cutTreeAnim;
        private Transform _axePoint;
        private GameObject _cutAxe;
        private GameObject _cutEffect;
        private GameObject _itemPre;
        private Animator _animalAnim;
        private DOTweenPath _path;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The prefab is loaded before base.Load so that _itemPre is already set when the base
            // load continues.
            var item = await AppCore.Res.LoadAsync<GameObject>("hscharactermengmu.seg/prefab/item/斧头.prefab", Token);
            // If the block is destroyed during the load, it returns without running the base load.
            if (Destroyed)
            {
                return;
            }
            if (item != null && item.Result != null)
            {
                _itemPre = item.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsMengMu0503ItemWidget>(tran);
            // If the prefab failed to load, the widget is still created but gets no axe.
            if (_itemPre != null)
            {
                GameObject go = Instantiate(_itemPre, tran);
                ((HsMengMu0503ItemWidget)Items[index]).SetItem(go.transform);
            }

        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Depends on FindGameObject having set _animalAnim, because the path lives on the
            // animal's parent.
            _path = _animalAnim.transform.parent.GetComponent<DOTweenPath>();
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera"); 
            _cutTreeAnim = FindObjectInGame<Animator>("树/汉字@斧头_互动_砍树");
            _axePoint = FindObjectInGame<Transform>("树/汉字@斧头_互动_砍树/kanshu/futou");
            _cutAxe = FindObjectInGame("树/汉字@斧头_互动_砍树/新汉字-孟母关卡5-斧头");
            _cutEffect = FindObjectInGame("树/砍树特效");
            _animalAnim = FindObjectInGame<Animator>("路径/氐土貉_NOani_0");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsMengMu0503ItemWidget)itemBase;
            item.SpecialHide();
            // Gives the target position, rotation and scale at which the flying axe meets the tree
            // animation's own axe.
            _targetPos = OnSetPos(_axePoint.position, _sceneCamera);
            _targetRotation = _axePoint.eulerAngles;
            _targetScale = 140;
            // Reparents the axe so that it no longer follows its item's transform while it tweens.
            item.Axe.parent = _view.GamePrefab.transform;
            item.Axe.DORotate(_targetRotation, 1).SetLink(item.Axe.gameObject);
            item.Axe.DOScale(_targetScale, 1).SetLink(item.Axe.gameObject);
            item.Axe.DOMove(_targetPos, 1).SetLink(item.Axe.gameObject);
            AddCoroutine(CutTree(item));
        }

        private IEnumerator CutTree(HsMengMu0503ItemWidget item)
        {
            yield return Coro.Wait(1);
            EffectManager.HideHolders(_cutEffect.name, _cutEffect);
            EffectManager.PlayHolders(_cutEffect.name, _cutEffect);
            // Rounds after the first wait an extra 0.2 seconds before the chop starts.
            if (_currentRoundCount > 0)
            {
                yield return Coro.Wait(0.2f);
            }
            _cutAxe.SetActive(true);
            item.Axe.gameObject.SetActive(false);
            // Each round uses its own pair of parameter values, 2n+1 and 2n+2. Round 0 gives 1 and
            // 2, round 1 gives 3 and 4.
            _cutTreeAnim.SetInteger("Play", _currentRoundCount * 2 + 1);
            Sound.PlayAsync(
                         "hscharactermengmu.seg/audio/sound/mm0503001.ogg",
                Token, false);
            yield return Coro.Wait(0.8f);
            EffectManager.HideHolders(_cutEffect.name, _cutEffect);
            EffectManager.PlayHolders(_cutEffect.name, _cutEffect);
            yield return Coro.Wait(0.2f);
            _cutTreeAnim.SetInteger("Play", _currentRoundCount * 2 + 2);
            Sound.PlayAsync(
                         "hscharactermengmu.seg/audio/sound/mm0503001.ogg",
              Token, false);
            yield return Coro.Wait(1);
            // The count is raised only after both chops, so both Play values above use the count
            // from before this round.
            _currentRoundCount++;
            _cutAxe.SetActive(false);
            // On the final round the animal is scaled and started along its path. The base
            // handling then waits 1.5 seconds.
            if (_currentRoundCount >= RoundCount)
            {
                _animalAnim.transform.localScale = Vector3.one * _animalScale;
                _animalAnim.SetTrigger("Run");
                _path.tween.Play();
                AddTimeOut(() =>
                {
                    base.OnAnswerRight(item);
                },1.5f);
            }
            else
            {
                base.OnAnswerRight(item);
            }

        }
    }
}
