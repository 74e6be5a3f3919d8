/*
 * Lets each right answer fly a scene jar into a pile, starting from a jar shown on the answered UI
 * item. Load fetches the jar prefab before the base load, AddItemWidget gives each item widget its
 * own jar instance, and FindGameObject collects and hides the scene jars in child order. Each
 * right answer reveals the front jar and tweens it in from the item's position, then removes it
 * from the list. On the round that reaches RoundCount, the camera also moves to its end point
 * before the base handler runs.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0505Block : HsGameBaseBlock
    {
        /// <summary>
        /// Stays null if loading fails, and item widgets are then created without a jar.
        /// </summary>
        private GameObject _itemPre;

        private Transform _cameraEndPoint;

        /// <summary>
        /// 酒的父节点
        /// </summary>
        private Transform _wineJarParent;

        /// <summary>
        /// 酒飞的开始位置
        /// </summary>
        private Transform _wineJarFlyStartPoint;

        /// <summary>
        /// 酒缸实例对象列表
        /// </summary>
        private List<Transform> _wineJarList;

        private Camera _sceneCamera;

        public const string NAME = "HsLiBai0505Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var load = await AppCore.Res.LoadAsync<GameObject>(
                $"hscharacterlibai.seg/prefab/item/酒缸.prefab",
                Token, ReleasePolicy.Persistent);
            // Stops here if the block was destroyed while the load was pending, so no later step
            // runs on a torn-down block.
            if (Destroyed) return;
            if (load != null && load.Result != null)
            {
                _itemPre = load.Result;
            }

            // Cancellation of the base load is turned into a result and is not thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBai0505ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The instance is parented to the item, and SetItem fixes its local pose and makes
                // it the shake target.
                var go = Object.Instantiate(_itemPre, tran);
                ((HsLiBai0505ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            var tip = _proxy.currentTipbutton.GetComponent<RectTransform>();
            tip.anchorMin = Vector2.one * 0.5f;
            tip.anchorMax = Vector2.one * 0.5f;
            // Anchors the tip button at its parent's centre and places it 109 units above that
            // point.
            tip.anchoredPosition3D = new Vector3(0, 109, 0);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLiBai0505ItemWidget)itemBase;
            // Scene jars are used front to back, so the pile needs at least RoundCount children;
            // an empty list makes this index throw.
            var wine = _wineJarList[0];
            item.WineJar.gameObject.SetActive(false);
            wine.gameObject.SetActive(true);
            // Together, the three From() tweens start the jar at the fly start point's scale and
            // rotation and at the item's projected position, then bring it to its own placed pose
            // over one second.
            wine.DOScale(_wineJarFlyStartPoint.localScale, 1).From().SetEase(Ease.Linear)
                .SetLink(wine.gameObject);
            wine.DORotate(_wineJarFlyStartPoint.eulerAngles, 1).From()
                .SetEase(Ease.Linear)
                .SetLink(wine.gameObject);
            wine.DOMove(GetWorldPosition(item.WineJar.position), 1).From().SetEase(Ease.Linear)
                .SetLink(wine.gameObject)
                .OnComplete(() =>
                {
                    // Removing the front jar makes the next answer use the next child.
                    _wineJarList.RemoveAt(0);
                    // The count is raised before the comparison, so with RoundCount 3 the camera
                    // move happens on the third answer.
                    if (RoundCount == ++_currentRoundCount)
                    {
                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1)
                            .SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                            .SetLink(_sceneCamera.gameObject)
                            .OnComplete(() => { base.OnAnswerRight(item); });
                    }
                    else
                        base.OnAnswerRight(item);
                });
        }

        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            // Turns a UI point into a scene point 10 units in front of the scene camera, so the jar
            // appears to leave the UI item.
            var pos = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            pos.z = 10;
            return _sceneCamera.ScreenToWorldPoint(pos);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _wineJarParent = FindObjectInGame<Transform>("酒堆");
            _wineJarFlyStartPoint = FindObjectInGame<Transform>("开始角度");
            _wineJarList = new List<Transform>();
            // Jars are stored in hierarchy order and hidden until their round.
            for (int i = 0; i < _wineJarParent.childCount; i++)
            {
                _wineJarList.Add(_wineJarParent.GetChild(i));
                _wineJarList[i].gameObject.SetActive(false);
            }
        }
    }

    public class HsLiBai0505ItemWidget : HsGameItemBaseWidget
    {
        public Transform WineJar { get; private set; }

        protected HsLiBai0505ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            WineJar = item;
            // Fixed local pose that makes the jar instance fit inside the item.
            item.localPosition = new Vector3(0, -42, 63);
            item.localEulerAngles = new Vector3(17.2f, 227.749f, 18.032f);
            item.localScale = Vector3.one * 322;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // The jar is activated before the base item is shown, so it appears along with the
            // item.
            WineJar.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
