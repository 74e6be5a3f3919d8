/*
 * Runs a stage where each correct answer flies the chosen item's knife onto a knife in the UI,
 * plays a carving effect and reveals one child mark on a bone. The bone then slides off and back
 * in before base answer handling runs. Load fetches the knife prefab before the base load, so
 * AddItemWidget can give each item its own instance. FindGameObject caches the bone's children as
 * targets, which are shown in turn according to the round count.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Misc;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0405Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsCangJie0405Block);
        private Transform _bone;
        private Transform[] _targets;
        private Animator _knifeAnim;
        private GameObject _effectBoom;
        private GameObject _itemPre;
        private int _index;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            // Selects this stage's UI frame, which the FindObjectInUI lookups below search.
            _uiProfile = UIs.FrmCangJie0405;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "hscharactercangjie.seg/prefab/item/小刀.prefab",
                Token);
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            // The base load runs only after the prefab is stored; a cancellation during it is
            // swallowed instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCangJie0405ItemWidget>(tran);
            // If the prefab did not load, the widget gets no knife and SetItem is not called.
            if (_itemPre != null)
            {
                GameObject go = GameObject.Instantiate(_itemPre, tran);
                (Items[index] as HsCangJie0405ItemWidget).SetItem(go.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bone = FindObjectInUI<Transform>("骨头");
            _knifeAnim = FindObjectInUI<Animator>("小刀");
            _effectBoom = FindObjectInUI("雕刻特效");
            // One target per bone child, kept in child order.
            _targets = new Transform[_bone.childCount];
            for (int i = 0; i < _bone.childCount; i++)
            {
                _targets[i] = _bone.GetChild(i);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsCangJie0405ItemWidget item = itemBase as HsCangJie0405ItemWidget;
            item.Knife.DORotate(_knifeAnim.transform.eulerAngles, 0.8f).SetLink(item.Knife.gameObject);
            item.Knife.DOScale(_knifeAnim.transform.localScale, 0.8f).SetLink(item.Knife.gameObject);
            // Over 0.8 s the knife moves, turns and scales to match the UI knife; on completion it
            // is hidden, and the animated UI knife and carving effect take over.
            item.Knife.DOMove(_knifeAnim.transform.position, 0.8f).SetLink(item.Knife.gameObject).OnComplete(delegate
            {
                Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0405001.ogg", Token);
                item.Knife.localScale = Vector3.zero;
                _knifeAnim.gameObject.SetActive(true);
               EffectManager.PlayHolders(_effectBoom.name, _effectBoom.gameObject);
                AddTimeOut(() =>
                {
                    // The mark shown cycles through the first four targets: rounds 0 to 3 show
                    // targets 0 to 3, and round 4 wraps back to target 0.
                    _index = _currentRoundCount % 4;
                    _currentRoundCount++;
                    _targets[_index].gameObject.SetActive(true);
                }, 0.96f);
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_effectBoom.name, _effectBoom.gameObject);
                    _knifeAnim.gameObject.SetActive(false);
                    // On the final round the bone stays in place and base handling runs at once.
                    if (_currentRoundCount == RoundCount)
                    {
                        base.OnAnswerRight(item);
                        return;
                    }

                    var posX = _bone.localPosition.x;
                    // On other rounds the bone slides out to x 1000 after 0.5 s and its mark is
                    // hidden. It then jumps to x −1000 and slides back to its saved x, re-entering
                    // from the other side.
                    _bone.DOLocalMoveX(1000, 0.5f).SetDelay(0.5f).SetLink(_bone.gameObject).OnComplete(delegate
                    {
                        _targets[_index].gameObject.SetActive(false);
                        {
                            _bone.DOLocalMoveX(-1000, 0f).SetLink(_bone.gameObject);
                        }
                        _bone.DOLocalMoveX(posX, 0.5f).SetLink(_bone.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    });
                }, 2f);
            });
        }
    }
}
