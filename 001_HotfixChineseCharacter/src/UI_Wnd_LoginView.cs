/*
 * Collects the login window's child objects, and the Image, Button and TMP_InputField components
 * on them, for use by UI_Wnd_LoginMediator. InitFinder looks up each object by hierarchy path
 * under this transform and reads the components straight from it. A renamed or moved node in the
 * prefab therefore breaks the lookup. InitMediator only creates and registers the mediator; unlike
 * the guide and title windows, it attaches no widgets.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_LoginView : WindowView
	{
		public const string AB = "_com/prefab/ui_wnd_login.prefab";
		/// <summary>
		/// Root of the password login panel; the mediator shows it and hides ChaptchaView, or the
		/// reverse, when switching panels.
		/// </summary>
		public UnityEngine.GameObject PswView { get; private set; }
		public UnityEngine.GameObject Phone_input { get; private set; }
		public UnityEngine.UI.Image Phone_input_Image { get; private set; }
		public TMPro.TMP_InputField Phone_input_TMP_InputField { get; private set; }
		public UnityEngine.GameObject Password_input { get; private set; }
		public UnityEngine.UI.Image Password_input_Image { get; private set; }
		public TMPro.TMP_InputField Password_input_TMP_InputField { get; private set; }
		/// <summary>
		/// The mediator wires this button and Ch_cancel to the same hide handler.
		/// </summary>
		public UnityEngine.GameObject Cancel_btn { get; private set; }
		public UnityEngine.UI.Button Cancel_btn_Button { get; private set; }
		public UnityEngine.GameObject Login_btn { get; private set; }
		public UnityEngine.UI.Button Login_btn_Button { get; private set; }
		public UnityEngine.GameObject ShowCha { get; private set; }
		public UnityEngine.UI.Button ShowCha_Button { get; private set; }
		/// <summary>
		/// Root of the SMS-code panel, shown in place of PswView.
		/// </summary>
		public UnityEngine.GameObject ChaptchaView { get; private set; }
		public UnityEngine.GameObject Ch_Phone { get; private set; }
		public UnityEngine.UI.Image Ch_Phone_Image { get; private set; }
		public TMPro.TMP_InputField Ch_Phone_TMP_InputField { get; private set; }
		public UnityEngine.GameObject Ch_chaptcha { get; private set; }
		public UnityEngine.UI.Image Ch_chaptcha_Image { get; private set; }
		public TMPro.TMP_InputField Ch_chaptcha_TMP_InputField { get; private set; }
		public UnityEngine.GameObject Ch_cancel { get; private set; }
		public UnityEngine.UI.Button Ch_cancel_Button { get; private set; }
		public UnityEngine.GameObject Ch_login { get; private set; }
		public UnityEngine.UI.Button Ch_login_Button { get; private set; }
		public UnityEngine.GameObject GetChaptcha { get; private set; }
		public UnityEngine.UI.Button GetChaptcha_Button { get; private set; }
		public UnityEngine.GameObject Show_Psw { get; private set; }
		public UnityEngine.UI.Button Show_Psw_Button { get; private set; }

		
		/// <summary>
		/// Builds the mediator around this view and registers it; the mediator's constructor keeps
		/// this instance as its view.
		/// </summary>
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_LoginMediator(this);

			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			// Paths are relative to this window's transform, and each child path starts with the
			// name of one of two panel roots. The object found here becomes PswView, and the one
			// found later becomes ChaptchaView.
			PswView = BaseView.FindObject("登录界面", transform);
			Phone_input = BaseView.FindObject("登录界面/账号/手机号", transform);
			// Components are read from the object found on the line above, so each of these reads
			// depends on that lookup succeeding.
			Phone_input_Image = Phone_input.GetComponent<UnityEngine.UI.Image>();
			Phone_input_TMP_InputField = Phone_input.GetComponent<TMPro.TMP_InputField>();
			Password_input = BaseView.FindObject("登录界面/密码/密码", transform);
			Password_input_Image = Password_input.GetComponent<UnityEngine.UI.Image>();
			Password_input_TMP_InputField = Password_input.GetComponent<TMPro.TMP_InputField>();
			Cancel_btn = BaseView.FindObject("登录界面/取消", transform);
			Cancel_btn_Button = Cancel_btn.GetComponent<UnityEngine.UI.Button>();
			Login_btn = BaseView.FindObject("登录界面/登录", transform);
			Login_btn_Button = Login_btn.GetComponent<UnityEngine.UI.Button>();
			ShowCha = BaseView.FindObject("登录界面/切换验证码登录", transform);
			ShowCha_Button = ShowCha.GetComponent<UnityEngine.UI.Button>();
			// Second panel root; every lookup below this line belongs to the SMS-code panel.
			ChaptchaView = BaseView.FindObject("验证码登录界面", transform);
			Ch_Phone = BaseView.FindObject("验证码登录界面/账号/手机号", transform);
			Ch_Phone_Image = Ch_Phone.GetComponent<UnityEngine.UI.Image>();
			Ch_Phone_TMP_InputField = Ch_Phone.GetComponent<TMPro.TMP_InputField>();
			Ch_chaptcha = BaseView.FindObject("验证码登录界面/验证码/验证码", transform);
			Ch_chaptcha_Image = Ch_chaptcha.GetComponent<UnityEngine.UI.Image>();
			Ch_chaptcha_TMP_InputField = Ch_chaptcha.GetComponent<TMPro.TMP_InputField>();
			Ch_cancel = BaseView.FindObject("验证码登录界面/取消", transform);
			Ch_cancel_Button = Ch_cancel.GetComponent<UnityEngine.UI.Button>();
			Ch_login = BaseView.FindObject("验证码登录界面/登录", transform);
			Ch_login_Button = Ch_login.GetComponent<UnityEngine.UI.Button>();
			GetChaptcha = BaseView.FindObject("验证码登录界面/获取验证码", transform);
			GetChaptcha_Button = GetChaptcha.GetComponent<UnityEngine.UI.Button>();
			Show_Psw = BaseView.FindObject("验证码登录界面/切换密码登录", transform);
			Show_Psw_Button = Show_Psw.GetComponent<UnityEngine.UI.Button>();
		}
		}
}
