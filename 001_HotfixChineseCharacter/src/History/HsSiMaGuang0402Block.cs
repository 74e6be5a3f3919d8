/*
 * Runs a card-and-box answer game. Load first adds the box widget, then keeps the card prefab, and
 * only then awaits the base load. AddItemWidget wraps each item in a CubeBoxItemWidget that
 * carries its own card copy. A right answer flies that card into the box slot for the current
 * round. FixCard then records the item's text, and its callback advances the round. The last round
 * opens the box, raises and shakes the brush, and moves the camera before the base handler runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0402Block : HsGameBaseBlock
    {
        #region 游戏模块（每个游戏不同）

        public const string NAME = "HsSiMaGuang0402Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _maoBi;
        private CubeBoxWidget _cubeBox;
        private GameObject _itemCard;
        private AnimationCurve _shakeCurve;

        protected override void InitData()
        {
            // The existing note holds because this block never sets `_itemEffectPath`; cards stand
            // in for flying effects.
            base.InitData();
            //积木不需要滞留特效
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res =  await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxPath(),Token);
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    var obj = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = new Vector3(0.0f, 0.04f, 0.08f);
                    // The box gets a fixed placement: a small offset and a -155 degree yaw
                    // relative to the game prefab.
                    obj.transform.localEulerAngles = new Vector3(0, -155, 0);
                    _cubeBox = AddWidget<CubeBoxWidget>(obj.transform);
                }

                // `res` is reused for the card prefab, so a failed box load still lets the card
                // and base loads proceed.
                res =  await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxItemPath(),Token);
                if (!Destroyed)
                {
                    if (res != null && res.Result != null)
                    {
                        _itemCard = res.Result;
                    }
                    // The base load is awaited last, so `_itemCard` is already set if
                    // AddItemWidget runs during it, and it is skipped entirely if the block is
                    // destroyed during either asset load.
                    await base.Load().SuppressCancellationThrow();
                }
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                _shakeCurve = AppCore.ComplexData.GetCurve("出现摇晃");
            }
            else
            {
                // The fallback curve stays at 0, so the brush's eased 10-degree rotation has no
                // visible effect.
                _shakeCurve = AnimationCurve.Constant(0, 1, 0);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // OnAnswerRight casts every answered item to CubeBoxItemWidget, so each item must be
            // created through this override.
            Items[index] =  AddWidget<CubeBoxItemWidget>(tran);
            if (_itemCard != null)
            { 
                // When the card prefab failed to load, the item gets no card and SetCard is never
                // called.
                var cardObj = Object.Instantiate(_itemCard, tran);
                ((CubeBoxItemWidget)Items[index]).SetCard(cardObj.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _cubeBox.PlayCardFlySound();
            //卡片方块
            var targetPos = _cubeBox.cardSlots[_currentRoundCount];
            //终点位置
            var endPos = OnSetPos(targetPos.position + targetPos.forward * 0.26f + targetPos.up * 0.2f, _sceneCamera);

            // The end point comes from OnSetPos applied to the slot position pushed 0.26 along the
            // slot's forward axis and 0.2 along its up axis.
            var card = (CubeBoxItemWidget)item;
            // The scale to 380 and the move both last 0.5 s, so the card grows while it flies.
            card.CardTran.DOScale(Vector3.one * 380,0.5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOMove(endPos,0.5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
            {
                // The flying card is hidden on arrival, and FixCard receives the round index
                // before it is incremented, plus the item's text.
                card.CardTran.gameObject.SetActive(false);
                _cubeBox.FixCard(_currentRoundCount,card.UIText.text,()=>
                {
                    // The count advances only inside FixCard's callback; with RoundCount 4, the
                    // fourth card fills slot 3 and then takes the open-box branch.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _cubeBox.OpenBox();
                        // The brush sequence waits 1.2 s after the box starts opening.
                        AddTimeOut(() =>
                        {
                            _cubeBox.PlayShowSound();
                            _maoBi.DOScale(.65f, .8f).SetLink(_maoBi.gameObject);
                            // The brush scales to 0.65 and rises 0.4 locally over 0.8 s, and only
                            // then starts its 10-degree Z shake over 1 s.
                            _maoBi.DOLocalMoveY(.4f, .8f).SetRelative(true).SetLink(_maoBi.gameObject).OnComplete(()=>{
                                _maoBi.DOLocalRotate(new Vector3(0, 0, 10), 1).SetRelative(true).SetEase(_shakeCurve).SetLink(_maoBi.gameObject);

                            });
                            // The camera takes 1.2 s, so the base handler runs while the brush
                            // shake, which ends about 1.8 s in, is still playing.
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject)
                                .OnComplete(()=>base.OnAnswerRight(item));
                        },1.2f);
                    }
                    else
                    {
                        // Earlier rounds go straight to the base handler once the card is fixed.
                        base.OnAnswerRight(item);
                    }
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("相机终点");
            _maoBi = FindObjectInGame<Transform>("新汉字-鲁班关卡-笔 (1)");
        }

        #endregion
    }
}
