/*
 * Runs one character-learning interaction step. It names the prefab and book-page texture, builds
 * the widget and attaches the girl, sewing-machine, silk and shadow controls, then plays an
 * opening talk and hands control to SewClothesControl. The sewing controls do not look each other
 * up: InitWidget connects them by assigning sewingMachine and outControl onto sewClothesControl,
 * so it has to run before StartDesignScarf calls Init. When the sewing game calls OnFinish,
 * EndTalk plays the closing voice, hides the props, returns the camera and calls Finish.
 */
using System.Collections;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Hotfix.ChineseCharacter;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d
{
    /// <summary>
    /// 丝
    /// </summary>
    public class Interaction_0x4e1d_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4e1d_Block";


        public SewClothesControl sewClothesControl;
        public Transform sewMachine;
        public Transform ball;
        public Transform ballShadow;
        public SiGirlControl girl;

        public Interaction_0x4e1d_Block(string mediatorName)
            : base(mediatorName)
        {
        }

        public Interaction_0x4e1d_Block(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e1d.seg/prefab/interaction_0x4e1d.prefab";
            _bookPageTexturePath = "z_0x4e1d.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // Everything below is found relative to the widget's Weavecloth, WeaveClothMachine,
            // Wireproducer and Gril objects.
            _interactionWidget = AddWidget<Interaction_0x4e1d_Widget>(_interactionTrans);
            var p = _interactionWidget as Interaction_0x4e1d_Widget;
            sewMachine = p.WeaveClothMachine.transform;

            ball = p.Wireproducer.transform.Find("毛线球");
            ballShadow = p.Wireproducer.transform.Find("毛线球影子");
            UpdateShadowWidget updateShadowWidget = AddWidget<UpdateShadowWidget>(ballShadow);
            updateShadowWidget.target = ball;
            updateShadowWidget.shadow = ballShadow;
            updateShadowWidget.StartFollow();

            sewClothesControl = AddWidget<SewClothesControl>(p.Weavecloth.transform);
            girl = AddWidget<SiGirlControl>(p.Gril.transform);

            // Both sub-controls are created here and stored on sewClothesControl, whose Init later
            // gives them its own callbacks.
            sewClothesControl.sewingMachine = AddWidget<SewingMachineControl>(p.WeaveClothMachine.transform);
            sewClothesControl.outControl = AddWidget<OutSilkControl>(p.Wireproducer.transform);


            sewClothesControl.sewingMachine.clickObj = p.WeaveClothMachine;

            // Takes the first four children of the 字特效 node under Weavecloth, in child order.
            sewClothesControl.sewingMachine.characterEffect = new GameObject[]
            {
                p.Weavecloth.transform.Find("字特效").GetChild(0).gameObject,
                p.Weavecloth.transform.Find("字特效").GetChild(1).gameObject,
                p.Weavecloth.transform.Find("字特效").GetChild(2).gameObject,
                p.Weavecloth.transform.Find("字特效").GetChild(3).gameObject
            };

            sewClothesControl.sewingMachine.character = _character;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4e1d().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so that the base method works with this step's audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e1d.z_0x4e1d_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after base.InitInteraction, so this value replaces anything the base method
            // set.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            RefSObject.StartCor(StartTalk());
        }

        IEnumerator StartTalk()
        {
            // At 0.6 s the girl appears. 0.8 s later she talks for the length of the voice clip,
            // then idles for 0.5 s and hides. After another 0.5 s the machine and ball grow in.
            yield return Coro.Wait(0.6f);
            girl.ShowGirl();
            yield return Coro.Wait(0.8f);
            girl.PlayTalk();
            yield return Coro.Wait(Voice.Play("z_0x4e1d.seg/audio/voice/vxzsi001.ogg").Length);
            girl.PlayIdle();
            yield return Coro.Wait(0.5f);
            girl.HideGirl();

            yield return Coro.Wait(0.5f);
            // OutBack overshoots a little before settling at scale 1. SetLink ties each tween to
            // its GameObject, so DOTween kills the tween if that object is destroyed.
            sewMachine.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(sewMachine.gameObject);
            ball.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(ball.gameObject);
            ballShadow.gameObject.SetActive(true);
            // The shadow is activated first; From() then makes it grow from scale 0 to its current
            // scale over 0.3 s.
            ballShadow.DOScale(0, 0.3f).From().SetLink(ballShadow.gameObject);

            yield return Coro.Wait(0.6f);
            // Starts 0.6 s after the 0.5 s grow tweens, so the props are at full size first.
            StartDesignScarf();
        }

        void StartDesignScarf()
        {
            // Init must come before StartInteraction, because it hands OnFinish and the scene
            // camera to the sewing controls.
            sewClothesControl.Init(OnFinish);
            sewClothesControl.StartInteraction();
        }


        void OnFinish()
        {
            RefSObject.StartCor(EndTalk());
        }

        IEnumerator EndTalk()
        {
            // Waits exactly the voice length. The finish effect, the hiding and the shrink tweens
            // then start together, and Finish follows 0.8 s later, after the 0.3 s shrinks are
            // done.
            yield return Coro.Wait(Voice.Play("z_0x4e1d.seg/audio/voice/vxzsi002.ogg").Length);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            sewClothesControl.HideScarf();
            sewClothesControl.HideSilk();

            sewMachine.DOScale(0, 0.3f).SetEase(Ease.InBack).SetLink(sewMachine.gameObject);
            ball.DOScale(0, 0.3f).SetEase(Ease.InBack).SetLink(ball.gameObject);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");

            yield return Coro.Wait(0.8f);
            Finish();

        }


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
