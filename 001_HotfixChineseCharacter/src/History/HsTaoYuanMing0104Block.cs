/*
 * Runs the watering round for each correct answer. The answered item's watering can flies to the
 * current plot's seed and pours; the seed shrinks while a chrysanthemum grows in its place, and
 * the can slides away and returns to its item. Load fetches the can prefab before the base loading
 * runs, AddItemWidget attaches a copy of it to each item widget, and FindGameObject pairs twelve
 * seeds with twelve flowers by plot. _currentRoundCount selects the plot and is advanced just
 * before base.OnAnswerRight, so rounds fill plots 1 to 12 in order.
 */
namespace Hotfix.ChineseCharacter.History {
    using System;
    using UnityEngine;
    using DG.Tweening;
    using static XPI.Res;
    using App.Main;
    using Cysharp.Threading.Tasks;
    using Object = UnityEngine.Object;
    using static Hotfix.Audio;

    public class HsTaoYuanMing0104Block : HsGameBaseBlock {
        
        public const string NAME = "HsTaoYuanMing0104Block";

        private Camera _sceneCamera;

        private GameObject _itemPre;

        private GameObject _growEffect;

        private Transform[] _chrysanthemumList;

        private Transform[] _seedList;

        /// <summary>
        /// 子类在此方法中初始化一些子类专用数据.
        /// </summary>
        protected override void InitData() {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load() {
            var itemPreRes = await AppCore.Res.LoadAsync<GameObject>("hscharactertaoyuanming.seg/prefab/item/水壶.prefab", Token);
            // If the block was destroyed while loading, nothing else runs, including the base
            // loading.
            if (Destroyed) {
                return;
            }

            if (itemPreRes != null && itemPreRes.Result != null) {
                // On a failed load _itemPre stays null, and items are created without a can.
                _itemPre = itemPreRes.Result;
            }
            // Awaited after _itemPre is set, so the prefab is ready for any item widgets this base
            // loading creates; cancellation ends the wait without throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran) {
            this.Items[index] = this.AddWidget<HsTaoYuanMing0104ItemWidget>(tran);
            if (_itemPre != null) {
                // Created as a child of the item's transform, so the can follows the item until
                // that item is answered.
                var model = Object.Instantiate(_itemPre, tran);
                ((HsTaoYuanMing0104ItemWidget) Items[index]).SetItem(model.transform);
            }
        }

        protected override void InitGameData() {
            base.InitGameData();
            // Every flower starts hidden and is switched on only when its seed is watered.
            for (int i = 0; i < _chrysanthemumList.Length; i++) {
                _chrysanthemumList[i].gameObject.SetActive(false);
            }
        }

        protected override void FindGameObject() {
            base.FindGameObject();
            this._sceneCamera = this.FindObjectInGame<Camera>("Camera");
            this._growEffect = this.FindObjectInGame("植物生长特效");
            this._chrysanthemumList = new Transform[12];
            this._seedList = new Transform[12];

            // Scene names are 1-based while the arrays are 0-based: index 0 reads plot "1" and "菊花
            // (1)".
            for (int i = 0; i < 12; i++) {
                _chrysanthemumList[i] = this.FindObjectInGame<Transform>($"新汉字-土地/{i+1}/菊花 ({i+1})");
                _seedList[i] = this.FindObjectInGame<Transform>($"新汉字-土地/{i+1}/新汉字-诸葛亮关卡-种子 ({i+1})");
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase) {
            HsTaoYuanMing0104ItemWidget item = (HsTaoYuanMing0104ItemWidget) itemBase;
            Transform seed = _seedList[_currentRoundCount];
            Transform chrysanthemum = _chrysanthemumList[_currentRoundCount];
            Vector3 pos = OnSetPos(seed.position, this._sceneCamera);
            // Detached from the item so it can fly across the scene; it is put back under the item
            // once the round ends.
            item.WaterCan.SetParent(this._view.GamePrefab.transform);
            pos += new Vector3(120, 120, 100); //水壶浇水特效的原点位置偏差，用偏转值调整
            item.WaterCan.DOScale(300, 0.5f).SetLink(item.WaterCan.gameObject);
            item.WaterCan.DOBlendableLocalRotateBy(Vector3.forward * 40f, 0.5f).SetLink(item.WaterCan.gameObject);
            // Timeline from the answer: arrival at 0.5 s, flower and grow effect at 1 s, the can
            // tilts back at 2 s and slides off from 2.3 s to 3.5 s, and then the round ends.
            item.WaterCan.DOMove(pos, 0.5f).SetLink(item.WaterCan.gameObject).OnComplete(() => {
                Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0104001.ogg",Token);
                App.Main.EffectManager.PlayHolders(item.WaterEffect.name,item.WaterEffect);
                this.AddTimeOut(() => {
                    App.Main.EffectManager.HideHolders(item.WaterEffect.name,item.WaterEffect);
                    Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0103002.ogg",Token);
                    seed.DOScale(0,1f).SetLink(seed.gameObject); //种子
                    _growEffect.transform.position = chrysanthemum.position; //土地上冒出显示菊花
                    App.Main.EffectManager.PlayHolders(_growEffect.name,_growEffect);
                    chrysanthemum.gameObject.SetActive(true);
                    chrysanthemum.DOScale(0, 1f).From().SetLink(chrysanthemum.gameObject); //显示菊花长大
                }, 0.5f);

                item.WaterCan.DOBlendableLocalRotateBy(Vector3.forward * -40f, 0.3f).SetDelay(1.5f)
                    .SetLink(item.WaterCan.gameObject).OnComplete(()=> { //水壶上的角度
                        item.WaterCan.DOBlendableMoveBy(Vector3.right * 1200, 1.2f).SetLink(item.WaterCan.gameObject).OnComplete(() => {
                            item.WaterCan.SetParent(item.transform);
                            // Advanced before base.OnAnswerRight, so the base sees the next round;
                            // it must stay below 12 for the seed and flower lookups above.
                            _currentRoundCount++;

                            base.OnAnswerRight(item);
                        });
                    });
            });
        }
    }
}
