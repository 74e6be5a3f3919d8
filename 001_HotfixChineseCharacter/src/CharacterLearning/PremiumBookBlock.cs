/*
 * Drives a book widget's open and forward-flip animations and the interactive page items laid over
 * each page. Notices carry lists of page textures; each list is split by texture name into a main
 * page and optional "Left"/"Right" extend pages, written into BookProxy, and then the widget
 * animation plays. BookProxy.isBookPlaying blocks overlapping opens and flips: it is set when an
 * animation starts and cleared in OpenEnd or FlipForwardEnd's callback, which then send
 * FLIP_BOOK_FORWARD_END. That notice shows the items built by InitPageItems, and the next flip's
 * reset step hides and destroys them.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class PremiumBookBlock : BlockMediator
    {
        public const string NAME = "PremiumBookBlock";
        
        PremiumBookWidget _book;
        private BookProxy _bookProxy;
        /// <summary>
        /// Items built for the coming page by InitPageItems; ShowBookPage hands this same list over
        /// to _hidePageItems.
        /// </summary>
        List<PageItemWidget> _pageItems;
              
        // 已隐藏掉的界面元素列表
        List<PageItemWidget> _hidePageItems;

        // 拓展页开关：本次跳转是否开拓展页
        private bool _isOpenLeftExtendPage;
        /// <summary>
        /// Both flags are set once per flip in PremiumBookFlipForward and read again in
        /// FlipForwardEnd, so the extend pages reopen with the same choice they were closed with.
        /// </summary>
        private bool _isOpenRightExtendPage;
        
        public PremiumBookBlock() : base(NAME)
        {
        }

        /// <summary>
        /// The proxy created here is the one OnRegistered later fetches from the facade by
        /// BookProxy.NAME.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>();
            list.Add(new BookProxy());
            return list;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returns null because this block registers no command types.
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();

            //进入翻页绘本界面
            list.Add(PremiumBookCmds.OPEN_BOOK);
            //跳转下一个卡
            list.Add(PremiumBookCmds.FLIP_BOOK_FORWARD);
            //刷新当前页纹理
            list.Add(PremiumBookCmds.UPDATE_BOOK_PAGE_TEXTURE);
            //更新交互物体
            list.Add(PremiumInteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE);
            //更新交互物体
            list.Add(PremiumBookCmds.FLIP_BOOK_FORWARD_END);
            //刷新当前页纹理
            list.Add(PremiumInteractionStepCmds.UPDATE_CURRENT_BOOK_PAGE_TEXTURE);

            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case PremiumBookCmds.OPEN_BOOK:
                    // An open request that arrives during an animation is dropped, not queued.
                    if (_bookProxy.isBookPlaying)
                        return;
                    // args[0] must be a List<Texture>, or the cast throws; a null list gives a
                    // null page texture.
                    List<Texture> textures = (List<Texture>)args[0];
                    Texture tex = GetPageTexture(textures);
                    // There is no reset callback, so opening does not hide or destroy the current
                    // page items.
                    _book.SetOpen(() => { OpenStart(tex); }, null, OpenEnd); 
                    break;
                case PremiumBookCmds.FLIP_BOOK_FORWARD:
                    PremiumBookFlipForward(args);
                    break;
                case PremiumBookCmds.UPDATE_BOOK_PAGE_TEXTURE:
                    _book.UpdatePageTex();
                    break;
                case PremiumInteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE:
                    // The as casts give null on a wrong type; a null dictionary throws in
                    // InitPageItems once rootObj has any children.
                    InitPageItems(args[0] as Dictionary<int, PageItemInfo>,args[1] as GameObject);
                    break;
                case PremiumBookCmds.FLIP_BOOK_FORWARD_END:
                    ShowBookPage();
                    break;
                case PremiumInteractionStepCmds.UPDATE_CURRENT_BOOK_PAGE_TEXTURE:
                    DirectUpdateBookPage(args);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            CharacterLearningPremiumManagerSceneView v = ViewComponent as CharacterLearningPremiumManagerSceneView;
            
            // ViewComponent must be a CharacterLearningPremiumManagerSceneView, or v is null and
            // v.Book throws.
            _book = AddWidget<PremiumBookWidget>(v.Book.transform);
            _book.Init();
            _bookProxy = AppCore.Facade.GetProxy<BookProxy>(BookProxy.NAME);
            _bookProxy.curPageIndex = 0;
            // The widget's starting page texture becomes the proxy's default page, with the index
            // reset to 0.
            _bookProxy.SetDefaultPage(_book.GetCurrentPageTex());
            _hidePageItems = new List<PageItemWidget>();
            _pageItems = new List<PageItemWidget>();
        }

        private void OpenStart(Texture tex)
        {
            // On open, previous and target are the same texture and both extend pages are null.
            _bookProxy.UpdatePremiumBookPage(tex, tex, null, null);
            _bookProxy.isBookPlaying = true;
        }

        private void OpenEnd()
        {
            _bookProxy.isBookPlaying = false;
            SendNotification(PremiumBookCmds.FLIP_BOOK_FORWARD_END);
        }

        void PremiumBookFlipForward(object[] args)
        {
            if (_bookProxy.isBookPlaying)
                return;
            List<Texture> currentPageTextures = (List<Texture>)args[0];
            List<Texture> targetPageTextures = (List<Texture>)args[1];
            
            // 记录本次是否需要开拓展页
            _isOpenLeftExtendPage = targetPageTextures.Count > 1;
            // The flags come from the count alone: 1 texture opens no extend page, 2 open the left
            // one only, 3 or more open both; the extend textures below are found by name instead.
            _isOpenRightExtendPage = targetPageTextures.Count > 2;
            
            Texture previous = GetPageTexture(currentPageTextures);
            Texture target = GetPageTexture(targetPageTextures);
            Texture extendLeft = GetExtendPageTexture("Left", targetPageTextures);
            Texture extendRight = GetExtendPageTexture("Right", targetPageTextures);

            // Set before CloseExtendPage starts, so a second flip arriving while the extend pages
            // close is rejected.
            _bookProxy.isBookPlaying = true;
            _book.CloseExtendPage(_isOpenLeftExtendPage, _isOpenRightExtendPage, () =>
            {
                // The flip runs only after the extend pages are closed: the start callback writes
                // the textures, the reset callback clears the old items, and the end callback
                // reopens the extend pages.
                _book.FlipForward(() => { FlipForwardStart(previous, target, extendLeft, extendRight); }, FlipForwardReset, FlipForwardEnd);
            });
        }

        /// <summary>
        /// 获取拓展页纹理
        /// </summary>
        private Texture GetExtendPageTexture(string name, List<Texture> textures)
        {
            // Returns the first texture whose name contains the given word, or null if none does;
            // textures must not be null.
            for (int i = 0; i < textures.Count; i++)
            {
                // string.Contains is ordinal and case-sensitive, so "P1_Left" matches "Left" but
                // "p1_left" does not.
                if (textures[i].name.Contains(name))
                {
                    return textures[i];
                }
            }
            return null;
        }

        private Texture GetPageTexture(List<Texture> textures)
        {
            if (textures == null)
            {
                return null;
            }
            
            // For ["P1_Left", "P1", "P1_Right"] this returns "P1"; an empty list or one holding
            // only extend pages returns null.
            for (int i = 0; i < textures.Count; i++)
            {
                string name = textures[i].name;
                if (!name.Contains("Left") && !name.Contains("Right"))
                {
                    return textures[i];
                }
            }
            
            return null;
        }

        private void FlipForwardStart(Texture tex1, Texture tex2, Texture tex3, Texture tex4)
        {
            // Stays true for the whole flip and is cleared only in FlipForwardEnd's callback.
            _bookProxy.isBookPlaying = true;
            _bookProxy.UpdatePremiumBookPage(tex1, tex2, tex3, tex4);
        }

        private void FlipForwardReset()
        {
            // Item positions are reset before the hide starts.
            ResetForwardPagePoint();
            HideBookPage();
        }

        private void FlipForwardEnd()
        {
            // 翻页完成后，根据需求打开拓展页
            _book.OpenExtendPage(_isOpenLeftExtendPage, _isOpenRightExtendPage, () =>
            {
                _bookProxy.isBookPlaying = false;
                SendNotification(PremiumBookCmds.FLIP_BOOK_FORWARD_END);
            });
        }

        void ResetForwardPagePoint()
        {
            for (int i = 0; i < _hidePageItems.Count; i++)
            {
                // Each hidden item gets the reset that matches its side; an item whose side
                // matches none of the four checks is left as it is.
                if (_hidePageItems[i].info.side == PageItemSide.左面)
                {
                    _book.ResetForwardLeftPagePoint(_hidePageItems[i]);
                }
                if (_hidePageItems[i].info.side == PageItemSide.右面)
                {
                    _book.ResetForwardRightPagePoint(_hidePageItems[i]);
                }
                if (_hidePageItems[i].info.side == PageItemSide.左拓展页)
                {
                    _book.ResetForwardLeftExtendPagePoint(_hidePageItems[i]);
                }
                if (_hidePageItems[i].info.side == PageItemSide.右拓展页)
                {
                    _book.ResetForwardRightExtendPagePoint(_hidePageItems[i]);
                }
            }
        }

        void ShowBookPage()
        {
            // The count is captured before the loop, so every Show callback compares against the
            // same total.
            int count = _pageItems.Count;
            if (count > 0)
            {
                int showFinishCount = 0;
                for (int i = 0; i < _pageItems.Count; i++)
                {
                    _pageItems[i].SetParent(_book.centerPoint);
                    // Every Show callback raises this show's own counter. AfterPageShow fires once
                    // all of the count items, captured before the loop, have finished.
                    _pageItems[i].Show(() => { if (++showFinishCount == count) AfterPageShow(); });
                }
                
                // The same list reference is shared, so the next HideBookPage hides exactly these
                // items, while InitPageItems builds a new _pageItems without touching this one.
                _hidePageItems = _pageItems;
            }
            else
            {
                // With no items, the finish notice is sent at once.
                AfterPageShow();
            }
        }

        void AfterPageShow()
        {
            SendNotification(PremiumBookCmds.PLAY_BOOK_PAGE_FINISH);
        }

        void HideBookPage(bool isForceHide = false)
        {
            // The local reference keeps this hide tied to its own items even if _hidePageItems is
            // reassigned before the callbacks finish.
            List<PageItemWidget> hideItems = _hidePageItems;
            int count = hideItems.Count;
            if (count > 0)
            {
                // The hide keeps its own counter, apart from a show that may start meanwhile, and
                // destroys its own items even if that show has replaced _hidePageItems.
                int hideFinishCount = 0;
                for (int i = 0; i < hideItems.Count; i++)
                {
                    hideItems[i].Hide(() => { if (++hideFinishCount == count) AfterPageHide(hideItems); }, isForceHide);
                }
            }
            else
            {
                AfterPageHide(hideItems);
            }
        }

        void AfterPageHide(List<PageItemWidget> hideItems)
        {
            // Items whose gameObject is null are skipped; Clear then empties the list, which is
            // still _hidePageItems unless a later show has replaced it.
            for (int i = hideItems.Count - 1; i >= 0; i--)
            {
                if (null != hideItems[i].gameObject)
                {
                    UnityEngine.Object.Destroy(hideItems[i].gameObject);
                }
            }
            hideItems.Clear();
        }
        
        void InitPageItems(Dictionary<int, PageItemInfo> infoDic, GameObject rootObj)
        {
            // A new list is built each time, so the previous one, now held in _hidePageItems, is
            // left intact for hiding.
            _pageItems = new List<PageItemWidget>();
            if (null != rootObj)
            {
                Transform tans = rootObj.transform;
                // The child index is the dictionary key: with keys {0, 2} and 3 children, only
                // children 0 and 2 get widgets.
                for (int i = 0; i < tans.childCount; i++)
                {
                    PageItemInfo info;
                    if (infoDic.TryGetValue(i, out info))
                    {
                        PageItemWidget item = AddWidget<PageItemWidget>(tans.GetChild(i));
                        _pageItems.Add(item);
                        item.Init(info);
                        // Init takes the item's info before GetReady is called.
                        item.GetReady();
                    }
                }
            }
        }
        
        /// <summary>
        /// Applies the textures at once with no animation, using the same name split as a flip; the
        /// busy flag and page items are left untouched.
        /// </summary>
        void DirectUpdateBookPage(object[] args)
        {
            List<Texture> previous = (List<Texture>)args[0];
            List<Texture> target = (List<Texture>)args[1];
            var textures1 = GetPageTexture(previous);
            var textures2 = GetPageTexture(target);
            var textures3 = GetExtendPageTexture("Left", target);
            var textures4 = GetExtendPageTexture("Right", target);
            Log.Info($"材质tex1为空：{textures1 == null}===材质tex2为空：{textures2 == null}====" +
                     $"=材质tex3为空：{textures3 == null}===材质tex4为空：{textures4 == null}=", Color.magenta);
            _bookProxy.UpdatePremiumBookPage(textures1, textures2, textures3, textures4);
            // The widget is refreshed only after the proxy holds the new textures.
            _book.UpdatePageTex();
        }

        protected override void OnRemoved()
        {
        }
    }
}
