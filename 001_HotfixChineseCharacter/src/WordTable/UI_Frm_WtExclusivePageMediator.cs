/*
 * Mediator for the 自选复习 page, a two-step flow between a word-selection panel and a question-type
 * panel. Registration starts a per-frame loop and shows the page at once. EnterSelfStep clears the
 * chosen words and question types in _commonProxy and lays the word panel out in front. The sure
 * button slides the word panel aside and brings the question panel forward, and the last-button
 * notice reverses this. _currnetPage records the step, which decides whether OnUpdate forwards
 * frames and how OnClosePage resets the panels. Each transition is bracketed by _proxy.OpenMask
 * and CloseMask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Babybus.CodingTools;

using Babybus.Evo.ScriptEngine;
using ILRuntime.Redstone;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.WordTable
{
	public class UI_Frm_WtExclusivePageMediator : ViewMediator
	{    
	    public const string NAME = "UI_Frm_WtExclusivePageMediator";
	    private readonly UI_Frm_WtExclusivePageView _view;
	    private WtExclusiveQuestionPanelWidget _questionPanel;
	    private AutoTableWordPanelWidget _wordPanel;
	    private WordTableProxy _proxy;
	    private WordTableCommonProxy _commonProxy;
	    private AnimationCurve _clickCurve;
	    private Transform[] _movePos;
	    private ExclusivePage _currnetPage;
	    private ITimeHandler _updateTimeHnadler;
	    
	    public UI_Frm_WtExclusivePageMediator(object viewComponent) : base(NAME, viewComponent)
	    {
			_view = viewComponent as UI_Frm_WtExclusivePageView;
		}
	    
	    public override void OnInitData()
	    {
		    _proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
		    _commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
			// The curve is looked up from CommonProxy's clickCurve key when ComplexData exists.
			// Otherwise it is a constant-0 curve, under which the press tween holds its start
			// scale but still completes after 0.2 s.
			_clickCurve = AppCore.ComplexData != null ? AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve) : AnimationCurve.Constant(0 , 1 , 0);
		}
		
		public override void OnInitWidget()
		{
			_questionPanel = AddWidget<WtExclusiveQuestionPanelWidget>(_view.QuestionPanel_Transform);
			_wordPanel = AddWidget<AutoTableWordPanelWidget>(_view.WordPanel_Transform);
			List<string> wordList = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordList(null);
			// exclusiveExerciseWords is the same list that EnterSelfStep and OnClosePage clear.
			_wordPanel.SetProxy(wordList,
				_proxy.skipWordList,
				_proxy.learnedWordsList,
				_proxy.unLearnedWordsList,
				_proxy.wrongWordsList,
				_commonProxy.exclusiveExerciseWords);
			
			_wordPanel.SetClickSureButton(OnClickSureButton);
			_wordPanel.Init(3 , 20 , "下一步");
			
			// Transform.Find returns null for a missing pos1, pos2 or pos3 child, and the later
			// .position reads would then throw. Slot [1] holds whichever panel is in front, while
			// [0] parks the question panel and [2] parks the word panel.
			_movePos = new Transform[3];
			_movePos[0] = _view.transform.Find("pos1");
			_movePos[1] = _view.transform.Find("pos2");
			_movePos[2] = _view.transform.Find("pos3");
		}
		
		protected override void OnRegistered()
		{
			_view.Self_Button.onClick.AddListener(OnClickSelfButton);
			// The handle is kept so OnRemoved can stop the loop. Showing the page here opens it as
			// soon as the mediator is registered.
			_updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, new Action<float>(OnUpdate), true);
			OnShowPage(WordTableProxy.WordTablePageType.自选复习);
	    }
	    
	    protected override void OnRemoved()
		{
			_view.Self_Button.onClick.RemoveAllListeners();
			if (_updateTimeHnadler != null)
			{
				// The null-conditionals keep teardown from throwing when the scene or its Time is
				// already gone.
				SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
			}
		}
	    
		public override List<string> ListenNotices()
		{
			List<string> notices = new List<string>();
			notices.Add("wordtablecmds_show_page");
			notices.Add("wordtablecmds_close_page");
			notices.Add("wordtablecmds_click_exclusive_last_button");
			notices.Add("wordtablecmds_click_exclusive_question_button");
			notices.Add("wordtablecmds_download_question_panel_verify");
			notices.Add("wordtablecmds_download_system_button_verify");
			notices.Add("networkstatuscmds_network_disconnected");
			return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			if (name == "wordtablecmds_show_page")
			{
				var page = (WordTableProxy.WordTablePageType)args[0];
				OnShowPage(page);
				return;
			}
			
			if (name == "wordtablecmds_close_page")
			{
				var page = (WordTableProxy.WordTablePageType)args[0];
				OnClosePage(page);
				return;
			}
			
			if (name == "wordtablecmds_click_exclusive_last_button")
			{
				OnClickLastButton();
				return;
			}
			
			if (name == "wordtablecmds_click_exclusive_question_button")
			{
				// The question button is shown only with at least one chosen type: 0 types hides
				// it, 1 or more shows it.
				_questionPanel.ShowOrHideButton(_commonProxy.exclusiveExerciseQuestionTypes.Count >= 1);
				return;
			}
			
			if (name == "wordtablecmds_download_question_panel_verify")
			{
				_questionPanel.StartDownload();
				return;
			}
			
			if (name == "networkstatuscmds_network_disconnected")
			{
				// The null-conditional keeps a disconnect from throwing if this arrives before
				// _questionPanel exists.
				_questionPanel?.StopDownload();
			}
		}
		
		private void OnUpdate(float t)
		{
			// _wordPanel gets frames only during the 选汉字 step.
			if(_currnetPage == ExclusivePage.选汉字)
				_wordPanel.OnUpdate();
		}
		
		private void EnterSelfStep()
		{
			//立刻刷新 避免延迟时间点击会有问题
			_commonProxy.exclusiveExerciseWords.Clear();
			// Clearing the selections first means a restart never carries over earlier choices.
			_commonProxy.exclusiveExerciseQuestionTypes.Clear();
			
			_proxy.OpenMask();
			_view.ExclusiveTypeObj.SetActive(false);
			_view.Mask.SetActive(true);
			_view.WordPanel_Transform.gameObject.SetActive(true);
			_view.QuestionPanel_Transform.gameObject.SetActive(true);
			//设置初始位置
			var wordPos = _view.WordPanel_Transform.position;
			// The word panel takes x from pos2 and z from pos1 but keeps its own y, so only its
			// horizontal slot changes.
			_view.WordPanel_Transform.position = new Vector3(_movePos[1].position.x ,
				wordPos.y , _movePos[0].position.z);
			_view.WordPanel_Transform.localScale = Vector3.one;
			_view.QuestionPanel_Transform.position = _movePos[0].position;
			_view.QuestionPanel_Transform.localScale = Vector3.one * 0.8f;
			_wordPanel.ShowReady();
			_wordPanel.ShowOrHideButton(false);
			// Later siblings draw on top in uGUI, so this puts the word panel over the question
			// panel.
			_view.WordPanel_Transform.SetAsLastSibling();
			SendNotification("wordtablecmds_back_button_new_parent", _view.transform);
			_currnetPage = ExclusivePage.选汉字;
			_wordPanel.ShowOrHideButton(true);
			_proxy.CloseMask();
		}
		
		private void OnShowPage(WordTableProxy.WordTablePageType pageType)
		{
			if (pageType != WordTableProxy.WordTablePageType.自选复习)
				return;

			// The step is set before EnterSelfStep, which sets it again.
			_currnetPage = ExclusivePage.选汉字;
			_view.gameObject.SetActive(true);
			
			SendNotification("wordtablecmds_back_button_new_parent", _view.transform);
			EnterSelfStep();
		}
		
		private void OnClosePage(WordTableProxy.WordTablePageType pageType)
		{
			if (pageType != WordTableProxy.WordTablePageType.自选复习)
				return;
			
			_view.gameObject.SetActive(false);
			// The reset depends on the current step. At 练习类型 only the selections are cleared. At
			// the other two steps both panels are reset, and Mask is hidden and restacked above
			// both panels. Only 选汉字 also triggers the word panel's search-mask click.
			if (_currnetPage == ExclusivePage.练习类型)
			{
				_commonProxy.exclusiveExerciseWords.Clear();
				_commonProxy.exclusiveExerciseQuestionTypes.Clear();
			}
			else if (_currnetPage == ExclusivePage.选汉字)
			{
				//如果关闭的时候在选汉字界面 
				//设置位置并且进行完全回退
				_wordPanel.SetDafaultState(false);
				_questionPanel.SetDafaultState();
				
				_view.Mask.SetActive(false);
				_view.QuestionPanel_Transform.SetAsLastSibling();
				_view.WordPanel_Transform.SetAsLastSibling();
				_view.Mask.transform.SetAsLastSibling();
				_wordPanel.OnClickSearchMaskButton();
			}
			else if (_currnetPage == ExclusivePage.选题型)
			{
				_questionPanel.SetDafaultState();
				_wordPanel.SetDafaultState(false);
				
				_view.Mask.SetActive(false);
				_view.QuestionPanel_Transform.SetAsLastSibling();
				_view.WordPanel_Transform.SetAsLastSibling();
				_view.Mask.transform.SetAsLastSibling();
			}
			// Every close ends at 练习类型, so a second close in a row only clears the selections.
			_currnetPage = ExclusivePage.练习类型;
			SendNotification("wordtablecmds_back_button_original_parent");
		}
		
		private void OnClickSelfButton()
		{
			// The click gate and the press tween both use 0.2 s. EnterSelfStep runs when the tween
			// completes, and SetLink ties the tween's life to the button object.
			if (!_proxy.IsInClickTime(0.2f))
				return;
			
			_view.Self_Button.transform.DOScale(1.05f , 0.2f)
				.SetEase(_clickCurve)
				.SetLink(_view.Self_Button.gameObject)
				.OnComplete(EnterSelfStep);
		}
		
		// 返还
		private void OnClickLastButton()
		{
			// The mask stays up until the 0.6 s move finishes and CloseMask runs in its
			// OnComplete.
			_proxy.OpenMask();
			
			_questionPanel.ShowOrHideButton(false);
			_wordPanel.ShowOrHideButton(false);
			// The 0.3 s timeout is halfway through the 0.6 s tweens. It restacks so the word panel
			// ends in front with Mask just below it.
			SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, new Action(() => {
				_view.Mask.transform.SetAsLastSibling();
				_view.WordPanel_Transform.SetAsLastSibling();
				SendNotification("wordtablecmds_back_button_new_parent", _view.transform);
			}) , 0.3f , true);
			_view.QuestionPanel_Transform.DOMove(_movePos[0].position , 0.6f)
				.SetLink(_view.QuestionPanel_Transform.gameObject);
			_view.QuestionPanel_Transform.DOScale(Vector3.one * 0.8f , 0.6f)
				.SetLink(_view.QuestionPanel_Transform.gameObject);
			_view.WordPanel_Transform.DOScale(Vector3.one , 0.6f)
				.SetLink(_view.WordPanel_Transform.gameObject);
			// All four tweens run 0.6 s, so this one's OnComplete marks the end of the transition
			// and returns the step to 选汉字.
			_view.WordPanel_Transform.DOMoveX(_movePos[1].position.x , 0.6f)
				.SetLink(_view.WordPanel_Transform.gameObject)
			.OnComplete(() => {
				_currnetPage = ExclusivePage.选汉字;
				_wordPanel.ShowOrHideButton(true);
				_proxy.CloseMask();
			});
		}
		
		// 完成->下一页
		private void OnClickSureButton()
		{
			_proxy.OpenMask();
			_wordPanel.CloseSelectedPanel(false);
			_wordPanel.ShowOrHideButton(false);
			_questionPanel.ShowOrHideButton(false);
			SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, new Action(() => {
				_view.Mask.transform.SetAsLastSibling();
				_view.QuestionPanel_Transform.SetAsLastSibling();
				SendNotification("wordtablecmds_back_button_new_parent", _view.transform);
			}) , 0.3f , true);
			// This mirrors OnClickLastButton: the word panel moves to pos3 at 0.8 scale while the
			// question panel moves to pos2 at full scale, and the 0.3 s restack brings the
			// question panel to the front.
			_view.WordPanel_Transform.DOMoveX(_movePos[2].position.x , 0.6f)
				.SetLink(_view.WordPanel_Transform.gameObject);
			_view.WordPanel_Transform.DOScale(Vector3.one * 0.8f , 0.6f)
				.SetLink(_view.WordPanel_Transform.gameObject);
			_view.QuestionPanel_Transform.DOScale(Vector3.one , 0.6f)
				.SetLink(_view.QuestionPanel_Transform.gameObject);
			_view.QuestionPanel_Transform.DOMove(_movePos[1].position , 0.6f)
				.SetLink(_view.QuestionPanel_Transform.gameObject)
			.OnComplete(() => {
				_currnetPage = ExclusivePage.选题型;
				_questionPanel.ShowOrHideButton(true);
				_proxy.CloseMask();
			});
		}
		
		/// <summary>
		/// The enum's default value, 练习类型, is also the state after any close. 选汉字 means the word
		/// panel is in front, and 选题型 means the question panel is in front.
		/// </summary>
		private enum ExclusivePage
		{
			练习类型,
			选汉字,
			选题型,
		}
    }//class
}
