//Prefab(原预制体) Path_Ref:_com#accountcenter/prefab/getbabyinfo.prefab

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Lets the user ask for the baby's data again. Tapping either the head image or the prompt
	/// button calls ReGetBabyInfo on the shared GameProxy. On TV builds, the prompt object is also
	/// registered as a remote-controller target. Initialize needs InitFinder to have set both
	/// buttons before it adds the listeners, and OnDispose removes the same two listeners.
	/// </summary>
	public class GetBabyInfoWidget : BaseWidget
	{
		public GameObject Head { get; private set; }
		public Button Head_Button { get; private set; }
		public GameObject GetBabyInfo { get; private set; }
		public Button GetBabyInfo_Button { get; private set; }

		public const string AB = "_com#accountcenter/prefab/getbabyinfo.prefab";

		private GameProxy _gameProxy;
		protected override void Initialize()
		{
			base.Initialize();
			
			_gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

			// Both buttons share one handler, so either tap sends the same request.
			Head_Button.onClick.AddListener(OnClickGetBabyInfo);
			GetBabyInfo_Button.onClick.AddListener(OnClickGetBabyInfo);
			
			BindTvButtons();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			
			Head_Button.onClick.RemoveListener(OnClickGetBabyInfo);
			GetBabyInfo_Button.onClick.RemoveListener(OnClickGetBabyInfo);
		}

		private void OnClickGetBabyInfo()
		{
			_gameProxy.ReGetBabyInfo();
		}
		
		private void BindTvButtons()
		{
			// Nothing is registered off TV, so remote-controller navigation reaches this widget
			// only on TV.
			if (!ChineseCharacterUtility.IsTV()) return;

			AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", 
				"UI_Wnd_ParentCenterMediator", 
				(int)ParentCenterTVButtonType.GetBabyInfo,
				GetBabyInfo);
		}

		protected GetBabyInfoWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
			Head = FindObject("头像", transform);
			Head_Button = Head.GetComponent<Button>();
			GetBabyInfo = FindObject("点击获取宝宝数据", transform);
			GetBabyInfo_Button = GetBabyInfo.GetComponent<Button>();
		}
	}
}
