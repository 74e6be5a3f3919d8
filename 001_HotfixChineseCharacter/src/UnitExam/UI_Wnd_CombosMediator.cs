/*
 * Shows a combo celebration on top of the exam UI when the exam reports a combo count. OnInitData
 * caches the window's mask Image and starts loading three combo-style prefabs one after another,
 * placing each under this window. The "unitexamcmds_show_combos_panel" notice carries the count,
 * and Show maps it to one of the three loaded widgets. The widget gets the shared mask Image to
 * use.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitExam
{
	public class UI_Wnd_CombosMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_CombosMediator";
		private readonly UI_Wnd_CombosView _view;
		private Image _maskImage;
		/// <summary>
		/// Slot 0 is for a 3-combo, slot 1 for 6 and slot 2 for 10, matching the order the prefabs
		/// are loaded in.
		/// </summary>
		private ComboStyleBaseWidget[] _comboStyleWidgets;

		public UI_Wnd_CombosMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_CombosView;
		}


		public override List<string> ListenNotices()
		{
			var notices = new List<string>();
			notices.Add("unitexamcmds_show_combos_panel");
			return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "unitexamcmds_show_combos_panel":
				{
					// The first notice argument must be a boxed int, or the cast throws.
					Show((int)args[0]);
					break;
				}
			}
		}

		private void Init()
		{
			_maskImage = _view.Mask.GetComponent<Image>();

			// The returned UniTask is not awaited, so Init returns before any prefab has loaded
			// and the slots fill in later.
			AddWidget();
		}

		private async UniTask AddWidget()
		{
			_comboStyleWidgets = new ComboStyleBaseWidget[3];
			IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/prefab/combostyleone.prefab", Token);
			// Stops if the load failed or the mediator was destroyed while awaiting. The remaining
			// slots then stay null.
			if (!res.IsLoaded || Destroyed)
			{
				return;
			}
			_comboStyleWidgets[0] = AddWidget<ComboStyleBaseWidget>(GameObject.Instantiate(res.Result, _view.transform).transform);

			IRes<GameObject> res2 = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/prefab/combostyletwo.prefab", Token);
			if (!res2.IsLoaded || Destroyed)
			{
				return;
			}
			_comboStyleWidgets[1] = AddWidget<ComboStyleBaseWidget>(GameObject.Instantiate(res2.Result, _view.transform).transform);

			IRes<GameObject> res3 = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/prefab/combostylethree.prefab", Token);
			if (!res3.IsLoaded || Destroyed)
			{
				return;
			}
			_comboStyleWidgets[2] = AddWidget<ComboStyleBaseWidget>(GameObject.Instantiate(res3.Result, _view.transform).transform);
		}

		private void Show(int count)
		{
			// Moving the window to the end of its parent's children makes it draw above its
			// siblings.
			_view.transform.SetAsLastSibling();
			// Only 3, 6 and 10 show anything. For example, a count of 6 uses slot 1, while a count
			// of 4 does nothing. The chosen slot must already hold a loaded widget.
			switch (count)
			{
				case 3:
					_comboStyleWidgets[0].Show(count, _maskImage);
					break;
				case 6:
					_comboStyleWidgets[1].Show(count, _maskImage);
					break;
				case 10:
					_comboStyleWidgets[2].Show(count, _maskImage);
					break;
			}
		}

		public override void OnInitData()
		{
			Init();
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
	}
}
