/*
 * Loads a lightning-rod prefab, attaches a copy to each item widget, and gathers the scene's
 * placement rods in child order. Each correct answer consumes the first remaining rod. That rod
 * appears in the scene, flies from the item's on-screen position to its own place, and plays a
 * placement effect. The final round then shows the finish effect and moves the camera.
 * base.OnAnswerRight follows after 1.5 s, or right away in earlier rounds.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0503Block : HsGameBaseBlock
    {
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        public const string NAME = "HsSunSiMiao0503Block";
        private Transform _putEffect;
        private GameObject _finishEffect;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        /// <summary>
        /// Consumed from the front, one rod per correct answer, so it needs at least as many
        /// children as rounds.
        /// </summary>
        private List<Transform> _lightningRodList = new List<Transform>();
        private Transform _flyStartPoint;
        private Transform _lightningRodParent;

        protected override async UniTask Load()
        {
            IRes<GameObject> itemPreRes = await AppCore.Res.LoadAsync<GameObject>("hscharactersunsimiao.seg/prefab/item/避雷针.prefab", Token);
            if (Destroyed)
                return;
            if (itemPreRes != null && itemPreRes.Result)
                _itemPre = itemPreRes.Result;
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunSiMiao0503ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsSunSiMiao0503ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _putEffect = FindObjectInGame<Transform>("避雷针放置特效");
            _finishEffect = FindObjectInGame("新汉字-孙思邈关卡-阵法/避雷针特效");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint= FindObjectInGame<Transform>("CEP");
            _flyStartPoint = FindObjectInGame<Transform>("新汉字-孙思邈关卡-避雷针1 (1)");
            _lightningRodParent = FindObjectInGame<Transform>("新汉字-孙思邈关卡-阵法/避雷针");
            // Child order under the parent decides the order in which rods are placed.
            for (int i = 0; i < _lightningRodParent.childCount; i++)
            {
                _lightningRodList.Add(_lightningRodParent.GetChild(i));
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            Audio.Sound.PlayAsync("hscharactersunsimiao.seg/audio/sound/ssm0503002.ogg", Token, true);
            LoadRainEffect();
        }

        private async void LoadRainEffect()
        {
            IRes<GameObject> rainEffectPrefab = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", Token);
            if (Destroyed)
                return;
            if (rainEffectPrefab != null && rainEffectPrefab.Result)
            {
                var rainEffect = UnityEngine.Object.Instantiate(rainEffectPrefab.Result, _uiProfile.uiObj.transform);
                rainEffect.transform.localPosition = Vector3.zero;
                rainEffect.transform.localEulerAngles = new Vector3(90, 0, 180);
                rainEffect.transform.localScale = Vector3.one;
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSunSiMiao0503ItemWidget)itemBase;
            itemBase.SpecialHide();
            var unit = _lightningRodList[0];
            // The effect is moved to the rod's resting place before the From() tweens start.
            _putEffect.position =  unit.position;
            unit.gameObject.SetActive(true);
            // From() tweens start at the given value and end at the rod's own scale and rotation.
            // The rotation starts at the fly start point's world angles.
            unit.DOScale(1, 0.5f).From().SetLink(unit.gameObject);
            unit.DORotate(_flyStartPoint.eulerAngles, 0.5f).From().SetLink(unit.gameObject);
            // Hides the item's own rod, so only the scene rod seems to fly out of it.
            item.LightningRod.gameObject.SetActive(false);
            // The 0.8 s move outlasts the 0.5 s tweens, so its OnComplete runs after all of them
            // have finished.
            unit.DOMove(GetWorldPosition(item.LightningRod.position), 0.8f).From().SetLink(unit.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharactersunsimiao.seg/audio/sound/ssm0503001.ogg", Token);
                App.Main.EffectManager.PlayHolders(_putEffect.name, _putEffect.gameObject);
                _lightningRodList.RemoveAt(0);
                // Pre-increment: with RoundCount 3, the third placement makes the count 3 and
                // takes the finish branch.
                if (++_currentRoundCount >= RoundCount)
                {
                    _finishEffect.SetActive(true);
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                    // The 1.5 s delay outlasts the 1 s camera move, so the camera has settled
                    // before the base game continues.
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 1.5f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
        /// <summary>
        /// Projects a UI-space position through the UI camera to screen coordinates. It then
        /// unprojects with the scene camera at a depth of the camera's own z plus 20. With the
        /// camera at z -10, that gives a point 10 units in front of it.
        /// </summary>
        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            var screenPos = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            screenPos.z = _sceneCamera.transform.position.z + 20;
            return _sceneCamera.ScreenToWorldPoint(screenPos);
        }
    }
}
