/*
 * Runs the login window, which has two panels: phone plus password, and phone plus SMS code.
 * OnInitWidget wires the buttons and opens the password panel; OnShowed closes the waiting UI and
 * registers TV-remote navigation and an Esc handler. Both login paths check the inputs, store the
 * phone number locally, open the waiting UI, send an appcmd_login notice with a flag that says
 * which kind of secret was given, and then hide the window. OnRemoved removes the button listeners
 * and the remote and Esc bindings.
 */
namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_LoginMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_LoginMediator";

		private readonly UI_Wnd_LoginView _view;
		private NetworkMessageProxy _messageProxy;
		private string _phone;
		/// <summary>
		/// Keys into AppCore.DataSave.StringValue; the phone key is also read to prefill the phone
		/// input on both panels.
		/// </summary>
		private readonly string _phoneKey = "PhoneKey";
		private readonly string _passwordKey = "PasswordKey";

		public UI_Wnd_LoginMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_LoginView;
		}

		protected override void OnRegistered()
		{

		}

		protected override void OnRemoved()
		{
			_view.Cancel_btn_Button.onClick.RemoveAllListeners();
			_view.Login_btn_Button.onClick.RemoveAllListeners();
			_view.Show_Psw_Button.onClick.RemoveAllListeners();
			_view.ShowCha_Button.onClick.RemoveAllListeners();

			_view.GetChaptcha_Button.onClick.RemoveAllListeners();
			_view.Ch_login_Button.onClick.RemoveAllListeners();
			_view.Ch_cancel_Button.onClick.RemoveAllListeners();
			UnBindTvButtons();
		}

		public override System.Collections.Generic.List<string> ListenNotices()
		{
			// No notices are listened for; this window reacts only to its buttons and lifecycle
			// calls.
			return null;
		}

		public override void HandleNotices(string name, object[] args)
		{

		}

		public override void OnInitData()
		{
			_messageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
		}

		public override void OnInitWidget()
		{
			_view.Cancel_btn_Button.onClick.AddListener(OnClickHide);
			_view.Login_btn_Button.onClick.AddListener(OnClickLogin);
			_view.Show_Psw_Button.onClick.AddListener(ShowPswLoginView);
			_view.ShowCha_Button.onClick.AddListener(ShowChaptchaLoginView);

			_view.GetChaptcha_Button.onClick.AddListener(OnClickGetSms);
			_view.Ch_login_Button.onClick.AddListener(OnClickChaLogin);
			_view.Ch_cancel_Button.onClick.AddListener(OnClickHide);

			// The password panel is the default each time the widgets are initialised, and its
			// phone field is filled from the saved number.
			ShowPswLoginView();
		}

		public override void OnShowed()
		{
			base.OnShowed();
			SendNotification("appcmd_close_waiting_ui");
			// Remote navigation is bound on each show; OnClickHide and OnRemoved unbind it.
			BindTvButtons();
		}

		void ShowPswLoginView()
		{
			_view.PswView.SetActive(true);
			_view.ChaptchaView.SetActive(false);
			// Switching panels refills the phone input from the saved value and overwrites
			// anything typed there.
			_view.Phone_input_TMP_InputField.text = AppCore.DataSave.StringValue[_phoneKey];
		}

		void ShowChaptchaLoginView()
		{
			_view.PswView.SetActive(false);
			_view.ChaptchaView.SetActive(true);
			_view.Ch_Phone_TMP_InputField.text = AppCore.DataSave.StringValue[_phoneKey];
		}

		void OnClickHide()
		{
			// The remote manifest and the Esc handler are removed before the window hides, so a
			// later Esc press no longer reaches this mediator.
			UnBindTvButtons();
			AppCore.UI.Hide(Main.UIs.WndLogin);
		}

		void OnClickLogin()
		{
			var phone = _view.Phone_input_TMP_InputField.text;
			var password = _view.Password_input_TMP_InputField.text;

			if (string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(password))
			{
				XPI.Log.Error("手机号或者密码不能为空");
				return;
			}

			// The phone is saved before the request goes out, so it is kept even if the login
			// later fails.
			SaveUser(phone, password);
			LoginAction(phone, password, true);
		}

		void OnClickGetSms()
		{
			var phone = _view.Ch_Phone_TMP_InputField.text;

			if (string.IsNullOrEmpty(phone))
			{
				XPI.Log.Error("手机号或者密码不能为空");
				return;
			}

			// Requests an SMS code for the entered number. The outcome is only logged, and the
			// phone is saved afterwards.
			SendSms(phone);

			SaveUser(phone, null);
		}

		#region 发送短信，请求验证码

		private void SendSms(string phone)
		{
			_phone = phone;
			var sendSmsRequest = new SendSmsRequest();
			sendSmsRequest.phone = phone;
			_messageProxy.SendAccountMessage(sendSmsRequest, OnSendSmsSuccess, OnSendSmsFail);
		}

		void OnSendSmsSuccess(Babybus.Uno.BBJsonObject jsonObject)
		{
			XPI.Log.Info("发送短信成功: " + jsonObject.AsString());
		}

		void OnSendSmsFail(string code, string message)
		{
			XPI.Log.Error("发送短信失败: " + code + " " + message);
		}

		private void GetSmsCaptcha(string phone)
		{
			var getSmsCaptchaRequest = new GetSmsCaptchaRequest();
			getSmsCaptchaRequest.phone = phone;
			_messageProxy.SendAccountMessage(getSmsCaptchaRequest, OnGetSmsCaptchaSuccess, OnGetSmsCaptchaFail);
		}

		void OnGetSmsCaptchaSuccess(Babybus.Uno.BBJsonObject jsonObject)
		{
			XPI.Log.Info("获取验证码成功");

			var captchaValue = jsonObject.AsDictionary()["CaptchaNo"].AsString();

			if (string.IsNullOrEmpty(captchaValue))
			{
				return;
			}

			_view.Ch_chaptcha_TMP_InputField.text = captchaValue;

			OnClickChaLogin();
		}

		void OnGetSmsCaptchaFail(string code, string message)
		{
			XPI.Log.Error("获取验证码失败: " + code + " " + message);
		}

		#endregion

		void OnClickChaLogin()
		{
			var phone = _view.Ch_Phone_TMP_InputField.text;
			var password = _view.Ch_chaptcha_TMP_InputField.text;

			if (string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(password))
			{
				XPI.Log.Error("手机号或者验证码不能为空");
				return;
			}

			SaveUser(phone, null);
			// false marks the secret as an SMS code; the password button passes true.
			LoginAction(phone, password, false);
		}

		void SaveUser(string phone, string password)
		{
			// 把手机号保存到本地，密码不保存在本地
			if (!string.IsNullOrEmpty(phone))
			{
				AppCore.DataSave.StringValue[_phoneKey] = phone;
			}
			// Also wipes any value left under the password key, on whichever login path called
			// this.
			if (!string.IsNullOrEmpty(AppCore.DataSave.StringValue[_passwordKey]))
			{
				AppCore.DataSave.StringValue[_passwordKey] = string.Empty;
			}
		}

		void LoginAction(string phone, string password, bool isPsw)
		{
			// The waiting UI is opened through the global facade before the login notice goes out;
			// OnShowed closes it again the next time this window is shown.
			AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
			SendNotification("appcmd_login", phone, password, isPsw);
			// The window hides right after the notice is sent, without waiting for a login result.
			OnClickHide();
		}

		void BindTvButtons()
		{
			SendNotification("tvremotecontrollercmds_add_manifest", NAME);
			// Registers the four password-panel objects under this mediator's name for remote
			// navigation; the SMS-code panel's controls are not in the list.
			SendNotification("tvremotecontrollercmds_add_buttons", NAME, 0, new UnityEngine.GameObject[]
			{
				_view.Cancel_btn,
				_view.Login_btn,
				_view.Phone_input,
				_view.Password_input,
			});
			// 任何时候按 Esc 都关闭登录界面
			App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
		}

		void UnBindTvButtons()
		{
			SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
			App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
		}

		/// <summary>
		/// Any Esc press while this handler is registered hides the window and returns true.
		/// </summary>
		bool OnPressEscape()
		{
			OnClickHide();
			return true;
		}
	}
}
