/*
 * Runs a card-fixing round on a circular box widget. Each correct answer flies the item's card
 * into the next slot of the box. Once every slot is filled, the box opens and reveals a torch
 * while the camera moves. Load builds the box and fetches the card template and box material
 * around base.Load, and AddItemWidget gives each answer item its own copy of the card. _endIndex
 * is both the next slot to fill and the number of cards fixed so far.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhangHeng0102Block";
        //转盘
        private CircleBoxWidget _circleBox;
        
        //卡片
        private GameObject _itemCard;
        private int _endIndex;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        //场景物体
        private Transform _torch;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        
        protected override async UniTask Load()
        {
            var box = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(),Token);
            if (Destroyed) return;
            if (box != null && box.Result != null)
            {
                var prefab = Object.Instantiate<GameObject>(box.Result, _view.GamePrefab.transform);
                prefab.transform.localScale = Vector3.one * 2;
                prefab.transform.localPosition = new Vector3(-6.7f, 0, -17.09213f);
                prefab.transform.localEulerAngles = Vector3.zero;
                _circleBox = AddWidget<CircleBoxWidget>(prefab.transform);
            }
            var card = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(), Token);
            if (Destroyed) return;
            if (card != null && card.Result != null)
            {
                // The card is kept as an uninstantiated template that AddItemWidget copies under
                // each item. If this load fails, the items are added without cards.
                _itemCard = card.Result;
               
            }

            // Cancellation inside the base load is swallowed. Destroyed is checked again after the
            // material load, before _circleBox is touched.
            await base.Load().SuppressCancellationThrow();

            var material = await AppCore.Res.LoadAsync<Material>("hscharacterzhangheng.seg/material/圆形宝箱暗.mat",Token);
            if (Destroyed) return;
            if (material != null && material.Result != null)
            {
                _circleBox.ChangeMaterial(material.Result);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            var rect = _proxy.currentTipbutton.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.one * 0.5f;
            rect.anchorMax = Vector2.one * 0.5f;
            // Moves the tip button's anchors to its parent's centre and places it 174.2 units
            // above that point.
            rect.anchoredPosition3D = new Vector3(0, 174.2f, 0);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);
            if (_itemCard != null)
            {
                var go = Object.Instantiate<GameObject>(_itemCard, tran);
                ((CircleBoxItemWidget)Items[index]).SetCard(go.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            //飞行
            Vector3 pos = OnSetPos(_circleBox.cardSlots[_endIndex].position + Vector3.up * 0.5f, _sceneCamera);
             _circleBox.PlayCardFlySound();
            var cardItem = (CircleBoxItemWidget) item;
            cardItem.CardTran.DOMove(pos, 0.5f).SetLink(cardItem.CardTran.gameObject);
            // Move and scale both last 0.5 s, so only the scale tween carries the completion
            // callback.
            cardItem.CardTran.DOScale(Vector3.one * 175, 0.5f).SetLink(cardItem.CardTran.gameObject).OnComplete(() =>
            {
                cardItem.CardTran.gameObject.SetActive(false);
                _circleBox.SetFixEffectPos(_endIndex);
                _circleBox.FixCard(_endIndex, cardItem.UIText.text, () =>
                {
                    // With RoundCount 4, answers fill slots 0 to 3, and the fourth completion
                    // makes _endIndex 4, which opens the box.
                    _endIndex++;
                    if (_endIndex == RoundCount)
                    {
                        _circleBox.OpenBox();
                        // After 2.5 s the torch is shown and the camera moves to the end point
                        // over 1 s. The base handler runs only when ShowThing finishes.
                        AddTimeOut(() =>
                        {
                            _torch.gameObject.SetActive(true);
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                            _circleBox.ShowThing(_torch, 1.2f, 1.192f, () => { base.OnAnswerRight(item); });
                        }, 2.5f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _torch = FindObjectInGame<Transform>("新汉字-张衡关卡-火把");
        }
    }
}
