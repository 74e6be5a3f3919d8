/*
 * One draggable sprite icon in the option bar. InitItem stores the sprite id, the parent the icon
 * moves to while dragged and the bar's scroll handlers, then registers the pointer handlers with
 * the drag helper. LoadItem then fills the icon image. When a drag starts, the gesture either goes
 * to the bar's ScrollRect or lifts the icon out under the drag parent and sends a notification
 * with the sprite id. On release, a raycast against objects named after the sprite decides whether
 * the drop succeeded. The result is sent with this item in a notification. SetIsCanDrag gates
 * every handler.
 */
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandSpriteAtlasOptionItemWidget: BaseWidget
    {
        private HomelandProxy _homelandProxy;
        private string _spriteId;
        /// <summary>
        /// Icon offset from the pointer in 1920x1080 reference pixels. InitItem scales it to the
        /// real screen.
        /// </summary>
        private Vector2 _offset = new Vector2(-25, 25);
        private Vector2 _baseScreen = new Vector2(1920, 1080);
        private bool _isNormalDown;
        private bool _isCanDrag;
        private bool _isDraging;
        private Vector2 _offsetVec;
        private Action<PointerEventData> _scrollBeginDrag;
        private Action<PointerEventData> _scrollDrag;
        private Action<PointerEventData> _scrollEndDrag;
        private Transform _dragParent;
        private bool _isIgnoreScroll;
        private bool _isLoad;

        private Transform _oriParent;
        private Vector3 _oriLocalPos;
        private Vector3 _oriScale;

        private Transform _dragTrans;

        protected HlLandSpriteAtlasOptionItemWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _dragTrans = FindObject("Icon", transform).transform;
        }

        public string SpriteId => _spriteId;

        public void InitItem(string spriteId, Transform dragParent, bool isIgnoreScroll, Action<PointerEventData> scrollBeginDrag, Action<PointerEventData> scrollDrag, Action<PointerEventData> scrollEndDrag)
        {
            _spriteId = spriteId;
            _dragParent = dragParent;
            _isIgnoreScroll = isIgnoreScroll;
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");

            _scrollBeginDrag = scrollBeginDrag;
            _scrollDrag = scrollDrag;
            _scrollEndDrag = scrollEndDrag;

            // For example, on a 2560x1440 screen the offset becomes (-25*2560/1920, 25*1440/1080)
            // = (-33.33, 33.33).
            _offsetVec = new Vector2(_offset.x * Screen.width / _baseScreen.x, _offset.y * Screen.height / _baseScreen.y);

            gameObject.OnDrag2D(AppCore.UI.UICanvas, OnDown, OnDrag, OnUp)
                 .OnBeginDrag(OnBeginDrag)
                 .SetUpdatePositionState(false);

            // Home parent, position and scale of the icon, which ResetState restores.
            _oriParent = _dragTrans.parent;
            _oriLocalPos = _dragTrans.localPosition;
            _oriScale = _dragTrans.localScale;
            _isCanDrag = true;
        }

        public async UniTask LoadItem(bool isLoadImmediately)
        {
            // The icon path is built from the atlas the table assigns to the sprite and the
            // lowercase id.
            string belongAtlas = Finder.Get<HlSpriteInfo>(_spriteId.ToLower()).SpriteIconBelong;
            IRes<Sprite> iRes;
            if (isLoadImmediately)
            {
                iRes = AppCore.Res.Load<Sprite>($"homelandspeiteatlas.seg/ui/{belongAtlas}/{_spriteId.ToLower()}.png");
            }
            else
            {
                iRes = await AppCore.Res.LoadAsync<Sprite>($"homelandspeiteatlas.seg/ui/{belongAtlas}/{_spriteId.ToLower()}.png", Token);
            }
            // The item stays hidden unless the widget is still alive and the resource has loaded.
            if (!IsDisposed && iRes.IsLoaded)
            {
                var image = FindObject("Icon", transform).GetComponent<Image>();
                image.sprite = iRes.Result;
                image.SetNativeSize();
                _isLoad = true;
                gameObject.SetActive(true);
            }
        }

        public void SetIsCanDrag(bool isCan)
        {
            _isCanDrag = isCan;
        }

        public RectTransform GetImageTrans()
        {
            return _dragTrans.GetComponent<RectTransform>();
        }

        private void OnDown(DragEvent2D event2D)
        {
            if (!_isCanDrag)
                return;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            // A press enlarges the icon to 1.2 times over 0.125 s. _isNormalDown marks a press
            // that has not yet turned into a drag.
            _dragTrans.DOScale(_oriScale * 1.2f, 0.125f).SetLink(_dragTrans.gameObject);
            _isNormalDown = true;
        }

        private void OnBeginDrag(DragEvent2D event2D)
        {
            if (!_isCanDrag)
                return;
            _isNormalDown = false;
            // A drag that IsDragScroll, given 3, judges a scroll goes to the ScrollRect and the
            // icon shrinks back. When the bar cannot scroll, every drag lifts the icon instead.
            if (_homelandProxy.IsDragScroll(event2D.PointerEventData, 3) && !_isIgnoreScroll)
            {
                _scrollBeginDrag.Invoke(event2D.PointerEventData);
                _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
            }
            else
            {
                AppCore.Facade.SendNotification("homelandmainlandcmds_force_movet_to_target_page", _spriteId);
                _isDraging = true;
                // The icon moves under the drag parent so it can leave the bar's mask.
                _dragTrans.SetParent(_dragParent);
            }
        }

        private void OnDrag(DragEvent2D event2D)
        {
            if (!_isCanDrag)
                return;
            if (_isDraging)
            {
                // The icon follows the pointer plus the scaled offset, and GetDragItemPos gives
                // the final position.
                _dragTrans.position = _homelandProxy.GetDragItemPos((Vector3)(event2D.PointerEventData.position) + (Vector3)_offsetVec, transform, true);
            }
            else
            {
                _scrollDrag.Invoke(event2D.PointerEventData);
            }
        }

        private void OnUp(DragEvent2D event2D)
        {
            if (!_isCanDrag)
                return;
            if (_isDraging)
            {
                _isDraging = false;

                // This method does not move the icon back itself. The notification carries this
                // item and the success flag.
                bool isSuccess = IsPointerOverTargetObject(event2D.PointerEventData);
                Log.Info($"执行放置回调 isSuccess:{isSuccess}");
                AppCore.Facade.SendNotification("homelandmainlandcmds_cancle_force_movet_to_target_page", this, isSuccess);
            }
            else
            {
                // OnBeginDrag clears _isNormalDown, so only a plain tap resets and shakes here. A
                // scroll drag already shrank back in OnBeginDrag.
                if (_isNormalDown)
                {
                    ResetState();
                    _isNormalDown = false;
                }
                _scrollEndDrag.Invoke(event2D.PointerEventData);
            }
        }

        public bool IsPointerOverTargetObject(PointerEventData data)
        {
            List<RaycastResult> results = new List<RaycastResult>();
            if (EventSystem.current)
                EventSystem.current.RaycastAll(data, results);
            for (int i = 0; i < results.Count; i++)
            {
                // A drop counts when a hit object's parent has the uppercase id as its name, or
                // the object has the id as given. Without an EventSystem the result is false.
                if (results[i].gameObject.transform.parent != null && results[i].gameObject.transform.parent.name == _spriteId.ToUpper())
                {
                    return true;
                }
                else if (results[i].gameObject.name == _spriteId)
                {
                    return true;
                }
            }
            return false;
        }

        public void ResetState()
        {
            // Stops running tweens so the scale-up from OnDown cannot finish after the reset.
            _dragTrans.DOKill();
            //数据位置
            _dragTrans.SetParent(_oriParent);
            _dragTrans.localPosition = _oriLocalPos;
            _dragTrans.localEulerAngles = Vector3.zero;

            //恢复动画
            _dragTrans.DOScale(_oriScale, 0.1f).SetLink(_dragTrans.gameObject);
            // Shakes by 40 degrees over 0.25 s, then sets the rotation back to zero when the shake
            // ends.
            _dragTrans.DOShakeRotation(0.25f, 40, 10, 90, true).SetLink(_dragTrans.gameObject).OnComplete(() => { _dragTrans.localEulerAngles = Vector3.zero; });
        }
    }
}
