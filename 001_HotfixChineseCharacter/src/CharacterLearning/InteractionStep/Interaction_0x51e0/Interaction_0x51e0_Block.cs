/*
 * Runs one character-learning interaction step. It listens for option-item and screen-input
 * notices, builds the prefab's widget tree and sends each notice to a sub-controller held by the
 * shared JiGameControl. InitWidget creates JiGameControl, attaches the caterpillar, body,
 * tentacles, face and slider parts to it and gives most of them a back-reference, so HandleNotices
 * and the coroutines rely on InitWidget having run first. StartInteraction enables the prop camera
 * and starts a coroutine that waits, initializes the game, plays an opening voice and starts the
 * game with a finish callback. That callback plays a closing voice, broadcasts the finish effect,
 * waits and calls Finish.
 */
using System.Collections;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x51e0;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class Interaction_0x51e0_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x51e0_Block";

        /// <summary>
        /// Assigned in InitWidget; HandleNotices, StartTalk and StartInteractionGame dereference it
        /// without a check.
        /// </summary>
        public JiGameControl jiGameControl;

        public Interaction_0x51e0_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x51e0_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        public override List<string> ListenNotices()
        {
            // Called first so the base notices stay in _listenNotices and these five are appended
            // to the same list that is returned.
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            _listenNotices.Add("screendowncmds_down_screen_event_2d_triggered");
            _listenNotices.Add("screendowncmds_drag_screen_event_2d_triggered");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case "interactionstepcmds_down_common_option_item":
                    // An optionsIndex of 0 routes the press to the body maker; any other value
                    // routes it to the face maker.
                    if (jiGameControl.optionsIndex == 0)
                    {
                        jiGameControl.jiMakeBody.OnSelectMethod();
                    }
                    else
                    {
                        jiGameControl.jiMakeFace.OnSelectMethod();
                    }
                    break;

                case "interactionstepcmds_up_common_option_item":
                    if (jiGameControl.optionsIndex == 0)
                    {
                        // The notice must carry a DragEvent2D in args[0] and a boxed int in
                        // args[1], or the casts throw.
                        jiGameControl.jiMakeBody.OnHitResultMethod((DragEvent2D)args[0], (int)args[1]);
                    }
                    else
                    {
                        // The face branch ignores args[1] and takes its drop index from the
                        // sibling position of the dragged item's parent, e.g. a parent that is the
                        // third child gives index 2.
                        int index = ((DragEvent2D)args[0]).transform.parent.GetSiblingIndex();
                        jiGameControl.jiMakeFace.OnDropMethod(index);

                    }
                    break;

                case "screendowncmds_down_screen_event_triggered":
                // The 3D and 2D down events fall through to one handler; args[0] must be a boxed
                // Vector2 in both.
                case "screendowncmds_down_screen_event_2d_triggered":
                    jiGameControl.jiSliderUpCaterpiller.OnDown((Vector2)args[0]);
                    break;

                case "screendowncmds_drag_screen_event_2d_triggered":
                    jiGameControl.jiSliderUpCaterpiller.OnDrag((Vector2)args[0]);
                    break;

                default:
                    break;
            }

        }

        protected override void SetInteractionInfo()
        {
            // Both paths come from the generated z_0x51e0_seg resource class, so a renamed asset
            // shows up here as a compile error.
            _interactionPrefabPath = z_0x51e0_seg.prefab.interaction_0x51e0_prefab;
            _bookPageTexturePath = z_0x51e0_seg.texture.bookpage_png;
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = this.AddWidget<Interaction_0x51e0_Widget>(_interactionTrans);

            Interaction_0x51e0_Widget wg = (Interaction_0x51e0_Widget)_interactionWidget;

            // JiGameControl and most parts share the Ji_interaction transform; only the
            // caterpillar is bound to its own child object.
            jiGameControl = this.AddWidget<JiGameControl>(wg.Ji_interaction.transform);

            //毛线毛毛虫 
            jiGameControl.caterpiller = this.AddWidget<JiCaterpiller>(wg.Mao_xian_tuan_mao_mao_chong.transform);
            jiGameControl.caterpiller.Init();

            //毛毛虫身体
            jiGameControl.jiMakeBody = this.AddWidget<JiMakeBody>(wg.Ji_interaction.transform);
            // Here the back-reference is set before Init, so JiMakeBody.Init can use it; for
            // tentacles and face it is set only after their Init returns.
            jiGameControl.jiMakeBody.jiGameControl = jiGameControl;
            jiGameControl.jiMakeBody.Init();


            //毛毛虫触角
            jiGameControl.jiMakeTentacles = this.AddWidget<JiMakeTentacles>(wg.Ji_interaction.transform);
            jiGameControl.jiMakeTentacles.Init();
            jiGameControl.jiMakeTentacles.jiGameControl = jiGameControl;


            //毛毛虫头饰
            jiGameControl.jiMakeFace = this.AddWidget<JiMakeFace>(wg.Ji_interaction.transform);
            jiGameControl.jiMakeFace.Init();
            jiGameControl.jiMakeFace.jiGameControl = jiGameControl;

            //毛毛虫
            jiGameControl.jiSliderUpCaterpiller = this.AddWidget<JiSliderUpCaterpiller>(wg.Ji_interaction.transform);
            // The slider gets no Init call here; its input arrives later through HandleNotices.
            jiGameControl.jiSliderUpCaterpiller.jiGameControl = jiGameControl;

        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends a freshly built layout dictionary together with the widget's page items, so
            // the receiver gets both in one notice.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new object[] { new PageItemInfo_0x51e0().pageItemInfoDic, _interactionWidget.PageItems });

        }

        protected override void GetAudioReady()
        {
            // Must be set before base.GetAudioReady runs, so the base call sees this step's audio
            // type.
            _audioType = typeof(z_0x51e0_seg.audio);

            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();

            // Set after the base call so it overrides whatever base.InitInteraction assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // The game is initialized 0.6 s in, and then play starts only after the full length in
            // seconds of the opening voice.
            yield return Coro.Wait(0.6f);
            jiGameControl.InitGame();
            yield return Coro.Wait(Voice.Play(z_0x51e0_seg.audio.voice.vxzji001_ogg, false).Length);
            StartInteractionGame();
        }

        private void StartInteractionGame()
        {
            // The callback is set before StartGame so it is already in place when the game reports
            // completion.
            jiGameControl.finishAction = () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            };
            jiGameControl.StartGame();
        }

        IEnumerator EndTalk()
        {
            yield return Coro.Wait(Voice.Play(z_0x51e0_seg.audio.voice.vxzji005_ogg, false).Length);
            // The finish effect fires after the closing voice ends, and Finish follows 1.5 s
            // later.
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1.5f);
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            // 防止拥有权限
            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }

            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            // 防止拥有权限
            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }

            base.CommonFinish();
        }
    }
}
