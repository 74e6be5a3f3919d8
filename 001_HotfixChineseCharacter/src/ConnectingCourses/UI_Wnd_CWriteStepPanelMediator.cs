/*
 * Drives a character-writing panel by loading a writing prefab, attaching a WritingCombineWidget
 * to it and then routing PureMVC notices to that widget. OnInitData hides the panel, records its
 * original position and scale, and starts the asynchronous load. Once sprites, materials and the
 * brush texture are ready, the widget is initialised and LOADED_WRITE_STEP_UI is sent. Word
 * updates wait until the widget exists, then reset the panel and load the character. Showing and
 * hiding use DOTween slides or scales, and both end by enabling or disabling writing.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.WriteStep;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_CWriteStepPanelMediator : ViewMediator
	{
		/// <summary>
		/// The `new` hides the base constant; this value is passed to the base constructor as the
		/// mediator's registration name.
		/// </summary>
		public new const string NAME = "UI_Wnd_WriteStepPanelMediator";
 
		private readonly UI_Wnd_WriteStepPanelView _view;

		public UI_Wnd_CWriteStepPanelMediator(object viewComponent) : base(NAME, viewComponent)
		{
			// The `as` cast yields null for any other view type, and every later `_view` access
			// would then throw.
			_view = viewComponent as UI_Wnd_WriteStepPanelView;
		}

		protected override void OnRegistered()
		{
			// OnRemoved unsubscribes the same DisableMethod delegate, so these two calls must stay
			// matched.
			_view.gameObject.HandleOnDisableEvent(DisableMethod);
		}

		protected override void OnRemoved()
		{
			_view.gameObject.UnHandleOnDisableEvent(DisableMethod);
		}

		/// <summary>
		/// OnInitData rebuilds this to keep the panel's original y and z, so only x moves
		/// off-screen.
		/// </summary>
		private Vector3 _hidePos = new Vector3(2300, 0, 0);
		private WordLibrary      _wordLibrary;
		/// <summary>
		/// Both are captured once in OnInitData, and every show or reset path restores them.
		/// </summary>
		private Vector3          _oriPos,_oriScale;
		private WritingCombineWidget _writeCombineW;
		private string _character;

		/// <summary>
		/// Only notice names returned here are delivered to HandleNotices.
		/// </summary>
		public override List<string> ListenNotices()
		{
			var tempList = new List<string>();
			tempList.Add(WriteStepCmds.UPDATE_WRITING_PANEL);
			tempList.Add(WriteStepCmds.IS_SHOW_COMMON_WRITE_UI);
			tempList.Add(WriteStepCmds.IS_DIRECT_SHOW_COMMON_WRITE_UI);
			tempList.Add(WriteStepCmds.SET_COMPLETE_A_STROKE_DELAY_TIME);
			tempList.Add(WriteStepCmds.SET_CAN_WRITE_CHARACTER);
			tempList.Add(WriteStepCmds.CHANGE_WRITE_NEED_THINGS);
			tempList.Add(WriteStepCmds.FREE_SAVE_WRITE_WORD_TEX);
			tempList.Add(WriteStepCmds.INTERACTION_VOICE_TIP);
			tempList.Add(WritingCharacterCmds.CHANGE_WRITING_TYPE);
			tempList.Add(CourseWriteCmds.READ_STROKE);
			tempList.Add(CourseWriteCmds.RESET_STROKE_COLOR);
			return tempList;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case WriteStepCmds.UPDATE_WRITING_PANEL:
					// With two arguments, the second is the isShow flag forwarded to
					// ReadyForCombineWrite.
					if (args.Length > 1)
					{
						// A notice that arrives before AddCombineWritePanel has created _writeCombineW
						// is not lost: ReadyForCombineWrite waits until the widget exists.
						ReadyForCombineWrite(args[0] as string, (bool)args[1]);
					}
					else
					{
						ReadyForCombineWrite(args[0] as string);
					}
					break;
				case WriteStepCmds.INTERACTION_VOICE_TIP:
					_writeCombineW.VoiceTipName = (string)args[0];
					break;
				case WriteStepCmds.SET_COMPLETE_A_STROKE_DELAY_TIME:
					// Defaults to half a second when the notice carries no argument.
					float time = .5f;
					if (args.Length > 0)
						time = (float)args[0];
					_writeCombineW.delayInitNextStrokeTime = time;
					break;
				case WriteStepCmds.IS_SHOW_COMMON_WRITE_UI:
					// With one argument, isCanDirectWrite keeps its default of true; any other
					// argument count is ignored.
					if (args.Length == 1)
						ShowPanel((bool)args[0]);
					else if(args.Length == 2)
						ShowPanel((bool)args[0],(bool)args[1]);
					break;
				case WriteStepCmds.IS_DIRECT_SHOW_COMMON_WRITE_UI:
					IsDirectShowPanel((bool)args[0]);
					break;
				case WriteStepCmds.SET_CAN_WRITE_CHARACTER:
					if (_writeCombineW != null)
					{
						_writeCombineW.isCanWriting = true;
						_writeCombineW.InitNextStroke();
					}
					break;
				case WriteStepCmds.FREE_SAVE_WRITE_WORD_TEX:
					// The widget saves its texture only when the stored WriteStyle equals 2.
					var writeStyle = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof(StorageBabyInfoProxy)).WriteStyle;
					if (writeStyle == 2)
					{
						_writeCombineW.SaveWordTexMethod();
					}
					break;
				case WriteStepCmds.CHANGE_WRITE_NEED_THINGS:
					// Arguments are expected in the order colour, sprite, traced sprite, final
					// sprite, and each is wrapped in a one-element array.
					var needColor = (Color)args[0];
					var spirit = (Sprite)args[1];
					//需要描摹的部分
					var beiSpirit = (Sprite)args[2];
					var finalSpirit = (Sprite)args[3];
					_writeCombineW?.SetWriteUseParameter(new[]{needColor},new Sprite[]{spirit},new Sprite[]{beiSpirit},finalSpirit);
					break;
				case WritingCharacterCmds.CHANGE_WRITING_TYPE:
					if (_writeCombineW != null)
					{
						_writeCombineW.ChangeWriteType();
					}
					break;
				case CourseWriteCmds.READ_STROKE:
					if (_writeCombineW != null)
					{
						_writeCombineW.ShowShineCharacter(new Color(0.95f, 0.25f, 0.25f));
					}
					break;
				case CourseWriteCmds.RESET_STROKE_COLOR:
					if (_writeCombineW != null)
					{
						_writeCombineW.ResetStrokeColor((int)args[0]);
					}
					break;
			}
		}

		public override void OnInitData()
		{
			// The panel starts inactive, and the view root is placed at z 99.
			_view.Panel.SetActive(false);
			_view.transform.GetComponent<RectTransform>().anchoredPosition3D =
				new Vector3(0, 0, 99);
			// The original position must be read before _hidePos is built from its y and z.
			_oriPos = _view.Panel_RectTransform.anchoredPosition3D;
			_oriScale = _view.Panel_RectTransform.localScale;
			_hidePos =new Vector3(2300, _oriPos.y, _oriPos.z);
			// Serves as the default character until UPDATE_WRITING_PANEL supplies one.
			_character = "人";
			AddCombineWritePanel();
		}
		
		public override void OnInitWidget()
		{
		}

		/// <summary>
		/// 初始化写字控件部分
		/// </summary>
		async void AddCombineWritePanel()
		{
			// Token cancels the load if the mediator is torn down first.
			var asset = await AppCore.Res.LoadAsync<GameObject>("_segment#writing/prefab/writingcombine.prefab",
				Token);

			// Instantiating under Panel makes the panel's activation, position and scale apply to
			// the widget too.
			var writeingPanel = UnityEngine.Object.Instantiate(asset.Result, _view.Panel.transform);
			
			//添加写字组件
			_writeCombineW = this.AddWidget<WritingCombineWidget>(writeingPanel.transform);
			
			await SetCombineParameter().SuppressCancellationThrow();
		}

		async UniTask SetCombineParameter()
		{
			//获取贴图
			var slist = await UniTask.WhenAll(new[]
			{
				AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/橙子-起点.png",Token).AsUniTask(),
				AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/草莓-起点.png",Token).AsUniTask(),
				AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/葡萄-起点.png",Token).AsUniTask(),
				AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/橙子-终点.png",Token).AsUniTask(),
				AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/草莓-终点.png",Token).AsUniTask(),
				AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/葡萄-终点.png",Token).AsUniTask()
			}).SuppressCancellationThrow();

			// Cancellation is suppressed rather than thrown, so this check stops work on a
			// mediator that has already been destroyed.
			if (Destroyed)
			{
				return;
			}

			var needSprites = new Sprite[]{slist.Item2[0].Result,slist.Item2[1].Result,slist.Item2[2].Result};
			var finalSprites = new Sprite[] {slist.Item2[3].Result, slist.Item2[4].Result, slist.Item2[5].Result};
			
			// Each byte is divided by 255 to give the 0–1 range; for example, 0xAD/255 ≈ 0.678.
			var displayColor = new Color[]
			{
				new Color(0xAD / 255f, 0x70 / 255f, 0x42 / 255f, 1),
				new Color(0xF4 / 255f, 0x5F / 255f, 0x91 / 255f, 1),
				new Color(0x89 / 255f, 0x6C / 255f, 0xDC / 255f, 1)
			};

			var mat = await AppCore.Res.LoadAsync<Material>("_com/material/writingmat/写字笔刷.mat",Token);
			var mat2 = await AppCore.Res.LoadAsync<Material>("_com/material/writingmat/写字笔刷 1.mat",Token);
			var maskTex = await AppCore.Res.LoadAsync<Texture2D>("_com/ui/writingui/笔刷.png",Token);
			// The widget is initialised only after every asset has loaded, and the notice below
			// then tells listeners the UI is ready.
			_writeCombineW.InitWritingParameter(needSprites, finalSprites,displayColor, mat.Result, mat2.Result,maskTex.Result,0);
			_writeCombineW.isReceiveAutoWriteStroke = true;
			
			SendNotification(WriteStepCmds.LOADED_WRITE_STEP_UI);
		}
		
		async void ReadyForCombineWrite(string character, bool isShow = false)
		{
			// The field is set before waiting, so if another call arrives during the wait, both
			// calls continue with the newer character.
			_character = character;
			// The suppressed form returns true on cancellation, and the method then exits without
			// touching the view.
			if (await UniTask.WaitUntil(() => _writeCombineW != null, cancellationToken: Token).SuppressCancellationThrow())
			{
				return;
			}
			_wordLibrary = Finder.Get<WordLibrary>(_character);
			// Pinyin is shown only when a WordLibrary entry exists and the proxy reports an
			// example character; the pen scale is 0.8 either way.
			if (_wordLibrary == null ||
			    !AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).IsExamplecharacter(_character))
			{
				_view.Pinyin_TextMeshProUGUI.text = "";
				  _writeCombineW.SetPenScale(0.8f);
			}
			else
			{
				_view.Pinyin_TextMeshProUGUI.text = _wordLibrary.Pinyin;
				_writeCombineW.SetPenScale(0.8f);
			}
			// The panel is hidden and restored to its original scale and position before the word
			// loads, so a following show animates from a known state.
			_view.Panel_RectTransform.localScale = _oriScale;
			_view.Panel.SetActive(false);
			_view.Panel_RectTransform.anchoredPosition3D = _oriPos;
			await _writeCombineW.UpdateWord(_character).SuppressCancellationThrow();
			var gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
			//什么字需要闪
			if (gameProxy.IsExamplecharacter(_character))
			{
				_writeCombineW?.SetNeedShineStroke(new []{gameProxy.StrokesColorIndex()},Color.white,
					new Color(0.98f,0.7f,0.7f));
				_writeCombineW?.SetDragStartCallback(() =>
				{
					_writeCombineW?.StopStrokeRedTween();
				});
			}

			// This re-sends the show notice with (true, true), which comes back here as
			// ShowPanel(true, true).
			if (isShow)
			{
				//如果是开场动画 需要显示 其他的按默认
				AppCore.Facade.SendNotification(WriteStepCmds.IS_SHOW_COMMON_WRITE_UI,true,isShow);
			}
		}


		public void ShowPanel(bool isShow = true,bool isCanDirectWrite=true)
		{
			if (!_view.Panel.activeSelf)
			{
				_view.Panel.SetActive(true);
			}
			
			// DOKill stops any running show or hide tween, so a new call replaces it instead of
			// stacking.
			_view.Panel_RectTransform.DOKill();
			if (isShow)
			{
				// Showing slides in from the hidden position; hiding scales the panel to zero
				// where it stands.
				_view.Panel_RectTransform.anchoredPosition3D = _hidePos;
				_view.Panel_RectTransform.localScale = _oriScale;
				 // The panel slides from x = 2300 to its original position in 0.5 s, and SetLink
				 // ties the tween to Panel's lifetime.
				 _view.Panel_RectTransform.DOAnchorPos3D(_oriPos, 0.5f).SetLink(_view.Panel)
					.OnComplete(() =>
					{
						if (isCanDirectWrite && _writeCombineW != null)
						{
							_writeCombineW.isCanWriting = true;
							_writeCombineW.InitNextStroke();
						}
					});
			}
			else
			{
				// The panel scales to zero over 0.3 s with an InQuart ease, and writing is
				// disabled when the tween completes.
				_view.Panel_RectTransform.DOScale(0, 0.3f).SetEase(Ease.InQuart).SetLink(_view.Panel)
					.OnComplete(DisableWrite);
			}
		}

		/// <summary>
		/// This is ShowPanel without animation: the panel jumps straight to its final position.
		/// </summary>
		public void IsDirectShowPanel(bool isShow = true)
		{
			if (!_view.Panel.activeSelf)
			{
				_view.Panel.SetActive(true);
			}
			
			_view.Panel_RectTransform.DOKill();
			
			if (isShow)
			{
				_view.Panel_RectTransform.anchoredPosition3D = _oriPos;
				_view.Panel_RectTransform.localScale = _oriScale;
				if (_writeCombineW != null)
				{
					_writeCombineW.isCanWriting = true;
					_writeCombineW.InitNextStroke();
				}
			}
			else
			{
				// The panel stays active but sits off-screen; its scale is left unchanged.
				_view.Panel_RectTransform.anchoredPosition3D = _hidePos;
				DisableWrite();
			}
		}

		public void DisableWrite()
		{
			// The null check covers calls that arrive before the prefab has loaded.
			if (_writeCombineW != null)
			{
				_writeCombineW.OnDisableWriting();
			}
		}

		public void DisableMethod()
		{
			// This runs when the view object is disabled. The word widget is removed, but
			// _writeCombineW is kept for the next UPDATE_WRITING_PANEL.
			_view.Panel.SetActive(false);
			DisableWrite();
			_writeCombineW?.RemoveWordWidget();
		}
	}
}
