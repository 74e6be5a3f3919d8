/*
 * Loads a bamboo-slip prefab and gives each item widget its own clone of it. On a correct answer,
 * that clone flies to the next hidden segment of the side-view slip "竹简侧面" and shrinks away. The
 * segment is then shown, the round advances and the base answer handling runs. FindGameObject
 * collects the slip's inactive children in child order. InitGameData moves the slip under the UI
 * profile object at 1.4 scale.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 字-孔-活动-快速划分三阶段长句
    /// </summary>
    public class HsKongZi0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsKongZi0504Block";

        /// <summary>
        /// Hidden slip segments, indexed by _currentRoundCount, so each correct answer reveals the
        /// next one in child order.
        /// </summary>
        private Transform[] _parts;

        /// <summary>
        /// Stays null if loading fails; items then get no clone and no Effect.
        /// </summary>
        private GameObject _itemPre;
        protected override void InitData()
        {

            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterkongzi.seg/prefab/item/竹简.prefab", Token);
            // Stops if the block was destroyed during the await, so neither the prefab is kept nor
            // base loading started.
            if (Destroyed) return;

            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            // A cancelled base load is swallowed instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // The widget is created even without a prefab, leaving its Effect unset.
            Items[index] = AddWidget<HsKongZi0504ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject item = GameObject.Instantiate(_itemPre, tran);
                ((HsKongZi0504ItemWidget)Items[index]).SetItem(item.transform);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            Transform sim = FindObjectInGame<Transform>("竹简侧面");
            sim.SetParent(_uiProfile.uiObj.transform);
            sim.localPosition = Vector3.zero;
            sim.localEulerAngles = Vector3.zero;
            sim.localScale = Vector3.one * 1.4f;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsKongZi0504ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharacterkongzi.seg/audio/sound/kz0504001.ogg", Token);
            // Aims 20 units toward negative world z of the segment; SetLink kills the tween if the
            // clone's object is destroyed.
            item.Effect.DOMove(_parts[_currentRoundCount].position - Vector3.forward * 20, 1.0f).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                item.Effect.localScale = Vector3.zero;
                _parts[_currentRoundCount].gameObject.SetActive(true);
                // Advanced before the base call, so base logic sees the finished round counted.
                _currentRoundCount++;
                base.OnAnswerRight(item);
            });
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _parts = new Transform[6];
            Transform sim = FindObjectInGame<Transform>("竹简侧面");
            int index = 0;
            for (int i = 0; i < sim.childCount; i++)
            {
                if (!sim.GetChild(i).gameObject.activeSelf)
                {
                    _parts[index] = sim.GetChild(i);
                    index++;
                }
            }
        }


    }
}
