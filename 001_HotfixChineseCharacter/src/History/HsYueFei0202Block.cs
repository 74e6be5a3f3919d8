/*
 * Runs a round-based card stage built around a circle box: each right answer flies the item's card
 * to the box's next slot and passes the card's text to the box for that slot. After the last round
 * it opens the box, moves the camera and shows the display object. Load instantiates the box and
 * keeps the card prefab as a template before base loading, so AddItemWidget can give every item
 * its own card copy. _currentRoundCount is raised at the start of each answer, and the slot index
 * is that value minus one.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsYueFei0202Block";

        private CircleBoxWidget _circleBox;

        private GameObject _itemCard;

        /// <summary>
        /// 目标摄像机
        /// </summary>
        private Camera _targetCamera;

        /// <summary>
        /// 所展示物体
        /// </summary>
        private Transform _showThing;

        /// <summary>
        /// 展示物体的位置
        /// </summary>
        private Transform _showThingPos;

        /// <summary>
        /// 摄像机终点
        /// </summary>
        private Transform _cameraEndPoint;

        /// <summary>
        /// 摇晃曲线
        /// </summary>
        private AnimationCurve _shakeCurve;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null) _shakeCurve = AppCore.ComplexData.GetCurve("出现摇晃");
            else _shakeCurve = AnimationCurve.Constant(0,1,0);
        }

        protected override async UniTask Load()
        {
            // Each await is followed by a Destroyed check; returning there also skips base.Load,
            // so a block torn down mid-load never loads its items.
            var circleBoxRes = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(),Token);
            if (Destroyed) return;
            if (circleBoxRes != null && circleBoxRes.Result != null)
            {
                // The box is placed at a fixed local position and scale under the game root.
                var temp = UnityEngine.Object.Instantiate(circleBoxRes.Result, _view.GamePrefab.transform);
                temp.transform.localScale = Vector3.one * 1.8f;
                temp.transform.localPosition = new Vector3(0, 0.006f, 2.046696f);
                temp.transform.localEulerAngles = Vector3.zero;
                _circleBox = AddWidget<CircleBoxWidget>(temp.transform);
            }
            var imgObj = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(),Token);
            if (Destroyed) return;
            if (imgObj != null && imgObj.Result != null)
            {
                // The card prefab is only stored, not instantiated; AddItemWidget clones it per
                // item, and if loading failed the items get no card.
                _itemCard = imgObj.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);
            if(_itemCard != null)
            {
                var imgObj = UnityEngine.Object.Instantiate(_itemCard, tran);
                ((CircleBoxItemWidget)Items[index]).SetCard(imgObj.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Raising the counter first makes slot indices zero-based: the first answer sets the
            // count to 1 and fills slot 0.
            ++_currentRoundCount;
            _circleBox.SetFixEffectPos(_currentRoundCount - 1);
            _circleBox.PlayCardFlySound();
            var card = (CircleBoxItemWidget)item;
            var from = _circleBox.fixEffect.transform.position;
            // Card move and scale run together for 0.5 s; only the scale tween's completion
            // continues the chain, hiding the card and handing its text to the box slot.
            card.CardTran.DOMove(OnSetPos(from,_targetCamera),0.5f)
                .SetLink(card.CardTran.gameObject);
            
            card.CardTran.DOScale(Vector3.one * 300, 0.5f)
                .SetLink(card.CardTran.gameObject)
                .OnComplete(() =>
                {
                    card.CardTran.gameObject.SetActive(false);
                    // The item's UIText is cast to TMP_Text, so items of this stage must use a
                    // TextMeshPro text.
                    _circleBox.FixCard(_currentRoundCount - 1, ((TMP_Text)card.UIText).text,() =>
                    {
                        if (_currentRoundCount == RoundCount)
                        {
                            _circleBox.OpenBox();
                            // The 2.5 s wait follows OpenBox; the camera move then waits another
                            // 0.5 s, and base handling runs only after ShowThing reports the
                            // object shown and its shake tilt has started.
                            AddTimeOut(() =>
                            {
                                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetLink(_targetCamera.gameObject).SetDelay(0.5f);
                                _circleBox.ShowThing(_showThing, _showThingPos,()=>
                                {
                                    _showThing.DOLocalRotate(new Vector3(10, 0, 0), 1.0f).SetLink(_showThing.gameObject)
                                        .SetRelative()
                                        .SetEase(_shakeCurve);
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
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _showThing = FindObjectInGame<Transform>("新汉字-鲁班关卡-笔");
            _showThingPos = FindObjectInGame<Transform>("ThingShowPos");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
