/*
 * Provides the shared drag-and-return behaviour for decoration items in the DIY workshop.
 * InitItem() caches the renderers, the scene area, the main camera and the item's depth from it.
 * BeginDrag records the start screen position, and Drag keeps the item under the pointer at that
 * depth. EndDrag unselects it, and Back flies it to the start point and hides it. Selecting sends
 * fade-tool notifications, sometimes after a delay held in _waitToFadeTool, and SetUnselect or
 * disposal cancels that delay.
 */
using System;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

using ILRuntime.Redstone.UGUIProxies;
using System.Collections.Generic;
using Sirenix.Utilities;
using Action = System.Action;
using Behaviour = UnityEngine.Behaviour;


namespace Hotfix
{
	public class DIYDecorationItemBaseWidget : BaseWidget
	{
		#region RefrerenceProperty
		#endregion

		#region Fields
		protected Renderer[] _renderers;
		/// <summary>
		/// Distance from the camera along its forward axis, used as the depth whenever screen
		/// points are turned back into world positions.
		/// </summary>
		protected float _disToCam;
		private UGUIEventHandleData[] _dragDatas;

		protected Camera _cam;
        protected ResManagerProxy _resProxy;

        private SArea _area;
		#endregion

		public const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationitembase.prefab";

		#region RefrerenceProperty
		public int type;
		public Vector2 dragOffset;
		public Transform rayPoint;
		public Action dragLoadComplete;
		#endregion
		
		#region Fields

		private ITimeHandler _waitToFadeTool;
		#endregion

		#region API Methods

		public virtual void InitItem(int index)
		{
			type = index;
		}
		
		public virtual void InitItem()
		{
			InitRenderer();
			_area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
			_cam = Camera.main;
			// Projecting onto the camera's forward axis gives depth, not straight-line distance:
			// an item 5 units ahead and 2 to the side gives 5, which is the z that
			// ScreenToWorldPoint expects.
			_disToCam = Vector3.Project(transform.position - _cam.transform.position,
				_cam.transform.forward).magnitude;
			_iniScale = transform.localScale;
		}


		public virtual Material[] GetCommonMaterials()
		{
			return null;
		}

		public Vector2 GetRayPointScreenPos()
		{
			return _cam.WorldToScreenPoint(rayPoint.position);
		}
		
		protected virtual void InitRenderer()
		{
			_renderers = transform.GetComponentsInChildren<Renderer>();
		}
		
		public virtual void SetType()
		{
		}
		
		public virtual void SetRenderQueue(int queue, Material[] commonMats)
		{
			for (int i = 0; i < _renderers.Length; i++)
			{
				_renderers[i].material.renderQueue = queue;
			}
		}

		public virtual void SetGray(Material grayMat)
		{
		}

		public virtual void SetNormal()
		{
		}

		public void BeginDragCallBack()
		{
			// Subclasses load assets before calling this; if EndDrag came first, the drag is over
			// and the item stays hidden.
			if (!_isDragging)
			{  
				return;
			}

			dragLoadComplete?.Invoke();
			gameObject.SetActive(true);
			// Restores the scale that Back shrank to zero, and DOKill stops a still-running Back
			// tween so its OnComplete cannot hide the item again.
			transform.localScale = _iniScale;
			SetSelect();
			transform.DOKill();
		}

		public virtual void BeginDrag(int index, Vector2 screenPos)
		{
			type = index;
			_iniScreenPos = screenPos;
			_isDragging = true;
		}


		public virtual void Drag()
		{
			// dragOffset shifts the item from the pointer in screen pixels, while the depth stays
			// at _disToCam.
			transform.position = _cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x + dragOffset.x,
				Input.mousePosition.y + dragOffset.y, _disToCam));
		}
		
		public virtual void EndDrag()
        {
            SetUnselect();
            _isDragging = false;
		}

		private Vector2 _iniScreenPos;
		private Vector3 _iniScale;

		private bool _isDragging;
		
		public virtual void Back()
		{
			// Targets the world point under the screen position recorded in BeginDrag; the item
			// moves there and shrinks to zero over the same 0.3 s, then BackArrival hides it.
			Vector3 backPos = _cam.ScreenToWorldPoint(new Vector3(_iniScreenPos.x, _iniScreenPos.y, _disToCam));
			transform.DOMove(backPos, 0.3f).OnComplete(BackArrival);
			transform.DOScale(0, 0.3f);
		}

		protected virtual void BackArrival()
		{
			gameObject.SetActive(false);
		}
		#endregion

		#region Methods
		public virtual void SetSelect(bool isOffset = true, bool isFadeTool = true)
		{
			StopWaitToFadeTool();
			if (isFadeTool)
			{
				// With isOffset, the fade notification goes out immediately; without it, it goes
				// out after 0.3 s unless the item is unselected first.
				if (isOffset)
				{
					FadeTool();
				}
				else
				{
					_waitToFadeTool = _area.Time.AddTimeout(_area, FadeTool, 0.3f);
				}
			}

			if (!isOffset)
			{
				var info = Audio.Sound.GetInfo("vehicleworld/audio/sound/common/sfxs6900006.ogg");
				// The common sound starts only when it is not already playing, so repeated selects
				// don't stack it.
				if (null == info || !info.IsPlaying)
				{
					Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg", false);
				}
			}
		}

		public virtual void SetUnselect()
		{
			StopWaitToFadeTool();
			AppCore.Facade.SendNotification("diydecorationcmds_revert_fade_tool");
		}

		public void FadeTool()
		{
            AppCore.Facade.SendNotification("diydecorationcmds_fade_tool");
        }

        private void StopWaitToFadeTool()
        {
	        if (null != _waitToFadeTool)
	        {
		        _area.Time.Remove(_waitToFadeTool);
		        _waitToFadeTool = null;
	        }
        }

        private void OnApplicationPause(object pauseObj)
        {
	        // When the application pauses, the drag is ended so the item is not left held.
	        if ((bool) pauseObj)
	        {
		        EndDrag();
	        }
        }

        #endregion

        protected override void OnDispose()
        {
            base.OnDispose();
            StopWaitToFadeTool();
            if (null != _dragDatas)
            {
                gameObject.UnHandleUGUIEvents(_dragDatas);
                transform.gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            }
        }

        protected override void Initialize()
        {
	        base.Initialize();
	        _resProxy =  AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
        }

        protected DIYDecorationItemBaseWidget(Transform transform) : base(transform) { }
		

		protected override void InitFinder()
		{
			base.InitFinder();
		
			#region Finder
			SetRayPoint();
			#endregion
		}
		
		protected virtual void SetRayPoint()
		{
			rayPoint = BaseView.FindObject("rayPoint", transform).transform;
		}
	}
}
