/*
 * Places a gift box at the car's next path point and drives its show, hit and hide animations. A
 * TokenRing issues the cancellation tokens: Show and Hide each dispose it and create a fresh one,
 * and _isShow turns repeated Show or repeated Hide calls into no-ops. The box widget is loaded
 * once, parented to a reusable anchor object and reused on later shows.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class WayBubbleGroup : ISubDisposable
    {
        private readonly BlockMediator _holder;
        private GameObject _groupGo;
        private GiftBoxWidget _giftBoxWidget;
        private TokenRing _tokenRing;
        /// <summary>
        /// True from the start of Show until Hide; it keeps Show and Hide alternating.
        /// </summary>
        private bool _isShow = false;

        public WayBubbleGroup(BlockMediator blockMediator)
        {
            _tokenRing = TokenRing.Create();
            _holder = blockMediator;
        }

        public async UniTaskVoid Show()
        {
            if (_isShow)
            {
                return;
            }

            _isShow = true;
            // Replacing the ring drops the one whose tokens an earlier Hide or PlayHit used.
            _tokenRing?.Dispose();
            _tokenRing = TokenRing.Create();
            var token = _tokenRing.GetToken("Show", true);
            if (_groupGo == null)
            {
                _groupGo = new GameObject("WayBubbleGroup");
            }

            var drivingPathInfo = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>("UnitTestingDrivingProxy").drivingPathInfo;
            // nextTargetPointIndex must be a valid index into pathPointsInfo; the box goes to the
            // point the car heads for next.
            var pathPointItem = drivingPathInfo.pathPointsInfo[drivingPathInfo.nextTargetPointIndex];
            // A child with this name serves as the anchor when present; otherwise the path point
            // itself is used.
            var trans = pathPointItem.transform.Find("礼物盒");
            if (trans == null)
            {
                trans = pathPointItem.transform;
            }

            // The world position and rotation are copied, but the scale comes from the anchor's
            // local scale.
            _groupGo.transform.SetPositionAndRotation(trans.position, trans.rotation);
            _groupGo.transform.localScale = trans.localScale;
            if (_giftBoxWidget == null)
            {
                var ab = await AppCore.Res.LoadAsync<GameObject>("unittestingdriving.seg/prefab/giftbox.prefab", token);
                // If the prefab fails to load, _isShow stays true and the widget stays null, so
                // later Show calls return early until Hide clears the flag.
                if (ab.Result == null) return;
                _giftBoxWidget = _holder.AddWidget<GiftBoxWidget>(UnityEngine.Object.Instantiate(ab.Result, _groupGo.transform).transform);
            }

            // The widget is reused, so each show replays its entry animation from OnShow.
            _giftBoxWidget.OnShow().Forget();
        }

        public void Hide(bool isNeedOpen)
        {
            if (!_isShow)
            {
                return;
            }

            _isShow = false;
            _tokenRing?.Dispose();
            _tokenRing = TokenRing.Create();
            // A group can be shown while its widget is still loading; the new ring cancels that load.
            if (_giftBoxWidget == null)
            {
                return;
            }

            // When isNeedOpen is true the box plays its open-then-hide animation; otherwise it
            // hides without opening.
            var token = _tokenRing.GetToken("Hide", true);
            if (isNeedOpen)
            {
                _giftBoxWidget.OpenHide(token).Forget();
            }
            else
            {
                _giftBoxWidget.Hide(token).Forget();
            }
        }

        public void PlayHit()
        {
            if (_giftBoxWidget == null)
            {
                return;
            }

            // The token comes from the current ring, so a later Show or Hide replaces the ring the
            // hit animation is using.
            var token = _tokenRing.GetToken("PlayHit", true);
            _giftBoxWidget.PlayHit(token).Forget();
        }

        public void HideBoxEffect()
        {
            _giftBoxWidget?.HideBoxEffect().Forget();
        }

        public void Dispose(bool destroyObject)
        {
            // Only the token ring is released here.
            _tokenRing?.Dispose();
        }
    }
}
