/*
 * Adds a word-group panel to the base sprite-training screen and keeps it in step with the exam
 * flow. LoadOtherUI loads the panel prefab into the safe area and registers it before running the
 * base loading. Two extra notices play the panel's audio or its success feedback. The exam
 * overrides pass it the current word and extra string, and they hide its listen button when a
 * question ends or the panel closes.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 识字训练词语组词界面
    /// </summary>
    public class UI_Frm_SpriteTrainWordGroupBaseMediator : UI_Frm_SpriteTrainBaseMediator
    {
        private WordGroupPanelWidget _wordGroupPanel;
        public UI_Frm_SpriteTrainWordGroupBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            
        }

        //监听的通知集合
        public override List<string> ListenNotices()
        {
            List<string> l = new List<string>();
            l.Add("spritetraincommoncmds_play_audio_icon");
            l.Add("spritetraincommoncmds_fly_word_group_panel");
            l.AddRange(base.ListenNotices());
            return l;
        }

        // 通知处理
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                //放听示范播放
                case "spritetraincommoncmds_play_audio_icon":
                    // args[0] must be a boxed float, or the cast throws.
                    _wordGroupPanel.PlayAudio((float)args[0]);                    
                    break;
                //答题成功撒花
                case "spritetraincommoncmds_fly_word_group_panel":
                    // Expects a string followed by a Vector3, in that order.
                    _wordGroupPanel.PlaySuccessFeedback((string)args[0], (Vector3)args[1]);
                    break;
                default:
                    break;
            }
        }

        protected override async void LoadOtherUI()
        {
            var speakerRes = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/wordgrouppanel.prefab", Token, ReleasePolicy.GcCollect);
            // If the mediator was destroyed or the load failed, base.LoadOtherUI is not called
            // either and _wordGroupPanel stays null.
            if (Destroyed || speakerRes == null) return;
            var speakerObj = Object.Instantiate(speakerRes.Result, lns.SafeArea_Transform.transform.transform);
            _wordGroupPanel = AddWidget<WordGroupPanelWidget>(speakerObj.transform);
            base.LoadOtherUI();
        }

        public override void UpdateExamUI(List<Table.WordLibrary> testList, int rightID, string otherString)
        {
            base.UpdateExamUI(testList, rightID, otherString);
            // rightID selects the correct entry from testList; otherString is passed through
            // unchanged alongside its word.
            _wordGroupPanel.UpdateWordContent(testList[rightID].WORD, otherString);
            _wordGroupPanel.ShowListenButton();
        }
        /// <summary>
        /// Success, failure, hiding and finishing all hide the listen button after the base step,
        /// so the button is visible only from UpdateExamUI until one of these runs.
        /// </summary>
        public override void AnswerSuccess()
        {
            base.AnswerSuccess();
            _wordGroupPanel.HideListenButton();
        }
        public override void AnswerFaile()
        {
            base.AnswerFaile();
            _wordGroupPanel.HideListenButton();
        }
        public override void HideCommonPanel()
        {
            base.HideCommonPanel();
            _wordGroupPanel.HideListenButton();
        }
        public override void FinishTraining()
        {
            base.FinishTraining();
            _wordGroupPanel.HideListenButton();
        }
    }
}
