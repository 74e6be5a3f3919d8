/*
 * Runs a round-based matching game in which each correct answer sends that item's spoon to the
 * current plate, plays a pour effect and reveals one ingredient on the plate. A spoon prefab is
 * loaded before the base load, and AddItemWidget instantiates one under every item widget.
 * _matTypeArray, read at _currentRoundCount, picks the ingredient shown in the spoons, the pour
 * effect and the plate child that is revealed. Each answer runs through the item widget's spoon
 * animation: its first callback fills the plate, and its second advances the round and, every four
 * rounds, moves on to the next plate and shifts the pour effects with it.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// （炼）找到合成火药用的紫苏，硫磺，硝石原料。
    /// </summary>
    public class HsSunSiMiao0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsSunSiMiao0403Block";

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _pourEffectParent = this.FindObjectInGame<Transform>("倾倒特效们");
            // Each child of this object is one plate; plates are used in child order and consumed
            // from the front.
            Transform pEffectMat = this.FindObjectInGame<Transform>("火药");
            for (int i = 0; i < pEffectMat.childCount; i++)
            {
                _plates.Add(pEffectMat.GetChild(i));
            }
        }

        /// <summary>
        /// Ingredient type per round: rounds 0 and 1 use type 0, round 2 type 1 and round 3 type 2,
        /// and the pattern repeats every four rounds, matching the plate change in OnAnswerRight.
        /// The type is also the index into _pourEffectList and into each plate's children.
        /// </summary>
        private int[] _matTypeArray = {0, 0, 1, 2, 0, 0, 1, 2, 0, 0, 1, 2};
        private Camera _sceneCamera;
        private GameObject _itemPre;
        private List<GameObject> _pourEffectList = new();
        private List<Transform> _plates = new List<Transform>();
        private Transform _pourEffectParent;
        private Vector3 _spoonEndPosition;
        private Transform _currentPlate;
        private Vector3 _pourEffectOffset;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The spoon prefab is awaited before base.Load; if loading fails, _itemPre stays null
            // and AddItemWidget creates widgets without a spoon.
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(
                "hscharactersunsimiao.seg/prefab/item/勺子.prefab",Token);
            // If the block is destroyed during the await, the method returns without running
            // base.Load.
            if (Destroyed)
                {return;}
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunSiMiao0403ItemWidget>(tran);
            if (_itemPre != null)
            {
                var itemObj = GameObject.Instantiate(_itemPre, tran);
                ((HsSunSiMiao0403ItemWidget) Items[index]).SetItem(itemObj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The first plate becomes current here, so the plate object must have at least one
            // child by now.
            _currentPlate = _plates[0];
            RefreshSpoonEndPosition();
            for (int i = 0; i < _pourEffectParent.childCount; i++)
            {
                _pourEffectList.Add(_pourEffectParent.GetChild(i).gameObject);
            }
            // The offset is measured while the pour effects are still where the scene placed them;
            // later plate changes reuse it to keep the effects at the same distance from the new
            // spoon end point.
            _pourEffectOffset = _spoonEndPosition - _pourEffectParent.position;
            _pourEffectParent.SetParent(_uiProfile.uiObj.transform);
            _pourEffectParent.localPosition = new Vector3(
                0, -17.9f * AppCore.UI.UIRoot.transform.localScale.x, 0);
            _pourEffectParent.localScale = Vector3.one * 1.4f;
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            // Every item shows the same ingredient, the one for the current round.
            for (int i = 0; i < Items.Length; i++)
            {
                ((HsSunSiMiao0403ItemWidget) Items[i]).SetMaterial(_matTypeArray[_currentRoundCount]);
            }
        }

        void RefreshSpoonEndPosition()
        {
            // The end point is 0.5 units up and 0.2 right of the plate in world space, then passed
            // through OnSetPos with the scene camera.
            _spoonEndPosition = _currentPlate.position + Vector3.up * 0.5f+ Vector3.right * 0.2f;
            _spoonEndPosition = OnSetPos(_spoonEndPosition, _sceneCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSunSiMiao0403ItemWidget) itemBase;
            item.SpecialHide();
            item.SpoonMoveTo(_spoonEndPosition, _view.GamePrefab.transform, () =>
            {
                // This callback runs when the spoon reaches the plate, before the second callback
                // increments the round counter, so _currentRoundCount still refers to the answered
                // round. Hiding the holders before playing restarts the effect if it is still
                // running.
                var pourTemp = _pourEffectList[_matTypeArray[_currentRoundCount]];
                App.Main.EffectManager.HideHolders(pourTemp.name, pourTemp);
                App.Main.EffectManager.PlayHolders(pourTemp.name, pourTemp);
                Audio.Sound.PlayAsync(
                    "hscharactersunsimiao.seg/audio/sound/ssm0403001.ogg", Token);
                AddTimeOut(() =>
                {
                    // The plate's child at the ingredient type's index is the pile shown for that
                    // ingredient.
                    var matTran = _currentPlate.GetChild(_matTypeArray[_currentRoundCount]);
                    switch (_matTypeArray[_currentRoundCount])
                    {
                        case 0:
                            matTran.gameObject.SetActive(true);
                            // Type 0 piles grow in steps: by 0.7 when the next round is also type
                            // 0, otherwise by 0.3. For example, rounds 0 and 1 of a plate add 0.7
                            // and then 0.3.
                            matTran.DOScale(matTran.localScale.x +
                                (_matTypeArray[_currentRoundCount+1]== 0?0.7f:0.3f), 1.3f).SetDelay(0.3f).SetLink(matTran.gameObject);
                            break;
                        case 1:
                        case 2:
                            // Types 1 and 2 fade in instead: alpha starts at 0 through a
                            // MaterialPropertyBlock, then tweens to 1 over 1.3 s after a 0.3 s
                            // delay, without changing the shared material.
                            MaterialPropertyBlock materialBlock = new MaterialPropertyBlock();
                            Renderer render = matTran.GetComponent<Renderer>();
                            Color color = new Color(1, 1, 1, 0);
                            materialBlock.SetColor("_Color", color);
                            render.SetPropertyBlock(materialBlock);
                            matTran.gameObject.SetActive(true);
                            DOTween.To(() => {
                                    return 0;
                                },x => {
                                    color.a = x;
                                    materialBlock.SetColor("_Color", color);
                                    render.SetPropertyBlock(materialBlock);
                                },1,1.3f).SetLink(_view.GamePrefab).SetDelay(0.3f);
                            break;
                    }
                },0.3f);
            }, ()=>
            {
                // This second callback runs after the spoon has emptied and left, so the increment
                // comes after every read of the current round above.
                _currentRoundCount ++;
                // Every fourth answer (count 4, 8, ...) finishes a plate: the first plate is
                // dropped, the next becomes current, and the spoon end point and pour effects move
                // to it.
                if (_currentRoundCount % 4 == 0)
                {
                    if (_plates.Count > 0)
                    {
                        _plates.RemoveAt(0);
                    }
                    if (_plates.Count > 0)
                    {
                        _currentPlate = _plates[0];
                        RefreshSpoonEndPosition();
                        _pourEffectParent.position = _spoonEndPosition - _pourEffectOffset;
                    }
                }
                // The base handling runs last, with the round counter and plate already advanced.
                base.OnAnswerRight(item);
            });
        }
    }
}
