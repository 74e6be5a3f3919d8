/*
 * Builds the cube-box round of this history game: a box with card slots is loaded and posed inside
 * the game prefab, and each answer item gets a copy of a card prefab. A correct answer flies that
 * item's card into the slot for the current round, and the box fixes it with the item's text. The
 * shared `_currentRoundCount` picks the slot and is advanced only after the box has fixed the
 * card. On the last round the box opens, the wood object grows and rises, and the scene camera
 * moves to an end point before the base handler runs.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using Hotfix;
using UnityEngine.Animations;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuangDi0204Block";
        
        
        /// <summary>
        /// Set only in Load when the box prefab loads, then used by InitGameData and OnAnswerRight.
        /// </summary>
        private CubeBoxWidget _cubeBox;
        /// <summary>
        /// Holds the loaded prefab itself, not an instance; AddItemWidget makes a separate copy for
        /// each item.
        /// </summary>
        private GameObject _itemCard;
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _wood;

        protected override void InitData()
        {
            base.InitData();
            
            _proxy.isLoadStayItemEffect = false;   
        }

        protected override async UniTask Load()
        {
            var request = AppCore.Res.LoadAsync<GameObject>(GetCubeBoxPath(), Token);
            var res = await request;
            
            // Each await is followed by this check, so nothing is instantiated into a block that
            // was destroyed while loading.
            if (Destroyed)
            {
                return;
            }

            if (res != null && res.Result != null)
            {
                var go = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
                // Fixed pose of the box relative to the game prefab: scaled by 1.35, pushed back
                // 1.85 on z and turned -155 degrees about y.
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(0, 0, -1.85f);
                go.transform.localEulerAngles = new Vector3(0, -155, 0);
                _cubeBox = AddWidget<CubeBoxWidget>(go.transform);
            }
            
            var card = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxItemPath(), Token);
            
            if (Destroyed)
            {
                return;
            }
            
            if (card != null && card.Result != null)
            {
                _itemCard = card.Result;
            }
            
            // Base loading runs only after both prefabs have been handled, with cancellation not
            // thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index,Transform tran)
        {
            Items[index] = AddWidget<CubeBoxItemWidget>(tran);

            // If the card prefab failed to load, the item widget is still added but gets no card.
            if (_itemCard != null)
            {
                var root = GameObject.Instantiate(_itemCard, tran);
                (Items[index] as CubeBoxItemWidget)?.SetCard(root.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _cubeBox.ShowSixCards();
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _cubeBox.PlayCardFlySound();
            
            // The round count indexes the slot, so there must be at least RoundCount slots.
            var targetPos = _cubeBox.cardSlots[_currentRoundCount];
            // Aims 0.26 in front of and 0.2 above the slot, then converts that point with the
            // scene camera through OnSetPos.
            var pos = OnSetPos(targetPos.position + targetPos.forward * 0.26f + targetPos.up*0.2f, _sceneCamera);
            var card = item as CubeBoxItemWidget;
            card.CardTran.DOScale(Vector3.one * 380, 0.5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOMove(pos, 0.5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
            {
                card.CardTran.gameObject.SetActive(false);
                
                _cubeBox.FixCard(_currentRoundCount, card.UIText.text, () =>
                {
                    // For example, with RoundCount 3, the third correct answer moves the count
                    // from 2 to 3 and takes the box-opening branch.
                    _currentRoundCount++;
                    
                    if (_currentRoundCount == RoundCount)
                    {
                        _cubeBox.OpenBox();
                        // The reveal starts 1.2 s after the box begins opening; the base handler
                        // waits for the camera move.
                        AddTimeOut(() =>
                        {
                            _cubeBox.PlayShowSound();
                            _wood.DOScale(0.8f, 1.5f).SetLink(_wood.gameObject);
                            _wood.DOLocalMoveY(1f, 1.5f).SetLink(_wood.gameObject).OnComplete(() =>
                            {
                                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                });
                            });
                        },1.2f);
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
            _cameraEndPoint = FindObjectInGame<Transform>("GameObject");
            _wood = FindObjectInGame<Transform>("新汉字-黄帝关卡2-神木");
        }
    }
}
