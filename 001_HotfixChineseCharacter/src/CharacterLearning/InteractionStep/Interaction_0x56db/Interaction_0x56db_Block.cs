/*
 * Runs one character-learning interaction step from intro to finish. Option press, release and
 * hint notices are passed on as indexes to a MakeWindowControl. On start, a coroutine plays the
 * broken-window intro with the boy's voice lines, drops the finished window in with a
 * squash-and-stretch tween, and then hands control to MakeWindowControl. When that control calls
 * OnFinish, a closing coroutine plays the last voice line, hides the window, moves the camera back
 * and calls Finish. InitWidget must run before InitInteraction, and InitInteraction before any
 * notice or StartTalk, because those steps assign the fields the later code reads.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x56db
{
    public class Interaction_0x56db_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x56db_Block";
        public MakeWindowControl interactionControl;
        public Transform window;

        public SiGirlControl boy;

        Interaction_0x56db_Widget _theWidget;

        public Interaction_0x56db_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x56db_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// The base list is built first, so these three notices are added to the step's existing
        /// notices and do not replace them.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            _listenNotices.Add("interactionstepcmds_common_option_hinted");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interactionstepcmds_down_common_option_item":
                    // The press and release notices carry the option index in args[1], but the
                    // hinted notice carries it in args[0].
                    interactionControl.OnSelect((int) args[1]);
                    break;
                case "interactionstepcmds_up_common_option_item":
                    // A release first drops the item and then tests it as a hit on the same index.
                    var index = (int) args[1];
                    interactionControl.OnDrop(index);
                    interactionControl.OnHit(index);
                    break;
                case "interactionstepcmds_common_option_hinted":
                    interactionControl.Hint((int) args[0]);
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x56db.seg/prefab/interaction_0x56db.prefab";
            _bookPageTexturePath = "z_0x56db.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // The typed reference is kept because InitInteraction and the coroutines read
            // MakeWindow, Window, Boy and the effects from it, which the base-typed
            // _interactionWidget does not expose.
            _theWidget = AddWidget<Interaction_0x56db_Widget>(_interactionTrans);
            _interactionWidget = _theWidget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x56db().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x56db.z_0x56db_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is set after the base call, so it overrides any value the base method sets.
            _isNeedInteractionCharacter = false;
            interactionControl = AddWidget<MakeWindowControl>(_theWidget.MakeWindow.transform);
            window = _theWidget.Window.transform;

            boy = AddWidget<SiGirlControl>(_theWidget.Boy.transform);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        
        IEnumerator StartTalk()
        {
            Audio.Sound.Play("z_0x56db.seg/audio/sound/sfxcgxzsi01704.ogg", false);
            _theWidget.BrokenWindow.SetActive(true);
            // From() makes the broken window grow out of zero scale into its current scale.
            _theWidget.BrokenWindow.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack)
                .SetLink(_theWidget.BrokenWindow.gameObject);
            boy.ShowGirl();
            yield return Coro.Wait(0.8f);
            boy.PlayTalk();
            // Each wait lasts as long as its clip, so the second voice line starts only after the
            // first has ended.
            yield return Coro.Wait(Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi001.ogg", false).Length);
            yield return Coro.Wait(Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi002.ogg", false).Length);
            boy.PlayIdle();
            yield return Coro.Wait(0.5f);
            
            interactionControl.LoadCharacterEffect(_character);
            
            boy.HideGirl();
            _theWidget.BrokenWindow.transform.DOScale(0, 0.3f).SetLink(_theWidget.BrokenWindow.gameObject);

            yield return Coro.Wait(0.5f);
            boy.gameObject.SetActive(false);
            _theWidget.BrokenWindow.SetActive(false);
            window.gameObject.SetActive(true);
            // Timeline: the drop from 6 units above ends at 0.15s, then a squash to (1.15, 0.8)
            // ends at 0.23s and turns on the smoke. The reset to one starts at 0.25s and ends at
            // 0.33s, a stretch to (1.05, 0.95) ends at 0.445s, and the settle ends at 0.575s, just
            // before the 0.6s wait below ends.
            window.DOBlendableLocalMoveBy(Vector3.up * 6, 0.15f)
                .From()
                .SetEase(Ease.Linear)
                .SetLink(window.gameObject);

            window.DOScale(new Vector3(1.15f, 0.8f, 1.0f), 0.08f).SetDelay(0.15f)
                .SetLink(window.gameObject)
                .OnComplete(() =>
                {
                    _theWidget.SmokeEffect.SetActive(true);
                });

            window.transform.DOScale(Vector3.one, 0.08f).SetDelay(0.25f)
                .SetLink(window.gameObject)
                .OnComplete(() =>
                {
                    window.transform.DOScale(new Vector3(1.05f, 0.95f, 1.0f), 0.115f)
                        .SetLink(window.gameObject)
                        .OnComplete(() =>
                        {
                            window.transform.DOScale(Vector3.one, 0.13f).SetLink(window.gameObject);
                        });
                });

            
            Audio.Sound.Play("z_0x56db.seg/audio/sound/sfxcgxzsi01701.ogg", false);
            yield return Coro.Wait(0.6f);
            StartChangeToDoctor();
        }

        void StartChangeToDoctor()
        {
            // The character must be set before Init, and Init gives OnFinish as the callback that
            // starts EndTalk.
            interactionControl.character = _character;
            interactionControl.Init(AppCore.UI.uiCamera, OnFinish);
            interactionControl.StartInteraction();
        }

        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // The finish effect is sent after the 1.5s pause and the voice line; the camera moves
            // back over 0.3s, and Finish waits 0.8s so the disappear effect and camera move can
            // play.
            yield return Coro.Wait(1.5f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi003.ogg", false).Length);
            SendNotification("characterlearningcmds_show_finish_effect");

            yield return Coro.Wait(0.6f);
            window.gameObject.SetActive(false);
            _theWidget.DisapearEffect.SetActive(true);

            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.3f);
            yield return Coro.Wait(0.8f);
            Finish();
        }
    }
}
