/*
 * Builds the task panel's references from its prefab hierarchy. Each child of _TaskBg is one task
 * slot: its child 0 is the prop icon and its child 1 is the tick mask. ItemList and MaskList
 * therefore stay parallel by index, and the mediator relies on that.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_TaskView : WindowView
    {
        public const string AB = "vehicleworld/prefab/map/ui/ui_wnd_task.prefab";
        #region 自动生成
        
		public GameObject Bg { get; private set; }
		public Image Bg_Image { get; private set; }

		public GameObject TaskBg { get; private set; }
		public Image TaskBg_Image { get; private set; }

        public List<Transform> MaskList { get; private set; }
        public List<Transform> ItemList { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_TaskMediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder() {
			Bg = BaseView.FindObject("_Bg", transform);
			Bg_Image = Bg.GetComponent<Image>();

			TaskBg = BaseView.FindObject("_TaskBg", transform);
			TaskBg_Image = TaskBg.GetComponent<Image>();

            MaskList = new List<Transform>();
            ItemList = new List<Transform>();
            var tf = TaskBg.transform;
            var imageCount = tf.childCount;
            for (int i = 0; i < imageCount; i++)
            {
                // Each slot child must have at least two children, or GetChild throws.
                MaskList.Add(tf.GetChild(i).GetChild(1));
                ItemList.Add(tf.GetChild(i).GetChild(0));
            }
        }
        #endregion
    }
}
