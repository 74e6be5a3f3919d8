/*
 * Drives a yes/no prompt panel that slides in and out. Show refuses to run while the proxy reports
 * a download in progress. It moves the panel to y -170 over 0.5 s, and Hide moves it back to y 0
 * and then deactivates it. Both buttons stay non-interactable while the panel slides. The yes
 * button runs the callback stored by SetCallback and then hides the panel. Hide always runs the
 * hide callback. On TV builds, the buttons are registered with the remote-control system after the
 * slide-in finishes and unregistered on hide or dispose. A released Enter key on either button
 * sends a notification.
 */
using System;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.WordTable
{
	public class AllDownloadTipWidget : BaseWidget
	{
		/// <summary>
		/// Tracks the requested state, not the visual one: it flips at the start of Show or Hide,
		/// before the slide finishes.
		/// </summary>
		public bool isShow = false;
		/// <summary>
		/// The slide currently running. It is killed before a new slide starts, so two moves never
		/// fight over the anchor.
		/// </summary>
		private Tween _tween;
		private Action _clickYesButtonCallback;
		private Action _hideButtonCallback;
		private WordTableProxy _proxy;
		private RectTransform _rectTran;
		private Button _yesButton;
		private Button _noButton;

		protected override void Initialize()
		{
			_proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
			_yesButton.onClick.AddListener(OnClickYesButton);
			_noButton.onClick.AddListener(OnClickNoButton);
		}

		protected override void OnDispose()
		{
			_yesButton.onClick.RemoveAllListeners();
			_noButton.onClick.RemoveAllListeners();
			UnBindTVButton();
		}

		public void SetCallback(Action yesAction, Action hideAction)
		{
			_clickYesButtonCallback = yesAction;
			_hideButtonCallback = hideAction;
		}

		public void Show()
		{
			if (isShow || _proxy.isDownloading)
			{
				return;
			}
			isShow = true;
			if (!gameObject.activeSelf) 
				gameObject.SetActive(true);
			// Killing the tween skips its OnComplete. If Show interrupts a slide-out, the panel is
			// therefore never deactivated.
			if (_tween != null && _tween.IsActive())
			{
				_tween.Kill();
			}
			_yesButton.interactable = false;
			_noButton.interactable = false;
			// SetLink binds the tween's lifetime to the GameObject, so destroying the panel also
			// kills the slide. Buttons and TV focus are enabled only once the panel has arrived.
			_tween = _rectTran.DOAnchorPos3DY(-170, 0.5f).SetLink(gameObject).OnComplete(() =>
			{
				_yesButton.interactable = true;
				_noButton.interactable = true;
				BindTVButton();
			});
		}

		public void Hide()
		{
			if (!isShow)
			{
				return;
			}
			isShow = false;
			if (_tween != null && _tween.IsActive())
			{
				_tween.Kill();
			}
			_yesButton.interactable = false;
			_noButton.interactable = false;
			_tween = _rectTran.DOAnchorPos3DY(0, 0.5f).SetLink(gameObject).OnComplete(() =>
			{
				_yesButton.interactable = true;
				_noButton.interactable = true;
				gameObject.SetActive(false);
			});
			// Unbinding and the hide callback happen at once, without waiting for the slide-out to
			// finish.
			UnBindTVButton();
			_hideButtonCallback?.Invoke();
		}

		private void OnClickYesButton()
		{
			// The yes callback runs before Hide, so it always fires ahead of the hide callback.
			_clickYesButtonCallback?.Invoke();
			Hide();
		}

		private void OnClickNoButton()
		{
			Hide();
		}

		protected AllDownloadTipWidget(Transform trans) : base(trans)
		{
			
		}

		protected override void InitFinder()
		{
			_rectTran = transform.GetComponent<RectTransform>();
			_yesButton = BaseView.FindObject("是", transform).GetComponent<Button>();
			_noButton = BaseView.FindObject("否", transform).GetComponent<Button>();
		}

		private void BindTVButton()
		{
			if (!_proxy.isTV)
			{
				return;
			}
			// Both buttons are added to the TV list named by the proxy, and the navigation mode is
			// set. The release listener is added last and is removed again in UnBindTVButton.
			AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", _proxy.tvName, 0, _yesButton.gameObject);
			AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", _proxy.tvName, 0, _noButton.gameObject);
			AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName, 0, RemoteControlNavigation.Mode.Cancel);
			RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
		}

		private void UnBindTVButton()
		{
			if (!_proxy.isTV)
			{
				return;
			}
			//tvName也可以是RemoteControlList
			var listMainifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
			// Buttons are removed from the list only if the manifest exists, but the release
			// listener is removed either way.
			if (listMainifest != null)
			{
				AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", _proxy.tvName, 0, _yesButton.gameObject);
				AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", _proxy.tvName, 0, _noButton.gameObject);
			}
			RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
		}
		
		private void OnReleaseTVButton(object buttonObject)
		{
			// Only an Enter release counts, and only while remote focus is on one of this panel's
			// buttons. The choice is reported by notification, not through the stored callbacks.
			if ((RemoteControlButton)buttonObject != RemoteControlButton.Enter)
			{
				return;
			}
			if (RemoteControlManager.CurrentManifest.CurrentItem != null)
			{
				if (RemoteControlManager.CurrentManifest.CurrentItem == _yesButton.gameObject ||
				    RemoteControlManager.CurrentManifest.CurrentItem == _noButton.gameObject)
				{
					AppCore.Facade.SendNotification("wordtablecmds_tv_choose_all_type");
				}
			}
		}
		
		/// <summary>
		/// Moves remote focus to the yes button. Nothing happens if no list manifest is registered
		/// under the proxy's TV name.
		/// </summary>
		public void SelectYesButton()
		{
			//tvName也可以是RemoteControlList
			var listMainifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
			if (listMainifest != null)
			{
				listMainifest.Select(_yesButton.gameObject);
			}
		}
	}
}
