/*
 * Adds a sentence audio button and a confirm button to the base sprite-training screen.
 * LoadOtherUI first loads the sentence button into the safe area, then the confirm button under a
 * child of the view found by name, and only then runs the base loading. Notices play the sentence
 * audio, show or hide the confirm button and set whether it can be clicked. The exam overrides
 * show the listen item with the extra string for each question and hide it when training finishes
 * or the common panel hides.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 识字训练词语造句界面
    /// </summary>
    public class UI_Frm_SpriteTrainWordSentenceBaseMediator : UI_Frm_SpriteTrainBaseMediator
    {
        private SentenceSureButtonWidget _sureButton;
        private SentenceButtonWidget _sentenceButton;
        public UI_Frm_SpriteTrainWordSentenceBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            
        }

        //监听的通知集合
        public override List<string> ListenNotices()
        {
            List<string> l = new List<string>();
            l.Add("spritetraincommoncmds_play_audio_icon");
            l.Add("spritetraincommoncmds_show_sentence_sure_button");
            l.Add("spritetraincommoncmds_hide_sentence_sure_button");
            l.Add("spritetraincommoncmds_sentence_sure_button_interactable");
            l.AddRange( base.ListenNotices());
            return l;
        }

        // 通知处理
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                //方式音量播放
                case "spritetraincommoncmds_play_audio_icon":
                    // args[0] must be a boxed float, or the cast throws.
                    _sentenceButton.PlayAudio((float)args[0]);                    
                    break;
                //显示确定按钮
                case "spritetraincommoncmds_show_sentence_sure_button":
                    // Grows the sure button back from the zero scale that hiding leaves, and makes
                    // it clickable again once shown.
                    _sureButton.ShowButton();
                    break;
                //隐藏确定按钮
                case "spritetraincommoncmds_hide_sentence_sure_button":
                    // Hiding works through scale rather than deactivation; the check skips the
                    // assignment when the Y scale is already zero or below.
                    if(_sureButton.transform.localScale.y > 0)
                        _sureButton.transform.localScale = Vector3.zero;
                    break;
                //更新确定按钮交互状态
                case "spritetraincommoncmds_sentence_sure_button_interactable":
                    // args[0] must be a boxed bool.
                    _sureButton.SetButtonInteractable((bool)args[0]);
                    break;
                default:
                    break;
            }
        }
        protected override async void LoadOtherUI()
        {
            var speakerRes = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/sentencebutton.prefab", Token, ReleasePolicy.GcCollect);
            if (Destroyed || speakerRes == null) return;
            // Loaded before the confirm button, so if the later load fails this widget still
            // exists but the base loading never runs.
            var speakerObj = Object.Instantiate(speakerRes.Result, lns.SafeArea_Transform);
            _sentenceButton = AddWidget<SentenceButtonWidget>(speakerObj.transform);

            var surButtonRes = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/sentencesurebutton.prefab", Token, ReleasePolicy.GcCollect);
            if (Destroyed || surButtonRes == null) return;
            // Transform.Find searches only direct children by name; if it finds none it returns
            // null, and Instantiate then places the button at the scene root.
            var surButtonObj = Object.Instantiate(surButtonRes.Result, lns.transform.Find("确定按钮位置"));
            _sureButton = AddWidget<SentenceSureButtonWidget>(surButtonObj.transform);
            // Skipped if either load above returned early.
            base.LoadOtherUI();
        }

        public override void UpdateExamUI(List<Table.WordLibrary> testList, int rightID, string otherString)
        {
            base.UpdateExamUI(testList, rightID, otherString);
            // otherString is handed to the listen item for each new question, while the word list
            // and rightID are used only by the base class here.
            _sentenceButton.ShowListenItem(otherString);
        }
        public override void FinishTraining()
        {
            base.FinishTraining();
            _sentenceButton.HideListenItem();
        }
        public override void HideCommonPanel()
        {
            base.HideCommonPanel();
            _sentenceButton.HideListenItem();
            // Leaves the confirm button both non-interactive and at zero scale, the same hidden
            // state the hide notice sets, so it has to be shown again before it can be used.
            _sureButton.SetButtonInteractable(false);
            _sureButton.transform.localScale = Vector3.zero;
        }
    }
}
