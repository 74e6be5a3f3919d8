/*
 * A draggable stamp tool. The stamp type picks which of the seven yinzhang models under the first
 * child is shown and which stamp texture to use, and BeginDrag loads that texture before calling
 * BeginDragCallBack. PlayStamp triggers the press animation, plays a sound after 0.2 s and runs a
 * coroutine in the DIYWorkShopArea. That coroutine raises stamp with the texture, uv and rotation
 * count, then calls Back. SetGray and SetNormal swap the first renderer between a grey copy
 * showing the stamp's texture and `_mat`, keeping the stored render queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using static XPI.Res;
using static XPI.Aud;
using Object = UnityEngine.Object;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
	public class DIYDecorationStampWidget : DIYDecorationItemBaseWidget
	{
		#region Public Events
		/// <summary>
		/// 第一个为图片，第二个是盖章的uv，第三个是旋转次数
		/// </summary>
		public Action<Texture, Vector2, int> stamp;
		#endregion

		#region Public Params
		public const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationstamp.prefab";

		/// <summary>
		/// The model name is built from type + 1; for example, type 2 gives "yinzhang03". Every
		/// other child under the first child is hidden, and the matching one is left as it was.
		/// </summary>
		public override void InitItem(int index)
		{
			base.InitItem(index);
			InitStampForMap();
		}

		private void InitStampForMap()
		{
			string childName = "yinzhang0" + (type + 1).ToString();
			Transform child = transform.GetChild(0);
			for (int i = 0; i < child.childCount; i++)
			{
				if (child.GetChild(i).name != childName)
					child.GetChild(i).gameObject.SetActive(false);
			}
		}
		#endregion

		#region Private Params
		private Texture _stampTex;
		private string _stampTexPath;
		private Material _mat;
		private Material _grayMat;
		private int _renderQueue;
		/// <summary>
		/// Handle of the running press coroutine; a new PlayStamp removes it before starting
		/// another.
		/// </summary>
		private CoroutineID _stampCor;
		private SArea _area;

		/// <summary>
		/// Last value passed to SetInteractive, applied again when a press finishes.
		/// </summary>
		private bool _isActive;
		private bool _isPlayingStamp;
		#endregion

		#region Override Methods
		public override void SetRenderQueue(int queue, Material[] commonMats)
		{
			base.SetRenderQueue(queue, commonMats);
			// Stored so SetNormal can give `_mat` the same queue after a grey period.
			_renderQueue = queue;
			_mat.renderQueue = _renderQueue;
		}

		private GameObject _lastSelectedChild;
		public override void SetType()
		{
			base.SetType();
			// The previously shown model is hidden first, so only the model for the current type
			// stays visible.
			_lastSelectedChild?.SetActive(false);
			string path = "";
			switch ((LoadAssetsDataProxy.StampType)type)
			{
				case LoadAssetsDataProxy.StampType.印章01:
					{
						_stampTexPath = "vehicleworld/textures/diy/stamptex/stamp01.png";
						path = "yinzhang01";
					}
					break;
				case LoadAssetsDataProxy.StampType.印章02:
					{
						_stampTexPath = "vehicleworld/textures/diy/stamptex/stamp02.png";
						path = "yinzhang02";
					}
					break;
				case LoadAssetsDataProxy.StampType.印章03:
					{
						_stampTexPath = "vehicleworld/textures/diy/stamptex/stamp03.png";
						path = "yinzhang03";
					}
					break;
				case LoadAssetsDataProxy.StampType.印章04:
					{
						_stampTexPath = "vehicleworld/textures/diy/stamptex/stamp04.png";
						path = "yinzhang04";
					}
					break;
				case LoadAssetsDataProxy.StampType.印章05:
					{
						_stampTexPath = "vehicleworld/textures/diy/stamptex/stamp05.png";
						path = "yinzhang05";
					}
					break;
				case LoadAssetsDataProxy.StampType.印章06:
					{
						_stampTexPath = "vehicleworld/textures/diy/stamptex/stamp06.png";
						path = "yinzhang06";
					}
					break;
				case LoadAssetsDataProxy.StampType.印章07:
					{
						_stampTexPath = "vehicleworld/textures/diy/stamptex/stamp07.png";
						path = "yinzhang07";
					}
					break;
			}
			_lastSelectedChild = transform.GetChild(0).Find(path).gameObject;
			_lastSelectedChild.SetActive(true);
		}

		public override void InitItem()
		{
			base.InitItem();
			//保证切换场景之后_area不会指向上一个场景的DIYWorkShopArea
			_area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
		}

		/// <summary>
		/// SetType runs first to refresh `_stampTexPath`; BeginDragCallBack runs only after the
		/// texture load has been awaited.
		/// </summary>
		public override async void BeginDrag(int index, Vector2 screenPos)
		{
			base.BeginDrag(index, screenPos);
			SetType();
			await LoadTex(_stampTexPath);
			BeginDragCallBack();
		}

		/// <summary>
		/// Returns a Task, unlike the spray widget's loader, so BeginDrag can wait for `_stampTex`.
		/// </summary>
		private async Task LoadTex(string path)
		{
			IRes<Texture> res = await _resProxy.diyResManager.LoadAsync<Texture>(path);
			if (IsDisposed)
				return;
			_stampTex = res.Result;
		}

		public override void EndDrag()
		{
			base.EndDrag();
		}

		private Animator _anim;
		#endregion

		#region Public Methods

		/// <summary>
		/// 配合动画盖章
		/// </summary>
		/// <param name="uv">盖章uv</param>
		/// <param name="rot">旋转次数</param>
		public void PlayStamp(Vector2 uv, int rot)
		{
			_anim.SetTrigger("Play");
			// Only one press can be pending; an earlier coroutine is removed before the new one
			// starts. `_area` must already be set by InitItem.
			if (_stampCor != null)
			{
				_area.Coroutine.Remove(_stampCor);
				_stampCor = null;
				_isPlayingStamp = false;
			}
			_isPlayingStamp = true;
			_stampCor = _area.Coroutine.Add(_area, PlayStampCor(uv, rot));
			PlayOptions playOptions = new PlayOptions();
			playOptions.Delay = 0.2f;
			Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903015.ogg", playOptions);
		}

		/// <summary>
		/// Timeline: stamp fires at 0.3 s and Back runs at 0.54 s. stamp is invoked without a null
		/// check, so it must have a subscriber by then.
		/// </summary>
		private IEnumerator PlayStampCor(Vector2 uv, int rot)
		{
			yield return Coro.Wait(0.3f);
			stamp.Invoke(_stampTex, uv, rot);
			yield return Coro.Wait(0.24f);
			Back();
			_isPlayingStamp = false;
			SetInteractive(_isActive);
		}

		public void SetInteractive(bool isActive)
		{
			_isActive = isActive;
		}
		#endregion

		#region Private Methods
		public override void SetGray(Material grayMat)
		{
			base.SetGray(grayMat);
			// A new grey copy is made on every call and given `_mat`'s main texture, so the stamp
			// picture still shows in grey.
			_grayMat = new Material(grayMat);
			_grayMat.mainTexture = _mat.mainTexture;
			_renderers[0].material = _grayMat;
		}

		public override void SetNormal()
		{
			base.SetNormal();
			_mat.renderQueue = _renderQueue;
			_renderers[0].material = _mat;
		}
		#endregion

		#region Inherit Methods
		protected DIYDecorationStampWidget(Transform transform) : base(transform)
		{
		}
		#endregion

		#region Override Methods
		protected override void InitFinder()
		{
			base.InitFinder();
			_anim = transform.GetChild(0).GetComponent<Animator>();
		}
		#endregion
	}
}
