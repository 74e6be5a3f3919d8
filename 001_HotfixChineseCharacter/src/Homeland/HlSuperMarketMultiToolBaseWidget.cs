/*
 * A shelf stack of identical goods: the children under child 0 are the visible stock, and the
 * first of them is the template the proxy copies. Init registers that template under the key "超市_"
 * plus the object name, spawns one draggable copy, collects the stock objects and builds the price
 * tag. Pressing the copy hides one stock item. Releasing it away from the wheelbarrow shows that
 * item again, while dropping it in spawns a new copy and refills the whole stock once the count
 * reaches zero. _isInteractive decides whether spawned copies are wired for dragging.
 */
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketMultiToolBaseWidget : BaseWidget
    {
        protected HlSuperMarketProxy _superMarketProxy;
        public string toolName;
        protected BoxCollider _selfBox;
        protected List<GameObject> _leftGameObjectList;
        /// <summary>
        /// How many stock items are still visible; after a decrement it is also the index of the
        /// item to hide.
        /// </summary>
        protected int _leftCount;
        protected int _totalCount;
        protected GameObject _poolGo;

        public BoxCollider SelfBox => _selfBox;

        public HlSuperMarketToolBaseWidget _tempTool;
        public bool isLock;
        public bool isNew;

        public virtual void Init()
        {
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
            _poolGo = transform.GetChild(0).GetChild(0).gameObject;
            // Both counts start at the stock size, for example 5 for five children.
            _leftCount = _totalCount = transform.GetChild(0).childCount;

            // This one key serves as the pool key for the proxy and as the table row read in
            // SetInfo.
            toolName = $"超市_{transform.name}";
            _superMarketProxy.UpdateOriGoList(_poolGo, toolName);

            _selfBox = transform.GetComponent<BoxCollider>();
            // The stack's own collider is switched off; the spawned copy is what gets dragged.
            _selfBox.enabled = false;
            
            CreateOneTool();
            
            _leftGameObjectList = new List<GameObject>();
            var parentTrans = transform.GetChild(0).transform;
            var childCount = parentTrans.childCount;
            if (childCount == 0)
            {
                _leftGameObjectList.Add(parentTrans.gameObject);
            }
            else
            {
                for (int i = 0; i < childCount; i++)
                {
                    _leftGameObjectList.Add(parentTrans.GetChild(i).gameObject);
                }
            }
            SetInfo();
        }

        private void CreateOneTool()
        {
            // Each call spawns a new copy from the template and tracks only the latest one in
            // _tempTool.
            var obj = _superMarketProxy.CreateObject(toolName, _poolGo, transform);
            _tempTool = AddWidget<HlSuperMarketToolBaseWidget>(obj.transform);
            if (_isInteractive)
            {
                _tempTool.InitTool();
                _tempTool.SetIsCanDrag(true);
                _tempTool.SetClickCallBack(DownCallBack, UpCallBack);
            }
        }

        /// <summary>
        /// Names containing "打折" get no tag. Otherwise the tag widget is registered with the proxy,
        /// and its sprite width follows the table's tag length: 4 for more than 3 characters, 3 for
        /// 3, and 2.4 for 2, where the text is also re-centred at x 0. With one character or none
        /// the width is 1.5, also centred.
        /// </summary>
        private void SetInfo()
        {
            if (transform.name.Contains("打折"))
            {
                return;
            }

            var infoTrans = FindObject("标签", transform).transform;
            var infoWidget = AddWidget<HlSuperMarketTagWidget>(infoTrans);
            _superMarketProxy.AddTagWidget(infoWidget);
            infoWidget.Init(toolName);

            var tag = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.HlSuperMarketTool>(toolName).Tag;
            infoTrans.GetChild(0).GetComponent<TMPro.TextMeshPro>().fontSize = 8;
            infoTrans.GetChild(0).GetComponent<RectTransform>().SetWidth(22);
            infoTrans.transform.localScale = new Vector3(0.16f, 0.16f, 0.16f);
            infoTrans.GetChild(0).GetComponent<RectTransform>().AnchorPosX(0.05f);

            if (tag.Length > 3)
            {
                infoTrans.GetComponent<SpriteRenderer>().size = new Vector2(4f, 1.3f);
            }
            else if (tag.Length > 2)
            {
                infoTrans.GetComponent<SpriteRenderer>().size = new Vector2(3f, 1.3f);
            }
            else if (tag.Length > 1)
            {
                infoTrans.GetChild(0).GetComponent<RectTransform>().AnchorPosX(0f);
                infoTrans.GetComponent<SpriteRenderer>().size = new Vector2(2.4f, 1.3f);
            }
            else
            {
                infoTrans.GetChild(0).GetComponent<RectTransform>().AnchorPosX(0f);
                infoTrans.GetComponent<SpriteRenderer>().size = new Vector2(1.5f, 1.3f);
            }

            infoTrans.GetChild(0).GetComponent<TMPro.TextMeshPro>().text = tag;
        }

        /// <summary>
        /// With 5 items, the count goes 5 to 4 and index 4, the last item, is hidden. The count
        /// drops even when the guard then returns.
        /// </summary>
        private void DownCallBack()
        {
            _leftCount--;
            if (_leftCount < 0 || _leftCount >= _leftGameObjectList.Count)
            {
                return;
            }
            _leftGameObjectList[_leftCount].SetActive(false);
        }

        /// <summary>
        /// When the copy misses the wheelbarrow, the item hidden on press is shown again and the
        /// count restored, for example index 4 back on with the count 5. When it hits, a fresh copy
        /// replaces the one used.
        /// </summary>
        private void UpCallBack(HlSuperMarketToolBaseWidget tool, bool isHitWheelBarrow)
        {
            if (!isHitWheelBarrow)
            {
                if (_leftCount < 0 || _leftCount >= _leftGameObjectList.Count)
                {
                    return;
                }
                _leftGameObjectList[_leftCount].SetActive(true);
                _leftCount++;
                return;
            }
            CreateOneTool();
            // After the last item goes, every item is shown again and the count resets to
            // _totalCount, so the stack never stays empty.
            if (_leftCount==0)
            {
                for (int i = 0; i < _leftGameObjectList.Count; i++)
                {
                    _leftGameObjectList[i].SetActive(true);
                }
                _leftCount = _totalCount;
            }
        }
        
        public void ShowNew()
        {
            _superMarketProxy.ShowNewEffect(gameObject, transform.position, 1f);
        }

        private bool _isInteractive = true;

        /// <summary>
        /// Reads _tempTool, so this must follow Init. Passing true wires up the current copy if it
        /// is not wired yet; passing false does not unwire a copy that is already wired.
        /// </summary>
        public void SetIsInteractive(bool isInteractive)
        {
            _isInteractive = isInteractive;
            if (_isInteractive && !_tempTool.hasInit)
            {
                _tempTool.InitTool();
                _tempTool.SetIsCanDrag(true);
                _tempTool.SetClickCallBack(DownCallBack, UpCallBack);
            }
        }

        protected HlSuperMarketMultiToolBaseWidget(Transform trans) : base(trans)
        {
        }
    }
}
