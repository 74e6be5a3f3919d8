/*
 * Tracks the locked map areas of each AreaWidget and hides their scene objects in two stages,
 * driven by four notices. AddOneArea sorts the children of each locked area into a button list and
 * two hide lists, keyed by area name. A button press sends the map load notice and then runs the
 * unlock stage, which removes the buttons and hides one list. The ready stage later hides the
 * other list and the area roots, then forgets the area. The dictionary is created in OnRegistered,
 * so AddOneArea must not run before registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Interfaces;
using XPI;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Per-area bookkeeping filled by AddOneArea; each list starts empty so the handlers can append
    /// or loop without null checks.
    /// </summary>
    public class UnlockAreaData
    {
        /// <summary>
        /// Button widgets built on the first child of each Contraptions object; removed during the
        /// unlock stage.
        /// </summary>
        public List<StepButtonUnlockAreaWidget> buttons;
        /// <summary>
        /// The area root objects themselves, hidden only at the ready stage.
        /// </summary>
        public List<UnityEngine.GameObject> unlockObjs;
        /// <summary>
        /// Children whose name contains HideWhenAreaReady; hidden at the ready stage.
        /// </summary>
        public List<UnityEngine.GameObject> unlockObjsHideWhenAreaReady;
        /// <summary>
        /// Contraptions objects and every child matching neither marker; hidden at the unlock
        /// stage.
        /// </summary>
        public List<UnityEngine.GameObject> unlockObjsHideWhenAreaUnlock;

        public UnlockAreaData()
        {
            buttons = new List<StepButtonUnlockAreaWidget>();
            unlockObjs = new List<UnityEngine.GameObject>();
            unlockObjsHideWhenAreaReady = new List<UnityEngine.GameObject>();
            unlockObjsHideWhenAreaUnlock = new List<UnityEngine.GameObject>();
        }
    }
    
    public class AreaUnlockBlock : BlockMediator
    {
        public const string NAME = "AreaUnlockBlock";
        /// <summary>
        /// Keyed by the area child's name; an entry lives from AddOneArea until UnlockAreaReady
        /// removes it.
        /// </summary>
        private Dictionary<string, UnlockAreaData> _unlockAreaButtonDic;

        public AreaUnlockBlock() : base(NAME)
        {
        }
        
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> nts = new List<string>();
            nts.Add("areaunlockcmds_add_area");
            nts.Add("areaunlockcmds_unlock_area");
            nts.Add("areaunlockcmds_press_unlock_area_button");
            nts.Add("areaunlockcmds_unlock_area_ready");
            return nts;
        }

        /// <summary>
        /// args[0] must be an AreaWidget for the add notice and the area name for the other three;
        /// a value of another type arrives as null through the as casts.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "areaunlockcmds_add_area":
                    AddOneArea(args[0] as AreaWidget);
                    break;
                case "areaunlockcmds_unlock_area":
                    UnlockArea(args[0] as string);
                    break;
                case "areaunlockcmds_press_unlock_area_button":
                    PressUnlockAreaBtn(args[0] as string);
                    break;
                case "areaunlockcmds_unlock_area_ready":
                    UnlockAreaReady(args[0] as string);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _unlockAreaButtonDic = new Dictionary<string, UnlockAreaData>();
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Example: children A and B, with A saved as unlocked, so A is hidden. B has children
        /// Contraptions1, HideWhenAreaReady and Fence. B gets a button on Contraptions1's first
        /// child, Contraptions1 and Fence go to the unlock list, and HideWhenAreaReady goes to the
        /// ready list.
        /// </summary>
        private void AddOneArea(AreaWidget aw)
        {
            var areaTs = aw.AreaUnlockObjs.transform;
            UnityEngine.Transform t;
            StepButtonUnlockAreaWidget w;
            UnlockAreaData unlockAreaData;

            // Areas already in the saved unlock list are hidden at once and get no entry, so their
            // later notices are ignored.
            var unlockedAreasList = SaveDataProxy.GetUnlockAreasData();
            var n = "";
            for (int i = 0; i < areaTs.childCount; i++)
            {
                t = areaTs.GetChild(i);
                if (unlockedAreasList.Contains(t.name))
                {
                    t.gameObject.SetActive(false);
                    continue;
                }

                // An area name seen again, from this or another AreaWidget, merges into the same
                // entry instead of replacing it.
                if (!_unlockAreaButtonDic.ContainsKey(t.name))
                {
                    unlockAreaData = new UnlockAreaData();
                    _unlockAreaButtonDic.Add(t.name, unlockAreaData);
                }
                else
                {
                    unlockAreaData = _unlockAreaButtonDic[t.name];
                }
                
                unlockAreaData.unlockObjs.Add(t.gameObject);

                for (int j = 0; j < t.childCount; j++)
                {
                    n = t.GetChild(j).name;
                    // Matching is by substring and Contraptions is tested first, so a name holding
                    // both markers counts as Contraptions.
                    if (n.Contains("Contraptions"))
                    {
                        // Each Contraptions object needs at least one child, which hosts the
                        // button widget.
                        w = AddWidget<StepButtonUnlockAreaWidget>(t.GetChild(j).GetChild(0));
                        w.unlockAreaName = t.name;
                        unlockAreaData.buttons.Add(w);
                        unlockAreaData.unlockObjsHideWhenAreaUnlock.Add(t.GetChild(j).gameObject);
                    }
                    else if (n.Contains("HideWhenAreaReady"))
                    {
                        unlockAreaData.unlockObjsHideWhenAreaReady.Add(t.GetChild(j).gameObject);
                    }
                    else 
                    {
                        unlockAreaData.unlockObjsHideWhenAreaUnlock.Add(t.GetChild(j).gameObject);
                    }
                }
            }
        }
        
        
        /// <summary>
        /// 点击解锁区域按钮，直接发送通知让MapMediator监听直接解锁.
        /// </summary>
        void PressUnlockAreaBtn(string areaName)
        {
            SendNotification("mapcmds_load_area", areaName);//发送通知让MapMediator监听直接解锁
            //立刻先隐藏相关按钮
            UnlockArea(areaName);
        }       
        
        //隐藏点击后解锁的物体
        void UnlockArea(string areaName)
        {
            // Unknown names are ignored. The lists are cleared but the entry stays, so a repeated
            // unlock does nothing and UnlockAreaReady can still find the area.
            if (_unlockAreaButtonDic.ContainsKey(areaName))
            {
                var areaUnlockData = _unlockAreaButtonDic[areaName];
                for (int i = 0; i < areaUnlockData.buttons.Count; i++)
                {
                    RemoveWidget(areaUnlockData.buttons[i], false);
                }
                areaUnlockData.buttons.Clear();
                for (int i = 0; i < areaUnlockData.unlockObjsHideWhenAreaUnlock.Count; i++)
                {
                    areaUnlockData.unlockObjsHideWhenAreaUnlock[i].SetActive(false);
                }
                areaUnlockData.unlockObjsHideWhenAreaUnlock.Clear();
            }
        }

        //隐藏解锁后的物体，彻底不考虑区域解锁物体了
        void UnlockAreaReady(string areaName)
        {
            // Hides the ready list and the area roots, then drops the entry, so later notices for
            // this name are ignored until AddOneArea adds it again.
            if (_unlockAreaButtonDic.ContainsKey(areaName))
            {
                var areaUnlockData = _unlockAreaButtonDic[areaName];
                for (int i = 0; i < areaUnlockData.unlockObjsHideWhenAreaReady.Count; i++)
                {
                    areaUnlockData.unlockObjsHideWhenAreaReady[i].SetActive(false);
                }
                areaUnlockData.unlockObjsHideWhenAreaReady.Clear();
                for (int i = 0; i < areaUnlockData.unlockObjs.Count; i++)
                {
                    areaUnlockData.unlockObjs[i].SetActive(false);
                }
                areaUnlockData.unlockObjs.Clear();
                _unlockAreaButtonDic.Remove(areaName);
                
            }
        }
    }
}
