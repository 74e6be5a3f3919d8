/*
 * Extends the book widget with two side extension pages, left at index 0 and right at index 1,
 * that slide out and back along local X. InitFinder finds the pages and their quads under the
 * first child of the root. InitMaterial hides the pages and caches each one's first child as the
 * anchor that page items are reparented to. OpenExtendPage activates the requested pages and
 * slides them to ±3.9, while CloseExtendPage slides them to ±0.2 and then hides them. Both run the
 * caller's action after a 0.3 s timer, or at once when no side is requested.
 */
using System;
using DG.Tweening;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class PremiumBookWidget:BookWidget
    {
        private Transform[] _extendPagePoints;
        private Material[] _extendPageMats;
        public GameObject []extensionPage;
        public MeshRenderer[] extensionPageRenderers;
        private float _openX;
        private float _closeX;
        protected override void InitMaterial()
        {
            base.InitMaterial();
            // extensionPage must already be filled by InitFinder when this runs, or the loops
            // below throw.
            HideExtendPage();
            _openX = 3.9f;
            _closeX = 0.2f;
            int count = extensionPage.Length;
            _extendPageMats = new Material[count];
            _extendPagePoints = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                // Index 0 is the left page's anchor and index 1 the right's; the ResetForward
                // methods reparent items to these.
                _extendPagePoints[i] = extensionPage[i].transform.GetChild(0);
            }
        }

        private void HideExtendPage()
        {
            for (int i = 0; i < extensionPage.Length; i++)
            {
                extensionPage[i].SetActive(false);
            }
        }

        private void ShowExtendPage(bool isLeft,bool isRight)
        {
            // Both pages are hidden first, so a side not requested now is turned off even if an
            // earlier call showed it.
            HideExtendPage();
            if (isLeft)
            {
                extensionPage[0].SetActive(true);
            }
            if (isRight)
            {
                extensionPage[1].SetActive(true);
            }
        }

        public void OpenExtendPage(bool isLeft,bool isRight, Action action)
        {
            ShowExtendPage(isLeft,isRight);
            bool isToSide = isLeft || isRight;

            float time = 0.3f;
            if (isLeft)
            {
                // The right page gets the negated offset, so both pages move outward by the same
                // amount.
                extensionPage[0].transform.DOLocalMoveX(_openX, time).SetLink(extensionPage[0]);
            }
            if (isRight)
            {
                extensionPage[1].transform.DOLocalMoveX(-_openX, time).SetLink(extensionPage[1]);
            }
            if (isToSide)
            {
                // A dummy tween from 0 to 1 with an empty setter acts as a 0.3 s timer, so the
                // action runs when the slides end. It is linked to the book object, so if that
                // object is destroyed the tween is killed and the action never runs.
                DOTween.To(()=>0,x=>{},1,time).SetLink(gameObject).OnComplete(() =>
                {
                    action?.Invoke();
                });
            }
            else
            {
                // With neither side requested, nothing moves and the action runs synchronously.
                action?.Invoke();
            }
        }

        public void CloseExtendPage(bool isLeft,bool isRight, Action action)
        {
            bool isToSide = isLeft || isRight;
            float time = 0.3f;
            if (isLeft)
            {
                extensionPage[0].transform.DOLocalMoveX(_closeX, time).SetLink(extensionPage[0]);
            }
            if (isRight)
            {
                extensionPage[1].transform.DOLocalMoveX(-_closeX, time).SetLink(extensionPage[1]);
            }

            if (isToSide)
            {
                DOTween.To(()=>0,x=>{},1,time).SetLink(gameObject).OnComplete(() =>
                {
                    // Both pages are hidden here, including a side that was not passed in, and
                    // only after the slide back finishes.
                    HideExtendPage();
                    action?.Invoke();
                });
            }
            else
            {
                action?.Invoke();
            }
        }

        public override void UpdatePageTex()
        {
            // Material i gets texture i from the proxy, so pageTextrues needs at least as many
            // entries as _pageMats.
            BookProxy bookProxy = AppCore.Facade.GetProxy<BookProxy>("BookProxy");
            for (int i = 0; i < _pageMats.Length; i++)
            {
                _pageMats[i].SetTexture("_MainTex", bookProxy.pageTextrues[i]);
            }
        }

        public void ResetForwardLeftExtendPagePoint(PageItemWidget item)
        {
            // The item moves under the left page's anchor, so it slides with that page.
            item.SetParent(_extendPagePoints[0]);
        }

        public void ResetForwardRightExtendPagePoint(PageItemWidget item)
        {
            // A null item is ignored here.
            item?.SetParent(_extendPagePoints[1]);
        }

        protected PremiumBookWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            var pageGo = transform.GetChild(0);
            extensionPage = new GameObject[2];
            extensionPage[0] = FindObject("左展开页", pageGo);
            extensionPage[1] = FindObject("右展开页", pageGo);
            extensionPageRenderers = new MeshRenderer[2];
            extensionPageRenderers[0] = FindObject("左展开页/Quad", pageGo).GetComponent<MeshRenderer>();
            extensionPageRenderers[1] = FindObject("右展开页/Quad", pageGo).GetComponent<MeshRenderer>();
        }
    }
}
