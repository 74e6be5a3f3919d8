/*
 * Runs a pour-the-rice round using a bowl model in each slot and a leaf, rice and wrapped result
 * held in the UI. Load fetches the bowl prefab before the base load, and AddItemWidget clones it
 * into each slot's widget. On a right answer one nested tween chain moves the bowl to the stop
 * point, plays the pour effect, moves rice from the bowl onto the leaf, slides the bowl off and
 * swaps the leaf for the wrapped result. The base right-answer handler runs only at the end of
 * that chain. Except after the last round, the scene is reset for the next round.
 */
using System;
using UnityEngine;
using XPI.Impl;
using DG.Tweening;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Misc;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0405Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = UIs.FrmQuYuan0405;
        }

        private GameObject _itemPre;

        public const string NAME = "HsQuYuan0405Block";

        private Transform _leaf;
        private Transform _zongZi;
        private Transform _rice;
        private Transform _stopPos;
        private Transform _effect;
        private Vector3 _oriZongZi, _characterTargetPosition;

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "hscharacterquyuan.seg/prefab/item/米碗.prefab", Token);
            // A destroyed block returns here without the base load; a null result only leaves
            // _itemPre unset.
            if (Destroyed)
                return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _leaf = FindObjectInUI<Transform>("叶子");
            _zongZi = FindObjectInUI<Transform>("粽子");
            _rice = FindObjectInUI<Transform>("叶子/米");
            _stopPos = FindObjectInUI<Transform>("StopPos");
            _effect = FindObjectInUI<Transform>("倒米特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQuYuan0405ItemWidget>(tran);
            if (_itemPre != null)
            {
                var itemObj = GameObject.Instantiate(_itemPre, tran);
                (Items[index] as HsQuYuan0405ItemWidget).SetItem(itemObj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // World position recorded once after base setup, so each non-final round can return
            // the wrapped result to its start.
            _oriZongZi = _zongZi.position;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsQuYuan0405ItemWidget;
            // Incremented before the chain starts, so the check deep inside it sees this round
            // counted.
            _currentRoundCount++;
            item.Effect.DORotate(_stopPos.eulerAngles, 1f).SetLink(item.Effect.gameObject);
            // Rotation and move share the 1 s duration, so the bowl arrives already aligned with
            // the stop point.
            item.Effect.DOMove(_stopPos.position, 1f).SetLink(item.Effect.gameObject)
                .OnComplete(() =>
                {
                    Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0405001.ogg", Token);
                    // The pour effect copies the world pose of the bowl's rice at the moment the
                    // bowl arrives.
                    _effect.position = item.Rice.position;
                    _effect.eulerAngles = item.Rice.eulerAngles;
                    EffectManager.PlayHolders(_effect.name, _effect.gameObject);
                    // Bowl rice empties from 0.5 s to 2.5 s while the leaf rice fills from 0.8 s
                    // to 2.8 s; the chain continues only when the leaf rice has finished.
                    item.Rice.DOScale(0f, 2f).SetDelay(.5f);
                    _rice.DOScale(1f, 2f).SetDelay(.8f).SetLink(_rice.gameObject)
                        .OnComplete(() =>
                        {
                            EffectManager.HideHolders(_effect.name, _effect.gameObject);
                            // This is an absolute world x target: with a 1920-pixel-wide screen
                            // the bowl moves to x = 2420.
                            item.Effect.DOMoveX(Screen.width + 500, .5f)
                                .SetDelay(.3f).SetLink(item.Effect.gameObject)
                                .OnComplete(() =>
                                {
                                    Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0405002.ogg", Token);
                                    // Empties the leaf rice so the next round's pour grows it
                                    // again from zero.
                                    _rice.localScale = Vector3.zero;
                                    _leaf.gameObject.SetActive(false);
                                    _zongZi.gameObject.SetActive(true);
                                    // After the last round the wrapped result stays visible and
                                    // the leaf stays hidden.
                                    if (_currentRoundCount == RoundCount)
                                    {
                                        base.OnAnswerRight(itemBase);
                                    }
                                    else
                                    {
                                        // SetRelative moves the result by one screen width from
                                        // its current x, for example from 960 to 2880 when the
                                        // screen is 1920 pixels wide. It is then hidden and put
                                        // back at its recorded position, and the leaf is shown
                                        // again.
                                        _zongZi.DOMoveX(Screen.width, 1).SetRelative().SetDelay(.5f).SetLink(_zongZi.gameObject)
                                            .OnComplete(() =>
                                            {
                                                _zongZi.gameObject.SetActive(false);
                                                _zongZi.position = _oriZongZi;
                                                _leaf.gameObject.SetActive(true);
                                                base.OnAnswerRight(itemBase);
                                            });
                                    }
                                });
                        });
                });
        }
    }
}
