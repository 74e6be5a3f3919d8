/*
 * Adds a listen button to the shared training screen and forwards audio, question and hide events
 * to it. LoadOtherUI loads the button into the safe area and only then calls the base. As a
 * result, the finish-load notice follows the button's creation and is not sent if the load returns
 * null or the mediator is destroyed. Notice handling runs the base first, then plays audio using a
 * float from args[0].
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_SpriteTrainListenBaseMediator : UI_Frm_SpriteTrainBaseMediator
    {
        ListenButtonWidget _listenButton;
        public UI_Frm_SpriteTrainListenBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }

        public override List<string> ListenNotices()
        {
            // The audio-icon notice is listed ahead of the base names. HandleNotices still lets
            // the base see every notice first.
            List<string> res = new List<string>();
            res.Add("spritetraincommoncmds_play_audio_icon");
            res.AddRange(base.ListenNotices());
            return res;
        }
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "spritetraincommoncmds_play_audio_icon":
                    // The unboxing cast needs args[0] boxed as a float exactly; a boxed double or
                    // int would throw.
                    _listenButton.PlayAudio((float)args[0]);
                    break;
            }
        }
        #region UI
        /// <summary>
        /// ui加载方法，提供给子类
        /// </summary>
        protected async override void LoadOtherUI()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("commonsegaddition.seg/prefab/listenbutton.prefab", Token);

            if (!Destroyed)
            {
                if (res != null)
                {
                    GameObject go = GameObject.Instantiate(res.Result, lns.SafeArea_Transform.transform);
                    _listenButton = AddWidget<ListenButtonWidget>(go.transform);
                    base.LoadOtherUI();
                }
            }
        }
        /// <summary>
        /// 刷新屏幕，在子类中屏幕刷新时调用
        /// </summary>
        /// <param name="testList"></param>
        /// <param name="rightID"></param>
        public override void UpdateExamUI(List<WordLibrary> testList, int rightID, string otherString)
        {
            // Shows the listen item and sets its character and pinyin from the right-answer entry,
            // testList[rightID], so rightID must be a valid index into the list.
            base.UpdateExamUI(testList, rightID, otherString);
            _listenButton.ShowListenItem();
            _listenButton.UpdatePinYinContent(testList[rightID].WORD, testList[rightID].Pinyin);
        }
        /// <summary>
        /// 播放结算动画
        /// </summary>
        public override void FinishTraining()
        {
            // The listen item is hidden both when training finishes and when the common panel is
            // hidden.
            base.FinishTraining();
            _listenButton.HideListenItem();
        }
        /// <summary>
        /// 隐藏训练通用UI
        /// </summary>
        public override void HideCommonPanel()
        {
            base.HideCommonPanel();
            _listenButton.HideListenItem();
        }


        #endregion
    }
}
