/*
 * Runs a digging round in which each right answer sends the item's shovel to a hole and makes the
 * hole smaller. Load first loads the shovel and dig-effect prefabs, then calls base.Load.
 * AddItemWidget puts a copy of each prefab into every item widget. OnAnswerRight moves the shovel
 * to the hole's screen position and plays the dig. It tweens blend shape 0 of the hole down one
 * step, sends the shovel off to the right and then calls the base handler.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0403Block: HsGameBaseBlock
    {
        public const string NAME = "HsZhengHe0403Block";
        private Camera _sceneCamera;
        private SkinnedMeshRenderer _holeMeshRender;
        private GameObject _itemPre;
        private GameObject _itemEffect;
        private float _delta;
        /// <summary>
        /// Blend shape 0 weight starts at 100. It drops by _delta on each right answer after the
        /// first.
        /// </summary>
        private float _oldScale = 100;
        private float _currentScale = 100;

        protected override void InitData()
        {
            base.InitData();
            // Turns off the base class's stay-effect loading, since the dig effect is loaded here.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // Both prefabs are loaded before base.Load. If the block is destroyed during either
            // await, the method returns and base.Load is never called.
            var itemPre =  await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/铲子.prefab", Token);
            if(Destroyed) return;
            if (itemPre != null && itemPre.Result != null)
            {
                _itemPre = itemPre.Result;
            }
            var effectPre =  await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/铲土特效/铲土特效.prefab", Token);
            if(Destroyed) return;
            if (effectPre != null && effectPre.Result != null)
            {
                _itemEffect = effectPre.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZhengHe0403ItemWidget>(tran);
            // If the shovel failed to load, the widget gets no tool or effect, and ToolAnima stays
            // null.
            if (_itemPre != null)
            {
                var go = GameObject.Instantiate(_itemPre, tran);
                var effect = GameObject.Instantiate(_itemEffect, go.transform);
                ((HsZhengHe0403ItemWidget)Items[index]).SetItem(go.transform, effect);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Gives 100 / 11 ≈ 9.09 weight per step.
            _delta = 100 / 11f;
            var sceneWidget = AddWidget<XinShiQi_Forest1Widget>(_sceneObj.transform);
            sceneWidget.HideHole();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsZhengHe0403ItemWidget)itemBase;
            // The first answer tweens 100 to 100, so the hole does not change. The second tweens
            // 100 to 90.91, and the n-th leaves 100 - (n-1)·9.09.
            if (_currentRoundCount > 0)
            {
                _oldScale = _currentScale;
                _currentScale -= _delta;
            }
            _currentRoundCount += 1;
            // Converts the hole's world position to the item space through the scene camera, so
            // the shovel can fly to it.
            var endPos = OnSetPos(_holeMeshRender.transform.position, _sceneCamera);
            item.ToolAnima.transform.DOMove(endPos, 0.5f).SetLink(item.ToolAnima.gameObject).
                 OnComplete(() =>
                 {
                     // The effect appears at 0.32 s, the same delay as the weight tween, so both
                     // line up with the dig.
                     AddTimeOut(() => { item.Effect.SetActive(true); }, 0.32f);
                      Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg", Token, true);
                      item.ToolAnima.SetTrigger("挖土");
                      DOTween.To(() => _oldScale, x =>
                             {
                                 _holeMeshRender.SetBlendShapeWeight(0, x);
                             }, _currentScale, 0.45f).SetDelay(0.32f).SetLink(_holeMeshRender.gameObject).
                              OnComplete(() =>
                              {
                                  // Stops the looping dig sound started above once the weight
                                  // tween has ended.
                                  var info =  Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty08001.ogg");
                                  info?.Stop(false, true);
                                  // Sends the shovel 1000 units to the right over 1 s. ShowItem
                                  // puts it back at its saved local position.
                                  item.ToolAnima.transform.DOMove(item.ToolAnima.transform.position + new Vector3(1000, 0, 0), 1).
                                       OnComplete(() =>
                                       {
                                           item.Effect.SetActive(false);
                                           base.OnAnswerRight(item);
                                       });
                              });
                 });
        }

        #region override

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _holeMeshRender = FindObjectInGame<SkinnedMeshRenderer>("汉字@土坑_互动_挖土_NOani_0/土坑");
        }

        #endregion
    }
}
