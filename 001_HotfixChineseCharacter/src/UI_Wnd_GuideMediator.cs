/*
 * Drives the tutorial guide overlay by turning app notices into actions on the guide view's click
 * finger, drag finger widget, mask widget or bouncing arrow. HandleNotices unboxes each notice's
 * arguments and passes them to small private helpers, and most of those just delegate to
 * DragGuideFinger_Widget or GuideMask_Widget. The only state held here is the arrow tween, which
 * ShowArrowGuide replaces and HideArrowGuide kills. The finger-angle notice can mirror the click
 * finger, and that mirroring is undone whenever the click guide is hidden.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_GuideMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_GuideMediator";

		private readonly UI_Wnd_GuideView _view;

		// 箭头动画
		private Tween _arrowMoveTween;

		public UI_Wnd_GuideMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_GuideView;
		}

		/// <summary>
		/// Each name returned here needs a matching case in HandleNotices, because the switch there
		/// has no default and an unmatched notice does nothing.
		/// </summary>
		public override System.Collections.Generic.List<string> ListenNotices()
		{
			var list = new System.Collections.Generic.List<string>();
			list.Add("appcmd_show_guide_finger_angle");
			list.Add("appcmd_show_click_guide");
			list.Add("appcmd_set_click_guide_position");
			list.Add("appcmd_show_drag_guide");
			list.Add("appcmd_show_drag_guide_immediately");

			list.Add("appcmd_set_mask_guide_position");
			list.Add("appcmd_set_mask_guide_local_position");
			list.Add("appcmd_show_mask_guide");
			list.Add("appcmd_show_mask_guide_without_color");

			list.Add("appcmd_hide_click_guide");
			list.Add("appcmd_hide_drag_guide");
			list.Add("appcmd_hide_mask_guide");
			list.Add("appcmd_hide_guide");

			list.Add("appcmd_show_arrow_guide");
			list.Add("appcmd_hide_arrow_guide");
			return list;
		}

		public override void HandleNotices(string name, object[] args)
		{
			// Arguments are unboxed with direct casts, so a sender must pass exactly these types
			// in this order; a boxed float where an int is expected, or too few arguments, throws.
			switch (name)
			{
				case "appcmd_show_click_guide":
					ShowClickGuide((Vector3)args[0]);
					break;
				case "appcmd_set_click_guide_position":
					SetClickGuidePosition((Vector3)args[0]);
					break;
				case "appcmd_show_drag_guide":
					// A single argument is read as a Vector3[] path. Two or more are read as start
					// and end points, with an optional third bool that counts as false when
					// absent.
					if (args.Length == 1)
					{
						// 传入路径点数组
						ShowDragPathGuide((Vector3[])args[0]);
					}
					else
					{
						// 传入起点和终点
						var ignoreIsGuiding = args.Length > 2 && (bool)args[2];
						ShowDragGuide((Vector3)args[0], (Vector3)args[1], ignoreIsGuiding);
					}

					break;
				case "appcmd_show_drag_guide_immediately":
					ShowDragGuideImmediately((Vector3)args[0], (Vector3)args[1], (float)args[2], (bool)args[3]);
					break;

				case "appcmd_set_mask_guide_position":
					SetGuideMaskPosition((Vector3)args[0]);
					break;
				case "appcmd_set_mask_guide_local_position":
					SetGuideMaskLocalPosition((Vector3)args[0]);
					break;
				case "appcmd_show_mask_guide":
					ShowGuideMask((Vector3)args[0], (float)args[1]);
					break;
				case "appcmd_show_mask_guide_without_color":
					ShowGuideMaskWithoutColor((Vector3)args[0], (float)args[1]);
					break;

				case "appcmd_hide_click_guide":
					HideClickGuide();
					break;
				case "appcmd_hide_drag_guide":
					HideDragGuide();
					break;
				case "appcmd_hide_mask_guide":
					HideGuideMask();
					break;
				case "appcmd_hide_guide":
					HideClickGuide();
					HideDragGuide();
					HideGuideMask();
					HideArrowGuide();
					break;
				case "appcmd_show_guide_finger_angle":
					// Only the x scale is set, so an argument of -1 mirrors the finger
					// horizontally and 1 restores it; the value must be a boxed int.
					_view.ClickGuide.transform.localScale = new Vector3((int)args[0], 1, 1);
					break;
				case "appcmd_show_arrow_guide":
					ShowArrowGuide((Vector3)args[0]);
					break;
				case "appcmd_hide_arrow_guide":
					HideArrowGuide();
					break;
			}
		}

		public override void OnInitData()
		{

		}

		public override void OnInitWidget()
		{

		}

		protected override void OnRegistered()
		{

		}

		protected override void OnRemoved()
		{
		}

		void ShowClickGuide(Vector3 position)
		{
			_view.ClickGuide.transform.position = position;
			_view.ClickGuide.SetActive(true);
		}

		void SetClickGuidePosition(Vector3 position)
		{
			_view.ClickGuide.transform.position = position;
		}

		void ShowArrowGuide(Vector3 position)
		{
			_view.Arrow.transform.position = position;
			// The arrow is first placed at the target's world position, then lifted 220 units in
			// anchored space above it.
			_view.Arrow.GetComponent<RectTransform>().anchoredPosition3D += new Vector3(0, 220, 0);

			// Killing first means a repeated show notice restarts the bounce at the new spot
			// instead of running several infinite loops at once.
			_arrowMoveTween?.Kill();
			// This Y is read after the 220-unit lift, so the bounce is relative to the raised
			// spot. With a raised world y of 500, the arrow moves linearly between 500 and 508
			// every 0.8 s, back and forth forever (-1 loops, Yoyo). SetLink ties the tween's
			// lifetime to the Arrow object.
			var originY = _view.Arrow.transform.position.y;
			_arrowMoveTween = _view.Arrow.transform.DOMoveY(originY + 8, 0.8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetLink(_view.Arrow);

			_view.Arrow.SetActive(true);
		}

		void HideArrowGuide()
		{
			// Without this kill the infinite loop would keep running on the hidden arrow.
			_arrowMoveTween?.Kill();
			_view.Arrow.SetActive(false);
		}

		void HideClickGuide()
		{
			_view.ClickGuide.SetActive(false);
			// Undoes any mirroring from the finger-angle notice, so the next click guide shown
			// starts unflipped.
			ResetFingerState();
		}

		public void ShowDragGuideImmediately(Vector3 from, Vector3 to, float scale, bool isShowEffect)
		{
			// The scale and effect flag come from the notice's third and fourth arguments and are
			// passed to the widget as they are.
			_view.DragGuideFinger_Widget.GuideDragImmediately(from, to, scale, isShowEffect);
		}

		void ShowDragGuide(Vector3 from, Vector3 to, bool ignoreIsGuiding)
		{
			_view.DragGuideFinger_Widget.GuideDrag(from, to, ignoreIsGuiding);
		}

		void ShowDragPathGuide(Vector3[] path)
		{
			_view.DragGuideFinger_Widget.GuideDragPath(path);
		}

		void HideDragGuide()
		{
			_view.DragGuideFinger_Widget.HideGuide();
		}

		void ShowGuideMask(Vector3 position, float size)
		{
			_view.GuideMask_Widget.ShowMask(position, size);
		}

		void SetGuideMaskPosition(Vector3 position)
		{
			_view.GuideMask_Widget.SetGuideMaskPosition(position);
		}

		void SetGuideMaskLocalPosition(Vector3 localPosition)
		{
			_view.GuideMask_Widget.SetGuideMaskLocalPosition(localPosition);
		}

		void ShowGuideMaskWithoutColor(Vector3 position, float size)
		{
			_view.GuideMask_Widget.ShowMaskWithoutColor(position, size);
		}

		void HideGuideMask()
		{
			_view.GuideMask_Widget.HideMask();
		}

		private void ResetFingerState()
		{
			_view.ClickGuide.transform.localScale = Vector3.one;
		}
	}
}
