/*
 * Drag-and-drop sprite placed in a holiday scene. InitSpriteData picks the DIY camera of the
 * dragon boat or swimming proxy, runs the base setup and records the rest position. A press
 * enlarges the sprite, plays a sound and moves it to layer 4, and a drag makes it follow the
 * pointer while the click mask is toggled through notifications. A release ends the drag state,
 * and CheckUpPos looks for a drop area and reports it together with the sprite id.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidaySpriteWidget : HlInteractiveSpriteBaseWidget
    {
        private HolidayType _holidayType;

        public async UniTask InitSpriteData(HolidayType type, string spriteId, bool isNeedReadName = true,
            bool hasInteractive = true)
        {
            _holidayType = type;
            SpriteId = spriteId;
            _oriParent = transform.parent;
            SetCamera();
            // Cancellation is swallowed here. The IsDisposed check then stops a sprite disposed
            // mid-setup before it reads its name or stores _oriPos.
            await NormalInitData(transform, hasInteractive, false, SpriteAnimationType.通用_待机).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            if (isNeedReadName)
            {
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(SpriteId);
            }

            // Rest position that EndDrag snaps back to when dragging is not allowed.
            _oriPos = transform.localPosition;
            Log.Info("成功初始化场景精灵" + spriteId);
        }

        private void SetCamera()
        {
            switch (_holidayType)
            {
                case HolidayType.端午节:
                    _mainCamera = AppCore.Facade.GetProxy<HlDragonBoatProxy>(HlDragonBoatProxy.NAME)._cameraWidget
                        .GetCurrentCamera(1);
                    break;
                case HolidayType.游泳比赛:
                    _mainCamera = AppCore.Facade.GetProxy<HlSwimmingGameProxy>("HlSwimmingGameProxy")._cameraWidget
                        .GetCurrentCamera(1);
                    break;
            }
        }

        protected override void BeginDrag(PointerEventData data)
        {
            base.BeginDrag(data);
            // Starting a drag clears _isClicking, so ClickUp skips its branch and only EndDrag
            // runs the drop check.
            if (_isCanDrag)
            {
                _isDraging = true;
                _isClicking = false;
                AppCore.Facade.SendNotification("homelanddragonboatcmds_click_mask_switch", true);
            }
        }

        protected override void OnDrag(PointerEventData data)
        {
            base.OnDrag(data);
            if (_isDraging && _isCanDrag)
            {
                transform.position = GetPosition(data.position);
            }
        }

        protected override void EndDrag(PointerEventData data)
        {
            base.EndDrag(data);
            // Captured before _isDraging is cleared, so the check below can still tell that a drag
            // happened.
            var wasDraging = _isDraging;
            if (_isDraging)
            {
                AppCore.Facade.SendNotification("homelanddragonboatcmds_click_mask_switch", false);
                _isDraging = false;
                ExitDragState();
            }

            // When dragging is disabled, the sprite returns to _oriPos and no drop is reported.
            if (!_isCanDrag)
            {
                transform.localPosition = _oriPos;
                return;
            }

            if (wasDraging)
            {
                CheckUpPos(data);
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);
            if (_isCanDrag)
            {
                _isClicking = true;
                SetDragState();
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            // Still true only if no drag began after ClickDown, so a press without movement also
            // runs the drop check.
            if (_isClicking)
            {
                _isClicking = false;
                ExitDragState();
                CheckUpPos(data);
            }
        }

        protected override void SetDragState()
        {
            base.SetDragState();
            Audio.Sound.Play("homeland.seg/audio/sound/sfxcgjld02006.ogg", false);
            transform.DOScale(1.2f, 0.125f).SetLink(gameObject);
            ChineseCharacterUtility.ChangeLayer(transform, 4);
        }

        protected override void ExitDragState()
        {
            base.ExitDragState();
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            transform.DOScale(1, 0.125f).SetLink(gameObject);
        }

        private void CheckUpPos(PointerEventData data)
        {
            // Casts a ray from the UI camera at the release point and keeps up to 5 hits. The
            // first array entry named 射线检测区 supplies its parent's name as the target. Unused slots
            // have no collider and are skipped. If no entry matches, targetPoint stays empty and
            // both notifications are still sent.
            Ray ray = AppCore.UI.UICamera.ScreenPointToRay(data.position);
            RaycastHit[] results = new RaycastHit[5];
            Physics.RaycastNonAlloc(ray, results, 1000f);
            string targetPoint = string.Empty;
            string targetSpriteName;
            for (int i = 0; i < results.Length; i++)
            {
                RaycastHit hitInfo = results[i];
                if ( hitInfo.collider != null && hitInfo.transform.name == "射线检测区")
                {
                    targetPoint = hitInfo.transform.parent.name;
                    Log.Info("检测到目标对象" + targetPoint);
                    break;
                }
            }

            targetSpriteName = SpriteId;
            AppCore.Facade.SendNotification("homelandcmds_reset_sprite_to_ui_bar", targetPoint, targetSpriteName, true);
            AppCore.Facade.SendNotification("homelanddragonboatcmds_reset_sprite_to_ui_bar_scene", targetSpriteName);
        }

        protected HlHolidaySpriteWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
