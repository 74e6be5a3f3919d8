//Prefab(原预制体) Path_Ref:_com#accountcenter/prefab/nightsetting.prefab

using System;
using App.Main;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Lets the user pick a sleep time and a wake-up time from two scroll pickers. Show fetches
	/// ParentCenterProxy on first use, snapshots its startTime and endTime, fills the pickers once
	/// and centres them on the snapshot. Save writes the picked strings back and sends a save
	/// notification only if either value differs, then hides the panel. Hide and OnDispose both
	/// unregister the escape handler that Show registers.
	/// </summary>
	public class NightSettingWidget : BaseWidget
	{
		public GameObject SleepContent { get; private set; }
		public GameObject UpContent { get; private set; }
		public GameObject CloseBtn { get; private set; }
		public Button CloseBtn_Button { get; private set; }
		public GameObject SaveBtn { get; private set; }
		public Button SaveBtn_Button { get; private set; }

		private EnhanceScrollViewWidget _sleepTimeSet;
		private EnhanceScrollViewWidget _upTimeSet;
		private bool _isInit;
		private string _sleepTime;
		private string _upTime;
		/// <summary>
		/// The proxy is fetched on the first Show rather than in Initialize, so saving relies on
		/// Show having run first.
		/// </summary>
		private ParentCenterProxy _parentCenterProxy;

		public const string AB = "_com#accountcenter/prefab/nightsetting.prefab";

		protected override void Initialize()
		{
			base.Initialize();
			_sleepTimeSet = AddWidget<EnhanceScrollViewWidget>(SleepContent.transform);
			_sleepTimeSet.ManualInit(60);
			_upTimeSet = AddWidget<EnhanceScrollViewWidget>(UpContent.transform);
			_upTimeSet.ManualInit(60);
			CloseBtn_Button.onClick.AddListener(CloseBtnOnClick);
			SaveBtn_Button.onClick.AddListener(SaveBtnOnClick);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			CloseBtn_Button.onClick.RemoveAllListeners();
			SaveBtn_Button.onClick.RemoveAllListeners();
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		private void CloseBtnOnClick()
		{
			Hide();
		}

		private void SaveBtnOnClick()
		{
			string sleepTime = _sleepTimeSet.CurCenterItem.GetStrValue();
			string upTime = _upTimeSet.CurCenterItem.GetStrValue();
			// The picked strings, such as "21:30", are compared with the values Show captured.
			if (!_sleepTime.Equals(sleepTime) || !_upTime.Equals(upTime))
			{
				_parentCenterProxy.startTime = sleepTime;
				_parentCenterProxy.endTime = upTime;
				AppCore.Facade.SendNotification("parentcenterpagecmds_save_night_set");
			}
			Hide();
		}

		private void Hide()
		{
			gameObject.SetActive(false);
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		public void Show()
		{
			if (_parentCenterProxy == null)
			{
				_parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>("ParentCenterProxy");
			}
			gameObject.SetActive(true);
			_sleepTime = _parentCenterProxy.startTime;
			_upTime = _parentCenterProxy.endTime;
			Init();
			RefreshTime(_sleepTime, _upTime);
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				EscapeHandler.RegisterHandler(OnPressEscape);
			}
		}

		private void Init()
		{
			if (_isInit)
				return;
			_isInit = true;

			for (int i = 8; i >= 0; i--)
			{
				// Index 8-i puts the latest time first, in half-hour steps. For example, i = 8
				// gives "24:00", which is rewritten to "00:00" at item 0, and i = 0 gives "20:00"
				// at item 8.
				string val = (20 + i / 2).ToString("00") + ":" + (i % 2 * 30).ToString("00");
				if (val.Equals("24:00"))
				{
					val = "00:00";
				}
				if (_sleepTimeSet.listEnhanceItems.Count > i)
				{
					_sleepTimeSet.listEnhanceItems[8-i].Init(val);
				}
			}
			_sleepTimeSet.Init();

			for (int i = 10; i >= 0; i--)
			{
				// Wake times use the same reversal: item 0 is "10:00" (i = 10) and item 10 is
				// "05:00" (i = 0).
				string val = (5 + i / 2).ToString("00") + ":" + (i % 2 * 30).ToString("00");
				if (_upTimeSet.listEnhanceItems.Count > i)
					_upTimeSet.listEnhanceItems[10-i].Init(val);
			}
			_upTimeSet.Init();
		}

		private void RefreshTime(string start, string end)
		{
			// Matching is by exact string, so a stored time that is not one of the listed slots
			// leaves the picker where it is.
			var sleepItem = _sleepTimeSet.listEnhanceItems.Find(x => x.GetStrValue() == start);
			if (sleepItem != null) _sleepTimeSet.SetHorizontalTargetItemIndex(sleepItem);
			
			var upItem = _upTimeSet.listEnhanceItems.Find(x => x.GetStrValue() == end);
			if (upItem != null) _upTimeSet.SetHorizontalTargetItemIndex(upItem);
		}

		/// <summary>
		/// Escape acts like the Close button and reports the press as handled.
		/// </summary>
		private bool OnPressEscape()
		{
			CloseBtnOnClick();
			return true;
		}

		protected NightSettingWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
			SleepContent = FindObject("睡觉时间/选择时间/Content", transform);
			UpContent = FindObject("起床时间/选择时间/Content", transform);
			CloseBtn = FindObject("关闭", transform);
			CloseBtn_Button = CloseBtn.GetComponent<Button>();
			SaveBtn = FindObject("保存", transform);
			SaveBtn_Button = SaveBtn.GetComponent<Button>();
		}
	}
}
