/*
 * Runs a mini-game in which answer items are cards that fly into the slots of a circle box. Load
 * places the box widget and fetches a card template before the base load. AddItemWidget wraps each
 * item as a CircleBoxItemWidget with its own copy of the card. OnAnswerRight flies the chosen card
 * into the slot for the current round. After the last round the box opens, the camera moves and a
 * scene object is shown before the base call completes the answer.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0403Block : HsGameBaseBlock
    {
        #region Property
        
        /// <summary>
        /// Created in Load when the box prefab loads; every correct answer routes its card through
        /// it.
        /// </summary>
        private CircleBoxWidget _circleBox;
        /// <summary>
        /// A prefab template that is never placed in the scene itself; each item gets its own
        /// instance in AddItemWidget.
        /// </summary>
        private GameObject _itemCard;
        
        #endregion
        
        public const string NAME = "HsCheYin0403Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;    //由于该题随机物品在道具圈里面，所以无待加载的特效，进入待机状态无需加载
        }

        protected override async UniTask Load()
        {
            //ui
            var res1 = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(),Token);
            if (!Destroyed)
            {
                if (res1 != null && res1.Result != null)
                {
                    var go = Object.Instantiate(res1.Result,_view.GamePrefab.transform);
                    // A fixed scale, offset and rotation place the box relative to the game prefab
                    // root.
                    go.transform.localScale = Vector3.one * 2.1f;
                    go.transform.localPosition = new Vector3(0,0.007f,2.017146f);
                    go.transform.localEulerAngles = Vector3.zero;
                    
                    _circleBox = AddWidget<CircleBoxWidget>(go.transform);
                }
            }
            
            //card
            var res2 = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(),Token);
            if (!Destroyed)
            {
                if (res2 != null && res2.Result != null)
                {
                    _itemCard = res2.Result;
                }
            }
            
            //wait load base
            await base.Load().SuppressCancellationThrow();
        }

        /// <summary>
        /// Replaces the base item widget with a CircleBoxItemWidget. If the card template failed to
        /// load, the widget is added without a card.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);
            if (_itemCard != null)
            {
                var card = Object.Instantiate(_itemCard, tran);
                ((CircleBoxItemWidget)Items[index]).SetCard(card.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            
            _currentRoundCount++;
            // Slots are zero-based, so the first correct answer (count 1) fills slot 0.
            _circleBox.SetFixEffectPos(_currentRoundCount - 1);

            _circleBox.PlayCardFlySound();
            
            //answer effect
            var card = (CircleBoxItemWidget) item;

            // The card's target is the fix effect position converted by OnSetPos through the
            // camera. It is reached over the same 0.5 s as the scale-up, so both tweens end
            // together.
            card.CardTran.DOMove(OnSetPos(_circleBox.fixEffect.transform.position, _targetCamera), 0.5f)
                .SetLink(card.CardTran.gameObject);

            card.CardTran.DOScale(Vector3.one * 300, 0.5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
            {
                card.CardTran.gameObject.SetActive(false);
                
                // The card is hidden when the scale tween completes, and the box shows the card's
                // text in the slot.
                _circleBox.FixCard(_currentRoundCount - 1, card.UIText.text, () =>
                {
                    if (_currentRoundCount == RoundCount)
                    {
                        _circleBox.OpenBox();

                        // After the box opens, 2.5 s pass before the camera moves to
                        // CameraEndPoint and ShowThing runs; base.OnAnswerRight waits for
                        // ShowThing's callback.
                        AddTimeOut(() =>
                        {
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                            _circleBox.ShowThing(_showThing, _showThingPos, () =>
                            {
                                base.OnAnswerRight(item);
                                return;
                            });
                        },2.5f);
                       
                        return;
                    }
                    base.OnAnswerRight(item);
                });
            });
        }

        #region Game Object
        
        private Camera _targetCamera;
        private Transform _showThing;
        private Transform _showThingPos;
        private Transform _cameraEndPoint;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _showThing = FindObjectInGame<Transform>("新汉字-车胤关卡-印泥");
            _showThingPos = FindObjectInGame<Transform>("ThingShowPos");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        #endregion
    }
}
