/*
 * One draggable jam option. Pressing enlarges it, and dragging it over a collider whose name
 * contains the target tag pours it onto the scene. The pour reparents the jam, places it by screen
 * aspect, and tells the caller which of three flavours to apply. NextLink then plays effects and
 * the pronunciation and finally requests the next candy. On TV, a click on the parent object
 * starts the same pour, and 0.5 s after Init the object is registered as a remote button, with
 * index 0 becoming the default focus.
 */
using System;
using System.Collections;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{

	public class OptionItem_Widget : OptionItemObjBaseWidget
	{
		protected override void Initialize()
		{
			base.Initialize();
			
			// Owns the coroutine that NextLink runs on; it is disposed in OnDispose.
			_refSObject = new SObjectInternal();
			
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			
			((IDisposable)_refSObject)?.Dispose();
			
		}
		
		private GameObject _characterEffect;
		private Action _changeBallCallBack;
		private Action<string> _changeThreeBallsTexture;
		private Action _candyNextCallBack;
		public const string AB = "z_0x51fa.seg/prefab/optionitem_one.prefab";
		private ISObject _refSObject;
		private Transform _jamTf;
		
		private Camera _camera;
		/// <summary>
		/// Set once the pour starts; it blocks further drags and stops UpMethod from restarting the
		/// tips.
		/// </summary>
		private bool _isEnter;
		private Action<LinkType> _startTipsCallBack;
		private Action<LinkType> _stopTipsCallBack;
		
		public void Init(Camera camera,GameObject characterEffect, Action changeBallCallBack,Action candyNextCallBack,Action<string> changeThreeBallsTexture,
			Action<LinkType> startTipsCallBack,Action<LinkType> stopTipsCallBack,int index)
		{
			_startTipsCallBack = startTipsCallBack;
			_stopTipsCallBack = stopTipsCallBack;
			_camera = camera;
			_jamTf = transform.GetChild(0);
			_candyNextCallBack = candyNextCallBack;
			_changeThreeBallsTexture = changeThreeBallsTexture;
			_changeBallCallBack = changeBallCallBack;
			_characterEffect = characterEffect;
			AddTVEnter();
			// Button registration waits 0.5 s. _buttonObj is set only by AddTVEnter, and both
			// helpers act only on TV.
			DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
			{
				BindTVButton();
				
				if (index == 0)
					SetDefaultTVButton();
			}).SetLink(gameObject);
			

		}

		GameObject _buttonObj;
		private void BindTVButton()
		{
			if (ChineseCharacterUtility.IsTV())
			{
				AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, _buttonObj);
				  
			}
		}

		private void SetDefaultTVButton()
		{
			if (ChineseCharacterUtility.IsTV())
			{
				AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, _buttonObj);
				RemoteControlManager.IsShowCursor = true;
 
			}
		}
		
		public void UnbindTVButton()
		{
			if (ChineseCharacterUtility.IsTV())
			{
				RemoteControlManager.IsShowCursor = false;
				AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, _buttonObj);
			}
		}
		
		public override void DownMethod()
		{
			base.DownMethod();
			_stopTipsCallBack?.Invoke(LinkType.倒果酱);
			// Press scale is 150, against the rest scale of 100 that UpMethod restores.
			_jamTf.localScale = Vector3.one * 150;
		}

		public override void UpMethod()
		{
			base.UpMethod();
			_jamTf.localScale = Vector3.one * 100;
			if (_isEnter)
			{
				return;
			}
			_startTipsCallBack?.Invoke(LinkType.倒果酱);
		}

		public override void DragMethod()
		{
			base.DragMethod();
			if (_isEnter)
			{
				return;
			}
			// Raycasts from the mouse on every drag frame; only the first matching hit starts the
			// pour, because DoAnimation sets _isEnter.
			var ray = _camera.ScreenPointToRay(UnityEngine.Input.mousePosition);
			if (Physics.Raycast(ray, out RaycastHit hit))
			{
				if (hit.collider.name.Contains("倒果酱")&&!_isEnter)
				{
					DoAnimation();
				}
			}
		}

		void DoAnimation()
		{
			_stopTipsCallBack?.Invoke(LinkType.倒果酱);
			_isEnter = true;
			// The flavour comes from the jam object's name; a name that matches neither of the
			// first two falls back to the third.
			if (_jamTf.name.Contains("奶油"))
			{
				_changeThreeBallsTexture?.Invoke("奶油");
			}
			else if (_jamTf.name.Contains("芒果"))
			{
				_changeThreeBallsTexture?.Invoke("芒果");
			}
			else
			{
				_changeThreeBallsTexture?.Invoke("巧克力");
			}
			AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
			_jamTf.DOKill();
			_jamTf.SetParent(_characterEffect.transform.parent.parent);
			_jamTf.localScale=Vector3.one*200;
			// The ratio has 0.05 subtracted first. 1920x1080 gives 1.728, which keeps scale 200 at
			// (130, 500). 1024x768 gives 1.283, which places it at (115, 400) with scale 170.
			// Ratios up to 1.05 take the portrait values. Ratios wider than about 1.83 match no
			// branch and keep the defaults.
			float aspectRatio = Screen.width / (float)Screen.height-0.05f;
            Vector3 localPos = new Vector3(130,500,-2.2085f);
            if (aspectRatio <= 1)
            {
                localPos.y = 310;
                localPos.x = 90;
                _jamTf.localScale=Vector3.one*135;
            }
            else if (aspectRatio <= 4f / 3f)
            {
                localPos.x = 115;
                localPos.y = 400;
                _jamTf.localScale=Vector3.one*170;
            }
            else if (aspectRatio <= 16f / 9f)
            {
	            _jamTf.localScale=Vector3.one*200;
            }
            _jamTf.DOLocalMove(localPos,0.5f).SetLink(_jamTf.gameObject);
            // NextLink starts only when the 0.5 s rotation completes.
            _jamTf.DOLocalRotate(new Vector3(-20, 180, -150), 0.5f)
	            .OnComplete((() =>
	            {
		            ChineseCharacterUtility.StartCor(_refSObject,NextLink());
	            })).SetLink(_jamTf.gameObject);
		}

		

		/// <summary>
		/// Effects show, then 0.5 s later the character appears with the ball change. After 2.5 s
		/// the effects hide and the jam drops to y -700 over 0.2 s before the next candy is
		/// requested.
		/// </summary>
		IEnumerator NextLink()
		{
			Audio.Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10405.ogg", false);
			var effectObj = _jamTf.GetChild(0).gameObject;
            App.Main.EffectManager.ShowHolders(effectObj.name, effectObj);
            yield return Coro.Wait(0.5f);
			ShowCharacterEffect();
			_changeBallCallBack?.Invoke();
			yield return Coro.Wait(2.5f);
			App.Main.EffectManager.HideHolders(effectObj.name, effectObj);
			_jamTf.DOLocalMoveY(-700,0.2f).OnComplete((() =>
			{
				_candyNextCallBack?.Invoke();
			})).SetLink(_jamTf.gameObject);
		}

		
		void ShowCharacterEffect()
		{
			_characterEffect.transform.localPosition = new Vector3(-0.84f, 0.52f, -0.174f);
			_characterEffect.transform.localScale = Vector3.one * 0.6f;
			// Turning the effect off then on makes it replay even if it was already active.
			_characterEffect.SetActive(false);
			_characterEffect.SetActive(true);
			AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
		}

		private void AddTVEnter()
		{
			if (ChineseCharacterUtility.IsTV())
			{
				// The parent object serves as both the click target and the remote-control button.
				_buttonObj = transform.parent.gameObject;
				_buttonObj.OnClick(DoAnimation);
			}
		}

		protected OptionItem_Widget(Transform transform) : base(transform) {}

		protected override void InitFinder()
		{
			base.InitFinder();
		}
		
	}
}
