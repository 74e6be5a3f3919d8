/*
 * Mediates a scratch-off smoke layer driven by two notices: one sets up painting and one paints at
 * a screen position. On widget init it loads a render texture, a filter material and a brush
 * texture one after another, stopping if the mediator is destroyed between loads. An init notice
 * that arrives before loading ends is stored and replayed afterwards. InitPaint gives the brush to
 * a paint manager whose mask texture drives a copy of the smoke material on the quad.
 * GetTransparency reads the result camera's texture to measure what share of it is dark.
 */
using System;
using UnityEngine;
using Babybus.Evo.Caching;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.OpenGift
{
	public class UI_Wnd_SCEraserMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_SCEraserMediator";
	
		private readonly UI_Wnd_SCEraserView _view;

		/// <summary>
		/// 涂抹主体
		/// </summary>
		private Babybus.Evo.Paint.PaintManager _painter;
		/// <summary>
		/// 结果测试相机
		/// </summary>
		private Camera _resultCam;
		
		private Texture _brushTex;

		private Material _smokeMat;

		private bool _loaded;
		/// <summary>
		/// Set together with _pendingName and _pendingCam; only the latest early request is kept,
		/// because a later one overwrites an earlier one.
		/// </summary>
		private bool _initPending;
		private string _pendingName;
		private Camera _pendingCam;
	    
		/// <summary>
		/// 刷子大小
		/// </summary>
		private float _brushSize = 0.1f;
		
		public UI_Wnd_SCEraserMediator(object viewComponent) : base(NAME, viewComponent)
		{
			this._view = viewComponent as UI_Wnd_SCEraserView;
		}

		public override List<string> ListenNotices()
		{
			var list = new List<string>();
			list.Add("opengiftsplicecardcmds_init_paint");
			list.Add("opengiftsplicecardcmds_paint");
			return list;
		}
       
		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "opengiftsplicecardcmds_init_paint":
				{
					// args[0] must be a string or the cast throws, while args[1] becomes null
					// through as when it is not a Camera.
					InitPaint((string)args[0], args[1] as Camera);
					break;
				}
				case "opengiftsplicecardcmds_paint":
				{
					// This is an unboxing cast, so args[0] must be a boxed Vector2.
					Paint((Vector2)args[0]);
					break;
				}
			}
		}

		public override void OnInitData()
		{
			_resultCam = _view.ResultCam.GetComponent<Camera>();
		}

		public override void OnInitWidget()
		{
			LoadThings();
		}

		public async void LoadThings()
		{
			// 渲染纹理由 灰色渲染相机 渲染到临时渲染纹理中
			var rtres = await AppCore.Res.LoadAsync<RenderTexture>("opengiftsplicecard.seg/texture/erasert.rendertexture", Token);
			// Destroyed is checked after each await because the mediator can be removed while a
			// load is in flight; returning here leaves _loaded false, so a pending init never
			// runs.
			if (Destroyed) { return; }
			_view.SmokeCam.targetTexture = rtres.Result;
			_resultCam.targetTexture = rtres.Result;
			//滤镜材质
			var smokeMatRes = await AppCore.Res.LoadAsync<Material>("opengiftsplicecard.seg/material/erasemat.mat", Token);
			if (Destroyed) { return; }
			_smokeMat = smokeMatRes.Result;
			// 笔刷纹理
			var brushTexRes = await AppCore.Res.LoadAsync<Texture>("opengiftsplicecard.seg/texture/brush.png", Token);
			if (Destroyed) { return; }
			_brushTex = brushTexRes.Result;
			_loaded = true;
			if (_initPending)
			{
				_initPending = false;
				InitPaint(_pendingName, _pendingCam);
			}
		}
		
		protected override void OnRegistered()
		{
		}

		protected override void OnRemoved()
		{
			// Releases the GPU memory of the texture the result camera last used, whether it was
			// loaded or created in SetResultRT.
			if (_resultCam.targetTexture != null)
			{
				_resultCam.targetTexture.Release();
				_resultCam.targetTexture = null;
			}
			
		}
		
		/// <summary>
		///  初始化绘图
		/// is拼图 相机
		/// </summary>
		public void InitPaint (string name,Camera cam)
		{
			if (!_loaded)
			{
				_initPending = true;
				_pendingName = name;
				_pendingCam = cam;
				return;
			}
			SetResultRT();
			if (_painter == null)
				_painter = new Babybus.Evo.Paint.PaintManager();
			//替换掉新的渲染纹理到摄像机上
			if (_painter.GetRenderTexture() != null)
				_painter.SetRenderTexture(new RenderTexture(64, 64, 0));
			// Init receives the brush texture loaded asynchronously in LoadThings; if this notice
			// arrives before that load finishes, the init is deferred until it completes.
			_painter.Init(name,_brushTex,Color.black,64,cam);
			// Each init makes a new material instance, so setting _MaskTex does not change the
			// shared loaded material.
			Material mat = new Material(_smokeMat);
			_view.SmokePanel.GetComponent<MeshRenderer>().material = mat;
			mat.SetTexture("_MaskTex", _painter.GetRenderTexture());
			_view.SmokePanel.SetActive(true);
			_painter.SetBrushColor(Color.white);
			// 一定要设置
			_painter.SetBrushScale(_brushSize);
		}
		/// <summary>
		/// 重设结果渲染纹理
		/// </summary>
		public void SetResultRT()
		{
			if (_resultCam.targetTexture != null)
				_resultCam.targetTexture.Release();
			//对比结果
			_resultCam.targetTexture = new RenderTexture(64, 64, 0);
		}
		 /// <summary>
		/// 涂抹
		/// </summary>
		/// <param name="screenPos"></param>
		public void Paint(Vector2 screenPos)
		{
			// InitPaint must have finished first, since _painter is null until then.
			_painter.OldPainting(screenPos);
		}
		/// <summary>
		/// 计算区域内透明像素比例（结果为黑色说明相机上的荧幕区域不存在灰色像素）
		/// </summary>
		/// <returns></returns>
		public float GetTransparency()
		{
			// The previously active render texture is saved and restored after ReadPixels, so
			// other rendering is not left pointing at the result texture.
			RenderTexture pre = RenderTexture.active;
			RenderTexture.active = _resultCam.targetTexture;
			Texture2D screenShot = new Texture2D(_resultCam.targetTexture.width, _resultCam.targetTexture.height, TextureFormat.ARGB32, false);
			screenShot.ReadPixels(new Rect(0, 0, _resultCam.targetTexture.width, _resultCam.targetTexture.height), 0, 0);
			screenShot.Apply();
			RenderTexture.active = pre;
			Color[] renders = screenShot.GetPixels();
			int blackCount = 0;
			for (int i = 0; i < renders.Length; i++)
			{
				// A pixel counts as dark when its red channel is at most 0.3; for example, 1024
				// dark pixels out of 4096 gives 0.25.
				if (renders[i].r <= 0.3f)
					blackCount++;
			}
			return (float)blackCount / renders.Length;
		}

		/// <summary>
		/// 获取彩色 渲染纹理
		/// </summary>
		/// <returns></returns>
		public RenderTexture GetTexture()
		{
			return _painter.GetRenderTexture();
		}
	}
}
