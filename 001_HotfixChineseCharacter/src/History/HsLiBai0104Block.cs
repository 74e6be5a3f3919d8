/*
 * Runs a level where each correct answer flies a scene book along a curved path before the base
 * class handles the answer. Load fetches a book prefab before base loading, and AddItemWidget puts
 * a copy of it under each item when it loaded. FindGameObject collects the scene books and hides
 * them, and OnAnswerRight uses them from the front of the list, one per correct answer.
 * GetWorldPosition links the UI camera and the scene camera, so each flight starts where the
 * item's book shows on screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using DG.Tweening;
using App.Main;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0104Block : HsGameBaseBlock
    {
        #region 组件或属性
        public const string NAME = "HsLiBai0104Block";

        /// <summary>
        /// Book prefab set by Load; it stays null if loading fails, and then AddItemWidget creates
        /// no book model.
        /// </summary>
        private GameObject _itemPre;
        #endregion

        #region 悬浮按钮组件或属性
        #endregion

        #region 左上角字体组件或属性
        #endregion

        #region 关卡组件或属性
        Camera _sceneCamera;
        Transform _bookFlyStartPoint;
        #endregion

        #region 道具组件

        /// <summary>
        /// Scene books in child order, all hidden at start; OnAnswerRight shows the first one and
        /// later removes it, so answers use them front to back.
        /// </summary>
        List<Transform> _bookList;

        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected async override UniTask Load()
        {
            var prefabRes = await AppCore.Res.LoadAsync<GameObject>("hscharacterlibai.seg/prefab/item/书.prefab", Token);
            // Stops before touching any field if the block was destroyed during the await.
            if(this.Destroyed) return;
            if(prefabRes != null && prefabRes.Result != null)
                _itemPre = prefabRes.Result;

            // The prefab is awaited first so that it is in place before base loading goes on; a
            // cancellation of the base load does not throw out of this method.
            await base.Load().SuppressCancellationThrow();
        }

        /// <summary>
        /// 添加item
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            // The widget is registered first, and the book copy is parented to the item's
            // transform so it moves with the item.
            Items[index] = this.AddWidget<HsLiBai0104ItemWidget>(tran);
            if(_itemPre != null)
            {
                GameObject itemObj = UnityEngine.Object.Instantiate(_itemPre, tran);
                (Items[index] as HsLiBai0104ItemWidget).SetItem(itemObj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            RectTransform rect = _proxy.currentTipbutton.GetComponent<RectTransform>();
            // Anchors at the parent's centre make the position below count from the centre, 76.61
            // units above it.
            rect.anchorMin = Vector2.one*0.5f;
            rect.anchorMax = Vector2.one*0.5f;
            rect.anchoredPosition3D = new Vector3(0,76.61f,0);
        }

        /// <summary>
        /// 答对删除物品
        /// </summary>
        /// <param name="itemBase"></param>
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLiBai0104ItemWidget item = itemBase as HsLiBai0104ItemWidget;

            //创建飞行书本
            var bookTran = _bookList[0];
            bookTran.gameObject.SetActive(true);
            // From() starts the book at the start point's scale and rotation and tweens it back to
            // its own over 0.8s; SetLink kills the tween if the book is destroyed.
            bookTran.DOScale(_bookFlyStartPoint.localScale, 0.8f).From().SetLink(bookTran.gameObject);
            bookTran.DORotate(_bookFlyStartPoint.eulerAngles, 0.8f).From().SetLink(bookTran.gameObject);
            
            //创建飞行路线
            Vector3[] path = new Vector3[3];
            // The item's book lives in UI space, so its position is mapped into the scene before
            // it becomes the path start.
            path[0] = GetWorldPosition(item.Book.position);  //去除书本位置
            item.Book.gameObject.SetActive(false);
            // The target is the scene book's own placement, read before the book is moved to the
            // start.
            path[2] = bookTran.position;  //目标位置
            // Halfway between start and end, raised one unit so the Catmull-Rom curve arcs upward;
            // start (0,0,0) and end (4,0,0) give (2,1,0).
            path[1] = ((path[2] - path[0])*0.5f) + path[0] + Vector3.up;  //中间位置
            bookTran.position = path[0];

            bookTran.DOPath(path, 1.2f, PathType.CatmullRom).SetLink(bookTran.gameObject).OnComplete(()=>{
                Audio.Sound.PlayAsync("hscharacterlibai.seg/audio/sound/lb0104001.ogg", Token);
                // The used book leaves the list only when its flight ends, and the base answer
                // handling follows.
                _bookList.RemoveAt(0);
                base.OnAnswerRight(item);
            });
        }

        /// <summary>
        /// 获取3d物体的世界位置
        /// </summary>
        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            // UI world point to screen point, then back into the scene; ScreenToWorldPoint reads z
            // as depth in front of the scene camera, so a camera at z = -10 gives a depth of 4.
            Vector3 newPos = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            newPos.z = _sceneCamera.transform.position.z + 14;
            return _sceneCamera.ScreenToWorldPoint(newPos);
        }
        #region 深度接口

        protected override void FindGameObject()
        {
            base.FindGameObject();
            #region 关卡

            _sceneCamera = FindObjectInGame<Camera>("Camera");

            // Its scale and rotation are the starting pose of every flying book.
            _bookFlyStartPoint = FindObjectInGame<Transform>("新汉字-李白关卡-书 (13)");

            Transform bookRoot = FindObjectInGame<Transform>("书");
            _bookList = new List<Transform>();
            // Every child of the root becomes a flying book, hidden until used.
            for(int i = 0; i < bookRoot.childCount; i++)
            {
                _bookList.Add(bookRoot.GetChild(i));
                _bookList[i].gameObject.SetActive(false);
            }
            #endregion
        }
        #endregion
    }

    public class HsLiBai0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform Book { get; private set; }
        protected HsLiBai0104ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Fixed local pose and a scale of 294 fit the book model under the UI item, and the book
        /// also becomes the shake target.
        /// </summary>
        public void SetItem(Transform item)
        {
            Book = item;
            item.localPosition = new Vector3(-7,-5f,0);
            item.localEulerAngles = new Vector3(54.868f,131.507f,-42.743f);
            item.localScale = Vector3.one * 294;
            _shakeTran = item;
        }

        /// <summary>
        /// Book must have been set by SetItem before this runs.
        /// </summary>
        public override void ShowItem()
        {
            base.ShowItem();
            Book.gameObject.SetActive(true);
        }
    }
}
