/*
 * Runs one character-learning step in which a dragon boat introduces itself, the learner completes
 * a drag-driven boat interaction, and the boat then signs off. InitWidget builds the widgets and
 * gathers two transform lists. StartInteraction launches the StartTalk coroutine, which hands the
 * boat, both lists and the drag area to BoatMoveInteraction. That widget's completion callback,
 * OnFinish, starts EndTalk, and EndTalk finally calls Finish. CommonFinish closes the cursor
 * progress bar window that InitInteraction opened, and hides the riverbank and the page items.
 */
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
    public class Interaction_0x821f_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x821f_Block";

        public BoatControl boat;

        public BoatMoveInteraction interactionControl;
        private bool _isWaterToggle = false;
        private Interaction_0x821f_Widget _iw;
        private PageItemWidget _boatPageItemWidget;
        private GameObject _riverbank;
        private List<Transform> _pageItemList = new List<Transform>();

        private List<Transform> _otherList = new List<Transform>();

        public Interaction_0x821f_Block(string mediatorName) : base(mediatorName) { }

        public Interaction_0x821f_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        #region 必要函数

        /// <summary>
        /// Both the prefab path and the book page texture path point into the same segment folder
        /// as this step's audio.
        /// </summary>
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x821f.seg/prefab/interaction_0x821f.prefab";
            _bookPageTexturePath = "z_0x821f.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x821f_Widget>(_interactionTrans);
            _iw = _interactionWidget as Interaction_0x821f_Widget;
            // Skips the first and last children of PageItems: with five children, indices 1 to 3
            // are collected. These are the items passed to the boat interaction and later hidden
            // in CommonFinish.
            for (int i = 1; i < _iw.PageItems.transform.childCount - 1; i++)
            {
                _pageItemList.Add(_iw.PageItems.transform.GetChild(i));
            }

            // The prefab must contain a child named "河岸" under PageItems. Its children and the
            // children of Water all go into _otherList, which is handed to the boat interaction
            // next to the page items.
            var tranRiverbank = _iw.PageItems.transform.Find("河岸");
            _riverbank = tranRiverbank.gameObject;
            for (int i = 0; i < tranRiverbank.childCount; i++)
            {
                _otherList.Add(tranRiverbank.GetChild(i));
            }

            for (int i = 0; i < _iw.Water.transform.childCount; i++)
            {
                _otherList.Add(_iw.Water.transform.GetChild(i));
            }

            // The boat interaction is created before the boat so that it can be assigned to
            // boat.boatMoveInteraction below.
            interactionControl = AddWidget<BoatMoveInteraction>(_iw.RowingDragonBoats.transform);
            interactionControl.FindOutside(_iw.RowingDragonBoats.transform.parent);

            boat = AddWidget<BoatControl>(_iw.DragonBoat.transform);
            boat.FindOutside(_iw.DragonBoat.transform.parent);
            boat.boatMoveInteraction = interactionControl;
            boat.LoadCharacterEffect(_character);

            // A second widget on the same DragonBoat transform controls its appearance: it scales
            // in 0.5 s after Show is called in StartTalk.
            _boatPageItemWidget = AddWidget<PageItemWidget>(_iw.DragonBoat.transform);
            _boatPageItemWidget.Init(new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.5f,
                disappearDuration = 0.3f
            });
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's per-index page item table, together with the PageItems root, in a
            // notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x821f().pageItemInfoDic, _interactionWidget.PageItems);
        }

        #region 音频准备
        protected override void GetAudioReady()
        {
            // Set before the base call so that the base method sees this step's generated audio
            // resource type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x821f.z_0x821f_seg.audio);
            base.GetAudioReady();
        }
        #endregion

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this value holds whatever the base sets.
            _isNeedInteractionCharacter = false;
            // Opened here and closed again in CommonFinish.
            AppCore.UI.ShowAsync(UIs.WndCursorProgressBar);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            RefSObject.StartCor(StartTalk());
        }
        #endregion

        #region 流程相关

        /// <summary>
        /// Intro: the boat idles and the water appears, after 0.6 s the boat scales in, and after
        /// another 0.6 s the boat talks while the first voice line plays. The wait equals the clip
        /// length, so the drag interaction starts only after the voice ends.
        /// </summary>
        private IEnumerator StartTalk()
        {
            boat.PlayIdle();
            _iw.Water.SetActive(true);
            yield return Coro.Wait(0.6f);
            _boatPageItemWidget.Show();
            yield return Coro.Wait(0.6f);
            boat.PlayTalk();
            SendNotification("interactionstepcmds_init_cursor_progress_bar",
                                1,
                                "z_0x821f.seg/ui/mark.png",
                                null,
                                false);
            float voiceTime = Audio.Voice.Play("z_0x821f.seg/audio/voice/vxzzhou001.ogg").Length;
            yield return Coro.Wait(voiceTime);

            boat.PlayIdle();
            StartChangeToDoctor();
        }

        #endregion

        private void StartChangeToDoctor()
        {
            // OnFinish is the completion callback that leads into the closing sequence.
            interactionControl.Init(boat, _pageItemList, _otherList, _iw.Dragdetection, OnFinish);
            interactionControl.StartInteraction();
        }

        private void OnFinish()
        {
            RefSObject.StartCor(EndTalk());
        }

        /// <summary>
        /// Outro: after 0.3 s the boat moves back, the cursor bar gives way to the character
        /// progress bar, and the camera moves to CameraPoint. The second voice line then plays, the
        /// boat hides, and the water is switched off before Finish. The fixed waits total 0.3 + 0.5
        /// + 0.3 + 0.8 = 1.9 s plus the clip length.
        /// </summary>
        private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.3f);
            boat.MoveBack();
            SendNotification("interactionstepcmds_hide_cursor_progress_bar");
            SendNotification("characterlearningcmds_show_character_progress_bar");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _iw.CameraPoint.transform);
            yield return Coro.Wait(0.5f);
            boat.PlayTalk();
            float voiceTime = Audio.Voice.Play("z_0x821f.seg/audio/voice/vxzzhou002.ogg").Length;
            yield return Coro.Wait(voiceTime);
            boat.PlayIdle();

            yield return Coro.Wait(0.3f);
            boat.Hide();
            yield return Coro.Wait(0.8f);

            _iw.Water.SetActive(false);
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndCursorProgressBar);
            // The guards let this run when the riverbank, the list or any of its entries is null.
            if (null != _riverbank)
            {
                _riverbank.SetActive(false);
            }

            if (null != _pageItemList)
            {
                for (int i = 0; i < _pageItemList.Count; i++)
                {
                    if (null != _pageItemList[i])
                    {
                        _pageItemList[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
