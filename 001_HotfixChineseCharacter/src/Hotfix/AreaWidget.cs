/*
 * Holds the child groups of an area prefab and switches most of them off until the area is ready.
 * InitFinder looks up each named child under the area's transform and stores it in a property.
 * Initialize then hides ten of those groups, and ShowAfterAreaReady shows the same ten again.
 * Initialize reads the properties that InitFinder fills, so InitFinder must have run first.
 * FindBindingModel separately records a named model of this area in the MapProxy's bindModleList.
 */
using System;
using UnityEngine;

namespace Hotfix
{
    public class AreaWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/maparea/area.prefab";
        
		public GameObject Plants { get; private set; }
        public GameObject Contraptions { get; private set; }
        public GameObject Tunnels { get; private set; }
        public GameObject CornerObjs { get; private set; }
        public GameObject ElementParent { get; private set; }
        public GameObject Signs { get; private set; }
        public GameObject AreaUnlockObjs { get; private set; }
        public GameObject Land { get; private set; }
        public GameObject CheckBoxes { get; private set; }
        public GameObject HideTarget { get; private set; }
        public GameObject HideTargetTrigger { get; private set; }
        public GameObject GoldMountains { get; private set; }
        public GameObject WalkableArea { get; private set; }
        public GameObject ReverbZone { get; private set; }

        protected AreaWidget(Transform transform) : base(transform)
        {
            
        }

        /// <summary>
        /// Tunnels, AreaUnlockObjs and Land keep their prefab state. Each of the ten children
        /// hidden here must exist in the prefab, because a failed lookup leaves its property null.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            HideTarget.SetActive(false);
            Contraptions.SetActive(false);
            CornerObjs.SetActive(false);
            ElementParent.SetActive(false);
            GoldMountains.SetActive(false);
            HideTargetTrigger.SetActive(false);
            Signs.SetActive(false);
            WalkableArea.SetActive(false);
            CheckBoxes.SetActive(false);
            ReverbZone.SetActive(false);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Contraptions = BaseView.FindObject("Contraptions", transform);
            Tunnels = BaseView.FindObject("Tunnels", transform);
            CornerObjs = BaseView.FindObject("CornerObjs", transform);
            ElementParent = BaseView.FindObject("ElementParent", transform);
            Signs = BaseView.FindObject("Signs", transform);
            AreaUnlockObjs = BaseView.FindObject("AreaUnlockObjs", transform);
            // Land and WalkableArea are found by their Chinese child names, so renaming those
            // children in the prefab breaks these lookups.
            Land = BaseView.FindObject("地形", transform);
            CheckBoxes = BaseView.FindObject("CheckBoxes", transform);
            HideTarget = BaseView.FindObject("HideTarget", transform);
            HideTargetTrigger = BaseView.FindObject("HideTargetTrigger", transform);
            GoldMountains = BaseView.FindObject("GoldMountains", transform);
            WalkableArea = BaseView.FindObject("可行走区域", transform);
            ReverbZone = BaseView.FindObject("ReverbZone", transform);
            // The water object is hidden only when both conditions hold: the area's name contains
            // "AreaA" and the global config reports a pool device. The path is searched under
            // Land, so this step needs the terrain child to have been found.
            if (gameObject.name.Contains("AreaA") && AppCore.Facade.GetProxy<GlobalConfigProxy>(GlobalConfigProxy.NAME).IsPoolDevice)
            {
                var go = BaseView.FindObject("水/场景中的水", Land.transform);
                if (null != go)
                {
                    go.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Matches when the area's name ends with the first character of posName, so a posName of
        /// "B2" selects an area named "AreaB". posName must therefore be non-empty. A model that is
        /// not found under this area is skipped, and nothing is recorded when the MapProxy is not
        /// registered.
        /// </summary>
        public virtual void FindBindingModel(string posName, string bindModel)
        {
            if (gameObject.name.EndsWith(posName[0].ToString()))
            {
                var model = BaseView.FindObject(bindModel, transform);
                if (null != model)
                {
                    var proxy = AppCore.Facade.GetProxy<MapProxy>(MapProxy.NAME);
                    if (proxy == null)
                    {
                        XPI.Log.Info("wanlemeiyoumapproxy");
                        return;
                    }
                    proxy.bindModleList.Add(model);
                }
            }
        }

        public void ShowSplitArea()
        {
        }

        /// <summary>
        /// Re-enables exactly the ten groups that Initialize hid.
        /// </summary>
        public void ShowAfterAreaReady()
        {
                HideTarget.SetActive(true);
                Contraptions.SetActive(true);
                CornerObjs.SetActive(true);
                ElementParent.SetActive(true);
                GoldMountains.SetActive(true);
                HideTargetTrigger.SetActive(true);
                Signs.SetActive(true);
                WalkableArea.SetActive(true);
                CheckBoxes.SetActive(true);
                ReverbZone.SetActive(true);
        }
    }
}
