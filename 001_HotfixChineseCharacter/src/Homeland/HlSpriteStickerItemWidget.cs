/*
 * A sticker placed on the sprite that removes itself on release, unless the pointer ray hits one
 * of the objects named in ClickUp. Init positions it relative to the spawn point, adds a small
 * sphere collider and only then calls InitNormalData. ClickUp sends a removal notification and
 * passes the widget to its owner's callback, which in HlSpriteDecalControl drops it from the
 * tracking list and calls RemoveSelf.
 */
using System;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpriteStickerItemWidget : HlToolBaseWidget
    {
        public int instanceID;
        private SphereCollider _collider;
        private Action<HlSpriteStickerItemWidget> _onRemoveStickerItemCallback;
        private HlWardrobeProxy _wardrobeProxy;
        public void Init(Vector3 spawnPoint, string stickerName, Transform parent, Action<HlSpriteStickerItemWidget> onRemoveStickerItemCallback)
        {
            _wardrobeProxy = AppCore.Facade.GetProxy<HlWardrobeProxy>("HlWardrobeProxy");

            // The GameObject's instance ID is the key HlSpriteDecalControl matches on when
            // removing this sticker.
            instanceID = gameObject.GetInstanceID();
            gameObject.name = stickerName;
            transform.SetParent(parent);
            _onRemoveStickerItemCallback = onRemoveStickerItemCallback;
            //先转层级 需要在initnormaldata前
            spawnPoint.y = (spawnPoint.y + 0.2083f + 0.05f);
            spawnPoint.z = spawnPoint.z - 1.5f;
            transform.position = spawnPoint;
            _collider = gameObject.AddComponent<SphereCollider>();
            _collider.radius = 0.05f;
            InitNormalData();
        }

        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (_dragTrans == null)
            {
                return;
            }
            
            //判断是否点击在帽子上
            var rays = Physics.RaycastAll(_wardrobeProxy.mainCamera.ScreenPointToRay(Input.mousePosition), 1000);
            // Casts from the current mouse position up to 1000 units; any hit whose name contains
            // that text stops removal and leaves the sticker where it is.
            for (int i = 0; i < rays.Length; i++)
            {
                if (rays[i].transform.name.Contains("衣柜_帽子_帽子"))
                {
                    Log.Info("点击到帽子上 不去掉贴纸 跳出");
                    return;
                }
            }
            
            _isDraging = false;

            // With the collider off, later raycasts no longer hit this sticker; the notification
            // carries its name and instanceID.
            _collider.enabled = false;
            
            Log.Info($"衣柜 移除贴纸【{gameObject.name}】【{instanceID}】");
            AppCore.Facade.SendNotification("homelandwardrobecmds_remove_sticker", gameObject.name, instanceID);

            _onRemoveStickerItemCallback?.Invoke(this);
        }

        protected HlSpriteStickerItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
