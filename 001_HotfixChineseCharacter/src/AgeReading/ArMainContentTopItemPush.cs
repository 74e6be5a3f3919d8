/*
 * Shows a pushed top item with a background cover and up to two small recommended items.
 * InitSmallItem fills the two small slots; LoadContentItem loads each small item in turn and then
 * the cover. A click opens the item's id through the native protocol proxy, or, when the id is an
 * empty placeholder, forwards to the first small item.
 */
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentTopItemPush:ArMainContentItemWidget
    {
        //用于判定是不是推荐页，推荐页会有一个小的推荐页和一个大的推荐页
        private bool _isPushToSmallItem;

        private ArMainContentTopItemPush_SmallItem[] _smallItems;

        public void InitSmallItem(AgeReadingContentItemData[] data)
        {
            // Either empty-placeholder id marks this item as a wrapper for its small items;
            // _currentItemData must already be set.
            if (_currentItemData.id == "babybus://util/empty" || _currentItemData.id == "babybus://util/empty{}")
            {
                _isPushToSmallItem = true;
            }

            _smallItems = new ArMainContentTopItemPush_SmallItem[2];
            _smallItems[0] = AddWidget<ArMainContentTopItemPush_SmallItem>(FindObject("Mask/普通图/Container/推荐对象0", transform).transform);
            _smallItems[1] = AddWidget<ArMainContentTopItemPush_SmallItem>(FindObject("Mask/普通图/Container/推荐对象1", transform).transform);

            // Entries with isBackData other than 0 are skipped and filling stops after two, e.g.
            // flags [1, 0, 0] fill the slots from entries 1 and 2; with fewer matches the extra
            // slot is created but never initialised or shown.
            int smallIndex = 0;
            for (int i = 0; i < data.Length; i++)
            {
                //如果不是补位(isBack == 0)
                if (data[i].fieldData.isBackData == 0)
                {
                    _smallItems[smallIndex].InitItemData(data[i], false);
                    _smallItems[smallIndex].SetItemCallback(_horizontalScrollBeginDrag, _horizontalScrollDrag, _horizontalScrollEndDrag, _verticalScrollBeginDrag, _verticalScrollDrag, _verticalScrollEndDrag);
                    _smallItems[smallIndex].ShowItem();
                    smallIndex++;
                }

                if (smallIndex >= 2)
                {
                    break;
                }
            }
        }

        protected override void OnClickAction()
        {
            //立刻暂停语音
            Voice.StopAll();
            //如果点击的是推荐页，就让推荐页调用点击
            if (_isPushToSmallItem)
            {
                Log.Info("点击了推荐大页---跳转smallItems");
                // Forwards to the first small slot, which InitSmallItem creates.
                _smallItems[0].OutClickToOnClickAction();
            }
            else
            {
                //否则直接跳转链接
                Log.Info("点击了推荐大页---跳转链接");
                AppCore.Facade.GetProxy<NativeProtocolProxy>().OpenProtocol(_currentItemData.id);
            }
        }

        protected override void ClickSuccessCallback()
        {
            base.ClickSuccessCallback();

            AgeReadingProxy.isFromTopPush = true;
        }

        public override async UniTask LoadContentItem()
        {
            //这里要先将Mask/普通图下面的子对象全部遍历赋值，防止资源太多出现残影。
            //如果在大推荐的时候小推荐只有一个的时候，这个时候如果先显示第二个的数据会出现残影，这是由RawImage的特性决定的。并非特意留存。
            if (IsDisposed || gameObject == null)
            {
                return;
            }

            // Small items load one after another, and disposal is rechecked after each await since
            // the widget may be disposed while waiting.
            for (int i = 0; i < _smallItems.Length; i++)
            {
                await _smallItems[i].LoadContentItem();
                if (IsDisposed)
                {
                    return;
                }
            }

            bool isShowCover = false;

            _coverImage = FindObject("Mask/普通图/背景图", transform).GetComponent<RawImage>();
            
            string picUrl = _currentItemData.fieldData.coverImg;
            // Falls back to picUrl when fieldData.coverImg is null or empty.
            if (App.Main.StringExtention.IsNullOrEmpty(picUrl))
            {
                picUrl = _currentItemData.picUrl;
            }
            (bool result, Texture2D texture2D) = await AgeReadingProxy.ageReadingCommonProxy
                .LoadServerTexture(picUrl, $"推荐{_currentItemData.title}").SuppressCancellationThrow();
            
            // Cancelled, disposed or empty loads leave the default image showing.
            if (IsDisposed || result || texture2D == null)
            {
                return;
            }
            
            _coverImage.texture = texture2D;

            _coverImage.gameObject.SetActive(true);
            if (_coverImage.texture != null && !isShowCover)
            {
                // Once the cover has a texture, the normal view replaces the default one.
                FindObject("Mask/普通图", transform).SetActive(true);
                FindObject("Mask/缺省图", transform).SetActive(false);
            }
        }

        #region ILRuntime构造方法
        protected ArMainContentTopItemPush(Transform transform) : base(transform)
        {
        }
        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();

        }
    }
}
