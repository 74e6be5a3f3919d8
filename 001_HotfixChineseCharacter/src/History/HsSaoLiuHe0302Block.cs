/*
 * Runs a card-and-box game. Load instantiates the box widget in the game scene, keeps the card
 * prefab, and then lets the base load the items, each of which gets its own card copy. A right
 * answer flies and enlarges that card to the box slot for the current round. The box then fixes
 * that slot with the card's text, and its callback advances the round. After the last slot is
 * fixed, the box opens, a small box rises, and the camera refocuses before the base answer
 * handling runs.
 */
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using TMPro;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0302Block";
        private Camera _sceneCamera;//场景相机
        private Transform _cameraEndPoint;//摄像机终点
        private Transform _littleBox;//小盒子
        private CubeBoxWidget _cubeBox;//盒子
        private GameObject _itemCard;//物体卡片

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // 加载CubeBox资源
            var cubeBoxRes = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxPath(), Token);
            // Each await is followed by a Destroyed check, so no objects are created for a block
            // that was torn down while loading.
            if (Destroyed) return;

            if (cubeBoxRes != null && cubeBoxRes.Result != null)
            {
                var cubeBoxPrefab = GameObject.Instantiate(cubeBoxRes.Result, _view.GamePrefab.transform);
                cubeBoxPrefab.transform.localScale = Vector3.one;
                // The fixed local offset and yaw place the box relative to the game prefab. The
                // scale is reset to one after parenting.
                cubeBoxPrefab.transform.localPosition = new Vector3(0f, 0.04f, 0.08f);
                cubeBoxPrefab.transform.localEulerAngles = new Vector3(0, -155, 0);
                _cubeBox = AddWidget<CubeBoxWidget>(cubeBoxPrefab.transform);
            }
            var cubeBoxItemRes = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxItemPath(), Token);
            if (Destroyed) return;
            if (cubeBoxItemRes != null && cubeBoxItemRes.Result != null)
            {
                // The card prefab is kept as a template and is not instantiated here. It is
                // assigned before base.Load runs, so it is available to any item widgets created
                // during that call.
                _itemCard = cubeBoxItemRes.Result;
            }

            // 调用基类的方法来加载 item
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("相机终点");
            _littleBox = FindObjectInGame<Transform>("新汉字-统一六合-和氏璧-01");
        }

		/// <summary>
		/// Every item is wrapped as a CubeBoxItemWidget. A card copy is attached only if the card
		/// template was loaded, and each item gets its own copy under its transform.
		/// </summary>
		protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CubeBoxItemWidget>(tran);
            // 处理卡片资源是否存在
            if (_itemCard != null)
            {
                var cardPrefab = GameObject.Instantiate(_itemCard, tran);
                ((CubeBoxItemWidget)Items[index]).SetCard(cardPrefab.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            //播放卡片飞行声音
            _cubeBox.PlayCardFlySound();
            // The slot is indexed by the round counter, so the slots are filled in order 0, 1, 2
            // and so on.
            Transform cardSlot =_cubeBox.cardSlots[_currentRoundCount];
            //获取卡槽的正前方，上方的一个位置
            Vector3 targetPos = OnSetPos(cardSlot.position + cardSlot.forward * 0.26f + cardSlot.up * 0.2f, _sceneCamera);
            var card = item as CubeBoxItemWidget;
            // The card grows to a uniform scale of 380 over the same 0.5 s it takes to reach the
            // slot.
            card.CardTran.DOScale(Vector3.one * 380f, 0.5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOMove(targetPos, 0.5f).OnComplete(() =>
            {
                //隐藏卡片
                card.CardTran.gameObject.SetActive(false);
                //修补卡片缺口,并设置文字，回调下个回合
                _cubeBox.FixCard(_currentRoundCount, card.UIText.text, () =>
                {
                    // The counter is advanced only inside the FixCard callback, so FixCard
                    // receives the index of the slot that was just filled.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _cubeBox.OpenBox();
                        // The rise and the camera move start 1.2 s after OpenBox is called. The
                        // base handling waits for the 1.5 s rise, which finishes after the 1 s
                        // camera move.
                        AddTimeOut(() =>
                        {
                            //播放盒子打开声音
                            _cubeBox.PlayShowSound();
                            //小盒子放大并向上移动
                            _littleBox.DOScale(0.4f, 1.5f).SetLink(_littleBox.gameObject);
                            _littleBox.DOLocalMoveY(0.784f, 1.5f).OnComplete(() =>
                            {
                                //调用基类的胜利方法，进入结算
                                base.OnAnswerRight(item);
                            }).SetLink(_littleBox.gameObject);
                            //视角旋转与移动,聚焦小盒子
                            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                        }, 1.2f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            }).SetLink(card.CardTran.gameObject);
        }
    }
}
