/*
 * Drives a scarf-design interaction step. It builds its widgets from a prefab, plays a talking
 * intro, hands control to DesignScarfControl, and finishes with an effect and an outro. Control
 * runs StartInteraction → StartTalk → StartDesignScarf, and the completion callback given to
 * designControl.Init starts EndTalk, which ends with Finish. Option-item notices feed drag results
 * into designControl while it runs. The fields scarf, designControl and boy are only assigned in
 * InitWidget, so the coroutines and notice handling depend on it having run first.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5dfe
{   public class Interaction_0x5dfe_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5dfe_Block";
        public DesignScarfControl designControl;
        public Transform scarf;
        public SiGirlControl boy;
        public Interaction_0x5dfe_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5dfe_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Adds the two option-item notices to the list the base call fills, so HandleNotices below
        /// receives them along with the base class's own notices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add(InteractionStepCmds.UP_COMMON_OPTION_ITEM);
            _listenNotices.Add(InteractionStepCmds.DOWN_COMMON_OPTION_ITEM);
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case InteractionStepCmds.DOWN_COMMON_OPTION_ITEM:
                    // Pressing an option item turns off designControl's hinting.
                    designControl.canHint = false;
                    break;
                case InteractionStepCmds.UP_COMMON_OPTION_ITEM:
                    // On release, args[0] is the dragged item, and the sibling index of its parent
                    // is used as the scarf index. An item whose parent is the third child of its
                    // own parent gives index 2. The item is hidden before OnHitScarf is called.
                    var data = (DragEvent2D)args[0];
                    var child = ((Component)data).transform.parent;
                    int index = child.GetSiblingIndex();
                    ((Component)data).gameObject.SetActive(false);
                    designControl.OnHitScarf(index);
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5dfe.seg/prefab/interaction_0x5dfe.prefab";
            _bookPageTexturePath = "z_0x5dfe.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget is created on the loaded interaction transform, and the sub-controllers
            // are attached to its Makescarf and Boy objects. scarf must be assigned before the
            // PlaceScaleWidget line, which attaches to it and hands the result to designControl.
            _interactionWidget = AddWidget<Interaction_0x5dfe_Widget>(_interactionTrans) as Interaction_0x5dfe_Widget;
            var wg = _interactionWidget as Interaction_0x5dfe_Widget;
            scarf = wg.Scarf.transform;
            designControl = AddWidget<DesignScarfControl>(wg.Makescarf.transform);
            boy = AddWidget<SiGirlControl>(wg.Boy.transform);
            designControl.scarfScale = AddWidget<PlaceScaleWidget>(scarf);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends a fresh PageItemInfo_0x5dfe table together with the widget's page items.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,new PageItemInfo_0x5dfe().pageItemInfoDic,_interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5dfe.z_0x5dfe_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set only after the base call has returned.
            _isNeedInteractionCharacter = true;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // Turns on the prop camera, then runs the intro as a coroutine owned by RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
        }

        /// <summary>
        /// The waits between intro steps are fixed, except the talk phase, which lasts exactly as
        /// long as the first voice clip. The scarf grows to scale 1 with an OutBack ease, linked to
        /// its GameObject so the tween dies with it. Designing starts 0.6s later, just after the
        /// 0.5s tween.
        /// </summary>
        IEnumerator StartTalk()
        {
            boy.ShowGirl();
            yield return Coro.Wait(0.6f);
            boy.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x5dfe.seg/audio/voice/vxzjin001.ogg").Length);
            boy.PlayIdle();
            yield return Coro.Wait(0.6f);
            boy.HideGirl();
            yield return Coro.Wait(0.5f);
            scarf.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(scarf.gameObject);
            yield return Coro.Wait(0.6f);
            StartDesignScarf();
        }

        private void StartDesignScarf()
        {
            // Init receives the UI camera and the callback that starts EndTalk when designing
            // completes; StartInteraction is called only after Init, so the callback is already in
            // place.
            designControl.Init(AppCore.UI.uiCamera,()=>
            {
                ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
            });
            designControl.StartInteraction();
        }

        /// <summary>
        /// The wait covers the second voice clip plus 0.5s. Then the finish effect, hiding the
        /// character, hiding the scarf and returning the camera happen back to back, and Finish
        /// runs after another 0.8s.
        /// </summary>
        IEnumerator EndTalk()
        {
            Audio.Sound.Play("z_0x5dfe.seg/audio/sound/sfxcgxzjin05603.ogg");
            scarf.Find("展示效果").GetComponent<App.Main.EffectHolder>().Play();
            yield return Coro.Wait(Audio.Voice.Play("z_0x5dfe.seg/audio/voice/vxzjin002.ogg").Length + 0.5f);
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            SendNotification(InteractionStepCmds.HIDE_INTERACTION_CHARACTER);
            scarf.gameObject.SetActive(false);
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
            yield return Coro.Wait(0.8f);
            Finish();
        }

        /// <summary>
        /// Finish, ForceFinish and CommonFinish only forward to the base class.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
