/*
 * Runs a watering game in which each item widget gets an instance of the 水壶 prefab. A right answer
 * flies that can over the first remaining plot in _vegetableList, tilts it, plays its water effect
 * and grows the plot's 白菜. The can then slides away and is returned to its widget. Plots are taken
 * from the front and removed after each round, so they are watered in child order of 新汉字-土地. The
 * base handler runs only after the can's last move.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0104Block";
        private List<Transform> _vegetableList = new List<Transform>();
        private GameObject _itemPre;
        private GameObject _growEffect;
        private Camera _sceneCamera;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _growEffect = FindObjectInGame("植物生长特效");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _vegetableList = new List<Transform>();
            var landsTran = FindObjectInGame<Transform>("新汉字-土地");
            for (int i = 0; i < landsTran.childCount; i++)
            {
                // This holds each plot, and the answer handler looks up 白菜 and 白菜苗 beneath it.
                var vegetable = landsTran.GetChild(i);
                _vegetableList.Add(vegetable);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            MusicNames = new[] { MusicName.Beauty_KSX_Cainiyanghuanhao_music, MusicName.Game_PreGetPrize_Rand_Main_music};
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhugeliang.seg/prefab/item/水壶.prefab", Token);
            // A block destroyed during the await stops here, before base.Load.
            if (Destroyed)
                return;
            if (res != null && res.Result != null)
                _itemPre = res.Result;
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsZhuGeLiang0104ItemWidget>(tran);
            if (_itemPre != null)
            {
                var go = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsZhuGeLiang0104ItemWidget)Items[index]).SetItem(go.transform);
            }
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsZhuGeLiang0104ItemWidget item = (HsZhuGeLiang0104ItemWidget)itemBase;
            // This is always the front plot, which is removed only when the round ends, so rounds
            // cannot outnumber plots.
            var vegetable = _vegetableList[0];
            var screenPos = OnSetPos(vegetable.position, _sceneCamera);
            // The can is parented to the game prefab while it flies, and back to the widget at the
            // end.
            item.WaterCan.SetParent(_view.GamePrefab.transform);
            // Offset 120 right and 150 up from the plot's converted position.
            screenPos = screenPos + new Vector3(120, 150, 0);
            // Shrinks from the 490 set in SetItem down to 300 and tilts 40 degrees about Z, both
            // in step with the 0.5 s move.
            item.WaterCan.DOScale(300, 0.5f).SetLink(item.WaterCan.gameObject);
            item.WaterCan.DOBlendableLocalRotateBy(Vector3.forward * 40, 0.5f).SetLink(item.WaterCan.gameObject);

            item.WaterCan.transform.DOMove(screenPos, 0.5f).SetLink(item.WaterCan.gameObject).OnComplete(
                () =>
                {
                    EffectManager.PlayHolders(item.WaterEffect.name, item.WaterEffect);
                    AddTimeOut(() => { EffectManager.HideHolders(item.WaterEffect.name, item.WaterEffect); }, 1f);
                    // 0.5 s after arrival the seedling 白菜苗 vanishes and 白菜 restarts at half size,
                    // growing to 1 over 1 s.
                    AddTimeOut(() =>
                    {
                        Audio.Sound.PlayAsync("hscharacterzhugeliang.seg/audio/sound/zgl0103002.ogg", Token);
                        _growEffect.transform.position = vegetable.position;
                        EffectManager.PlayHolders(_growEffect.name, _growEffect);
                        var vege = vegetable.Find("白菜");
                        var vegeSeed = vegetable.Find("白菜苗");
                        vege.localScale = Vector3.one * 0.5f;
                        vegeSeed.localScale = Vector3.zero;
                        vege.DOScale(1, 1).SetLink(vege.gameObject);
                    }, 0.5f);
                    // The can untilts from 1.5 s, after the water effect has been hidden at 1 s.
                    item.WaterCan.DOBlendableLocalRotateBy(Vector3.forward * -40, 0.3f)
                        .SetDelay(1.5f).SetLink(item.WaterCan.gameObject)
                        .OnComplete(() =>
                        {
                            item.WaterCan.DOBlendableMoveBy(Vector3.right * 1200, 1.2f)
                                .SetLink(item.WaterCan.gameObject)
                                .OnComplete(() =>
                                {
                                    // ShowItem later restores the can's original local pose;
                                    // removing the plot only now makes the next round water the
                                    // next one.
                                    item.WaterCan.SetParent(item.transform); //拿回来
                                    _vegetableList.RemoveAt(0);
                                    EffectManager.HideHolders(_growEffect.name, _growEffect);
                                    base.OnAnswerRight(item);
                                });
                        });
                });
        }
    }
}
