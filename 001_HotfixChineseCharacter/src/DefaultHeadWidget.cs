/*
 * Shows one default avatar choice in a picker. InitData gives the widget an id and starts loading
 * its sprite. A click hands the widget to the caller's callback and plays a sound, and SetSelected
 * swaps the selected and unselected frames. Callers compare a stored avatar string with id through
 * IsSelectedHead to decide which head to mark.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
	public class DefaultHeadWidget : BaseWidget
	{
		public Sprite IconSprite { get; private set; }
		#region Generate Code

		public Button Self_Button { get; private set; }
		public GameObject Tou_xiang { get; private set; }
		public Image Tou_xiang_Image { get; private set; }
		public GameObject UnSelected { get; private set; }
		public Image UnSelected_Image { get; private set; }
		public GameObject Selected { get; private set; }
		public Image Selected_Image { get; private set; }
		#endregion

		#region Life

		private ResourceUtilityProxy _resourceUtilityProxy;
		private Action<DefaultHeadWidget> _onClickCallback;
		public string id;
		public const string AB = "parentcenter.seg/prefab/defaulthead.prefab";
		protected DefaultHeadWidget(Transform transform) : base(transform)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			_resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
			Self_Button.onClick.AddListener(OnClickHead);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			Self_Button.onClick.RemoveAllListeners();
		}
		protected override void InitFinder() {
			base.InitFinder();
			Self_Button = transform.GetComponent<Button>();
			Tou_xiang    = BaseView.FindObject("头像底板/头像",transform);
			Tou_xiang_Image = Tou_xiang.GetComponent<Image>();
			UnSelected    = BaseView.FindObject("头像外框未选中",transform);
			UnSelected_Image = UnSelected.GetComponent<Image>();
			Selected    = BaseView.FindObject("头像外框选中",transform);
			Selected_Image = Selected.GetComponent<Image>();
		}		

		public void InitData(int index, Action<DefaultHeadWidget> clickAction)
		{
			// The index is padded to two digits, so index 3 gives the id "@avatar:03" and an icon
			// path ending in 03.png.
			id = "@avatar:" + index.ToString("00");
			_onClickCallback = clickAction;
			LoadHead(index);
		}

		private async void LoadHead(int index)
		{
			var iconPath = "_com/ui/headicon/头像" + index.ToString("00") + ".png";
			// SuppressCancellationThrow reports cancellation in a tuple instead of throwing, and
			// Item2 of that tuple is the loaded sprite.
			IconSprite = (await _resourceUtilityProxy.LoadDefaultSprite(iconPath).SuppressCancellationThrow()).Item2;
			// The widget may be disposed while the load is in flight, so the image is set only if
			// the widget still exists and a sprite came back.
			if (IsDisposed || IconSprite == null)
			{
				return;
			}
			Tou_xiang_Image.sprite = IconSprite;
		}

		public bool IsSelectedHead(string avatar)
		{
			return id.Equals(avatar);
		}

		#endregion

		#region 各种交互事件

		private async void OnClickHead()
		{
			// The callback runs before the sound starts, so the selection does not wait on audio.
			_onClickCallback?.Invoke(this);
			//点击音效
			await Sound.PlayAsync("_com/audio/sound/sfxcgty01017.ogg", Token, false);
		}

		public void SetSelected(bool isSelect)
		{
			UnSelected.SetActive(!isSelect);
			Selected.SetActive(isSelect);
		}
		#endregion
	}
}
