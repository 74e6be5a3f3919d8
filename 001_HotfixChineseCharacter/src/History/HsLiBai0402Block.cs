/*
 * Runs a round-based answer game in which each right answer flies a card into the next slot of a
 * 3D box, and the last answer opens the box. Load places the box prefab under the game prefab and
 * wraps it in a CubeBoxWidget. It then keeps the card prefab as a template, which AddItemWidget
 * copies into every item. OnAnswerRight uses _currentRoundCount as the slot index and advances it
 * only after the box has fixed the card.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using TMPro;
using Animancer;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBai0402Block";

        CubeBoxWidget _cubeBox;
        GameObject _itemCard;
        Camera _sceneCamera;
        Transform _cameraEndPoint;
        Transform _copper;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxPath(), Token);
            // This check runs after each await, so nothing more is built once the block has been
            // destroyed during a load.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    var newItem = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
                    newItem.transform.localScale = Vector3.one;
                    newItem.transform.localPosition = new Vector3(0.03002787f, 2.39f, -10.56967f);
                    newItem.transform.localEulerAngles = new Vector3(0, 207.701f, 0f);
                    _cubeBox = AddWidget<CubeBoxWidget>(newItem.transform);
                }

                var cardRes = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxItemPath(), Token);
                if (!Destroyed)
                {
                    if (cardRes != null && cardRes.Result != null)
                    {
                        // Only the loaded asset is kept here; AddItemWidget makes a separate copy
                        // for each item.
                        _itemCard = cardRes.Result;
                    }
                    // This runs after the template is stored, so any AddItemWidget call made from
                    // it can copy the card; a cancellation ends it quietly instead of throwing.
                    await base.Load().SuppressCancellationThrow();
                }
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CubeBoxItemWidget>(tran);
            // If the card prefab failed to load, the item keeps no card and SetCard is not called.
            if (_itemCard != null)
            {
                var newItem = GameObject.Instantiate(_itemCard, tran);
                ((CubeBoxItemWidget)Items[index]).SetCard(newItem.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _cubeBox.PlayCardFlySound();
            // cardSlots needs at least RoundCount entries, one for each round.
            var cardSlot = _cubeBox.cardSlots[_currentRoundCount];
            // The target sits 0.26 along the slot's forward and 0.2 along its up, and is passed
            // through OnSetPos with the scene camera.
            var endPoint = OnSetPos(cardSlot.position + cardSlot.forward * .26f + cardSlot.up * .2f, _sceneCamera);
            var card = (CubeBoxItemWidget)item;
            // Both tweens last 0.5 s and are linked to the card, so they are killed along with it.
            card.CardTran.DOScale(Vector3.one * 380, .5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOMove(endPoint, .5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
            {
                card.CardTran.gameObject.SetActive(false);
                _cubeBox.FixCard(_currentRoundCount, card.UIText.text, () =>
                {
                    _currentRoundCount++;
                    // Only the final round opens the box; earlier rounds hand straight back to the
                    // base handler.
                    if (_currentRoundCount == RoundCount)
                    {
                        _cubeBox.OpenBox();
                        AddTimeOut(() =>
                        {
                            _cubeBox.PlayShowSound();
                            _copper.gameObject.SetActive(true);
                            // From() makes the copper grow from zero scale and rise 0.5 units into
                            // its placed position over 1.5 s, and the base handler runs only after
                            // the rise ends.
                            _copper.DOScale(0f, 1.5f).From().SetLink(_copper.gameObject);
                            _copper.DOBlendableMoveBy(-Vector3.up * .5f, 1.5f).From()
                                .SetLink(_copper.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                                .SetLink(_sceneCamera.gameObject);
                        }, 1.2f);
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
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _copper = FindObjectInGame<Transform>("道具/新汉字-李白关卡-笔纸");
        }
    }
}
