/*
 * Runs the exam's question panel. OnInitData fetches UnitExamProxy and calls DrawInteractiveLogic.
 * OnInitWidget opens the combos window and hooks the fight mask's click. The show notice plays a
 * sound, stops voices, replaces the previous question widget with one chosen by the current
 * question type, and shows the mask. The hide notice hides the mask and the current widget. Mask
 * clicks go to the current widget, which decides when to hide or reshow the mask.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitExam
{
	public class UI_Wnd_UnitExamPanelMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_UnitExamPanelMediator";
		private readonly UI_Wnd_UnitExamPanelView _view;
		private UnitExamProxy _unitExamProxy = null;
		private List<UnitExamQuestionsBaseWidget> _examQuestions;
		private UnitExamQuestionsBaseWidget _currentQuestionWidget;
		private Transform _lastQuestionObj;
		private Tween _delayTween;

		public UI_Wnd_UnitExamPanelMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_UnitExamPanelView;
		}

		public override List<string> ListenNotices()
		{
			var notices = new List<string>();
			notices.Add("unitexamcmds_show_answer_panel");
			notices.Add("unitexamcmds_init_answer_panel");
			notices.Add("unitexamcmds_hide_answer_panel");
			return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "unitexamcmds_show_answer_panel":
					ShowQuest();
					break;
				case "unitexamcmds_init_answer_panel":
					break;
				case "unitexamcmds_hide_answer_panel":
					HideQuest();
					break;
			}
		}

		private void InitInteractive()
		{
			// The current question index from the proxy selects the type in QuestionType.
			UnitExamQuestionType type = _unitExamProxy.QuestionType[_unitExamProxy.GetCurrentQuetion()];
			if (_currentQuestionWidget != null)
			{
				// The previous widget is removed before a new one is added, so only one question
				// widget lives at a time.
				RemoveWidget(_currentQuestionWidget, false);
			}
			_currentQuestionWidget = null;
			// Each type picks its container in the view and a widget class. Several types share
			// UnitExamOptionWordWidget or UnitExamQuestSentencesWidget. A type with no case leaves
			// the widget null, and nothing is shown.
			switch (type)
			{
				case UnitExamQuestionType.看图识字:
					_lastQuestionObj = _view.Kan_tu_shi_zi.transform;
					_currentQuestionWidget = AddWidget<UnitExamOptionWordWidget>(_lastQuestionObj);
					break;
				case UnitExamQuestionType.听音辨字:
					_lastQuestionObj = _view.Ting_yin_bian_zi.transform;
					_currentQuestionWidget = AddWidget<UnitExamOptionWordWidget>(_lastQuestionObj);
					break;
				case UnitExamQuestionType.听音辫字判断:
					_lastQuestionObj = _view.Ting_yin_bian_zi_pan_duan_ti.transform;
					_currentQuestionWidget = AddWidget<UnitExamQuestJudgeWidget>(_lastQuestionObj);
					break;
				case UnitExamQuestionType.看图填词:
					_lastQuestionObj = _view.Kan_tu_tian_ci.transform;
					_currentQuestionWidget = AddWidget<UnitExamOptionWordWidget>(_lastQuestionObj);
					break;
				case UnitExamQuestionType.听音填词:
					_lastQuestionObj = _view.Ting_yin_tian_ci.transform;
					_currentQuestionWidget = AddWidget<UnitExamOptionWordWidget>(_lastQuestionObj);
					break;
				case UnitExamQuestionType.看图选词:
					_lastQuestionObj = _view.Kan_tu_xuan_ci.transform;
					_currentQuestionWidget = AddWidget<UnitExamOptionTermWidget>(_lastQuestionObj);
					break;
				case UnitExamQuestionType.听音选词:
					_lastQuestionObj = _view.Ting_yin_xuan_ci.transform;
					_currentQuestionWidget = AddWidget<UnitExamOptionTermWidget>(_lastQuestionObj);
					break;
				case UnitExamQuestionType.选字填句:
					_lastQuestionObj = _view.Xuan_zi_tian_ju.transform;
					_currentQuestionWidget = AddWidget<UnitExamQuestSentencesWidget>(_lastQuestionObj);
					break;
				case UnitExamQuestionType.选词填句:
					_lastQuestionObj = _view.Xuan_ci_tian_ju.transform;
					_currentQuestionWidget = AddWidget<UnitExamQuestSentencesWidget>(_lastQuestionObj);
					break;
			}
			if (_currentQuestionWidget != null)
			{
				// The type is set before Init and ShowQuest, since the shared widget classes serve
				// several types.
				_currentQuestionWidget.currentQuestionType = type;
				_currentQuestionWidget.Init();
				_currentQuestionWidget.ShowQuest();
			}
		}

		private void ShowQuest()
		{
			Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01063.ogg");
			Audio.Voice.StopAll();
			InitInteractive();
			_view.Fightmask.SetActive(true);
		}

		private void HideQuest()
		{
			_view.Fightmask.SetActive(false);
			// Assumes a show notice came first, so a widget exists.
			_currentQuestionWidget.HideQuest();
		}

		public override void OnInitData()
		{
			_unitExamProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");
			_unitExamProxy.DrawInteractiveLogic();
		}

		public override void OnInitWidget()
		{
			AppCore.UI.ShowAsync(Main.UIs.WndCombos);
			_view.Fightmask.OnClick(OnClickFightmask);
		}

		private void OnClickFightmask()
		{
			// The first callback hides the mask and the second reshows it. The widget chooses when
			// to call each one.
			_currentQuestionWidget?.OnClickFightmask(() =>
			{
				_view.Fightmask.SetActive(false);
			},
			() =>
			{
				_view.Fightmask.SetActive(true);
			});
		}

		protected override void OnRegistered()
		{

		}

		protected override void OnRemoved()
		{
			// Kill(false) stops the tween without jumping it to its end.
			_delayTween?.Kill(false);
		}
	}
}
