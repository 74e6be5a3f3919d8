/*
 * Runs one character-learning interaction step: it sets its prefab, page texture and audio type,
 * builds its widgets, and drives the step from start to finish. InitWidget creates the interaction
 * widget and a Right_GameTick on its GameStep child, and starts loading a character effect without
 * waiting for it. StartInteraction turns on the prop camera, opens the progress window and, after
 * 0.6 s, starts the game tick and moves the camera. The tick's completion callback plays a closing
 * voice and then calls Finish. The progress window's mediator sends "z_0x53f3cmds_init_slide",
 * which HandleNotices forwards to the tick, so InitWidget must have run before that notice
 * arrives. CommonFinish undoes the camera and window changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using ILRuntime.Redstone;
using DG.Tweening;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    public class Interaction_0x53f3_Block : InteractionBaseBlock
    {
        #region 常量
        public new const string NAME = "Interaction_0x53f3_Block";
        #endregion
        #region 字段

        #endregion
        #region 组件
        //互动游戏组件
        protected Interaction_0x53f3_Widget _interactionWidget;

        //类型控制器
        private Right_GameTick _gameStepTick;
        #endregion

        #region 属性
        public Interaction_0x53f3_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x53f3_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        #endregion

        #region 方法
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x53f3.seg/prefab/interaction_0x53f3.prefab";
            _bookPageTexturePath = "z_0x53f3.seg/texture/bookpage.png";
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            //互动游戏组件
            _interactionWidget = AddWidget<Interaction_0x53f3_Widget>(_interactionTrans);
            // The tick is attached to the GameStep child and then given the whole interaction root
            // both for its lookups and for its init, so _interactionWidget must exist first.
            _gameStepTick = AddWidget<Right_GameTick>(_interactionWidget.GameStep.transform);
            _gameStepTick.FindOutside(_interactionTrans);
            _gameStepTick.OnInit(_interactionTrans);
            // Not awaited: the effect finishes loading on some later frame, after InitWidget has
            // returned.
            LoadCharacterEffect(_character);

        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Passes the page item layout and the widget's page items to listeners in one
            // notification; each call builds a new PageItemInfo_0x53f3.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new Interaction_0x53f3.PageItemInfo_0x53f3().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call runs, so the base call sees this step's audio type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53f3.z_0x53f3_seg.audio);
            base.GetAudioReady();

        }
        /// <summary>
        /// 初始化互动所有内容
        /// </summary>
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after the base initialization, so whatever value the base call leaves is
            // overridden for this step.
            _isNeedInteractionCharacter = false;
        }

        /// <summary>
        /// 开始互动时
        /// </summary>
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // The mediator of this window sends the slide notice handled below from its
            // OnInitWidget.
            AppCore.UI.Show(UIs.Wnd0x53f3Progress);
            RefSObject.StartCor(StartTalk());
        }
        /// <summary>
        /// Sends the camera to PlayCamera over 0.5 s and waits the same 0.5 s before invoking the
        /// optional callback; StartTalk passes null.
        /// </summary>
        IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interactionWidget.PlayCamera.transform, 0.5f);
            yield return Coro.Wait(0.5f);
            callBack?.Invoke();
        }

        //结束互动
        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Zhe_zhao is moved under Grass before the prop camera is disabled and the progress
            // window is closed.
            _interactionWidget.Zhe_zhao.transform.SetParent(_interactionWidget.Grass.transform);
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            AppCore.UI.Close(UIs.Wnd0x53f3Progress);
        }

        IEnumerator StartTalk()
        {

            yield return Coro.Wait(0.6f);

            // The camera move starts right after the tick is initialized and does not wait for it;
            // EndTalk runs only when the tick calls back.
            _gameStepTick.Init(() =>
            {
                RefSObject.StartCor(EndTalk());
            });
            RefSObject.StartCor(MoveCamera(null));

            
        }

        IEnumerator EndTalk()
        {
            // Waits for the full length of the clip just started and then a fixed 2.791 s more, so
            // Finish runs about voice length + 2.79 s after the tick completes.
            yield return Coro.Wait(Audio.Voice.Play("z_0x53f3.seg/audio/voice/vxzyou002.ogg").Length);
            yield return Coro.Wait(2.7910004f);
            Finish();
        }

        async void LoadCharacterEffect(string character)
        {
            // Zi_te_xiao is shown while the effect is created and hidden again once it is
            // configured; if the load returns null or no result, nothing is created and it stays
            // active.
            _interactionWidget.Zi_te_xiao.SetActive(true);
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (res != null && res.Result != null)
            {
                GameObject charactergo = GameObject.Instantiate(res.Result, _interactionWidget.Zi_te_xiao.transform);
                CharacterEffectWidget charactereffectWidget = AddWidget<CharacterEffectWidget>(charactergo.transform);
                // The character comes from _character as it was when InitWidget ran.
                charactereffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
                charactereffectWidget.SetFaceColor(ColorType.绿色);
                charactereffectWidget.SetOutLineColor(Color.white);
                _interactionWidget.Zi_te_xiao.SetActive(false);
            }
        }

        #endregion

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // Adding the slide notice here is what lets HandleNotices below receive it.
            _listenNotices.Add("z_0x53f3cmds_init_slide");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "z_0x53f3cmds_init_slide")
            {
                // args[0] must be a GameObject; UI_Wnd_0x53f3ProgressMediator sends its
                // Tuo_dong_jian_ce object here.
                _gameStepTick.InitSlide((GameObject)args[0]);
            }
        }
    }
}
