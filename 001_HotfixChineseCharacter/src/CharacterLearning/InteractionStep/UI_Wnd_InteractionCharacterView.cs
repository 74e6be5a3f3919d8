/*
 * Window view for the interaction character prefab named by AB. InitFinder looks up the card
 * object and its TextMeshPro child and caches their components, and InitMediator creates the
 * mediator that animates them. The mediator reads these properties only after InitFinder has
 * filled them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PureMVC.Patterns;
using DG.Tweening;

// 生成工具自动生成的代码，请不要手动修改。

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
	public class UI_Wnd_InteractionCharacterView : WindowView
	{
		public new const string AB = "interactionstep.seg/prefab/ui_wnd_interactioncharacter.prefab";
		public GameObject CharacterCard{get;private set;}
		public RectTransform CharacterCard_RectTransform{get;private set;}
		public GameObject Text__TMP{get;private set;}
		public TextMeshProUGUI Text__TMP_TextMeshProUGUI{get;private set;}
		protected override void InitMediator()
		{
			UI_Wnd_InteractionCharacterMediator mediator = new UI_Wnd_InteractionCharacterMediator(this);
			PureMVCUtil.InitViewMediator(this,mediator);
		}
		protected override void InitFinder()
		{
			CharacterCard = BaseView.FindObject("CharacterCard",transform);
			CharacterCard_RectTransform = CharacterCard.GetComponent<RectTransform>();
			// The path is relative to this window, and the child sits under CharacterCard.
			Text__TMP = BaseView.FindObject("CharacterCard/Text (TMP)",transform);
			Text__TMP_TextMeshProUGUI = Text__TMP.GetComponent<TextMeshProUGUI>();
		}
	}
}
