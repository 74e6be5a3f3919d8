/*
 * Places the interaction's dragon and star objects into the end-show window and animates them in.
 * OnInitData reads the window data as a Transform followed by a List<DuoStarItem>. SetGameOverShow
 * moves them to layer 5, Unity's built-in UI layer, reparents them under the view's Dragon and
 * Stars objects, and scales them up over time seconds.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
	public class UI_Wnd_EndShowMediator : ViewMediator 
	{
		public const string NAME = "UI_Wnd_EndShowMediator";
		readonly UI_Wnd_EndShowView _view;
		
		public UI_Wnd_EndShowMediator(object viewComponent) : base(NAME, viewComponent) 
		{ 
			_view = viewComponent as UI_Wnd_EndShowView;
		}
		public override List<string> ListenNotices()
		{ 
			// Returning null means the mediator listens to no notices.
			return null;
		}
		public override void HandleNotices(string name, object[] args) 
		{
		}
		
		public override void OnInitData()
		{
			// Skipped when the window opens with no data. Otherwise both entries are required and
			// must have these types, or the casts throw.
			if (_view.data.Length != 0)
			{
				SetGameOverShow((Transform)_view.data[0],(List<DuoStarItem>)_view.data[1]);
			}
		}
		
		public void SetGameOverShow(Transform dragon, List<DuoStarItem> stars, float time = 0.2f)
		{
			ChineseCharacterUtility.ChangeLayer(dragon, 5);
			dragon.SetParent(_view.Dragon.transform);
			dragon.localEulerAngles = Vector3.zero;
			dragon.localPosition = Vector3.zero;
			Vector3 vector= new Vector3(-300,300,300);
			Transform starTF= _view.Stars.transform;
			for (var i = 0; i < stars.Count; i++)
			{
				ChineseCharacterUtility.ChangeLayer(stars[i].transform, 5);
				// Star i goes under child i of Stars, so Stars needs at least stars.Count
				// children.
				stars[i].transform.SetParent(starTF.GetChild(i));
				stars[i].transform.localPosition = Vector3.zero;
				stars[i].transform.localEulerAngles = Vector3.zero;
				// Existing tweens are stopped without jumping to their end, so the new scale
				// starts from the current size. The negative x scale mirrors each star
				// horizontally.
				stars[i].transform.DOKill(false);
				
				stars[i].transform.DOScale(vector, time).SetLink(stars[i].gameObject);
			}
			Audio.Sound.Play("z_0x591a.seg/audio/sound/sfxcgxzduo08903.ogg");
			dragon.DOKill(false);
			dragon.DOScale(new Vector3(230, 230, 230), time).SetLink(dragon.gameObject);
		}
		
		public override void OnInitWidget() 
		{
		}
		protected override void OnRegistered() { }
		protected override void OnRemoved() { }
	}
}
