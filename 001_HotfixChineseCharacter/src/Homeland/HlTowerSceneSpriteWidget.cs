/*
 * Challenge-tower scene sprite that the player can drag or tap. InitSpriteData sets up the sprite
 * through NormalInitData and records its parent and local position. Pressing or dragging enlarges
 * it and moves it to layer 4; releasing restores it and then runs CheckUpPos. CheckUpPos raycasts
 * from the UI camera for a detection-area collider and sends notifications that return the sprite
 * to the UI bar, carrying the hit's parent name, or an empty index when nothing matched.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;

using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerSceneSpriteWidget : HlInteractiveSpriteBaseWidget
    {
        protected HlTowerSceneSpriteWidget(Transform transform) : base(transform)
        {
        }

        public async UniTask InitSpriteData(string spriteId, bool isFromSpriteBar)
        {
            base.SpriteId = spriteId;
            _oriParent = transform.parent;
            _mainCamera = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy").mainCamera;
            // Cancellation is suppressed, so a cancelled load still returns here, and the
            // IsDisposed check stops setup on a disposed widget.
            await NormalInitData(transform, true, false, SpriteAnimationType.通用_待机).SuppressCancellationThrow();

            if(IsDisposed) return;

            if (isFromSpriteBar)
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(SpriteId);
            // EndDrag snaps the sprite back to this position when dragging is not allowed.
            _oriPos = transform.localPosition;

            Log.Info($"成功初始化场景精灵{spriteId}");
        }

        // 展示
        public void ShowSprite()
        {
            gameObject.SetActive(true);
        }

        protected override void BeginDrag(PointerEventData data)
        {
            base.BeginDrag(data);

            if (_isCanDrag)
            {
                _isDraging = true;
                // Clearing _isClicking here makes the release after a drag go through EndDrag
                // only, so CheckUpPos runs once.
                _isClicking = false;
                AppCore.Facade.SendNotification("homelandchallengetowercmds_sprite_clickmask_switch", true);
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

            // The flag is captured before it is reset, so the drop check runs only for a drag that
            // actually began.
            var wasDraging = _isDraging;
            if (_isDraging)
            {
                AppCore.Facade.SendNotification("homelandchallengetowercmds_sprite_clickmask_switch", false);
                _isDraging = false;
                ExitDragState();
            }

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
            // The layer goes to 4 while the sprite is held and back to 0 in ExitDragState.
            ChineseCharacterUtility.ChangeLayer(transform, 4);
        }

        protected override void ExitDragState()
        {
            base.ExitDragState();
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            transform.DOScale(1f, 0.125f).SetLink(gameObject);
        }

        // 检查卡片放置位置
        private void CheckUpPos(PointerEventData data)
        {
            Ray ray = AppCore.UI.UICamera.ScreenPointToRay(data.position);
            // At most five hits are stored. Unfilled slots keep default values with a null
            // collider, which the check below skips.
            RaycastHit[] allHits = new RaycastHit[5];
            Physics.RaycastNonAlloc(ray, allHits, 1000f);
            string uiBarIndex = string.Empty;

            for (int i = 0; i < allHits.Length; i++)
            {
                RaycastHit hit = allHits[i];
                if (hit.collider != null && hit.transform.name == "射线检测区")
                {
                    uiBarIndex = hit.transform.parent.name;
                    Log.Info("检测到目标对象" + uiBarIndex);
                    break;
                }
            }
            
            // Both notifications go out even when nothing was hit; an empty uiBarIndex marks that
            // case.
            AppCore.Facade.SendNotification("homelandcmds_reset_sprite_to_ui_bar", uiBarIndex, SpriteId, true);
            AppCore.Facade.SendNotification("homelandchallengetowercmds_reset_sprite_to_ui_bar_scene", SpriteId);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (transform != null)
            {
                // DOKill(false) stops this transform's tweens without jumping them to their end
                // values.
                transform.DOKill(false);
            }
        }

        // 重置精灵状态
        public void ResetNormalState()
        {
            ResetMaterial();
            StopDisappoint();
        }
    }
}
