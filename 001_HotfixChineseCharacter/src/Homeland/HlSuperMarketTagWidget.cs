/*
 * Handles a clickable tag that plays a click sound on press. On release it plays one of two fixed
 * voice clips: one when the tool name matches a string exactly, one when it contains another
 * string. Any other name goes to the proxy's ReadToolName. Init must run first, because it stores
 * the name and proxy and subscribes the down and up handlers. OnDispose unsubscribes the same two
 * handler objects.
 */
using static Hotfix.Audio;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class HlSuperMarketTagWidget : BaseWidget
	{
		
		string _toolName;
		private UGUIEventHandleData _clickDownData;
		private UGUIEventHandleData _clickUpData;
		private HlSuperMarketProxy _superMarketProxy;
		public BoxCollider boxCollider;
		protected HlSuperMarketTagWidget(Transform trans) : base(trans)
		{
		}

		public void Init(string toolName)
		{
			_toolName = toolName;
			boxCollider = transform.GetComponent<BoxCollider>();
			_superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
			// The handler data objects are kept in fields so OnDispose can unsubscribe exactly
			// these instances.
			_clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
			_clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
			gameObject.HandleUGUIEvent(_clickDownData);
			gameObject.HandleUGUIEvent(_clickUpData);
		}

		private void ClickDown(PointerEventData data)
		{
			 Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
		}

		private void ClickUp(PointerEventData data)
		{
			// The exact match is tested before the substring match, so a name meeting both
			// conditions plays the first clip.
			if (_toolName.Equals("买一送一"))
			{
				Voice.Play("homelandsupermarket.seg/audio/voice/vjld07132.ogg");
			}
			else if(_toolName.Contains("打折"))
			{
				Voice.Play("homelandsupermarket.seg/audio/voice/vjld07136.ogg");
			}
			else
			{
				_superMarketProxy.ReadToolName(_toolName);
			}
			
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			gameObject.UnHandleUGUIEvent(_clickDownData);
			gameObject.UnHandleUGUIEvent(_clickUpData);
		}
	}
}
