/*
 * Routes named notifications to the AR question panel's two widgets, a QuestionARWidget and an
 * AR_ScanWidget, which OnInitWidget creates inside the view's QuestionAR and AR_Scan nodes.
 * ListenNotices names the notifications this mediator accepts. HandleNotices switches on the name
 * and casts the positional args. Question notifications go to the question widget and scan
 * notifications to the scan widget, while pause, resume and app-pause go to both. OnInitData
 * starts loading the section's voice clips, three at a time.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using System;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using UnityEngine.Networking;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_QuestionPanelARMediator : ViewMediator
    {
        /// <summary>
        /// Declared with new to hide the base NAME; the constructor passes it to the base as this
        /// mediator's name.
        /// </summary>
        public new const string NAME = "UI_Wnd_QuestionPanelARMediator";
        readonly UI_Wnd_QuestionPanelARView _view;
        QuestionARWidget _questionARWidget;
        AR_ScanWidget _arScanWidget;

        public UI_Wnd_QuestionPanelARMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null if the component is some other type.
            _view = viewComponent as UI_Wnd_QuestionPanelARView;
        }

        public override List<string> ListenNotices()
        {
            var temp = new List<string>();
            temp.Add("arquestionadditioncmds_show_question");
            temp.Add("arquestionadditioncmds_hide_question");
            temp.Add("arquestionadditioncmds_do_tips_question");
            temp.Add("arquestionadditioncmds_play_word_audio");
            temp.Add("arquestionadditioncmds_show_question_result");
            temp.Add("arquestionadditioncmds_hide_question_result");
            temp.Add("arquestionadditioncmds_set_question_follow_target");
            temp.Add("arquestionadditioncmds_scan_switch");
            temp.Add("arquestionadditioncmds_mask_switch");
            temp.Add("arquestionadditioncmds_scan_tips_switch");

            temp.Add("arquestionadditioncmds_hide_scan");


            temp.Add("arcardcmds_close_opration_window");
            temp.Add("arcardcmds_pause_scan");
            temp.Add("appcmd_application_pause");
            temp.Add("arcardcmds_unpause_scan");
            temp.Add("arcardcmds_restart_app");
            return temp;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "arquestionadditioncmds_show_question":
                    // The arg count chooses the form. With 2, the question type and word are
                    // shown. With 3, the third arg is also applied as the widget position. Any
                    // other count does nothing.
                    switch (args.Length)
                    {
                        case 2:
                            _questionARWidget?.ShowQuestion((AnswerQuestionType)args[0], (WordLibrary)args[1]);
                            break;
                        case 3:
                            _questionARWidget?.ShowQuestion((AnswerQuestionType)args[0], (WordLibrary)args[1]);
                            _questionARWidget?.SetPos((Vector3)args[2]);
                            break;
                    }
                    break;
                case "arquestionadditioncmds_set_question_follow_target":
                    // With 2 args the widget follows the target with a zero offset. With 3 args,
                    // the third arg is used as the offset.
                    switch (args.Length)
                    {
                        case 2:
                            //相机的位置 //目标物体Tranform
                            _questionARWidget?.SetQuestionFollowTarget((Camera)args[0], (Transform)args[1], Vector3.zero);
                            break;
                        case 3:
                            //相机的位置 //目标物体Tranform //目标物体偏移
                            _questionARWidget?.SetQuestionFollowTarget((Camera)args[0], (Transform)args[1], (Vector3)args[2]);
                            break;
                    }
                    break;
                case "arquestionadditioncmds_hide_question":
                    _questionARWidget?.HideQuestion();
                    break;
                case "arquestionadditioncmds_do_tips_question":
                    _questionARWidget?.PlayAudio();
                    break;
                case "arquestionadditioncmds_play_word_audio":
                    _questionARWidget?.PlayWordAudio();
                    break;

                case "arquestionadditioncmds_show_question_result":
                    // args[0] is the word and args[1] whether the answer was right. When right,
                    // the scan widget receives an empty string instead of the word.
                    var errWord = (string)args[0];
                    var res = (bool)args[1];
                    _questionARWidget?.ShowResult(errWord, res);
                    _arScanWidget?.SetErrorWord(res ? "" : errWord);
                    break;
                case "arquestionadditioncmds_hide_question_result":
                    _questionARWidget?.HideResult();
                    break;
                case "arquestionadditioncmds_scan_switch":
                    _arScanWidget?.ScanSwitch((bool)args[0]);
                    break;
                case "arquestionadditioncmds_scan_tips_switch":
                    _arScanWidget.TipsSwitch((bool)args[0]);
                    break;
                case "arquestionadditioncmds_hide_scan":
                    _arScanWidget?.HideScan();
                    // Hiding the scan also stops the question widget's updates.
                    _questionARWidget?.StopUpdate();
                    break;
                case "arquestionadditioncmds_mask_switch":
                    _view.Mask.SetActive((bool)args[0]);
                    break;
                //暂停扫描
                case "arcardcmds_pause_scan":
                    _arScanWidget?.ScanPauseSwitch(true);
                    _questionARWidget?.PauseGuide();
                    break;
                //恢复扫描
                case "arcardcmds_unpause_scan":
                    _arScanWidget?.ScanPauseSwitch(false);
                    _questionARWidget?.UnPauseGuide();
                    break;
                //避免开暂停菜单后，退出桌面，释放释放光标扫描，导致为始终操作的
                case "appcmd_application_pause":
                    // The scan widget gets the raw flag, while the question widget's guide is
                    // paused on true and resumed on false.
                    var pause = (bool)args[0];
                    _arScanWidget?.OnApplicationPause(pause);
                    if (pause)
                    {
                        _questionARWidget?.PauseGuide();
                    }
                    else
                    {
                        _questionARWidget?.UnPauseGuide();
                    }

                    break;
                case "arcardcmds_close_opration_window":
                    // Closing the operation window shows the back frame again, brings back the
                    // camera scan and unpauses audio.
                    AppCore.UI.Show(UIs.FrmBack);
                    _arScanWidget?.ShowCameraScan();
                    _arScanWidget?.AudioPauseSwitch(false);
                    break;
                //退出AR并重启应用
                case "arcardcmds_restart_app":
                    // The waiting UI is requested before Quit is called on the native protocol
                    // proxy.
                    SendNotification("appcmd_open_waiting_ui", "", true);
                    AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").Quit();
                    break;
            }
        }



        public override void OnInitData()
        {
            // LoadAllAudioClip is async void, so this returns before any clip has loaded.
            LoadAllAudioClip(R.Main.arquestionaddition_seg.audio.voice.all);
        }

        protected async void LoadAllAudioClip(string[] allClips)
        {
            // One list is cleared and refilled for each batch.
            var tasks = new List<UniTask<IRes<AudioClip>>>();
            int index = 0;
            // With an empty array the loop body never runs.
            while (index < allClips.Length)
            {
                tasks.Clear();
                // Adds up to three loads per batch, breaking early at the end of the array. For 7
                // clips the batches hold 3, 3 and 1.
                for (int i = 0; i < 3; i++)
                {
                    tasks.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[index], Token).AsUniTask(true));
                    index++;
                    if (index >= allClips.Length) break;
                }

                // SuppressCancellationThrow keeps a cancelled Token from throwing out of this
                // async void method. The loaded results are not kept here.
                await UniTask.WhenAll(tasks).SuppressCancellationThrow();

                // Stops issuing batches once the mediator is destroyed.
                if (Destroyed) break;

                if (index >= allClips.Length)
                {
                    break;
                }
            }
        }

        public override void OnInitWidget()
        {
            _questionARWidget = AddWidget<QuestionARWidget>(_view.QuestionAR.transform);
            var data = _view.data;
            // The property pattern matches only a non-null array with at least one element; its
            // first element is cast to int as the background direction, otherwise 0 is used.
            if (data is { Length: > 0 })
            {
                _questionARWidget.SetBgDirection((int)data[0]);
            }
            else
            {
                _questionARWidget.SetBgDirection(0);
            }
            // Created after the question widget, so the notice handlers that reach both widgets
            // find both in place.
            _arScanWidget = AddWidget<AR_ScanWidget>(_view.AR_Scan.transform);
        }



        //Register the Mediator to get system messages.
        protected override void OnRegistered()
        {
        }

        //Destroy the Mediator to remove all events
        protected override void OnRemoved()
        {
        }
    }
}
