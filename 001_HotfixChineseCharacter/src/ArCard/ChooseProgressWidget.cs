/*
 * Shows a row of progress slots toward unlocking the current gift tool on the AR card choose view,
 * plus an icon for that tool. Init binds the view and turns each child of the Progress transform
 * into one slot, so it must run before InitProgress, CheckProgress or AddProgress. InitProgress
 * hides the progress area when the proxy's current tool is 空位. Otherwise it loads the gift icon
 * and fills the slots from the proxy's saved progress. CheckProgress works out the new count and
 * tells the proxy to unlock a tool when the row fills, while AddProgress animates the slots
 * filling one at a time.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class ChooseProgressWidget : BaseWidget
    {
        /// <summary>
        /// Shared proxy that holds the current tool and its saved progress and records tool
        /// unlocks; it is fetched in Initialize.
        /// </summary>
        private ArCardCommonProxy _arCardCommonProxy;
        protected ChooseProgressWidget(Transform trans) : base(trans)
        {
        }

        private UI_Wnd_ArCardChooseView _view;

        /// <summary>
        /// Holds one widget per child of the view's Progress transform, in child order; its Count
        /// is the number of slots needed to unlock a tool.
        /// </summary>
        private List<ChooseProgressItemWidget> _itemWidgets = new List<ChooseProgressItemWidget>();

        protected override void Initialize()
        {
            base.Initialize();
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy");
        }

        public void Init(UI_Wnd_ArCardChooseView view)
        {
            _view = view;
            InitItems();
        }

        private void InitItems()
        {
            Transform tf = _view.Progress.transform;
            var count = tf.childCount;
            for (int i = 0; i < count; i++)
            {
                // Every child becomes a slot, so the slot count follows the prefab rather than a
                // constant.
                _itemWidgets.Add(AddWidget<ChooseProgressItemWidget>( tf.GetChild(i)));
            }
        }

        public void InitProgress()
        {
            if (_arCardCommonProxy.CurToolDes == HlToolDes.空位)
            {
                _view.ProgressParent.SetActive(false);
            }
            else
            {
                ShowGift(_arCardCommonProxy.CurToolDes);
                _view.ProgressParent.SetActive(true);
                // ShowGift is async and not awaited, so the slots are filled before the sprite
                // arrives.
                SetProgress(_arCardCommonProxy.GetGiftToolProgress());
            }
        }

        /// <summary>
        /// Number of filled slots last set by SetProgress; CheckProgress and AddProgress read it
        /// but never change it.
        /// </summary>
        private int _curCount;
        
        private void SetProgress(int count)
        {
            _curCount = count;
            for (int i = 0; i < _itemWidgets.Count; i++)
            {
                // Slot i is lit when i < count; for example, count 2 out of 5 slots lights slots 0
                // and 1.
                _itemWidgets[i].SetItemState(i< count);       
            }
        }

        /// <summary>
        /// Returns the count after adding but does not store it. For example, with 5 slots and 3
        /// filled, adding 2 gives 5, which reaches the limit, so the proxy unlocks a tool and 5 % 5
        /// = 0 is returned with isUnlock true. Adding 1 instead gives 4 with isUnlock false. Only
        /// one unlock is recorded per call.
        /// </summary>
        public int CheckProgress(int count, out bool isUnlock)
        {
            var parCount = _itemWidgets.Count;
            var checkCount = _curCount + count;
            //解锁道具
            if (checkCount >= parCount)
            {
                checkCount %= parCount;
                _arCardCommonProxy.AddUnlockTool();
                isUnlock = true;
            }
            else
            {
                isUnlock = false;
            }
            return checkCount;
        }


        public async UniTask AddProgress(int count)
        {
            //如果数量不满了则补足数量后添加动画
            if (_curCount + count > _itemWidgets.Count)
            {
                // Clamps so the loop never indexes past the last slot; for example, with 5 slots,
                // 4 filled and 3 added, only one slot animates.
                count = _itemWidgets.Count - _curCount;
            }
            for (int i = _curCount; i < _curCount + count; i++)
            {
                _itemWidgets[i].ShowAddProgress();
                // Slots animate one after another, 200 ms apart, so a caller awaiting this waits
                // count × 200 ms.
                await UniTask.Delay(200);
            }

        }
        
        /// <summary>
        /// 显示扫描礼物
        /// </summary>
        /// <param name="des"></param>
        private async void ShowGift(HlToolDes des)
        {
            // Returns early if Init has not supplied a view yet.
            if(_view == null)
                return;
            string path = GetGiftPath(des);
            if (string.IsNullOrEmpty(path))
                return;
            // The load is tied to the widget's Token, and a cancel comes back as a flag instead of
            // an exception.
            var (isCanceled, handle) = await AppCore.Res.LoadAsync<Sprite>(path, Token).AsUniTask(true).SuppressCancellationThrow();
            // The widget may be disposed while the load is pending, so this check comes before the
            // view is touched.
            if (IsDisposed || isCanceled)
                return;
            if (!handle.IsLoaded)
                return;
            _view.Gift_Image.sprite = handle.Result;
            _view.Gift_Image.SetNativeSize();
            // The gift object is shown only after a sprite has loaded.
            _view.Gift.SetActive(true);
        }

        private string GetGiftPath(HlToolDes des)
        {
            switch (des)
            {
                case HlToolDes.厨房_家具_锅_换皮: return "arcard.seg/ui/chooseload/图标_锅.png";
                case HlToolDes.客厅_家具_电视机_换皮: return "arcard.seg/ui/chooseload/图标_电视机.png";
                case HlToolDes.客厅_反馈道具_音乐机_换皮: return "arcard.seg/ui/chooseload/图标_音响.png";
                case HlToolDes.厕所_家具_厕所_换皮: return "arcard.seg/ui/chooseload/图标_马桶.png";
                case HlToolDes.卧室_家具_气球机_换皮: return "arcard.seg/ui/chooseload/图标_气球机.png";
            }

            // Tools without an icon, including 空位, get an empty path, which ShowGift treats as
            // nothing to show.
            return "";
        }
    }
}
