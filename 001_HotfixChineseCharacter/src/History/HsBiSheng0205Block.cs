/*
 * Runs a round-based level in which each correct answer flies the chosen candidate's card into the
 * next slot of a circular box, then hands control back to the base class. Load fetches the box and
 * card prefabs before the base load, and AddItemWidget clones the card prefab onto every candidate
 * widget. _endIndex is shared state: it picks the slot for each answer and, once it reaches
 * RoundCount, triggers the ending sequence. That sequence opens the box, moves the camera, and
 * reveals the blade before the final base answer handling runs.
 */
using System;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsBiSheng0205Block";
        /// <summary>
        /// Moved toward _cameraEndPoint when the last round is answered; also passed to OnSetPos
        /// when computing card targets.
        /// </summary>
        private Camera _sceneCamera;//第一个镜头
        private Transform _cameraEndPoint;//最后一个镜头
        private Transform _iron;//刀
        /// <summary>
        /// Assigned in Load only when the box prefab loads; every stage of OnAnswerRight uses it.
        /// </summary>
        private CircleBoxWidget _circleBox;
        /// <summary>
        /// Prefab asset kept from Load; AddItemWidget clones it per candidate, so it must be set
        /// before the base load creates items.
        /// </summary>
        private GameObject _itemCard;//格子的形状
        /// <summary>
        /// Index of the next empty card slot, equal to the number of answers already fixed; starts
        /// at 0 and ends the level when it reaches RoundCount.
        /// </summary>
        private int _endIndex;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;//表示不需要存在物品的特效
        }

        protected override async UniTask Load()
        {
            // Waits for the box prefab before anything else, so the widget exists by the time the
            // base load runs.
            IRes<GameObject> circleBox = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(), Token);

            // The block can be destroyed while the await is pending; returning here avoids
            // instantiating into a torn-down view.
            if (Destroyed)
                return;
            
            if (circleBox != null && circleBox.Result != null)
            {
                // The box is parented under the game prefab and given a fixed local scale,
                // position and 45° yaw so it sits at its place in the scene.
                var circle = UnityEngine.Object.Instantiate(circleBox.Result, _view.GamePrefab.transform);

                circle.transform.localScale = Vector3.one * 2.4f;
                circle.transform.localPosition = new Vector3(8.96f, 1.425842f, -2.55f);
                circle.transform.localEulerAngles = new Vector3(0, 45, 0f);

                _circleBox = AddWidget<CircleBoxWidget>(circle.transform);
            }

            IRes<GameObject> itemCard = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(), Token);

            if (Destroyed)
                return;
            
            if (itemCard != null && itemCard.Result != null)
                _itemCard = itemCard.Result;

            // The base load runs last, after both prefabs are ready; its cancellation is
            // suppressed, so a cancelled load returns quietly instead of throwing.
            await base.Load().SuppressCancellationThrow();
        }

        /// <summary>
        /// 拿到候选框item的Widget和预设节点处理
        /// </summary>
        /// <param name="index"></param>
        /// <param name="tran"></param>
        protected override void AddItemWidget(int index, Transform tran)
        {
            // Each candidate gets a CircleBoxItemWidget, so OnAnswerRight can cast the answered
            // item to that type.
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);

            // If the card prefab failed to load, the widget gets no card, and its CardTran is then
            // never set here.
            if (_itemCard != null)
            {
                var card = GameObject.Instantiate(_itemCard, tran);
                var widget = ((CircleBoxItemWidget)Items[index]);
                // The clone becomes the widget's CardTran, the transform that OnAnswerRight
                // tweens.
                widget.SetCard(card.transform);
            }
        }

        /// <summary>
        /// 回答正确的处理
        /// </summary>
        /// <param name="item"></param>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            var card = (CircleBoxItemWidget)item;
            // The fly sound is delayed 0.3 s so it lands partway through the 0.5 s flight.
            AddTimeOut(() => { _circleBox.PlayCardFlySound(); }, 0.3f);

            // Target is 0.4 units above the slot at _endIndex, passed through OnSetPos with the
            // scene camera; SetLink kills the tween if the card object is destroyed.
            card.CardTran.DOMove(OnSetPos(_circleBox.cardSlots[_endIndex].transform.position + Vector3.up * 0.4f, _sceneCamera), 0.5f).SetLink(card.CardTran.gameObject);
            
            // Scale and move share the 0.5 s duration, so this OnComplete fires when the card has
            // arrived; the rest of the answer flow waits for it.
            card.CardTran.DOScale(Vector3.one * 300f, 0.5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
                                                                                                         {
                                                                                                             //先动效
                                                                                                             card.CardTran.gameObject.SetActive(false);
                                                                                                             // The fix effect is moved to the same slot before
                                                                                                             // FixCard, so it plays where the text is being set.
                                                                                                             _circleBox.SetFixEffectPos(_endIndex);
                                                                                                             _circleBox.FixCard(_endIndex, card.UIText.text, () =>
                                                                                                                                                                     {
                                                                                                                                                                         // Incremented only after FixCard finishes. With
                                                                                                                                                                         // RoundCount 3, the third answer fills slot 2 and
                                                                                                                                                                         // raises _endIndex to 3, which takes the ending
                                                                                                                                                                         // branch.
                                                                                                                                                                         _endIndex++;
                                                                                                                                                                         
                                                                                                                                                                         if (_endIndex == RoundCount)
                                                                                                                                                                         {
                                                                                                                                                                             // Ending order: open the box, fly the camera for 2.5
                                                                                                                                                                             // s, then show the blade; only after ShowThing
                                                                                                                                                                             // completes does the base handler advance the game.
                                                                                                                                                                             _circleBox.OpenBox();
                                                                                                                                                                             
                                                                                                                                                                             _sceneCamera.transform.DOMove(_cameraEndPoint.position, 2.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                                                                                                                                                                                                                                                                                       {
                                                                                                                                                                                                                                                                                           _iron.gameObject.SetActive(true);
                                                                                                                                                                                                                                                                                           _circleBox.ShowThing(_iron, 1.35f, 2.86f, () =>
                                                                                                                                                                                                                                                                                                                                     {
                                                                                                                                                                                                                                                                                                                                         base.OnAnswerRight(item);   
                                                                                                                                                                                                                                                                                                                                     });
                                                                                                                                                                                                                                                                                       });
                                                                                                                                                                         }
                                                                                                                                                                         else
                                                                                                                                                                         {
                                                                                                                                                                             // Earlier rounds skip the ending and pass control
                                                                                                                                                                             // back as soon as the card is fixed.
                                                                                                                                                                             base.OnAnswerRight(item);   
                                                                                                                                                                         }
                                                                                                                                                                     });

                                                                                                         });
        }

        /// <summary>
        /// The three lookups are by path inside the game prefab and run after the base lookups.
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _iron = FindObjectInGame<Transform>("新汉字-毕昇关卡-刀");
        }
    }
}
