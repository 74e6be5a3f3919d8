/*
 * Runs the catch-fish interaction step from scene setup to finish. The base class calls the hooks
 * in turn. SetInteractionInfo names the prefab and page texture, InitWidget starts four drifting
 * page items, and InitInteraction wraps the prefab's fish objects in BigFishControl and
 * CatchFishControl. StartInteraction then launches the intro coroutine alongside the async effect
 * loading. The intro hands control to CatchFishControl with OnFinish as its callback, and OnFinish
 * runs the outro that ends in Finish; meanwhile, big-fish collisions arrive as the
 * catchfishcmds_enter_big_fish notice.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    public class Interaction_0x9c7c_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x9c7c_Block";

        public Interaction_0x9c7c_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x9c7c_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Created in InitInteraction and null before it, so notices and coroutines that use them
        /// must not run earlier.
        /// </summary>
        public BigFishControl bigFish;
        public CatchFishControl catchFishControl;
        /// <summary>
        /// The big fish's world position, read after the intro camera move; EndTalk sends the fish
        /// back to this point.
        /// </summary>
        Vector3 _oriPos;
        private Interaction_0x9c7c_Widget _interactionW;

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "catchfishcmds_enter_big_fish")
            {
                // args[0] is the Collider sent by BigFishControl.OnTriggerEnter. The looked-up
                // fish is passed on as it is, and CheckEnterFish ignores null.
                var fish = catchFishControl.CheckLittleFish(((Collider)args[0]).transform);
                bigFish.CheckEnterFish(fish);
            }
        }

        public override List<string> ListenNotices()
        {
            // The base return value is discarded. The notice name goes into the inherited
            // _listenNotices list, and that list is what gets returned.
            base.ListenNotices();
            _listenNotices.Add("catchfishcmds_enter_big_fish");
            return _listenNotices;
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x9c7c.seg/prefab/interaction_0x9c7c.prefab";

            _bookPageTexturePath = "z_0x9c7c.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x9c7c_Widget>(_interactionTrans);
            var pageItemPar = _interactionWidget.PageItems.transform;

            // Children 2 to 5 of PageItems each get a FlowCloudWidget with its own distance and
            // half-duration, so the four drift out of step. The indexes depend on the prefab's
            // child order.
            var flow = AddWidget<FlowCloudWidget>(pageItemPar.GetChild(2));
            flow.flowDistance = 0.06f;
            flow.halfDuration = 1.3f;
            flow.StartFlow();


            var flow4 = AddWidget<FlowCloudWidget>(pageItemPar.GetChild(3));
            flow4.flowDistance = 0.03f;
            flow4.halfDuration = 0.95f;
            flow4.StartFlow();


            var flow2 = AddWidget<FlowCloudWidget>(pageItemPar.GetChild(4));
            flow2.flowDistance = 0.06f;
            flow2.halfDuration = 1.2f;
            flow2.StartFlow();

            var flow3 = AddWidget<FlowCloudWidget>(pageItemPar.GetChild(5));
            flow3.flowDistance = 0.07f;
            flow3.halfDuration = 1.1f;
            flow3.StartFlow();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            // Sends a fresh PageItemInfo_0x9c7c table together with the PageItems root.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x9c7c().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9c7c.z_0x9c7c_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            _interactionW = _interactionWidget as Interaction_0x9c7c_Widget;
            bigFish = AddWidget<BigFishControl>(_interactionW.BigFish.transform);
            catchFishControl = AddWidget<CatchFishControl>(_interactionW.EatLittleFish.transform);
            // Opens the cursor progress bar window, which CommonFinish closes.
            AppCore.UI.ShowAsync(UIs.WndCursorProgressBar);
        }

        protected override void BeforeStart()
        {
            base.BeforeStart();
            _interactionW.WaterPlane.SetActive(true);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            // StartTalk runs as a coroutine on RefSObject while LoadEffect continues on its own,
            // without either waiting for the other.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());

            LoadEffect();
        }
        IEnumerator StartTalk() {
            bigFish.PlayIdle();
            bigFish.Show();
            SendNotification("scenecameracmds_move_to_point", _interactionW.NearCameraPont, 0.6f);
            // The 0.6 s wait equals the camera move duration sent just above, so _oriPos is read
            // after that move.
            yield return Coro.Wait(0.6f);
            _oriPos = bigFish.BigFish.position;
            bigFish.PlayTalk();
            // The target count comes from catchFishControl, which InitInteraction has already
            // created.
            AppCore.Facade.SendNotification("interactionstepcmds_init_cursor_progress_bar", catchFishControl.GetTargetCount(), "z_0x9c7c.seg/ui/cursoricon.png", "z_0x9c7c.seg/ui/endicon.png");
            // Waits for the length of the clip returned by Play, so idle and the catch phase begin
            // only after the voice line.
            yield return Coro.Wait(Audio.Voice.Play("z_0x9c7c.seg/audio/voice/vxzyu001.ogg", false).Length);
            bigFish.PlayIdle();
            StartCatch();
        }

        async void LoadEffect() {
            // The load uses Token. Each await is followed by a Destroyed check, so nothing more is
            // built once the block has been torn down.
            var effect = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);

            if (Destroyed)
                return;
            catchFishControl.effects = new List<GameObject>();
            // Expects CharacterEffectParent to have at least three children. Each child is
            // registered in catchFishControl.effects, and its own children become the effect
            // slots.
            for (int i = 0; i < 3; i++)
            {
                var par = _interactionW.CharacterEffectParent.GetChild(i);
                catchFishControl.effects.Add(par.gameObject);
                // effectParents is replaced on every outer pass, so afterwards it holds only the
                // third group's slots.
                effectParents = new Transform[par.childCount];
                for (int j = 0; j < par.childCount; j++) {
                    effectParents[j] = par.GetChild(j);
                }
                for (int j = 0; j < effectParents.Length; j++)
                {
                    effectParents[j].gameObject.SetActive(true);
                    var effectView = GameObject.Instantiate(effect.Result, effectParents[j]);
                    var eanim = AddWidget<CharacterEffectWidget>(effectView.transform);
                    eanim.GetCharacterEffect(_character, CharacterEffectType.少位移字);
                    // Slots 0 and 1 get their own face colours and every later slot gets
                    // ColorType.深紫色. For example, four slots are coloured 黄色, 粉色, 深紫色, 深紫色.
                    if (j == 0)
                    {
                        eanim.SetFaceColor(ColorType.黄色);
                    }
                    else if (j == 1)
                    {
                        eanim.SetFaceColor(ColorType.粉色);
                    }
                    else
                    {
                        eanim.SetFaceColor(ColorType.深紫色);
                    }
                    eanim.SetOutLineColor(Color.white);
                    ChineseCharacterUtility.ChangeLayer(eanim.transform, 13);

                    // Each slot stays active for about 100 ms after its effect is built and is
                    // then hidden again, so a group of n slots takes at least n × 100 ms.
                    await UniTask.Delay(100).SuppressCancellationThrow();

                    if (Destroyed)
                        return;
                    effectParents[j].gameObject.SetActive(false);
                }
            }
        }

        public Transform[] effectParents;

        void StartCatch() {
            // OnFinish is the completion callback, and it starts EndTalk.
            catchFishControl.Init(bigFish, OnFinish);
            catchFishControl.StartInteraction();
        }

        void OnFinish() {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            yield return Coro.Wait(1f);
            // Brings the camera in, swaps the cursor bar for the character progress bar, and
            // returns the fish to _oriPos over 0.6 s before the closing voice.
            SendNotification("scenecameracmds_move_to_point", 
                _interactionW.NearCameraPont, 0.8f);
            AppCore.Facade.SendNotification("interactionstepcmds_hide_cursor_progress_bar");
            AppCore.Facade.SendNotification("characterlearningcmds_show_character_progress_bar");
            bigFish.MoveToPosAndTurnStraight(_oriPos, 0.6f);
            yield return Coro.Wait(1f);
            bigFish.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x9c7c.seg/audio/voice/vxzyu002.ogg", false).Length);
            bigFish.PlayIdle();
            // The fish shrinks away while the camera returns. The water plane is switched off only
            // after the 0.8 s wait that matches that camera move, and Finish then ends the step.
            bigFish.Hide();
            SendNotification("characterlearningcmds_show_finish_effect");
            SendNotification("scenecameracmds_move_to_ori_point", 0.8f);
            yield return Coro.Wait(0.8f);
            _interactionW.WaterPlane.SetActive(false);


            Finish();
        }
        protected override void CommonFinish()
        {
            base.CommonFinish();

            // After the base cleanup, disables the up UI camera and closes the cursor progress bar
            // window opened in InitInteraction.
            SendNotification("scenecameracmds_disable_up_ui_camera");

            AppCore.UI.Close(UIs.WndCursorProgressBar);


        }
    }

}
