/*
 * Runs one interaction step in which two tiger widgets greet the learner and then a painting game
 * is played on them. InitWidget builds the tigers, the paint control and its pen from the view
 * widget. StartInteraction starts a coroutine that scales the tigers in, plays their voice lines
 * in turn and then hands control to StartPaintTigers. The paint control gets a callback that
 * starts EndTalk, so the closing lines, the finish effect and Finish run only once painting
 * reports completion. The tigers list and paintControl are filled in InitWidget and must exist
 * before StartInteraction runs.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e
{
    public class Interaction_0x864e_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x864e_Block";
        /// <summary>
        /// Tigers in greeting order: index 0 comes from Tiger1 and index 1 from Tiger2, and the
        /// loops below use that index to pick voice clips.
        /// </summary>
        public List<TigerControl> tigers;
        public PaintTigerControl paintControl;
        public Interaction_0x864e_Block(string mediatorName) : base(mediatorName)
        {
        }
        public Interaction_0x864e_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x864e.seg/prefab/interaction_0x864e.prefab";
            _bookPageTexturePath = "z_0x864e.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x864e_Widget>(_interactionTrans);
            // The cast gives access to the tiger, paint and pen objects that only the concrete
            // widget exposes.
            var i4Widget = _interactionWidget as Interaction_0x864e_Widget;

            tigers = new List<TigerControl>();
            tigers.Add(AddWidget<TigerControl>(i4Widget.Tiger1.transform));
            tigers[0].InitTiger();
#pragma warning disable CS0618
            // Each tiger gets the EffectHolder found under a fixed path in its model, with the
            // obsolete-member warning silenced around the lookup.
            tigers[0].ShowPaintPartEffectObj =tigers[0].transform.Find("汉字新字教学@虎1_NOani_0/老虎_68/老虎_69/老虎_70/老虎_71/老虎_72/老虎_73/老虎_74/头_41/变耳朵")
                .GetComponent<EffectHolder>();
#pragma warning restore CS0618
            tigers.Add(AddWidget<TigerControl>(i4Widget.Tiger2.transform));
            // Only the second tiger gets a paint target name, and it is set before InitTiger runs;
            // the first tiger keeps the TigerControl default.
            tigers[1].targetPaintName = "尾巴";
            tigers[1].InitTiger();
#pragma warning disable CS0618
            tigers[1].ShowPaintPartEffectObj = tigers[1].transform.Find("汉字新字教学@虎1_NOani_0/老虎_68/尾巴_1/变尾巴").GetComponent<EffectHolder>();
#pragma warning restore CS0618
            paintControl = AddWidget<PaintTigerControl>(i4Widget.DrawTiger.transform);
            paintControl.pen = AddWidget<PaintPenControl>(i4Widget.Pain.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Hands this step's page item layout and the widget's page items to the command that
            // configures them.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x864e().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // Set before the base call so the base audio setup runs with this step's audio type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x864e.z_0x864e_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = true;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The coroutine is started on RefSObject, so the whole greeting runs off that object
            // rather than off this block.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        
        private IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            // Both tigers scale to 1 with a bounce, and the first starts 0.1 s later than the
            // second.
            tigers[0].transform.DOScale(1, 0.5f).SetEase(Ease.OutBack)
                .SetLink(tigers[0].gameObject).SetDelay(0.1f);
            tigers[0].PlayIdle();
            tigers[1].transform.DOScale(1, 0.5f).SetEase(Ease.OutBack)
                .SetLink(tigers[1].gameObject);
            tigers[1].PlayIdle();
            yield return Coro.Wait(1f);
            for (int i = 0; i < tigers.Count; i++)
            {
                tigers[i].PlayExcited();
                // Clip names follow the tiger index: tiger 0 uses vxzhu002 and tiger 1 uses
                // vxzhu003.
                var audioClipPath = $"z_0x864e.seg/audio/voice/vxzhu00{i + 2}.ogg";
                var talkTime = Audio.Voice.Play(audioClipPath).Length;
                // The wait is split so the stroke flashes 2.8 s before the line ends; with a 5 s
                // clip it flashes at 2.2 s and the loop moves on at 5 s.
                yield return Coro.Wait(talkTime - 2.8f);
                tigers[i].ShineStrokeOnce();
                yield return Coro.Wait(0.5f);
                yield return Coro.Wait(2.3f);
                // Only the first tiger drops back to idle here; the second stays excited into the
                // joint line that follows.
                if (i == 0)
                {
                    tigers[i].PlayIdle();
                }
            }

            for (int i = 0; i < tigers.Count; i++)
            {
                tigers[i].PlayExcited();
            }
            // Both tigers are excited for the shared line, and the coroutine waits out its full
            // length before returning them to idle.
            var excitedTalkTime = Audio.Voice.Play("z_0x864e.seg/audio/voice/vxzhu004.ogg").Length;
            yield return Coro.Wait(excitedTalkTime);
            for (int i = 0; i < tigers.Count; i++)
            {
                tigers[i].PlayIdle();
            }
            yield return Coro.Wait(0.5f);
            StartPaintTigers();
        }

        private void StartPaintTigers()
        {
            // The UI camera and the CameraPoint child go to the paint control, and this lambda is
            // the only route to EndTalk.
            paintControl.Init(AppCore.UI.uiCamera, tigers, _interactionWidget.transform.Find("CameraPoint"), () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            paintControl.StartInteraction();
        }
        
        private IEnumerator EndTalk()
        {
            for (int i = 0; i < tigers.Count; i++)
            {
                tigers[i].PlayHappy();
                // Tiger 0 speaks vxzhu005 and tiger 1 speaks vxzhu006, and each clip is waited out
                // in full before the next starts.
                var audioClipPath = $"z_0x864e.seg/audio/voice/vxzhu00{i + 5}.ogg";
                var talkTime = Audio.Voice.Play(audioClipPath).Length;
                yield return Coro.Wait(talkTime);
            }
            for (int i = 0; i < tigers.Count; i++)
            {
                tigers[i].PlayHappy();
            }
            var endClip = "z_0x864e.seg/audio/voice/vxzhu007.ogg";
            var time = Audio.Voice.Play(endClip).Length;
            yield return Coro.Wait(time);
            // Sent through the facade directly rather than through this block's SendNotification.
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            
            for (int i = 0; i < tigers.Count; i++)
            {
                tigers[i].PlayIdle();
            }
            yield return Coro.Wait(0.8f);
            // Tigers are hidden 0.8 s after going idle, and Finish follows another 0.8 s after the
            // character is hidden.
            for (int i = 0; i < tigers.Count; i++)
            {
                tigers[i].Hide();
            }
            SendNotification("interactionstepcmds_hide_interaction_character");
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
