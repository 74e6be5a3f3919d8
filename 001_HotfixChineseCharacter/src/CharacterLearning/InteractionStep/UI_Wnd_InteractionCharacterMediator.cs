/*
 * Drives a single Chinese-character card for an interaction step in response to five PureMVC
 * notices: show a character large at the centre, hide it, shrink it to a side position, flash a
 * feedback colour, or change that side position. Init runs on registration, fixes the sizes,
 * colours and positions, and adds an outlined text widget, leaving the card hidden. _isCenter, set
 * by SetCharacter and cleared by MoveToSide, decides which feedback animation Feedback plays.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

// 生成工具自动生成的代码，请不要手动修改。

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
	public class UI_Wnd_InteractionCharacterMediator : ViewMediator
	{
		public new const string NAME = "UI_Wnd_InteractionCharacterMediator";
		private new readonly UI_Wnd_InteractionCharacterView _view;
		private float _bigSize;
		private float _smallSize;
		private Color _oriColor;
		private Color _feedbackColor;
		private Color _sideColor;
		private Vector2 _oriAnchoredPos;
		private Vector2 _sideAnchoredPos;
		private int _bigFontSize;
		private int _smallFontSize;
		private Tween _feedbackTween;
		/// <summary>
		/// True after SetCharacter and false after MoveToSide, so Feedback picks the centre or side
		/// animation.
		/// </summary>
		private bool _isCenter;
		private CharacterSetWidget _charactSet;
		public UI_Wnd_InteractionCharacterMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_InteractionCharacterView;
		}
		protected override void OnRegistered()
		{
			Init();
		}
		protected override void OnRemoved()
		{
			// The side pulse has auto-kill turned off, so it is killed here or it would stay in
			// DOTween.
			if(_feedbackTween!=null){
				_feedbackTween.Kill();
				_feedbackTween = null;
			}
		}
		public override List<string> ListenNotices()
		{
			List<string> ret = new List<string>();
			ret.Add("interactionstepcmds_set_interaction_character");
			ret.Add("interactionstepcmds_hide_interaction_character");
			ret.Add("interactionstepcmds_interaction_character_move_to_side");
			ret.Add("interactionstepcmds_interaction_character_feedback");
			ret.Add("interactionstepcmds_interaction_character_set_position");
			return ret;
		}
		/// <summary>
		/// args[0] must be a string for set_interaction_character and a boxed Vector2 for
		/// set_position, where the unboxing cast throws on any other type.
		/// </summary>
		public override void HandleNotices(string name, object[] args)
		{
			switch(name)
			{
				case "interactionstepcmds_set_interaction_character":
					SetCharacter(args[0] as string);
				break;
				case "interactionstepcmds_hide_interaction_character":
					Hide();
				break;
				case "interactionstepcmds_interaction_character_move_to_side":
					MoveToSide();
				break;
				case "interactionstepcmds_interaction_character_feedback":
					Feedback();
				break;
				case "interactionstepcmds_interaction_character_set_position":
					// Only stored here; it takes effect on the next MoveToSide.
					_sideAnchoredPos = (Vector2)args[0];
				break;
			}
		}
		public override void OnInitData()
		{
		}
		public override void OnInitWidget()
		{
		}
		/// <summary>
		/// The card ends up inactive, and SetCharacter does not show it again; only MoveToSide
		/// activates it.
		/// </summary>
		public void Init(){
			_view.CharacterCard.SetActive(true);
			_bigSize = 1f;
			_smallSize = 0.6f;
			_oriColor = new Color(0.764706f,0.3764706f,0.1647059f,1f);
			_feedbackColor = new Color(0.8490566f,0.2122642f,0.2122642f,1f);
			_sideColor = Color.black;
			_oriAnchoredPos = new Vector2(0f,-35f);
			_sideAnchoredPos = new Vector2(-370f,222f);
			_bigFontSize = 550;
			_smallFontSize = 400;
			_charactSet = AddWidget<CharacterSetWidget>(_view.Text__TMP_TextMeshProUGUI.transform);
			_charactSet.SetOutLineMode(0.3f,0.3f);
			_charactSet.SetOutLineColor(Color.white);
			_view.CharacterCard.SetActive(false);
		}
		private void Reset(){
			// Rewinds the reusable side pulse before DOKill stops the card's other tweens,
			// including the centre feedback sequence, whose target is this RectTransform.
			_feedbackTween?.Goto(0);
			_view.CharacterCard_RectTransform.DOKill();
			_view.CharacterCard_RectTransform.localScale = Vector3.one * _bigSize;
			_view.CharacterCard_RectTransform.anchoredPosition = _oriAnchoredPos;
			_view.Text__TMP_TextMeshProUGUI.color = _oriColor;
			_view.Text__TMP_TextMeshProUGUI.fontSize = _bigFontSize;
			_isCenter = true;
		}
		public void SetCharacter(string character){
			_view.Text__TMP_TextMeshProUGUI.text = character;
			Reset();
		}
		public void Feedback(){
			if(_isCenter == true){
				FeedbackOnCenter();
			}else{
				FeedbackOnSide();
			}
		}
		public void FeedbackOnCenter(){
			// Turns the text to the feedback red for one second and then back to the original
			// colour.
			Sequence sType = DOTween.Sequence();
			sType.AppendCallback(()=>{
				_view.Text__TMP_TextMeshProUGUI.color = _feedbackColor;
			}).AppendInterval(1f).AppendCallback(()=>{
				_view.Text__TMP_TextMeshProUGUI.color = _oriColor;
			}).SetLink(_view.CharacterCard).SetTarget(_view.CharacterCard_RectTransform);
		}
		public void FeedbackOnSide(){
			if(_feedbackTween==null){
				Sequence s = DOTween.Sequence();
				// Scales to 0.6 × 1.44 = 0.864 in 0.3 s; four yoyo loops grow and shrink twice
				// over 1.2 s, ending back at 0.6, and the text then turns black.
				s.Append(_view.CharacterCard_RectTransform.DOScale(_smallSize*1.44f,0.3f).SetLoops(4, LoopType.Yoyo))
				.InsertCallback(0f,()=>{
					_view.Text__TMP_TextMeshProUGUI.color = _feedbackColor;
				})
				.OnComplete(()=>{
					_view.Text__TMP_TextMeshProUGUI.color = _sideColor;
				})
				.SetEase(Ease.OutSine)
				.SetAutoKill(false)
				.Pause()
				.SetLink(_view.CharacterCard)
				.SetLink(_view.Text__TMP_TextMeshProUGUI.gameObject);
				_feedbackTween = s;
			}else{
				// On later calls, a running pulse is finished first, which fires OnComplete, so
				// the pulse is built only once and then reused.
				_feedbackTween.Complete(true);
			}
			// Plays from the start whether the sequence was just built or just completed.
			_feedbackTween.Goto(0f,true);
		}
		public void MoveToSide(){
			_view.Text__TMP_TextMeshProUGUI.fontSize = _smallFontSize;
			_view.Text__TMP_TextMeshProUGUI.color = Color.black;
			_view.CharacterCard_RectTransform.anchoredPosition = _sideAnchoredPos;
			// Starting at scale zero makes the card pop in to 0.6 over 0.3 s at its new side
			// position.
			_view.CharacterCard_RectTransform.localScale = Vector3.zero;
			_view.CharacterCard_RectTransform.DOScale(_smallSize,0.3f).SetLink(_view.CharacterCard);
			_isCenter = false;
			_view.CharacterCard.SetActive(true);
		}
		public void Hide(){
			if(null != _view.CharacterCard){
				_view.CharacterCard.SetActive(false);
			}
		}
	}
}
