/*
 * Drives one textbook-page interaction around a sheep. It sets the prefab and page texture paths,
 * builds the sheep and shearing widgets from the interaction prefab, and asynchronously loads a
 * character effect into six slots. StartInteraction runs StartTalk (idle, talk and hair growth,
 * the intro voice, then shearing). The shearing widget's completion callback runs EndTalk, which
 * returns the camera, plays the closing voice, shows the finish effect and calls Finish. _curCor
 * always holds the most recently started talk coroutine, so Finish and ForceFinish can stop it.
 */
using System.Collections;
using ILRSCoroutine = ILRuntime.Redstone.ILRSCoroutine;
using Coro = ILRuntime.Redstone.Coro;
using static XPI.Res;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
    /// <summary>
    /// 课本页为 Interaction_0x7f8a
    /// </summary>
    public class Interaction_0x7f8a_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x7f8a_Block";

        public SheepControl sheep;
        public CutSheepHairControl cutHairControl;
        public GameObject[] effectParents;

        /// <summary>
        /// StartTalk's id is overwritten by EndTalk's id once shearing completes.
        /// </summary>
        private ILRSCoroutine.CoroutineID _curCor;

        public Interaction_0x7f8a_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x7f8a_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x7f8a.seg/prefab/interaction_0x7f8a.prefab";
            _bookPageTexturePath = "z_0x7f8a.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // Order matters: CutSheepHairControl.InitTrans needs the sheep transform, whose first
            // child holds the pelvis bone used for the hair attach points.
            _interactionWidget = AddWidget<Interaction_0x7f8a_Widget>(_interactionTrans);
            Interaction_0x7f8a_Widget itw = _interactionWidget as Interaction_0x7f8a_Widget;
            sheep = AddWidget<SheepControl>(itw.Sheep.transform);
            sheep.InitSheep();
            cutHairControl = AddWidget<CutSheepHairControl>(itw.CupHair.transform);
            cutHairControl.InitTrans(itw.Sheep.transform);
            // The shearing root's fourth child holds the six effect slots. Because the load is
            // asynchronous, effectParents remains unset until it finishes.
            LoadCharacerEffect(itw.CupHair.transform.GetChild(3));
        }

        private async void LoadCharacerEffect(Transform parent)
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // Stops if the block was destroyed while awaiting, or if the load produced nothing.
            if (Destroyed || res == null) return;
            InitCharacterEffects(parent, res.Result);
        }

        private void InitCharacterEffects(Transform parent, GameObject result)
        {
            // Each slot is switched on while its effect is instantiated and styled, then switched
            // off again, so effects appear only when CutSheepHairControl toggles one on at a cut.
            effectParents = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                effectParents[i] = parent.GetChild(i).gameObject;
                effectParents[i].SetActive(true);
                GameObject obj = GameObject.Instantiate(result, effectParents[i].transform);
                CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(obj.transform);
                characterEffectWidget.GetCharacterEffect(_character, CharacterEffectType.叠字);
                characterEffectWidget.SetFaceColor(Color.black);
                characterEffectWidget.SetOutLineColor(Color.white);
                effectParents[i].SetActive(false);
            }

        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x7f8a().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7f8a.z_0x7f8a_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call so this value is the one that stands.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // Tracked so that Finish or ForceFinish can stop the intro sequence.
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            sheep.Show();
            sheep.PlayIdel();
            yield return Coro.Wait(1.0f);
            sheep.PlayTalk();
            // Hair growth starts while the sheep is talking, before the voice is awaited.
            cutHairControl.StartGenerate();
            // Waits for the clip length plus 0.1 s. For example, a 2.4 s clip gives a 2.5 s wait.
            yield return Coro.Wait(Audio.Voice.Play("z_0x7f8a.seg/audio/voice/vxzyang001.ogg").Length + 0.1f);
            sheep.PlayIdel();
            yield return Coro.Wait(0.5f);
            StartCutHair();
        }

        public void StartCutHair()
        {
            // Passes effectParents as it is when the intro ends.
            cutHairControl.Init(sheep, effectParents, OnFinishCutHair);
            cutHairControl.StartInteration();
        }

        private void OnFinishCutHair()
        {
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {

            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.5f);
            sheep.PlayHappy();
            float len = Audio.Voice.Play("z_0x7f8a.seg/audio/voice/vxzyang002.ogg").Length;
            // Holds for the clip length plus 0.6 s before the sheep returns to idle.
            yield return Coro.Wait(len + 0.6f);
            sheep.PlayIdel();
            SendNotification("characterlearningcmds_show_finish_effect");
            sheep.Hide();
            yield return Coro.Wait(1.3f);
            // At this point _curCor is this EndTalk run, so Finish removes the coroutine that is
            // calling it.
            Finish();
        }

        public override void Finish()
        {
            // Null when no talk coroutine was ever started.
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
            base.Finish();
        }

        public override void ForceFinish()
        {
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
