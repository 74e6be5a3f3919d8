/*
 * Mediator for the frame window that shows and hides a think box in answer to two notifications.
 * Showing hides every animal image and then enables only the one for the given LaiAnimalType. It
 * also plays a sound, pops the box's parent with a squash-and-stretch sequence, and then starts an
 * endless pulse on the box. Hiding kills that pulse and restores the box's scale. The image array
 * is filled in OnInitWidget from PhotoPic's children, so that must run before any show notice
 * arrives.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
	public class UI_Wnd_Frame0x6765Mediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_Frame0x6765Mediator";

		private readonly UI_Wnd_Frame0x6765View _view;
		public Image[] thinkAnimImgs;

		private Tween _putDownTween;
		public UI_Wnd_Frame0x6765Mediator(object viewComponent) : base(
			NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_Frame0x6765View;
		}

		public override List<string> ListenNotices()
		{
			var listNotificationInterests = new List<string>();
			listNotificationInterests.Add("interaction_0x6765cmds_show_think_box");
			listNotificationInterests.Add("interaction_0x6765cmds_hide_think_box");
			return listNotificationInterests;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "interaction_0x6765cmds_show_think_box":
				{
					// args[0] is unboxed as a LaiAnimalType, so the show notice must carry one as
					// its first argument.
					ShowThinkBox(true, (LaiAnimalType) args[0]);
					break;
				}

				case "interaction_0x6765cmds_hide_think_box":
				{
					ShowThinkBox(false);
					break;
				}

			}
		}
		 
		public void ShowThinkBox(bool isShow, LaiAnimalType animalType = LaiAnimalType.None)
		{
			if (!isShow)
			{
				_view.ThinkBox.SetActive(false);
				// Killing the box's tweens stops the looping pulse from the show callback before
				// the scale goes back to one; otherwise the pulse would overwrite the reset.
				_view.ThinkBox.transform.DOKill();
				_view.ThinkBox.transform.localScale = Vector3.one;
				return;
			}
			
			_view.ThinkBox.SetActive(true);
			// Every image is cleared first so that only the one picked below is left visible.
			for (int i = 0; i < thinkAnimImgs.Length; i++)
			{
				thinkAnimImgs[i].enabled = false;
			}
			
			ShowAnimalImage(animalType);
			Audio.Sound.Play("z_0x6765.seg/audio/sound/sfxcgxzlai12906.ogg");
			ThinkShowMethod(_view.ThinkBox.transform.parent, () =>
			{
				// With -1 loops and Yoyo, the scale swings between its start value and 1.2 every
				// second until DOKill runs on hide.
				_view.ThinkBox.transform.DOScale(Vector3.one * 1.2f,1f)
					.SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo).SetLink(_view.ThinkBox.gameObject);
			});
		}
		
		public void ThinkShowMethod(Transform tf, TweenCallback callback = null)
		{
			Transform scaleTarget = tf;
			// The parent starts at zero scale so the pop grows from nothing, and it is reset this
			// way on every show.
			scaleTarget.localScale = Vector3.zero;
			Vector3 originalScale = Vector3.one;

			// The sequence is built only on the first call and is kept alive by
			// SetAutoKill(false), so the callback captured then is the one that runs on every
			// later show. It runs 0.15 + 0.15 + 0.2 = 0.5 s, going to (1.15, 0.85, 1.15), then to
			// (0.9, 1.15, 0.9), then back to 1 with an OutBack overshoot.
			if (_putDownTween == null)
			{
				Sequence sequence = DOTween.Sequence().SetLink(tf.gameObject);
				sequence
					.Append(scaleTarget.DOScale(new Vector3(originalScale.x * 1.15f, originalScale.y * 0.85f, originalScale.z * 1.15f), 0.15f)
						.SetEase(Ease.Linear)
						.SetLink(tf.gameObject))
					.Append(scaleTarget.DOScale(new Vector3(originalScale.x * 0.9f, originalScale.y * 1.15f, originalScale.z * 0.9f), 0.15f)
						.SetEase(Ease.Linear)
						.SetLink(tf.gameObject))
					.Append(scaleTarget.DOScale(originalScale, 0.2f)
						.SetEase(Ease.OutBack)
						.SetLink(tf.gameObject))
					.SetAutoKill(false)
					.AppendCallback(() =>
					{
						callback?.Invoke();
					});
				
				_putDownTween = sequence;
			}
			
			// Pausing and then calling Goto(0, true) rewinds the kept sequence and plays it again
			// from the start.
			_putDownTween.Pause();
			_putDownTween.Goto(0, true);
		}

		public void ShowAnimalImage(LaiAnimalType animalType)
		{
			// None leaves every image hidden, so the box shows with no animal.
			if (animalType == LaiAnimalType.None)
			    return;
			// Fixed indices: Cat 0, Dog 1, Monkey 2, Rabbit 3 and Sheep 4, so PhotoPic needs at
			// least five children in that order.
			switch (animalType)
			{
				case LaiAnimalType.Cat:
				{
					thinkAnimImgs[0].enabled = true;
					break;
				}
				case LaiAnimalType.Dog:
				{
					thinkAnimImgs[1].enabled = true;
					break;
				}
				case LaiAnimalType.Monkey:
				{
					thinkAnimImgs[2].enabled = true;
					break;
				}
				case LaiAnimalType.Rabbit:
				{
					thinkAnimImgs[3].enabled = true;
					break;
				}
				case LaiAnimalType.Sheep:
				{
					thinkAnimImgs[4].enabled = true;
					break;
				}
			}
		}

		public override void OnInitData()
		{
		}

		public override void OnInitWidget()
		{
			// The array has one slot per PhotoPic child; a child with no Image component leaves
			// its slot null.
			thinkAnimImgs=new Image[_view.PhotoPic.transform.childCount];
			for (int i = 0; i < _view.PhotoPic.transform.childCount; i++)
			{
				thinkAnimImgs[i]=_view.PhotoPic.transform.GetChild(i).GetComponent<Image>();
			}
		}

		protected override void OnRegistered()
		{
			
		}

		protected override void OnRemoved()
		{
		}
	}
}
