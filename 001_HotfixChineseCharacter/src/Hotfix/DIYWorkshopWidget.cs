/*
 * Looks up the workshop's six area objects by child name when the prefab is bound and exposes them
 * through read-only properties. DestroyAll destroys five of them and leaves DisplayArea in place.
 */
using System;
using XPI;
using UnityEngine;

namespace Hotfix
{
	public class DIYWorkshopWidget : BaseWidget
	{
		#region RefrerenceProperty
        public GameObject AssemblyArea{ get; private set; }
        public GameObject CraftingArea{ get; private set; }
        public GameObject DecorationArea{ get; private set; }
        public GameObject DisplayArea{ get; private set; }
        public GameObject QuickAssembleArea{ get; private set; }
        public GameObject Scenes{ get; private set; }
		#endregion
		
		public const string AB = "vehicleworld/prefab/diyworkshop/diyworkshop.prefab";
		public void DestroyAll()
		{
            UnityEngine.Object.Destroy(AssemblyArea);
            UnityEngine.Object.Destroy(CraftingArea);
            UnityEngine.Object.Destroy(DecorationArea);
            UnityEngine.Object.Destroy(QuickAssembleArea);
            UnityEngine.Object.Destroy(Scenes);
		}
		
		protected DIYWorkshopWidget(Transform transform) : base(transform) { }
		

		protected override void InitFinder()
		{
			base.InitFinder();
		
			#region Finder
			// Each lookup uses the exact child name in the prefab, so these strings must match the
			// hierarchy.
			AssemblyArea = BaseView.FindObject("组装区", transform);
			CraftingArea = BaseView.FindObject("工具区", transform);
			DecorationArea = BaseView.FindObject("装饰区", transform);
			DisplayArea = BaseView.FindObject("展示区", transform);
			QuickAssembleArea = BaseView.FindObject("快速组装区", transform);
			Scenes = BaseView.FindObject("DIY场景", transform);
			#endregion
		}
	}
}
