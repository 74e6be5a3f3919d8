/*
 * Runs a round where each correct answer flies the item's card into the next slot of a circle box
 * and fixes it there with the card's text. On the final round the box opens and a glowing piece is
 * revealed before the base handler runs. Load places the box and shows its six cards, then stores
 * the card prefab that AddItemWidget clones under each item, and only then runs base loading.
 * _currentRoundCount picks the slot and advances only in FixCard's callback, so each answer must
 * finish before the next one uses the count.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuangDi0303Block";

        private CircleBoxWidget _circleBox;
        private Camera _sceneCamera;
        private GameObject _itemCard;
        private GameObject _normalEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var boxPre = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(), Token);
            // Stops if the block was destroyed while loading, so no box is created on a dead
            // block.
            if (Destroyed) return;
            
            if (boxPre != null && boxPre.Result != null)
            {
                // The box is parented to the game prefab at a fixed scale of 3, offset and
                // rotation.
                var box = UnityEngine.Object.Instantiate(boxPre.Result, _view.GamePrefab.transform);
                box.transform.localScale = Vector3.one * 3;
                box.transform.localPosition = new Vector3(0.248f, 0, 0.12f);
                box.transform.localEulerAngles = Vector3.zero;
                _circleBox = AddWidget<CircleBoxWidget>(box.transform);
                _circleBox.ShowSixCards();
            }
            
            var cardPre = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(), Token);
            // Checked again because a second await follows the box setup.
            if (Destroyed) return;
            
            if (cardPre != null && cardPre.Result != null)
            {
                _itemCard = cardPre.Result;
            }
            
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);
            if (_itemCard != null) 
            {
                var card= UnityEngine.Object.Instantiate(_itemCard, tran);
                ((CircleBoxItemWidget)Items[index]).SetCard(card.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The target is the current round's slot lifted 0.5 units upward in world space,
            // passed through OnSetPos with the scene camera.
            Vector3 endPos = OnSetPos(_circleBox.cardSlots[_currentRoundCount].position + Vector3.up * 0.5f,
                _sceneCamera);
            var card = (CircleBoxItemWidget)item;
            _circleBox.PlayCardFlySound();
            // Move and scale both take 0.5 s; the scale tween's completion hides the card and
            // fixes it in the slot.
            card.CardTran.DOMove(endPos, 0.5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOScale(Vector3.one * 300f, 0.5f).SetLink(card.CardTran.gameObject).
                OnComplete(() =>
                {
                    card.CardTran.gameObject.SetActive(false);
                    _circleBox.SetFixEffectPos(_currentRoundCount);
                    _circleBox.FixCard(_currentRoundCount, card.UIText.text, () =>
                    {
                        // The count advances only once the card is fixed; with RoundCount 3, the
                        // third answer raises it to 3 and opens the box.
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            _circleBox.OpenBox();
                            // The reveal starts 2.5 s after the box opens.
                            AddTimeOut(() =>
                            {
                                EffectManager.PlayHolders(_normalEffect.name, _normalEffect);
                                // On the final round the base handler runs only after ShowThing
                                // finishes.
                                _circleBox.ShowThing(_normalEffect.transform, 1f, 1.2f,()=> { base.OnAnswerRight(item);});
                            },2.5f);
                        }
                        else
                        {
                            // Earlier rounds call the base handler as soon as the card is fixed.
                            base.OnAnswerRight(item);
                        }
                      
                    });
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            // The same object serves as the effect holder and as the target that ShowThing
            // reveals.
            _normalEffect = FindObjectInGame("铁块发光完整");
        }
    }
}
