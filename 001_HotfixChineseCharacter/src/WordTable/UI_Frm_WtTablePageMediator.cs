/*
 * Drives the word-table page: it reacts to "wordtablecmds_" and download notifications, sizes the
 * table to the safe area, and switches grade through three title buttons. Setup runs in order:
 * OnInitData reads the proxy and UI root scale, OnInitWidget builds the table, download tip and
 * title widgets, and the game_begin notice then binds TV input, lays out the table, selects the
 * current grade, shows the table and starts a per-frame loop. The current grade lives in
 * WordTableProxy and is written by title clicks and searches. On TV builds the title buttons are
 * also registered with a remote-control list and driven by press and release events.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.WordTable
{
	public class UI_Frm_WtTablePageMediator : ViewMediator
	{
		public const string NAME = "UI_Frm_WtTablePageMediator";

		private readonly UI_Frm_WtTablePageView _view;

		private AllDownloadTipWidget _allDownload;

		private WtTitleTypeButtonWidget[] _titleButtons;
		private WtTableWidget _table;

		private WordTableProxy _proxy;

		private List<GameObject> _buttons = new List<GameObject>();
		
		/// <summary>
		/// Handle of the frame loop added in AddListener; it stays null until game begin, and
		/// OnRemoved removes it only when it is set.
		/// </summary>
		private ITimeHandler _updateTimeHnadler;

		private bool _isShow;
		private WtWordWidget _searchWord;

		/// <summary>
		/// Set by OnGameBegin when the safe area is narrower than the table, which turns on the
		/// per-frame realignment in OnUpdate.
		/// </summary>
		private bool _isShort;
		/// <summary>
		/// Records that the Title row was shifted left, so OnUpdate knows to restore it once the
		/// overlap ends.
		/// </summary>
		private bool _isTitleOut;
		/// <summary>
		/// The table's world position, with x kept equal to the safe area's x while _isShort.
		/// </summary>
		private Vector3 _tempPos;

		/// <summary>
		/// The right-hand button container received through wordtablecmds_send_right_buttons and
		/// used in the overlap test.
		/// </summary>
		private RectTransform _right;

		/// <summary>
		/// UI root x scale, used to turn sizeDelta and the 444 offset into world units so they
		/// compare with world positions.
		/// </summary>
		private float _temp;
		
		public UI_Frm_WtTablePageMediator(object viewComponent) : base(NAME, viewComponent)
		{
			this._view = viewComponent as UI_Frm_WtTablePageView;
		}

		protected sealed override void OnRegistered()
		{
			
		}

		protected override void OnRemoved()
		{
			// Removes the listeners added in AddListener; the null-conditional calls cover a scene
			// or timer that is already gone.
			_view.SearchMaskButton.onClick.RemoveAllListeners();
			_view.SearchWordButton.onClick.RemoveAllListeners();
			_view.SkipTip_Button.onClick.RemoveAllListeners();
			if (_updateTimeHnadler != null)
			{
				SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
			}
		}

		public sealed override List<string> ListenNotices()
		{
			List<string> notices = new List<string>();
			notices.Add("wordtablecmds_game_begin");
			notices.Add("wordtablecmds_open_search_mask");
			notices.Add("wordtablecmds_search_word_other_stage");
			notices.Add("wordtablecmds_click_table_menu_button");
			notices.Add("wordtablecmds_show_page");
			notices.Add("wordtablecmds_close_page");
			notices.Add("wordtablecmds_refresh_table");
			notices.Add("wordtablecmds_save_table_state");
			notices.Add("wordtablecmds_click_skip");
			notices.Add("wordtablecmds_table_to_study_window");
			notices.Add("wordtablecmds_show_all_download_tip");
			notices.Add("wordtablecmds_send_right_buttons");
			notices.Add("wordtablecmds_download_wrong_verify");
			notices.Add("appcmd_hide_download_view");
			notices.Add("appcmd_finish_download_view");

			notices.Add("wordtablecmds_tv_choose_all_type");
			notices.Add("wordtablecmds_tv_choose_current_stage");

			return notices;
		}

		public sealed override void HandleNotices(string name, object[] args)
		{
			// A return inside this switch also skips HandleNoticesOnTV, which only reacts to the
			// two tv_ notices and so loses nothing.
			switch (name)
			{
				case "wordtablecmds_game_begin":
					// TV binding runs first, so the title buttons are registered before
					// OnGameBegin selects one.
					BindTVButton();

					OnGameBegin();
					break;

				case "wordtablecmds_open_search_mask":
					// args[0] is the page type and args[1] the tapped WtWordWidget; the search
					// button is moved onto that word so a second tap reaches it through
					// OnClickSearchWordButton.
					if ((WordTableProxy.WordTablePageType)args[0] != WordTableProxy.WordTablePageType.字表)
					{
						return;
					}
					_view.SearchMaskButton.gameObject.SetActive(true);
					
					_searchWord = (WtWordWidget)args[1];
					_view.SearchWordButton.transform.position = _searchWord.transform.position;
					break;
				
				case "wordtablecmds_search_word_other_stage":
					OnSearchOtherStage((string)args[0], (GradeType)args[1]);
					break;

				case "wordtablecmds_click_table_menu_button":
					_table.OnTypeButtonClick((WordType)args[0]);
					break;

				case "wordtablecmds_show_page":
					OnShowPage((WordTableProxy.WordTablePageType)args[0]);
					break;
				case "wordtablecmds_close_page":
					OnClosePage((WordTableProxy.WordTablePageType)args[0]);
					break;

				case "wordtablecmds_refresh_table":
					_table.RefreshTable();
					break;

				case "wordtablecmds_save_table_state":
					_table.SaveTableState();
					break;
				
				case "wordtablecmds_click_skip":
					OnClickSkipTipBackButton();
					break;
				
				case "wordtablecmds_table_to_study_window":
					// Ignored until the table has initialised and while another page type is
					// current.
					if (_table == null || !_table.hasInit || _proxy.currentPageType != WordTableProxy.WordTablePageType.字表)
					{
						return;
					}

					// If the study page already exists it is only told which word and word type to
					// show; otherwise it is loaded first.
					if (AppCore.UI.Exists(Main.UIs.WndWtStudyPage))
					{
						AppCore.Facade.SendNotification("wordtablecmds_show_study_window", (string)args[0], _table.tableInfo.wordType);
						return;
					}
					LoadStudyWindowPage((string)args[0]);
					
					break;

				case "wordtablecmds_show_all_download_tip":
					if (_proxy.isTV)
					{
						return;
					}
					UnBindTitleButton();
					_allDownload.Show();
					break;

				case "wordtablecmds_send_right_buttons":
					_right = (RectTransform)args[0];
					// Overlap test: the Title's right edge (position plus half its scaled width)
					// against the right buttons' x minus 444 scaled. For example, with _temp 0.01,
					// Title x 2 and width 600, 2 + 3 = 5 exceeds 8 − 4.44 = 3.56 when the buttons
					// sit at x 8, so Title shifts left by the safe area's local offset.
					if (_isShort && _view.Title_RectTransform.position.x + _view.Title_RectTransform.sizeDelta.x * 0.5f * _temp >
						_right.position.x - 444 * _temp)
					{
						Vector3 temp = _view.Title_RectTransform.position;
						temp.x -= Mathf.Abs(_view.Safe_RectTransform.localPosition.x);
						_view.Title_RectTransform.position = temp;
						_isTitleOut = true;
					}
					break;
				
				case "wordtablecmds_download_wrong_verify":
					_table.wrongReview.StartDownload();
					break;
				
				case "appcmd_hide_download_view":
					_table.wrongReview.OnHideMapDownloadView();
					break;
				
				case "appcmd_finish_download_view":
					_table.wrongReview.OnFinishMapDownloadView();
					break;
			}

			HandleNoticesOnTV(name, args);
		}

		public sealed override void OnInitData()
		{
			_proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");

			_temp = AppCore.UI.UIRoot.transform.localScale.x;
		}

		public sealed override void OnInitWidget()
		{
			_table = AddWidget<WtTableWidget>(_view.TableObj.transform);
			
			var obj = _view.transform.Find("全部下载");
			_allDownload = AddWidget<AllDownloadTipWidget>(obj);
			_allDownload.SetCallback(OnClickAllDownload, () =>
			{
				BindTitleButton();
				ChineseCharacterUtility.SetTVDefault(_proxy.tvName, _titleButtons[0].gameObject);
			});

			// Title child 0 is skipped and children 1 to 3 fill slots 0 to 2, so the array order
			// follows the hierarchy order.
			_titleButtons = new WtTitleTypeButtonWidget[3];
			for (int i = 0; i < _view.Title_RectTransform.childCount; i++)
			{
				if (i == 0)
				{
					continue;
				}

				_titleButtons[i - 1] = AddWidget<WtTitleTypeButtonWidget>(_view.Title_RectTransform.GetChild(i));
				_titleButtons[i - 1].Init(OnClickTitleButton);
			}
			
			// 所有按钮左移 30px
			if ((float)Screen.width / Screen.height < 1.2f)
			{
				_view.Title_RectTransform.anchoredPosition -= new Vector2(30f, 0);
			}
		}

		private void OnGameBegin()
		{
			_isShow = true;
			// The 10-unit margin stops a near-equal width from counting as short; with a safe
			// width of 1000 and a table of 1200, 1000 < 1190, so the table is narrowed to 1000.
			if (_view.Safe_RectTransform.rect.width < _table.tableRectTran.rect.width - 10)
			{
				_isShort = true;
				// 这里做了自动缩进的功能
				_table.tableRectTran.sizeDelta = new Vector2(_view.Safe_RectTransform.rect.width, _table.tableRectTran.sizeDelta.y);
				
				_tempPos = _table.tableRectTran.position;
				_tempPos.x = _view.Safe_RectTransform.position.x;
				_table.tableRectTran.position = _tempPos;

				// The short layout passes 8 to WordInfoProxy.Init and the full layout passes 9.
				AppCore.Facade.GetProxy<WordInfoProxy>("WordInfoProxy").Init(8);
			}
			else
			{
				_isShort = false;
				AppCore.Facade.GetProxy<WordInfoProxy>("WordInfoProxy").Init(9);
			}
			
			var grade = _proxy.currentGrade;
			SelectTitleButton(grade);

			var commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
			// Only this path locates the studying word and plays the grade voice, after a 0.1 s
			// timeout; the other path just shows the grade.
			if (!commonProxy.isBackFromSpite && commonProxy.studyWord == null)
			{ 
				// 从图鉴打开
				_table.Init();
				_table.ShowReady(grade);
				
				SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, _table.LocateWord(_proxy.studyingWord, true));
				
				SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
				{
					PlayTypeVoice(grade);
				}, 0.1f, true);
				
			}
			else
			{
				// 从插图或跳字表打开
				_table.Init();
				_table.ShowReady(grade);
			}
			
			// Listeners and the frame loop start only here, after _table and _tempPos are laid
			// out, since OnUpdate reads both.
			AddListener();
			ShowSkipTip();
		}

		private void OnShowPage(WordTableProxy.WordTablePageType pageType)
		{
			if (pageType != WordTableProxy.WordTablePageType.字表)
			{
				return;
			}

			if (_isShow)
			{
				return;
			}

			_view.gameObject.SetActive(true);
			_isShow = true;
		}

		private void OnClosePage(WordTableProxy.WordTablePageType pageType)
		{
			if (pageType != WordTableProxy.WordTablePageType.字表)
			{
				return;
			}
			_view.gameObject.SetActive(false);
			_isShow = false;
		}

		private void OnUpdate(float t)
		{
			if (!_isShow)
			{
				return;
			}
			// The frame loop can still fire after the mediator is destroyed, so this check keeps
			// it off torn-down widgets.
			if (Destroyed)
			{
				return;
			}

			_table.OnUpdate();
			
			// Runs only when the safe area has moved since the last frame, then re-pins the table
			// and re-runs the Title overlap test.
			if (_isShort && _view.Safe_RectTransform.position.x != _tempPos.x)
			{
				_tempPos.x = _view.Safe_RectTransform.position.x;
				_table.tableRectTran.position = _tempPos;

				if (_view.Title_RectTransform.position.x + _view.Title_RectTransform.sizeDelta.x * 0.5f * _temp >
					_right.position.x - 444 * _temp)
				{
					Vector3 temp = _view.Title_RectTransform.position;
					temp.x -= Mathf.Abs(_view.Safe_RectTransform.localPosition.x);
					_view.Title_RectTransform.position = temp;
					_isTitleOut = true;
				}
				else if(_isTitleOut)
				{
					Vector3 temp = _view.Title_RectTransform.position;
					// Restoring sets the Title's world x to 0 rather than undoing the earlier
					// offset.
					temp.x = 0;
					_view.Title_RectTransform.position = temp;
					_isTitleOut = false;
				}
			}
		}

		private void PlayTypeVoice(GradeType gradeType)
		{
			switch (gradeType)
			{
				// Grades outside the three listed play nothing.
				default:
					return;
				case GradeType.识字启蒙:
					Audio.Voice.PlayAsync("_com/audio/voice/vhzty00005.ogg", Token, false);
					break;
				case GradeType.识字基础:
					Audio.Voice.PlayAsync("_com/audio/voice/vhzty00006.ogg", Token, false);
					break;
				case GradeType.识字拓展:
					Audio.Voice.PlayAsync("_com/audio/voice/vhzty00007.ogg", Token, false);
					break;
			}
		}

		private void SelectTitleButton(GradeType gradeType)
		{
			for (int i = 0; i < _titleButtons.Length; i++)
			{
				// Exactly one button is selected when the grade matches one of them; if none
				// matches, all three are unselected.
				if (_titleButtons[i].gradeType == gradeType)
				{
					_titleButtons[i].Select();
				}
				else
				{
					_titleButtons[i].Unselect();
				}
			}
		}

		private void AddListener()
		{
			_view.SearchMaskButton.onClick.AddListener(OnClickSearchMaskButton);
			_view.SearchWordButton.onClick.AddListener(OnClickSearchWordButton);
			_view.SkipTip_Button.onClick.AddListener(OnClickSkipTipBackButton);

			_updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
		}
		
		private void OnClickTitleButton(GradeType gradeType)
		{
			if (!_proxy.IsCanClickOnTV())
			{
				return;
			}

			// Clicking the grade already shown does nothing, so it does not replay the voice or
			// reset the table.
			if (_proxy.currentGrade == gradeType)
			{
				return;
			}

			_proxy.autoWord = null;

			_allDownload.Hide();

			_proxy.currentGrade = gradeType;
			SelectTitleButton(gradeType);
			PlayTypeVoice(gradeType);
			// The table's state is reset before ShowReady, unlike OnSearchOtherStage, which keeps
			// it and searches straight away.
			_table.ReSetDefaultState();
			_table.ShowReady(gradeType);
		}

		private void OnClickSearchMaskButton()
		{
			_view.SearchMaskButton.gameObject.SetActive(false);
			_table.OnClickSearchMaskButton();
		}
		
		private void OnClickSearchWordButton()
		{
			if (_searchWord == null)
			{
				return;
			}
			// The stored widget is used once and then cleared, so a repeated tap cannot reach it
			// again.
			_searchWord.OnClickCallBack();
			_searchWord = null;
			_view.SearchMaskButton.gameObject.SetActive(false);
			_table.OnClickSearchMaskButton();
		}
		
		public void OnSearchOtherStage(string word, GradeType grade)
		{
			_proxy.currentGrade = grade;
			SelectTitleButton(grade);
			_table.ShowReady(grade);
			_table.SearchByWord(word);
		}
		
		private void OnClickSkipTipBackButton()
		{
			if (_view.SkipTip.activeSelf)
			{
				_view.SkipTip.SetActive(false);
			}
			SendNotification("wordtablecmds_close_skip_tip");
		}
		
		private void OnClickAllDownload()
		{
			_proxy.autoWord = null;
			SendNotification("wordtablecmds_start_download_all");
		}
		
		private void ShowSkipTip()
		{
			var commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
			// The tip appears only on the path that opens from the picture book and only once; TV
			// builds mark it shown without displaying it.
			if (commonProxy.isBackFromSpite || commonProxy.studyWord != null)
			{
				return;
			}
			var guideProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
			if (guideProxy.HasShowSkipTip)
			{
				return;
			}

			if (_proxy.isTV)
			{
				guideProxy.HasShowSkipTip = true;
				return;
			}
			_view.SkipTip.SetActive(true);
			// For the first 0.5 s the panel is transparent and ignores clicks; after that it turns
			// a translucent dark colour, is announced and is recorded as shown.
			_view.SkipTip_Button.image.color = Color.clear;
			_view.SkipTip_Button.interactable = false;
			SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
			{
				_view.SkipTip_Button.interactable = true;
				_view.SkipTip_Button.image.color = new Color32(26, 23, 23, 179);
				SendNotification("wordtablecmds_show_skip_tip", _view.SkipTip);
				guideProxy.HasShowSkipTip = true;
			}, 0.5f, true);
		}

		/// <summary>
		/// async void: the caller does not wait, and the mask opened here covers the load.
		/// </summary>
		private async void LoadStudyWindowPage(string word)
		{
			_proxy.OpenMask();
			
			await AppCore.UI.ShowAsync(Main.UIs.WndWtStudyPage)
				.SuppressCancellationThrow();
			// Returns without closing the mask if the mediator was destroyed during the load.
			if (Destroyed)
			{
				return;
			}
			
			if (AppCore.UI.Exists(Main.UIs.WndWtStudyPage))
			{
				SendNotification("wordtablecmds_show_study_window", word, _table.tableInfo.wordType);
			}
			
			_proxy.CloseMask();
		}

		public override void OnPrepareDispose()
		{
			base.OnPrepareDispose();
			UnBindTVButton();
		}

		private void BindTVButton()
		{
			if (!_proxy.isTV)
			{
				return;
			}
			BindTitleButton();

			// Index 0 in these tvremotecontrollercmds_ calls names the list that holds the title
			// buttons.
			SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName, 0, default(RemoteControlNavigation.Mode));
			RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
			RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
		}
		
		private void BindTitleButton()
		{
			if (!_proxy.isTV)
			{
				return;
			}

			// _buttons is rebuilt each time, so it holds exactly the three title objects that
			// UnBindTitleButton later removes.
			_buttons.Clear();
			for (var i = 0; i < _titleButtons.Length; i++)
			{
				_buttons.Add(_titleButtons[i].gameObject);
			}
			SendNotification("tvremotecontrollercmds_add_buttons", _proxy.tvName, 0, _buttons.ToArray());
		}

		private void UnBindTVButton()
		{
			if (!_proxy.isTV)
			{
				return;
			}
			UnBindTitleButton();
			RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
			RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
		}
		
		private void UnBindTitleButton()
		{
			if (!_proxy.isTV)
			{
				return;
			}
			// Removal is sent only while the remote-control manifest for tvName still exists.
			if (RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName) != null)
			{
				SendNotification("tvremotecontrollercmds_remove_buttons", _proxy.tvName, 0, _buttons.ToArray());
			}
		}

		private void HandleNoticesOnTV(string name, object[] args)
		{
			switch (name)
			{
				case "wordtablecmds_tv_choose_all_type":
					_table.OnTVChooseAllType();
					break;
				
				case "wordtablecmds_tv_choose_current_stage":
					// While the download tip is open, focus goes to its yes button; otherwise it
					// goes to the title button for the current grade.
					if (!_allDownload.isShow)
					{
						for (var i = 0; i < _titleButtons.Length; i++)
						{
							if (_titleButtons[i].gradeType == _proxy.currentGrade)
							{
								var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
								if (manifest != null)
								{
									manifest.Select(_titleButtons[i].gameObject);
								}

								break;	
							}
						}
					}
					else
					{
						_allDownload.SelectYesButton();
					}
					break;
			}
		}
		
		private void OnPressTVButton(object buttonObject)
		{
			// While the search mask is up, any press only closes it and the table gets no input.
			if (_view.SearchMaskButton.gameObject.activeSelf)
			{
				OnClickSearchMaskButton();
				return;
			}
			if (RemoteControlManager.CurrentManifest.CurrentItem == null)
			{
				return;
			}
			var buttonName = RemoteControlManager.CurrentManifest.CurrentItem;
			var button = (RemoteControlButton)buttonObject;
			_table.OnPressTVButton(button, buttonName);
		}
		
		private void OnReleaseTVButton(object buttonObject)
		{
			if (RemoteControlManager.CurrentManifest.CurrentItem == null)
			{
				return;
			}
			var buttonName = RemoteControlManager.CurrentManifest.CurrentItem;
			var button = (RemoteControlButton)buttonObject;
			switch (button)
			{
				case RemoteControlButton.back:
					// Back pressed on a title button hands focus to the table's all-type choice.
					if (_buttons.Contains(buttonName))
					{
						_table.OnTVChooseAllType();
					}
					break;
				
				case RemoteControlButton.confirm:
					if (buttonName.name == "字库小块 (1)")
					{
						// Confirm on the item named "字库小块 (1)" switches the table to navigation
						// mode 2.
						_table.SetNavigationMode(2);
					}
					break;
			}
		}
	}
}
