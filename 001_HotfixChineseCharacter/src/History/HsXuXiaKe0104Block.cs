/*
 * Plays a card-into-box puzzle: Load brings in a circle box and a card prefab, and each answer
 * item gets a card copied from that prefab. On a right answer the item's card flies and grows
 * toward the current round's box slot, is hidden, and the box fixes that slot with the card's
 * text. The round advances only after that step completes. After the last slot the box opens.
 * Then, 2.5 seconds later, the camera moves, the object is shown coming out of the box, and it is
 * shaken before the base handling runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0104Block";
        /// <summary>
        /// Scale and height handed to ShowThing when the object comes out of the box.
        /// </summary>
        readonly float _targetScale = 1.2f;
        readonly float _targetY = 0.9f;
        CircleBoxWidget _circleBox;
        Camera _targetCamera;
        Transform _iron;
        Transform _cameraEndPoint;
        GameObject _itemCard;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Anchors the tip button to its parent's center and places it 220 units above that
            // center.
            var rect = _proxy.currentTipbutton.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.one * 0.5f;
            rect.anchorMax = Vector2.one * 0.5f;
            rect.anchoredPosition3D = new Vector3(0, 220, 0);
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _iron = FindObjectInGame<Transform>("新汉字-徐霞客关卡-帽子");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPOint");
        }
        protected override async UniTask Load()
        {
            var circleBoxLoadRes = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(), Token);
            // Stops if the block was destroyed during the await; the same check follows the second
            // load.
            if (Destroyed)
                return;
            if (circleBoxLoadRes != null && circleBoxLoadRes.Result != null)
            {
                GameObject circleBox = Object.Instantiate(circleBoxLoadRes.Result, _view.GamePrefab.transform);
                circleBox.transform.localScale = Vector3.one * 1.8f;
                circleBox.transform.localPosition = new Vector3(0, 0.006f, 1.314697f);
                circleBox.transform.localEulerAngles = Vector3.zero;
                _circleBox = AddWidget<CircleBoxWidget>(circleBox.transform);
            }

            var circleBoxItemLoadRes = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(), Token);
            if (Destroyed)
                return;
            if (circleBoxItemLoadRes != null && circleBoxItemLoadRes.Result != null)
            {
                _itemCard = circleBoxItemLoadRes.Result;
            }

            // _itemCard is set before base.Load runs. AddItemWidget attaches a card only when
            // _itemCard is non-null, so a failed card load leaves the items without cards.
            await base.Load().SuppressCancellationThrow();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);
            if (_itemCard != null)
            {
                GameObject itemCardObj = Object.Instantiate(_itemCard, tran);
                (Items[index] as CircleBoxItemWidget).SetCard(itemCardObj.transform);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            CircleBoxItemWidget card = item as CircleBoxItemWidget;
            _circleBox.PlayCardFlySound();
            // Both tweens last 0.5 seconds. The move target is the point OnSetPos gives, with
            // _targetCamera, for a spot 0.4 above this round's slot.
            card.CardTran.DOMove(OnSetPos(_circleBox.cardSlots[_currentRoundCount].position + Vector3.up * 0.4f, _targetCamera), 0.5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOScale(Vector3.one * 300, 0.5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
            {
                _circleBox.SetFixEffectPos(_currentRoundCount);
                card.CardTran.gameObject.SetActive(false);
                // The round count is raised only inside this callback, so _currentRoundCount above
                // still names the slot just filled.
                _circleBox.FixCard(_currentRoundCount, (card.UIText as TMP_Text).text, () =>
                {
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _circleBox.OpenBox();
                        AddTimeOut(() =>
                        {
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                            _iron.gameObject.SetActive(true);
                            _circleBox.ShowThing(_iron, _targetScale, _targetY, () =>
                            {
                                // The shake lasts 0.8 seconds, with strength 5 along the object's
                                // forward axis, 10 vibrations and randomness 90.
                                _iron.DOShakeRotation(0.8f, _iron.forward * 5, 10, 90).SetLink(_iron.gameObject);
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
    }
}
