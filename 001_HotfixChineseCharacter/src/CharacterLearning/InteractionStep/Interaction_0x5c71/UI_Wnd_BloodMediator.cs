/*
 * Mediates the blood bar window. It listens for init, update and hide notices, builds one heart
 * per point, and keeps the window placed over a followed scene transform. Init finds the
 * background, registers a per-frame Update, grows the background over 0.5 seconds, and only then
 * creates and fills the hearts, after which Update starts tracking. UpdateBlood moves the index
 * _bloodP up or down one heart at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ILRuntime.Redstone;
using App.Main;
using XPI;
using static XPI.Aud;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71
{
	public class UI_Wnd_BloodMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_BloodMediator";

		private readonly UI_Wnd_BloodView _view;
		private Transform _followTrans;
		private ITimeHandler _updateId;
		public  Image bloodBackGround;
		/// <summary>
		/// World-space offset added to the followed transform's position before it is projected to
		/// the screen.
		/// </summary>
		public  Vector3 offest = new Vector3(0.2f,-0.3f,0);
		/// <summary>
		/// Index of the last filled heart, with -1 meaning none. A plus step increments it before
		/// use; a minus step uses it and then decrements it.
		/// </summary>
		private int _bloodP = -1;
		private List<RawImage> _bloodFulls;
		private List<RawImage> _bloodEmptys;
		private bool _isBeginUpdatePos;
		private Camera _uiCam;
		private Camera _mainCam;
		private Vector3 _lastPos;

		public UI_Wnd_BloodMediator(object viewComponent)
			:base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_BloodView;
		}

		public override List<string> ListenNotices()
		{
			var ret = new List<string>();
			ret.Add("interaction_0x5c71cmds_init_blood_bar");
			ret.Add("interaction_0x5c71cmds_update_blood_bar");
			ret.Add("interaction_0x5c71cmds_hide_blood_bar");
			return ret;
		}

		public override void HandleNotices(string name, object[] args)
		{
			if (name == "interaction_0x5c71cmds_init_blood_bar")
			{
				// The argument order matches the init notice the evil controller sends: heart
				// count, heart width, transform to follow.
				var bloodNum = (int)args[0];
				var width = (float)args[1];
                _followTrans = (Transform)args[2];
				Init(bloodNum,width,_followTrans);
				return;
			}
			if (name == "interaction_0x5c71cmds_update_blood_bar")
			{
				var add = (bool)args[0];
				UpdateBlood(add);
				return;
			}
			if (name == "interaction_0x5c71cmds_hide_blood_bar")
			{
				HideBloodUI();
				return;
			}
		}

		private void Init(int bloodNum, float width,Transform parentTrans)
		{
			bloodBackGround = _view.transform.GetChild(0).GetComponent<Image>();
			_view.gameObject.SetActive(true);
			_bloodEmptys = new List<UnityEngine.UI.RawImage>();
			_bloodFulls = new List<UnityEngine.UI.RawImage>();
			_mainCam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
			_uiCam = AppCore.UI.uiCamera;
			_updateId = ChineseCharacterUtility.AddUpdate(_view.RefSObject, Update);
			// Projects the world point to the screen with the scene camera, then back into world
			// space with the UI camera, so the window sits over the target.
			_view.transform.position = _uiCam.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(parentTrans.position + offest));
			SetSizeDelta(bloodNum,width,() =>
			{  
				// Distance from the center to the first heart, which keeps the row centered. With
				// 5 hearts of width 32 (odd): (5-1)/2 × 32 = 64, giving hearts from -64 to 64.
				// With 4 (even): 16 + (2-1) × 32 = 48, giving -48, -16, 16, 48.
				float backX = bloodNum % 2 == 0 ? width / 2f + (bloodNum / 2 - 1) * width :  (bloodNum - 1) /2 * width;
				var offset = new Vector3(-backX,0,0);
				for (var i = 0; i < bloodNum; i++)
				{
					var temp = UnityEngine.Object.Instantiate(_view.Blood,_view.transform);
					temp.GetComponent<RectTransform>().anchoredPosition3D = i * new Vector3(width,0,0) + offset;
					temp.gameObject.SetActive(true);
					// Child 1 of each heart is its full image and child 0 is its empty image.
					_bloodFulls.Add(temp.GetChild(1).GetComponent<RawImage>());
					_bloodEmptys.Add(temp.GetChild(0).GetComponent<RawImage>());
				}
				// Calls UpdateBlood(true) once per heart, moving _bloodP from -1 to the last index
				// and hiding every empty image.
				for (var i = 0; i < _bloodEmptys.Count; i++)
				{
					UpdateBlood(true);
				}
				// Position tracking starts only once the hearts exist.
				_isBeginUpdatePos = true;
			});
		}

		private void SetSizeDelta(int bloodNum,float width,Action callBack)
		{
			// The background becomes hearts × width + 12.5 wide and 38 high; for example, 5 × 32 +
			// 12.5 = 172.5.
			bloodBackGround.rectTransform.DOSizeDelta(new Vector2(bloodNum * width + 12.5f,38),0.5f).SetEase(Ease.Linear).SetLink(bloodBackGround.gameObject).OnComplete(() =>
			{
				callBack?.Invoke();
			});
		}

		private void Update(float t)
		{
			if(_isBeginUpdatePos && _followTrans != null && _view != null && _view.transform != null)
			{
				Vector3 pos = _uiCam.ScreenToWorldPoint(_mainCam.WorldToScreenPoint((_followTrans? _followTrans.position : _lastPos) + offest));
				// z is set to 0 so the window stays on the UI plane, and the result is kept in
				// _lastPos.
				_view.transform.position = new Vector3(pos.x, pos.y, 0);
				_lastPos = _view.transform.position;
			}
		}

		/// <summary>
		/// 更新血条数
		/// </summary>
		public void UpdateBlood(bool isPlus)
		{
			if (isPlus)
			{
				_bloodP +=1;
				if(_bloodP > _bloodEmptys.Count)
				{
					return;
				}
				_bloodEmptys[_bloodP].gameObject.SetActive(false);
			}
			else
			{
				if(_bloodP < -1)
				{
					return;
				}
				// A minus step hides the full image at _bloodP, shows its empty image, then lowers
				// the index.
				_bloodFulls[_bloodP].gameObject.SetActive(false);
				_bloodEmptys[_bloodP].gameObject.SetActive(true);
				_bloodP -=1;
			}
		}
		public void HideBloodUI()
		{
			if ( _updateId != null)
			{
				// Cancelling the update stops position tracking before the window is hidden.
				ChineseCharacterUtility.CancelUpdate(_updateId);
			}
			_view.gameObject.SetActive(false);
		}

        public override void OnRemove()
        {
            base.OnRemove();
			((IDisposable)_view.RefSObject)?.Dispose();
        }
    }
}
