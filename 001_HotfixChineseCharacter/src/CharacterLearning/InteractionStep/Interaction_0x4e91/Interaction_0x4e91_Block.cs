/*
 * Runs the cloud interaction page. It sets the prefab and page texture paths, builds widgets for
 * the talking cloud, the hit-cloud game, three drifting clouds and the ring emitter, and sends the
 * page-item layout. StartInteraction launches StartTalk, where the cloud gives its intro and then
 * hides while the hit-cloud game starts and the ambient motion stops. When the game reports
 * completion, OnFinish restarts the ambient motion and EndTalk plays the closing line before
 * calling Finish.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    public class Interaction_0x4e91_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4e91_Block";
        public CloudControl cloud;
        public HitCloudControl hitCloudContrl;
        public FlowCloudWidget[] flowClouds;
        public EmitCloudCircleControl emitControl;

        /// <summary>
        /// Holds the current talk coroutine (StartTalk, then EndTalk) so Finish and ForceFinish can
        /// remove it.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _curCor;
        
        public Interaction_0x4e91_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x4e91_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e91.seg/prefab/interaction_0x4e91.prefab";
            _bookPageTexturePath = "z_0x4e91.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            
            _interactionWidget = AddWidget<Interaction_0x4e91_Widget>(_interactionTrans);
            
            var widget = _interactionWidget as Interaction_0x4e91_Widget;
            cloud = AddWidget<CloudControl>(widget.Cloud.transform);
            
            hitCloudContrl = AddWidget<HitCloudControl>(widget.HitCloud.transform);
            // The generator receives the page items and the current character.
            hitCloudContrl.InitGenerator(widget.PageItems.transform, _character);

            flowClouds = new FlowCloudWidget[3];

            for (int i = 0; i < 3; i++)
            {
                // PageItems children 4, 5 and 6 are the drifting clouds and child 7 is the
                // emitter, so the prefab must keep that order. The first two drift 0.08 with 1.5 s
                // half cycles and the third drifts 0.05 with 1.2 s; all start at once.
                flowClouds[i] = AddWidget<FlowCloudWidget>(widget.PageItems.transform.GetChild(4 + i));
                if (i < 2)
                {
                    flowClouds[i].flowDistance = 0.08f;
                    flowClouds[i].halfDuration = 1.5f;
                }
                else
                {
                    flowClouds[i].flowDistance = 0.05f;
                    flowClouds[i].halfDuration = 1.2f;
                }
                flowClouds[i].StartFlow();
            }

            emitControl = AddWidget<EmitCloudCircleControl>(widget.PageItems.transform.GetChild(7));
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            
            // The layout comes from PageItemInfo_0x4e91 and is sent along with the PageItems
            // object.
            var info = new PageItemInfo_0x4e91().pageItemInfoDic;
            
            SendNotification("interactionstepcmds_page_items_configuration_complete", info, (_interactionWidget as Interaction_0x4e91_Widget).PageItems);
            
        }
        
        protected override void GetAudioReady()
        {
            // _audioType is set before base.GetAudioReady so the base uses this page's audio
            // class.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e91.z_0x4e91_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is set after base.InitInteraction, so it replaces whatever the base set.
            _isNeedInteractionCharacter = false;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            
            _curCor = ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
            
            emitControl.StartEmit();
        }

        /// <summary>
        /// Timing: idle, wait 0.6 s, scale in, wait 0.6 s, then talk for the length of the clip
        /// returned by Play. The cloud then hides and the hit-cloud game starts, and drifting and
        /// emitting stop while the game runs.
        /// </summary>
        private IEnumerator StartTalk()
        {
            cloud.PlayIdle();
            yield return Coro.Wait(0.6f);
            
            cloud.PageItemShow();
            yield return Coro.Wait(0.6f);
            
            cloud.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e91.seg/audio/voice/vxzyun001.ogg",false).Length);
            
            cloud.PlayIdle();
            
            cloud.Hide();
            
            StartHitClouds();

            for (int i = 0; i < flowClouds.Length; i++)
            {
                flowClouds[i].StopFlow();
            }
            
            emitControl.StopEmit();
        }

        private void StartHitClouds()
        {
            // Passes OnFinish as the completion callback, which drives the closing section.
            hitCloudContrl.Init(true, OnFinish);
            hitCloudContrl.StartInteraction();
        }

        private void OnFinish()
        {
            for (int i = 0; i < flowClouds.Length; i++)
            {
                flowClouds[i].StartFlow();
            }
            
            // Ambient motion resumes for the closing talk, and _curCor now holds EndTalk.
            emitControl.StartEmit();
            _curCor = ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // The camera move is asked to take 0.7 s and the wait matches it, so the cloud
            // reappears once the camera is back. The closing voice gets an extra 0.3 s before the
            // cloud hides, and 0.8 s is left for the finish effect before Finish.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7f);
            yield return Coro.Wait(0.7f);
            
            cloud.Show();
            yield return Coro.Wait(0.1f);
            
            cloud.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e91.seg/audio/voice/vxzyun003.ogg",false).Length + 0.3f);
            
            cloud.PlayIdle();
            cloud.Hide(true);
            
            SendNotification("characterlearningcmds_show_finish_effect");
            
            yield return Coro.Wait(0.8f);
            
            Finish();
        }

        public override void Finish()
        {
            // Both finish paths cancel the running talk coroutine and close the normal bar window
            // if it is showing, then call the base finish.
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }

            if (AppCore.UI.IsShowing(UIs.WndNormalBar))
            {
                AppCore.UI.Close(UIs.WndNormalBar);
            }
            
            base.Finish();
        }

        public override void ForceFinish()
        {
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
            
            if (AppCore.UI.IsShowing(UIs.WndNormalBar))
            {
                AppCore.UI.Close(UIs.WndNormalBar);
            }
            
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
