/*
 * Holds the plan-check popup's widgets: the mask, the popup window, the grade content container
 * and the close control, found by path under this window's transform. InitFinder resolves each
 * object first and then reads its Button. The paired mediator, created in InitMediator, wires the
 * mask and close buttons and uses Content's children as grade tiles.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Hotfix.ChineseCharacter.StoryMap
{
	/// <summary>
	/// UI_Wnd_PlanCheck
	/// </summary>
	public class UI_Wnd_PlanCheckView : WindowView
	{
		public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_plancheck.prefab";

		public GameObject Mask                        { get; private set; }
		public Button     Mask_Button                 { get; private set; }
		public GameObject Wind                        { get; private set; }
		public Button     Wind_Button                 { get; private set; }
		/// <summary>
		/// The mediator treats each child as one grade tile, in order, so child index = grade - 1.
		/// </summary>
		public GameObject Content                     { get; private set; }
		public GameObject Close                       { get; private set; }
		public Button     Close_Button                { get; private set; }

		
		protected override void InitMediator()
		{
			UI_Wnd_PlanCheckMediator mediator = new UI_Wnd_PlanCheckMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		
		protected override void InitFinder()
		{
			Mask                           = FindObject("Mask", transform);
			// The mediator adds listeners to this button and to Close_Button, so the Mask and
			// close objects need a Button component.
			Mask_Button                    = Mask.GetComponent<Button>();
			Wind                           = FindObject("弹窗", transform);
			Wind_Button                    = Wind.GetComponent<Button>();
			Content                        = FindObject("content", transform);
			Close                          = FindObject("关闭", transform);
			Close_Button                   = Close.GetComponent<Button>();

		}
	}
}
