/*
 * Runs the old-word review screen by taking a fixed set of notice names and sending each to a
 * handler that loads prefabs, plays effects and sounds, or passes the call on to the question
 * widget that is currently live. Much of the logic splits on the proxy's AR-entry check. In AR
 * mode it uses a question panel widget and a listen button. Otherwise it uses an old-word review
 * panel, plus per-question widgets that are created and destroyed on demand. Most handlers read
 * the proxy fetched in OnInitData. Every async load checks Destroyed after its await, so a
 * torn-down mediator never instantiates into its view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Main;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.OldWordReview;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using static UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_OldWordReviewMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_OldWordReviewMediator";
        /// <summary>
        /// Cast with as, so it is null if the component is another type; every loader and effect
        /// handler dereferences it without a check.
        /// </summary>
        private readonly UI_Frm_OldWordReviewView _view;

        /// <summary>
        /// Set only on the non-AR path by CreateQuestionPanel, and reset to null 0.5 seconds after
        /// ListenButtonSwitch(false) shows the right answer.
        /// </summary>
        private CommonQuestionBaseWidget _currentQuestionbaseWidget;


        /// <summary>
        /// Stays null until LoadProgress finishes, and ProgressUp returns early until then, so
        /// progress notices sent before that are dropped.
        /// </summary>
        private DbDdProgressWidget _progress;

        /// <summary>
        /// Only one of this field and the next is assigned, depending on AR entry. The handlers use
        /// ?. so that calls meant for the other mode do nothing.
        /// </summary>
        private QuestionPanelWidgetBase _questionPanelWidget;
        private OldWordReviewPanelBaseWidget _oldWordReviewPanelBase;


        private OldWordReviewProxy _oldWordReviewProxy;
        private Image _mask;
        /// <summary>
        /// Created only in AR mode by LoadListenButton. ListenButtonSwitch uses it in AR mode
        /// without a null check, so the load-listen-button notice must finish first.
        /// </summary>
        private ListenButtonWidget _listenButton;

        public UI_Frm_OldWordReviewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_OldWordReviewView;
        }

        /// <summary>
        /// Each name listed here must have a matching case in HandleNotices. A name missing from
        /// this list is never delivered.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>
            {
                "oldWordreviewcmds_progress_up",
                "oldWordreviewcmds_init_progress",
                "oldWordreviewcmds_mask_in_out",
                "oldWordreviewcmds_finish_effect",
                "oldWordreviewcmds_show_quest",
                "oldWordreviewcmds_set_object_to_ui",
                "oldWordreviewcmds_load_listen_button",
                "oldWordreviewcmds_load_question_panel",
                "oldWordreviewcmds_listen_button_switch",
                "oldWordreviewcmds_play_title_voice",
                "oldWordreviewcmds_hide_quest",
                "oldWordreviewcmds_stop_title_voice",
                "oldWordreviewcmds_stop_guide"
            };
            return list;
        }


        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "oldWordreviewcmds_progress_up":
                {
                    ProgressUp((Vector3)args[0]);
                    break;
                }
                case "oldWordreviewcmds_listen_button_switch":
                {
                    // args[0] is always the bool enable flag. An optional second element is a
                    // callback that runs once the question widget has been created.
                    if (args.Length > 1)
                    {
                        ListenButtonSwitch((bool)args[0], (Action)args[1]).Forget();
                    }
                    else
                    {
                        ListenButtonSwitch((bool)args[0]).Forget();
                    }

                    break;
                }
                case "oldWordreviewcmds_init_progress":
                {
                    LoadProgress();
                    break;
                }
                case "oldWordreviewcmds_load_listen_button":
                {
                    LoadListenButton();
                    break;
                }
                case "oldWordreviewcmds_load_question_panel":
                {
                    LoadQuestionPanel((int)args[0]);
                    break;
                }
                case "oldWordreviewcmds_set_object_to_ui":
                {
                    // Reparents the given transform under the view root, using Unity's default of
                    // keeping its world position.
                    var obj = (Transform)args[0];
                    obj.SetParent(_view.transform);
                    break;
                }
                case "oldWordreviewcmds_show_quest":
                {
                    // AR mode shows the question panel widget. The other mode asks the review
                    // panel to show its question.
                    if (_oldWordReviewProxy.CheckIsAREnter())
                    {
                        _questionPanelWidget?.Show();
                    }
                    else
                    {
                        _oldWordReviewPanelBase?.ShowQuest();
                    }


                    break;
                }
                case "oldWordreviewcmds_mask_in_out":
                {
                    MaskInOut();
                    break;
                }
                case "oldWordreviewcmds_finish_effect":
                {
                    PlayFinishEffect();
                    break;
                }
                case "oldWordreviewcmds_play_title_voice":
                {
                    // Forwards to both holders. Whichever one exists for the current mode plays,
                    // and the per-question widget's wait-and-play task is not awaited.
                    _currentQuestionbaseWidget?.WaitPlayTitleVoice().Forget();
                    _oldWordReviewPanelBase?.PlayTitleAudio();
                    break;
                }
                case "oldWordreviewcmds_hide_quest":
                {
                    _oldWordReviewPanelBase?.HideQuest();
                    break;
                }
                case "oldWordreviewcmds_stop_title_voice":
                {
                    _currentQuestionbaseWidget?.StopPlayTitleVoice();
                    _oldWordReviewPanelBase?.StopPlayTitleVoice();
                    break;
                }
                case "oldWordreviewcmds_stop_guide":
                {
                    break;
                }
            }
        }

    

        public override void OnInitData()
        {
            _oldWordReviewProxy = AppCore.Facade.GetProxy<OldWordReviewProxy>("OldWordReviewProxy");
        }

        public override void OnInitWidget()
        {
            _mask = _view.Mask.GetComponent<Image>();
        }

        #region 公用函数
        protected override void OnRegistered()
        {
            // Opens the continuous-likes window as soon as this mediator registers, without
            // awaiting it.
            AppCore.UI.ShowAsync(Main.UIs.WndContinuousLikes);
        }

    

        protected override void OnRemoved()
        {
        }
        #endregion







        /// <summary>
        /// Picks one of four prefabs by AR entry and typeIndex, where 1 is the two-person question
        /// round. In AR mode the instance is wrapped as a QuestionPanelTwo or QuestionPanelOne
        /// widget. Otherwise both prefab paths are wrapped as QuestionPaneCarWidget. Because this
        /// is async void, a failed load surfaces nowhere to the notice sender.
        /// </summary>
        private async void LoadQuestionPanel(int typeIndex)
        {
            if(_oldWordReviewProxy.CheckIsAREnter())
            {
                if(typeIndex==1) //双人出题环节 
                {
                    var resObj = await AppCore.Res.LoadAsync<GameObject>("oldwordreviewcommon.seg/prefab/questionpaneltwo.prefab", Token);
                    if (Destroyed) return;
                    if (resObj.IsLoaded && resObj != null)
                    {
                        _questionPanelWidget = AddWidget<QuestionPanelTwoWidget>(Instantiate(resObj.Result,_view.transform).transform);
                    }
                }
                else
                {
                    var resObj = await AppCore.Res.LoadAsync<GameObject>("oldwordreviewcommon.seg/prefab/questionpanelone.prefab", Token);
                    if (Destroyed) return;
                    if (resObj.IsLoaded && resObj != null)
                    {
                        _questionPanelWidget = AddWidget<QuestionPanelOneWidget>(Instantiate(resObj.Result,_view.transform).transform);
                    }
                }
            }
            else
            {
            
                if(typeIndex==1)
                {   
                    var resObj = await AppCore.Res.LoadAsync<GameObject>("oldwordreviewcommon.seg/prefab/questionpanepop.prefab", Token);
                    if (Destroyed) return;
                    if (resObj.IsLoaded && resObj != null)
                    {
                        _oldWordReviewPanelBase = AddWidget<QuestionPaneCarWidget>(Instantiate(resObj.Result,_view.transform).transform);
                    }//双人出题环节 
                }
                else
                {
                    var resObj = await AppCore.Res.LoadAsync<GameObject>("oldwordreviewcommon.seg/prefab/questionpanecar.prefab", Token);
                    if (Destroyed) return;
                    if (resObj.IsLoaded && resObj != null)
                    {
                        _oldWordReviewPanelBase = AddWidget<QuestionPaneCarWidget>(Instantiate(resObj.Result,_view.transform).transform);
                    }
                }
                




            }
            

           

           
        }


        /// <summary>
        /// Instantiates the progress bar under the safe area and initialises it with the proxy's
        /// QuestionCount, so that each later ProgressUp advances one step toward that total.
        /// </summary>
        private async void LoadProgress()
        {
            var resObj = await AppCore.Res.LoadAsync<GameObject>("oldwordreviewcommon.seg/prefab/dbddprogress.prefab", Token);
            if (Destroyed) return;
            if (resObj.IsLoaded && resObj != null)
            {
                _progress = AddWidget<DbDdProgressWidget>(Instantiate(resObj.Result,_view.SafeArea.transform).transform);
                _progress.Init(_oldWordReviewProxy.QuestionCount);
            }
        }

        private async void LoadListenButton()
        {
            if (_oldWordReviewProxy.CheckIsAREnter())
            {
                var resObj = await AppCore.Res.LoadAsync<GameObject>("commonsegaddition.seg/prefab/listenbutton.prefab",Token);
                if (Destroyed)
                    return;
                if (resObj != null)
                {
                    _listenButton = AddWidget<ListenButtonWidget>(Instantiate(resObj.Result,_view.SafeArea.transform).transform);
                }
            }
        }


        /// <summary>
        /// In AR mode only the listen button is toggled. Enabling it also refreshes its word and
        /// pinyin from the proxy's current word data. In the other mode, enable builds a new
        /// question widget, and disable shows the correct answer before removing the widget.
        /// </summary>
        private async UniTaskVoid ListenButtonSwitch(bool enable, Action backtion = null)
        {
            if (_oldWordReviewProxy.CheckIsAREnter())
            {
                if (enable)
                {
                    _listenButton.ShowListenItem();
                    var wordData = _oldWordReviewProxy.GetCurrentWordData();
                    _listenButton.UpdatePinYinContent(wordData.WORD, wordData.Pinyin);
                }
                else
                {
                    _listenButton.HideListenItem();
                }


                return;
            }

            if (enable)
            {
                // The callback runs once CreateQuestionPanel returns, whether or not a widget was
                // actually created, for example after a cancelled load.
                await CreateQuestionPanel();
                backtion?.Invoke();
                return;
            }


            if (_currentQuestionbaseWidget != null)
            {
                _currentQuestionbaseWidget.ShowRightAnswer();
                // The 0.5-second delay leaves the right answer visible before the widget's object
                // is destroyed. SetLink kills the delayed call if that object is destroyed first,
                // so the lambda never touches a dead object.
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    Destroy(_currentQuestionbaseWidget.gameObject);
                    _currentQuestionbaseWidget = null;
                }).SetLink(_currentQuestionbaseWidget.gameObject);
            }
        }

        /// <summary>
        /// Loads the prefab that QuestionPath maps from the proxy's current question type,
        /// instantiates it under the safe area, and attaches and initialises the widget class for
        /// that type.
        /// </summary>
        private async Task CreateQuestionPanel()
        {
            var type = _oldWordReviewProxy.GetCurrentQuestionType();
            var questionPath = QuestionPath(type);
            // With SuppressCancellationThrow, the first tuple item is true when the load was
            // cancelled rather than successful. The early return below therefore fires on
            // cancellation, not on success.
            var (succes, resObj) = await AppCore.Res.LoadAsync<GameObject>(questionPath, Token)
                .AsUniTask().SuppressCancellationThrow();
            if (Destroyed)
                return;
            if (succes)
            {
                return;
            }

            if (resObj != null && resObj.Result != null)
            {
                var go = Instantiate(resObj.Result, _view.SafeArea.transform);
                // The four word and term types share CommonQuestionWordWidget, initialised with
                // the word data and the type. The judge type uses CommonQuestionJudgeWidget
                // instead. A type not listed here leaves the prefab instantiated with no widget
                // attached.
                switch (type)
                {
                    case AnswerQuestionType.听音辨字:
                        _currentQuestionbaseWidget = AddWidget<CommonQuestionWordWidget>(go.transform);
                        _currentQuestionbaseWidget.Init(_oldWordReviewProxy.GetCurrentWordData(), type);
                        break;
                    case AnswerQuestionType.象形字:
                        _currentQuestionbaseWidget = AddWidget<CommonQuestionWordWidget>(go.transform);
                        _currentQuestionbaseWidget.Init(_oldWordReviewProxy.GetCurrentWordData(), type);
                        break;
                    case AnswerQuestionType.看图填词:
                        _currentQuestionbaseWidget = AddWidget<CommonQuestionWordWidget>(go.transform);
                        _currentQuestionbaseWidget.Init(_oldWordReviewProxy.GetCurrentWordData(), type);
                        break;
                    case AnswerQuestionType.听音填词:
                        _currentQuestionbaseWidget = AddWidget<CommonQuestionWordWidget>(go.transform);
                        _currentQuestionbaseWidget.Init(_oldWordReviewProxy.GetCurrentWordData(), type);
                        break;
                    case AnswerQuestionType.听音辫字判断:
                        _currentQuestionbaseWidget = AddWidget<CommonQuestionJudgeWidget>(go.transform);
                        // The two option words are stored on the proxy before Init, so other code
                        // reading wordsOptionList sees the same pair the widget shows.
                        _oldWordReviewProxy.wordsOptionList = _oldWordReviewProxy.GetRandomWord(2,true);
                        var data = _oldWordReviewProxy.GetCurrentWordData();
                        _currentQuestionbaseWidget.Init(data, _oldWordReviewProxy.wordsOptionList);
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the question type to a prefab path. 听音辨字 and any unlisted type fall to the default
        /// word3 prefab. For example, 看图填词 gives commonquestion_term1.
        /// </summary>
        private string QuestionPath(AnswerQuestionType currenttype)
        {
            var path = "";
            switch (currenttype)
            {
                case AnswerQuestionType.象形字:
                    path = "commonsegaddition.seg/prefab/commonquestion_word2.prefab";
                    break;
                case AnswerQuestionType.听音填词:
                    path = "commonsegaddition.seg/prefab/commonquestion_term2.prefab";
                    break;
                case AnswerQuestionType.看图填词:
                    path = "commonsegaddition.seg/prefab/commonquestion_term1.prefab";
                    break;
                case AnswerQuestionType.听音辫字判断:
                    path = "commonsegaddition.seg/prefab/commonquestion_word4.prefab";
                    break;
                default:
                {
                    path = "commonsegaddition.seg/prefab/commonquestion_word3.prefab";
                    break;
                }
            }

            return path;
        }


        /// <summary>
        /// Plays the finish sound and asks the audio manager, by notice, to switch background
        /// music. The effect is hidden and then shown so that it restarts even if it is still
        /// playing.
        /// </summary>
        private void PlayFinishEffect()
        {
            Sound.Play("oldwordreviewcommon.seg/audio/sound/sfxcgfx01040.ogg", false);
            SendNotification("audioplaymanagercmds_play_bgm",new object[] { "oldwordreviewcommon.seg/audio/bgmcgfx01002.ogg" ,BgmAudioType.None});
            
            var effect = _view.FinishEffect;
           
            EffectManager.HideHolders(effect.name, effect);
            EffectManager.ShowHolders(effect.name, effect);
        }


        /// <summary>
        /// Drops out until the progress bar exists. Otherwise it restarts the tail effect at
        /// beginPos and flies it along a curve to the bar's fill line over 1 second. Only on
        /// arrival does the bar advance one step and the effect hide again.
        /// </summary>
        private void ProgressUp(Vector3 beginPos)
        {
            if (_progress == null)
                return;

            var effect = _view.ProgressTailEffect;

            EffectManager.HideHolders(effect.name, effect);
            EffectManager.ShowHolders(effect.name, effect);
            effect.transform.position = beginPos;

            Sound.Play("oldwordreviewcommon.seg/audio/sound/sfxcgfx01038.ogg", false);


            CurveMover.Move(effect, _progress.FillLinePos.position, 1f, () =>
            {
                _progress.UpPercent();

                EffectManager.HideHolders(effect.name, effect);
            });
         }

        /// <summary>
        /// The mask is forced to alpha 0 with a zero-length fade, so each run starts transparent
        /// even if an earlier run was cut short. The sequence then fades in over 0.45 seconds,
        /// holds for 0.1 seconds and fades out over 0.45 seconds, 1.0 second in all, before
        /// deactivating the mask. Every tween is linked to the mask object and dies with it.
        /// </summary>
        private void MaskInOut()
        {
            var maskObj = _mask.gameObject;
            maskObj.SetActive(true);
            _mask.DOFade(0f, 0f).SetLink(maskObj);

            DOTween.Sequence().Append(_mask.DOFade(1f, 0.45f).SetLink(maskObj)).AppendInterval(0.1f)
                .Append(_mask.DOFade(0f, 0.45f).SetLink(maskObj)).OnComplete(() => { maskObj.SetActive(false); })
                .SetLink(maskObj);
        }
    }
}
