/*
 * Runs one interaction step: it sets this step's asset paths, adds its widget and a help control,
 * and opens the progress bar window asynchronously. The help control is started only after the bar
 * window has been shown and StartInteraction has run, in whichever order those two finish. When
 * the help control reports completion, a coroutine hides the bar and returns the camera. It then
 * shows a pooled mouse at a marker, plays a voice line with a talk animation and swaps the mouse
 * for a disappear effect before calling Finish. CommonFinish closes the bar window opened at
 * setup.
 */
using System.Collections;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4f1e;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f1e
{
    public class Interaction_0x4f1e_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4f1e_Block";

        public HelpMouseOpenUmbrellaControl helpControl;

        public ItemPoolWidget mousePool;

        /// <summary>
        /// These two flags work as a join: whichever of WatiProgressBar and StartInteraction sets
        /// its flag second is the one that calls StartDesignScarf, so it runs once both are done.
        /// </summary>
        bool _isBarReady = false;
        bool _isReadyToStart = false;

        public Interaction_0x4f1e_Block(string mediatorName)
        : base(mediatorName) { }

        public Interaction_0x4f1e_Block(string mediatorName, BaseView view)
        : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4f1e.seg/prefab/interaction_0x4f1e.prefab";
            _bookPageTexturePath = "z_0x4f1e.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x4f1e_Widget>(_interactionTrans);

            WatiProgressBar();
        }

        async void WatiProgressBar()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            // The block can be destroyed while the bar window is still opening; returning here
            // keeps the interaction from starting on a torn-down block.
            if (Destroyed) return;
            _isBarReady = true;
            if (_isReadyToStart)
            {
                StartDesignScarf();
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's per-item settings table along with the widget's page items so they
            // can be configured together.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4f1e().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(z_0x4f1e_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            Interaction_0x4f1e_Widget W = _interactionWidget as Interaction_0x4f1e_Widget;
            // The help control is attached under HoldUmbrella; it must exist before
            // StartDesignScarf, which calls Init and StartInteraction on it.
            helpControl = AddWidget<HelpMouseOpenUmbrellaControl>(W.HoldUmbrella.transform);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            _isReadyToStart = true;
            if (_isBarReady)
            {
                StartDesignScarf();
            }
        }

        void StartDesignScarf()
        {
            // OnFinish is handed over as the completion callback, so the closing sequence in
            // EndTalk starts only when the help control reports it is done.
            helpControl.Init(OnFinish, _character);
            helpControl.StartInteraction();
        }
        
        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        
        /// <summary>
        /// Fixed waits add up to 0.5 + 0.5 + 0.6 + 0.3 + 0.8 = 2.7 s, plus the voice clip's length,
        /// before Finish is reached.
        /// </summary>
        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.5f);
            SendNotification("interactionstepcmds_hide_progress_bar");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.5f);

            // The mouse comes from the help control's pool, so EndTalk reuses the control's own
            // item rather than creating a new one.
            mousePool = helpControl.pool;
            MouseHoldUmbrellaControl m = mousePool.GetItemByType<MouseHoldUmbrellaControl>();
            Interaction_0x4f1e_Widget W = _interactionWidget as Interaction_0x4f1e_Widget;
            m.PlayIdle();
            Transform target = W.MousePoint.transform;
            m.Mouse.position = target.position;
            m.Mouse.eulerAngles = target.eulerAngles;
            m.Mouse.localScale = target.localScale;
            // From() makes scale 0 the start value, so the mouse grows from nothing to the
            // marker's scale in 0.3 s; SetLink ties the tween to the mouse object's lifetime.
            m.Mouse.DOScale(0, 0.3f).SetLink(m.Mouse.gameObject).From();
            m.Shadow.SetActive(true);

            yield return Coro.Wait(0.6f);

            m.PlayTalk();
            // Waits exactly the length of the clip returned by Play, so idle resumes when the line
            // ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4f1e.seg/audio/voice/vxzsan002.ogg").Length);

            m.PlayIdle();

            SendNotification("characterlearningcmds_show_finish_effect");

            yield return Coro.Wait(0.3f);

            W.DisapearEffect.SetActive(true);
            m.gameObject.SetActive(false);

            yield return Coro.Wait(0.8f);
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndNormalBar);
        }
    }
}
