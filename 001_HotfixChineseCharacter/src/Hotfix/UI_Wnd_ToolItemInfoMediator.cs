/*
 * Overlays a lock or price badge on each tool item and plays unlock effects.
 * ToolItemUIInfoProxy.itemInfoList supplies each item's lockInfo, hide flag and screen position. A
 * set notice rebuilds the badges: old badges go back to their pools, then each proxy entry gets a
 * lock badge, a price badge or nothing. A per-frame update callback then keeps each badge on its
 * item. _itemInfoList stays index-aligned with the proxy's list, and that alignment is what
 * UpdateInfos and ShowCoinUnlockEffect depend on.
 */
using System;
using System.Collections.Generic;
using App.Main;
using TMPro;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_ToolItemInfoMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_ToolItemInfoMediator";

        private readonly UI_Wnd_ToolItemInfoView _view;

        private ToolItemUIInfoProxy _infoProxy;
        private GameObject _prisePre;
        private GameObject _lockPre;
        private Camera _uiCam;
        private List<GameObject> _pricePool;
        private List<GameObject> _lockPool;
        /// <summary>
        /// One entry per proxy entry, null where the item shows no badge.
        /// </summary>
        private List<ItemInfo> _itemInfoList;
        private Vector3 _pos;
        /// <summary>
        /// The view's depth, captured at registration. Every badge and effect is placed at this z
        /// so it stays in the UI plane.
        /// </summary>
        private float _z;
        private List<GameObject> _unlockEffectList;

        public UI_Wnd_ToolItemInfoMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ToolItemInfoView;
        }

        protected override void OnRegistered()
        {
            _uiCam = AppCore.UI.uiCamera;
            _pricePool = new List<GameObject>();
            _lockPool = new List<GameObject>();
            _itemInfoList = new List<ItemInfo>();
            _infoProxy = AppCore.Facade.GetProxy<ToolItemUIInfoProxy>(ToolItemUIInfoProxy.NAME);
            _z = _view.transform.position.z;
            _unlockEffectList = new List<GameObject>();
            // Badge prefabs load asynchronously, so a set notice that arrives before GetReady
            // finishes gets null badges for any pool that is still empty.
            GetReady();
        }

        protected override void OnRemoved()
        {
            _view.gameObject.UnHandleUpdateEvent(UpdateInfos);
        }

        public override List<string> ListenNotices()
        {
            var lst = new List<string>();
            lst.Add("diyworkshopcmds_set_tool_item_info");
            lst.Add("diyworkshopcmds_reset_tool_item_info");
            lst.Add("diyworkshopcmds_show_decoration_unlock_effect");
            lst.Add("diyworkshopcmds_show_crafting_unlock_effect");
            lst.Add("diyworkshopcmds_show_coin_unlock_effect");
            return lst;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "diyworkshopcmds_set_tool_item_info":
                    // Any non-empty args rebuild the badges but keep the unlock effects that are
                    // playing. With no args, those effects are destroyed too.
                    if(null != args && args.Length != 0)
                    {
                        SetInfos(false);
                    }
                    else
                    {
                        SetInfos();
                    }
                    break;
                case "diyworkshopcmds_reset_tool_item_info":
                    Reset();
                    break;
                case "diyworkshopcmds_show_decoration_unlock_effect":
                    ShowDecorationUnlockEffect((Vector3) args[0]);
                    break;
                case "diyworkshopcmds_show_crafting_unlock_effect":
                    ShowCraftingUnlockEffect((Vector3) args[0]);
                    break;
                case "diyworkshopcmds_show_coin_unlock_effect":
                    ShowCoinUnlockEffect((int) args[0]);
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// Loads the price prefab and then the lock prefab, one after the other. It returns after
        /// either await if the mediator was destroyed. A failed load leaves that prefab null.
        /// </summary>
        public async void GetReady()
        {
            if (null == _prisePre)
            {
                var loadRsd = await
                    AppCore.Res.LoadAsync<GameObject>(
                        "vehicleworld/prefab/diyworkshop/ui/price.prefab");
                if (Destroyed)
                    return;
                if (null != loadRsd && null != loadRsd.Result)
                {
                    _prisePre = loadRsd.Result;
                }

                loadRsd = await
                    AppCore.Res.LoadAsync<GameObject>(
                        "vehicleworld/prefab/diyworkshop/ui/lock.prefab");
                if (Destroyed)
                    return;
                if (null != loadRsd && null != loadRsd.Result)
                {
                    _lockPre = loadRsd.Result;
                }
            }
        }

        /// <summary>
        /// Takes from the front of the pool first. Otherwise it creates an inactive instance under
        /// the view, or returns null when the pool is empty and the prefab has not loaded.
        /// </summary>
        private GameObject GetPrice()
        {
            GameObject go = null;
            if (_pricePool.Count > 0)
            {
                go = _pricePool[0];
                _pricePool.RemoveAt(0);
            }
            else if (null != _prisePre)
            {
                go = GameObject.Instantiate(_prisePre, _view.transform);
                go.SetActive(false);
            }
            return go;
        }

        private GameObject GetLock()
        {
            GameObject go = null;
            if (_lockPool.Count > 0)
            {
                go = _lockPool[0];
                _lockPool.RemoveAt(0);
            }
            else if (null != _lockPre)
            {
                go = GameObject.Instantiate(_lockPre, _view.transform);
                go.SetActive(false);
            }
            return go;
        }

        /// <summary>
        /// Deactivates the badge before pooling it, so a reused badge stays hidden until
        /// UpdateInfos places it.
        /// </summary>
        private void ReturnPrice(GameObject go)
        {
            go.SetActive(false);
            _pricePool.Add(go);
        }

        private void ReturnLock(GameObject go)
        {
            go.SetActive(false);
            _lockPool.Add(go);
        }

        /// <summary>
        /// Runs every frame while registered. Entry i is driven by proxy entry i, so the proxy list
        /// must be at least as long. Hidden items are deactivated. Visible ones are moved from
        /// their screen position to a world point through the UI camera, at the view's depth.
        /// </summary>
        private void UpdateInfos()
        {
            for (int i = 0; i < _itemInfoList.Count; i++)
            {
                if(null != _itemInfoList[i])
                {
                    if(_infoProxy.itemInfoList[i].isHide)
                    {
                        _itemInfoList[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        _pos = _uiCam.ScreenToWorldPoint(_infoProxy.itemInfoList[i].screenPos);
                        _pos.z = _z;
                        _itemInfoList[i].transform.position = _pos;
                        _itemInfoList[i].gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// The effect is kept inactive while it is positioned and then activated. It is recorded so
        /// that Reset can destroy it.
        /// </summary>
        private void ShowDecorationUnlockEffect(Vector3 sp)
        {
            var t = App.Main.EffectManager.Load("vehicleworld/effect/装饰栏道具解锁特效02.prefab", _view.transform);
            t.gameObject.SetActive(false);

            var pos = _uiCam.ScreenToWorldPoint(sp);
            pos.z = _z;
            t.position = pos;
            t.gameObject.SetActive(true);

            _unlockEffectList.Add(t.gameObject);

            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903028.ogg",new PlayOptions(){ MaxNumAllowed = (short)1});
        }

        private void ShowCraftingUnlockEffect(Vector3 sp)
        {
            var t = App.Main.EffectManager.Load("vehicleworld/effect/工具栏道具解锁特效.prefab", _view.transform);
            t.gameObject.SetActive(false);

            var pos = _uiCam.ScreenToWorldPoint(sp);
            pos.z = _z;
            t.position = pos;
            t.gameObject.SetActive(true);

            _unlockEffectList.Add(t.gameObject);

            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903028.ogg", new PlayOptions() { MaxNumAllowed = (short)1 });
        }

        /// <summary>
        /// Sends type 0 badges back to the lock pool and all others to the price pool, mirroring
        /// the choice in SetInfos. It also detaches the update callback, so badges stop tracking
        /// after a reset.
        /// </summary>
        private void Reset(bool isClearUnlockEffect = true)
        {
            if(null != _itemInfoList)
            {
                for (int i = 0; i < _itemInfoList.Count; i++)
                {
                    if(null != _itemInfoList[i])
                    {
                        if(_itemInfoList[i].type == 0)
                        {
                            ReturnLock(_itemInfoList[i].gameObject);
                        }
                        else
                        {
                            ReturnPrice(_itemInfoList[i].gameObject);
                        }
                    }
                }
                _itemInfoList.Clear();
            }
            if(isClearUnlockEffect && null != _unlockEffectList)
            {
                for (int i = 0; i < _unlockEffectList.Count; i++)
                {
                    if(null != _unlockEffectList[i])
                    {
                        GameObject.Destroy(_unlockEffectList[i]);
                        _unlockEffectList[i] = null;
                    }
                }
                _unlockEffectList.Clear();
            }
            _view.gameObject.UnHandleUpdateEvent(UpdateInfos);
        }

        /// <summary>
        /// Removing the callback before adding it keeps exactly one UpdateInfos registration
        /// however often this runs.
        /// </summary>
        private void SetInfos(bool isClearUnlockEffect = true)
        {
            Reset(isClearUnlockEffect);
            _view.gameObject.UnHandleUpdateEvent(UpdateInfos);
            _view.gameObject.HandleUpdateEvent(UpdateInfos);
            for (int i = 0; i < _infoProxy.itemInfoList.Count; i++)
            {
                // A negative lockInfo means no badge. A null is still added so the indexes stay
                // aligned with the proxy.
                if(_infoProxy.itemInfoList[i].lockInfo < 0)
                {
                    _itemInfoList.Add(null);
                    continue;
                }

                // A lockInfo of 0 gets a lock badge, and a positive value gets a price badge. For
                // example, 30 gives a price badge whose child 1 text reads "30".
                GameObject badge = _infoProxy.itemInfoList[i].lockInfo == 0 ? GetLock() : GetPrice();
                if (null == badge)
                {
                    _itemInfoList.Add(null);
                    continue;
                }

                ItemInfo info = new ItemInfo();
                info.type = _infoProxy.itemInfoList[i].lockInfo;
                info.gameObject = badge;
                info.transform = badge.transform;
                if (info.type != 0)
                {
                    info.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = info.type.ToString();
                }
                _itemInfoList.Add(info);
                // The badge starts hidden and appears on the next update, once UpdateInfos has
                // positioned it.
                info.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// index must point to an entry that has a badge. The badge's first child is turned into a
        /// screen point and sent out for the coin-spend effect.
        /// </summary>
        private void ShowCoinUnlockEffect(int index)
        {
            var tempPos = _itemInfoList[index].transform.GetChild(0).position;
            var sp = AppCore.UI.uiCamera.WorldToScreenPoint(tempPos);
            SendNotification("appcmd_show_coin_spend_effect", sp);
        }

        /// <summary>
        /// type holds the item's lockInfo: 0 for a lock badge, a positive number for the price
        /// shown.
        /// </summary>
        public class ItemInfo
        {
            public int type;
            public Transform transform;
            public GameObject gameObject;
        }
    }
}
