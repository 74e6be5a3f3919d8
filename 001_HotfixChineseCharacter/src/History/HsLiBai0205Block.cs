/*
 * Runs a round-based answer game in which each right answer flies the item's card into the next
 * slot of a circle box. Load fetches the circle box and card prefabs before the base load, and
 * AddItemWidget wraps each item as a CircleBoxItemWidget holding a copy of the card. OnAnswerRight
 * chains card flight, slot fixing and, after the last slot, box opening and reveal through
 * callbacks. _endIndex counts filled slots and is compared with RoundCount.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0205Block : HsGameBaseBlock
    {
        public new const string NAME = "HsLiBai0205Block";
        //场景摄像机
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private UnityEngine.Transform _iron;

        private readonly float _targetScale = 1.8f;
        private readonly float _targetY = 1.256f;

        private CircleBoxWidget _circleBox;
        private GameObject _itemCard;
        private int _endIndex;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected async override UniTask Load()
        {
            var circleRes = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(), Token,
                ReleasePolicy.Scene);
            // The block may be destroyed while the load waits; returning here stops any scene
            // objects being created for it.
            if (Destroyed)
                return;
            // If loading yields nothing, no circle box widget is created.
            if (circleRes != null && circleRes.Result != null)
            {
                var circleTran = GameObject.Instantiate(circleRes.Result, _view.GamePrefab.transform)
                    .transform;
                circleTran.localScale = Vector3.one * 2;
                circleTran.localPosition = new Vector3(0, 0.03f, 0.5395481f);
                circleTran.localEulerAngles = Vector3.zero;
                _circleBox = AddWidget<CircleBoxWidget>(circleTran);
            }
 
            var itemRes = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(), Token,
                ReleasePolicy.Scene);
            if (Destroyed)
                return;
            if (itemRes != null && itemRes.Result != null)
            {
                // Only the prefab is kept; AddItemWidget instantiates one copy per item.
                _itemCard = itemRes.Result;
            }
            // Base loading runs only after _itemCard is assigned, which AddItemWidget reads.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);
            // If the card prefab failed to load, the item gets no card.
            if (_itemCard != null)
            {
                var item = GameObject.Instantiate(_itemCard, tran);
                ((CircleBoxItemWidget)Items[index]).SetCard(item.transform);
            }
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _circleBox.PlayCardFlySound();
            var card = (CircleBoxItemWidget)item;
            // The card scales up by 300 over 0.5 s while it moves for the same time.
            card.CardTran.DOScale(Vector3.one * 300, 0.5f).SetLink(card.CardTran.gameObject);
            // The target is the current slot's position raised 0.4 units, passed through OnSetPos.
            card.CardTran.DOMove(OnSetPos(_circleBox.cardSlots[_endIndex].position + Vector3.up * 0.4f), 0.5f).SetLink(card.CardTran.gameObject).OnComplete(()
                =>
                {
                    card.CardTran.gameObject.SetActive(false);
                    _circleBox.SetFixEffectPos(_endIndex);
                    _circleBox.FixCard(_endIndex, card.UIText.text, () =>
                    {
                        // _endIndex advances only once FixCard reports completion, so until then
                        // it names the slot being filled.
                        _endIndex++;
                        if (_endIndex == RoundCount)
                        {
                            _circleBox.OpenBox();
                            // After 2.5 s the camera moves to its end point while ShowThing
                            // reveals the object at scale 1.8 and height 1.256; the base handler
                            // runs when the reveal completes.
                            AddTimeOut(() =>
                            {
                                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                                _circleBox.ShowThing(_iron, _targetScale, _targetY, () =>
                                {
                                    base.OnAnswerRight(item);
                                });
                            }, 2.5f);
                        }
                        else
                            base.OnAnswerRight(item);
                    });
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _iron = FindObjectInGame<Transform>("新汉字-互动关卡-砚台");
        }
    }
}
