/*
 * Runs a round-based game in which each correct answer sends its card into a slot of a circular
 * box, and the last answer opens the box to show an object. Load creates the box widget and keeps
 * a card prefab. AddItemWidget clones that card onto each answer item. OnAnswerRight chains tweens
 * and callbacks. It calls the base handler only after the card is fixed in its slot, or after the
 * reveal on the final round, so the base class's next step waits for the animation.
 */
using System;
using Cysharp.Threading.Tasks;

using UnityEngine;
using DG.Tweening;

using XPI;
using static XPI.Res;

using App.Main;
using static Hotfix.Audio;

using Coro = ILRuntime.Redstone.Coro;
namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0203Block : HsGameBaseBlock
    {
        private CircleBoxWidget _circleBox;
        private GameObject _itemCard;
        public const string NAME = "HsHuaTuo0203Block";
        private Camera _targetCamera;
        private Transform _showThing;
        private Transform _showThingPos;
        private Transform _cameraEndPoint;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // An await is followed by a Destroyed check, so a block torn down during loading stops
            // before it instantiates anything into its view.
            var res = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(), Token);
            if (Destroyed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                // The box is placed under the game prefab with a fixed local scale of 3 and a
                // fixed offset. If the load yields nothing, _circleBox stays unset.
                var obj = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
                obj.transform.localScale = Vector3.one * 3;
                obj.transform.localPosition = new Vector3(0, -0.04900026f, 6.92f);
                obj.transform.localEulerAngles = Vector3.zero;
                _circleBox = AddWidget<CircleBoxWidget>(obj.transform);
            }
            
            var itemRes = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(), Token);
            if (Destroyed)
            {
                return;
            }
            if (itemRes != null && itemRes.Result != null)
            {
                // Only the prefab reference is kept here. AddItemWidget clones it once for each
                // item.
                _itemCard = itemRes.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item becomes a CircleBoxItemWidget, which lets OnAnswerRight cast to it. A
            // card copy is attached only when the template loaded.
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);
            if(_itemCard !=null)
            {
                var card = GameObject.Instantiate(_itemCard, tran);
                ((CircleBoxItemWidget)Items[index]).SetCard(card.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count is incremented first, so right answer n (counting from 1) targets box slot
            // n - 1. For example, the first right answer uses slot 0.
            _currentRoundCount++;
            _circleBox.SetFixEffectPos(_currentRoundCount - 1);
            _circleBox.PlayCardFlySound();
            var card = item as CircleBoxItemWidget;
            // Move and scale run together for 0.5 s, and only the scale tween's completion
            // continues the sequence. SetLink ties each tween to the card object's lifetime.
            card.CardTran.DOMove(OnSetPos(_circleBox.fixEffect.transform.position, _targetCamera), 0.5f)
                .SetLink(card.CardTran.gameObject);
            card.CardTran.DOScale(Vector3.one * 300f, 0.5f)
                .SetLink(card.CardTran.gameObject)
                .OnComplete(() =>
                {
                    card.CardTran.gameObject.SetActive(false);
                    _circleBox.FixCard(_currentRoundCount-1, card.UIText.text, () =>
                    {
                        // On the last round the box opens. Then, 2.5 s later, the camera moves to
                        // its end point while the object is shown, and the base handler runs once
                        // that display finishes.
                        if (_currentRoundCount == RoundCount) 
                        {
                            _circleBox.OpenBox();
                            AddTimeOut(() =>
                            {
                                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                                _circleBox.ShowThing(_showThing, _showThingPos, () =>
                                {
                                    base.OnAnswerRight(item);
                                });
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
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _showThing = this.FindObjectInGame<Transform>("新汉字-李白关卡-针");
            _showThingPos = this.FindObjectInGame<Transform>("ThingShowPos");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
