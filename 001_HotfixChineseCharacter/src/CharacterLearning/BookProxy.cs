/*
 * Keeps the book's shared page state: two main page textures, two extended page textures, a page
 * index kept between 0 and 1, and open/playing flags. The arrays are created on registration. The
 * update methods overwrite only the slots given a non-null texture, then send a notification so
 * the book can refresh. The flip methods move the index and report when it reached an edge.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class BookProxy : BaseProxy
    {
        public const string NAME = "BookProxy";

        
        public bool isBookPlaying = false;
        public bool isPageItemPlaying = false;
        public bool isBookOpen = false;
        public Texture[] pageTextrues;
        public int curPageIndex;
        public Texture[] extendPageTextrues;

        public BookProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            isBookOpen = false;
            
            // Both arrays are created here, so SetDefaultPage and the update methods only work
            // after registration; before it these fields are null.
            pageTextrues = new Texture[2];
            extendPageTextrues = new Texture[2];
        }

        public void SetDefaultPage(Texture tex)
        {
            for (int i = 0; i < pageTextrues.Length; i++)
            {
                pageTextrues[i] = tex;
            }
        }

        public void UpdateBookPage(Texture tex1, Texture tex2)
        {
            if (null != tex1)
            {
                pageTextrues[0] = tex1;
            }
            if (null != tex2)
            {
                pageTextrues[1] = tex2;
            }
            SendNotification(BookCmds.UPDATE_BOOK_PAGE_TEXTURE);
        }
        
        /// <summary>
        /// Returns true when the step runs past the last page. From 1 the index goes to 2, is
        /// clamped back to 1 and true is returned; from 0 it becomes 1 and false is returned.
        /// </summary>
        public bool FlipForwardPageIndex()
        {
            curPageIndex++;
            if (curPageIndex > 1)
            {
                curPageIndex = 1;
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Mirror of the forward flip. From 0 the index goes to -1, is clamped to 0 and true is
        /// returned; from 1 it becomes 0 and false is returned.
        /// </summary>
        public bool FlipBackwardPageIndex()
        {
            curPageIndex--;
            if (curPageIndex < 0)
            {
                curPageIndex = 0;
                return true;
            }
            return false;
        }
        
        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Same null-skipping update as UpdateBookPage, but it also fills the extended slots and
        /// sends the premium book's notification instead.
        /// </summary>
        public void UpdatePremiumBookPage(Texture tex1, Texture tex2, Texture extendTex1, Texture extendTex2)
        {
            if (null != tex1)
            {
                pageTextrues[0] = tex1;
            }
            if (null != tex2)
            {
                pageTextrues[1] = tex2;
            }
            if (null != extendTex1)
            {
                extendPageTextrues[0] = extendTex1;
            }
            if (null != extendTex2)
            {
                extendPageTextrues[1] = extendTex2;
            }
            SendNotification(PremiumBookCmds.UPDATE_BOOK_PAGE_TEXTURE);
        }
    }
}
