/*
 * Slides the lesson info title bar into and out of view in response to two segment notices.
 * OnRegistered records the bar's resting anchored Y and parks the bar above it, offset by its own
 * height plus 10. ShowTitle and HideTitle then tween between those two heights over 0.3 s.
 * OnInitData passes the first item of the view's data, cast to int, to the title widget.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// 课程介绍条
	/// </summary>
	public class UI_Wnd_LessonInfoTitleMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_LessonInfoTitleMediator";
		private readonly UI_Wnd_LessonInfoTitleView _view;
		private float _showAnchoredY;
		private RectTransform _titleRectTransfrom;
		private float _hideOffset;

		public UI_Wnd_LessonInfoTitleMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_LessonInfoTitleView;
		}

		public override System.Collections.Generic.List<string> ListenNotices()
		{
			var ret = new System.Collections.Generic.List<string>();
			ret.Add("_segmentcmds_show_lesson_info_title");
			ret.Add("_segmentcmds_hide_lesson_info_title");
			return ret;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "_segmentcmds_show_lesson_info_title":
					ShowTitle();
					break;

				case "_segmentcmds_hide_lesson_info_title":
					HideTitle();
					break;
			}
		}

		public override void OnInitData()
		{
			_view.LessonInfoTitle_Widget.Show((int)_view.data[0]);
		}

		public override void OnInitWidget()
		{
		}

		protected override void OnRegistered()
		{
			_titleRectTransfrom = _view.LessonInfoTitle.GetComponent<RectTransform>();
			_showAnchoredY = _titleRectTransfrom.anchoredPosition.y;
			// For example, a bar 80 high that rests at y -40 gets an offset of 90 and is parked at
			// y 50, so it sits fully clear of its resting spot plus a 10-unit margin.
			_hideOffset = _titleRectTransfrom.sizeDelta.y + 10;

			// 设置初始位置
			_titleRectTransfrom.anchoredPosition = new Vector2(_titleRectTransfrom.anchoredPosition.x, _showAnchoredY + _hideOffset);
		}

		void ShowTitle()
		{
			// Show and hide both need _titleRectTransfrom and _showAnchoredY, which are only set
			// in OnRegistered.
			_titleRectTransfrom.DOAnchorPos3DY(_showAnchoredY, 0.3f).SetLink(_view.LessonInfoTitle);
		}

		void HideTitle()
		{
			_titleRectTransfrom.DOAnchorPos3DY(_showAnchoredY + _hideOffset, 0.3f).SetLink(_view.LessonInfoTitle);
		}

		protected override void OnRemoved()
		{

		}
	}
}
