/*
 * Runs a card-slotting game. Before the base load, Load fetches a box model, which is placed and
 * wrapped in a CubeBoxWidget, and a card prefab, which AddItemWidget clones into each item. Each
 * right answer flies the item's card to the box slot indexed by the rounds already done and fixes
 * the card's text into the box. Only then is the round counted. After the last round the box
 * opens, the net display rises and the camera moves before the base answer handling runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0203Block : HsGameBaseBlock
    {
        /// <summary>
        /// Block名称
        /// </summary>
        public const string NAME = "HsCaiLun0203Block";
        /// <summary>
        /// 捕鱼盒子控件
        /// </summary>
        private CubeBoxWidget _cubeBox;
        /// <summary>
        /// 卡片
        /// </summary>
        private GameObject _itemCard;

        private Transform _showTrans;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            // This clears the proxy's isLoadStayItemEffect flag for this game.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            PlayLoopSeaSound();
        }

        protected override async UniTask Load()
        {
            var model = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxPath(), Token);
            // The block may be destroyed while the await is pending, so each await is followed by
            // a check before any scene object is touched.
            if (Destroyed)
            {
                return;
            }
            // _cubeBox is set only here, so it stays null if the box model did not load.
            if (model != null && model.Result != null)
            {
                var view = Object.Instantiate(model.Result, _view.GamePrefab.transform);
                view.transform.localScale = Vector3.one * 2f;
                view.transform.localPosition = new Vector3(0, -0.00999999f, 5.64000130f);
                view.transform.localEulerAngles = new Vector3(0, -155, 0);
                _cubeBox = AddWidget<CubeBoxWidget>(view.transform);
            }

            var card = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxItemPath(), Token);
            if (Destroyed)
            {
                return;
            }
            if (card != null && card.Result != null)
            {
                // The prefab itself is kept, not an instance; AddItemWidget clones it once per
                // item.
                _itemCard = card.Result;
            }
            // If the load is cancelled, it returns quietly instead of throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            var item = AddWidget<CubeBoxItemWidget>(tran);
            Items[index] = item;
            // If the card prefab failed to load, the item gets no card and SetCard is not called.
            if (_itemCard != null)
            {
                var card = Object.Instantiate(_itemCard, tran);
                item.SetCard(card.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _cubeBox.PlayCardFlySound();
            // The slot index is read before the counter is raised in the FixCard callback: the
            // first answer uses slot 0, the second slot 1, and so on.
            var slot = _cubeBox.cardSlots[_currentRoundCount];
            // The aim point is 0.26 units along the slot's forward and 0.2 units along its up,
            // mapped through OnSetPos with the scene camera.
            Vector3 targetPos = OnSetPos(slot.position + slot.forward * 0.26f + slot.up * 0.2f, _sceneCamera);

            CubeBoxItemWidget card = (CubeBoxItemWidget)item;
            card.CardTran.DOScale(Vector3.one * 300f, 0.5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOMove(targetPos, 0.5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
            {
                card.CardTran.gameObject.SetActive(false);
                // The card is hidden once it arrives, and the box shows its text in the slot; the
                // round is counted only when FixCard calls back.
                _cubeBox.FixCard(_currentRoundCount, card.UIText.text, () =>
                {
                    _currentRoundCount += 1;
                    // With RoundCount 3, slots 0, 1 and 2 are filled, and the third callback
                    // raises the count to 3, so the box opens.
                    if (_currentRoundCount == RoundCount)
                    {
                        _cubeBox.OpenBox();
                        // After a 1.2-second delay, the net scales to 0.4 and rises 1.028 units
                        // relative to its place while the camera moves; the base handling waits
                        // for the camera to arrive.
                        AddTimeOut(() =>
                        {
                            _cubeBox.PlayShowSound();
                            _showTrans.DOScale(0.4f, 1).SetLink(_showTrans.gameObject);
                            _showTrans.DOLocalMoveY(1.028f, 1).SetRelative().SetLink(_showTrans.gameObject);
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }, 1.2f);
                    }
                    else
                    {
                        // On earlier rounds, the base handling runs as soon as the card is fixed.
                        base.OnAnswerRight(item);
                    }
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _showTrans = FindObjectInGame<Transform>("新汉字-蔡伦关卡-渔网");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
