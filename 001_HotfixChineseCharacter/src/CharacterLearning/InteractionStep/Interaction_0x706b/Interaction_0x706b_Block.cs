/*
 * Runs this interaction from start to end: it builds the widgets, plays an intro, hands control to
 * FindFireControl and then to CookChickenControl, and finishes with a celebration. The two
 * controls share the pools wired in InitWidget. Progress-bar messages from
 * UI_Wnd_0x706bProgressMediator reach them through HandleNotices. Completion is chained by
 * callbacks: StartTalk gives OnFinishFind to the find step, OnFinishFind gives OnFinishCook to the
 * cook step, and OnFinishCook starts EndTalk.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    /// <summary>
    /// Block 的命名不能有改变
    /// </summary>
    public class Interaction_0x706b_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x706b_Block";
        protected Interaction_0x706b_Widget _interactionWidget;
        public FindFireControl findFire;
        public CookChickenControl cookChicken;
        public ItemPoolWidget charactPool;
        private FireItem _showFire;
        private SceneCameraProxy _cameraProxy;
        private AudioHintManagerWidget _audioHintManage;

        #region 构造函数

        public Interaction_0x706b_Block(string mediatorName)
            : base(mediatorName)
        {
        }

        public Interaction_0x706b_Block(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }

        #endregion

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("z_0x706bcmds_progress_up_end");
            _listenNotices.Add("z_0x706bcmds_init_position");
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                // Sent when a progress-bar tween in the mediator's UpToPercent completes.
                case "z_0x706bcmds_progress_up_end":
                    findFire.OnProgressUpEnd();
                    break;
                case "z_0x706bcmds_init_position":
                    // Payload from the mediator's Show. args[0] is the bar's Transform and args[1]
                    // is a screen-space Vector2, so these casts depend on that order.
                    findFire.barTopPoint = (Transform)args[0];
                    cookChicken.fireMarkPoint = (Vector2)args[1];
                    break;
                    
                case "screendowncmds_down_screen_event_triggered":
                    cookChicken.OnClickDragon();
                    break;
            }
        }

        #region XPIMVC模板

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x706b.seg/prefab/interaction_0x706b.prefab";
            _bookPageTexturePath = "z_0x706b.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x706b_Widget>(_interactionTrans);
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            charactPool = AddWidget<ItemPoolWidget>(_interactionWidget.Huo_te_xiao_chi_zi.transform);
            
            findFire = AddWidget<FindFireControl>(_interactionWidget.GameManage.transform);
            findFire.OnInitWidget();
            findFire.fireEffectPool = charactPool  ;
            _audioHintManage = AddWidget<AudioHintManagerWidget>(_interactionTrans);
            
            cookChicken = AddWidget<CookChickenControl>(_interactionWidget.Kao_ji.transform);
            // cookChicken reuses findFire's firePool, and both controls hold the same charactPool,
            // so the two steps draw from the same pools.
            cookChicken.firePool = findFire.firePool;
            cookChicken.fireEffectPool = charactPool;
            cookChicken.OnInitWidget(_cameraProxy.mainCameraWidget.Self_Camera,_audioHintManage);
            
            
            // One pooled fire serves as the intro fire. It is placed at FirePoint, stays hidden
            // until StartTalk shows it, and is then passed to findFire.StartInteraction.
            _showFire = findFire.firePool.GetItemByType<FireItem>();
            _showFire.SetPos(_interactionWidget.FirePoint.transform.position, true);
            _showFire.Hide();
            // Must come after charactPool exists, since LoadCharacterEffect gives that pool its
            // template.
            LoadCharacterEffect(_character);
            SendNotification("scenecameracmds_enable_prop_camera");
            
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x706b().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so the type is already set when the base
            // implementation runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x706b.z_0x706b_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this value is the one left in place.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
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
            // Turns off both cameras that StartInteraction enabled and closes the progress and
            // screen-down check windows.
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.UI.Close(UIs.Wnd0x706bProgress);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
        }

        IEnumerator StartTalk()
        {
            _showFire.Show();
            Audio.Sound.Play("z_0x706b.seg/audio/sound/sfxcgxzhuo04601.ogg");

            // Waits 0.6 s after the fire appears and then for the whole voice clip before the find
            // step begins.
            yield return Coro.Wait(0.6f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x706b.seg/audio/voice/vxzhuo001.ogg").Length);

            findFire.Init(_cameraProxy.mainCameraWidget.Self_Camera,_character, _audioHintManage, OnFinishFind);
            findFire.StartInteraction(_showFire);
            yield break;
        }

        private void OnFinishFind()
        {
            // The fire count targeted by the find step becomes the cook step's count.
            cookChicken.Init(findFire.targetFireCount,_character, OnFinishCook);
            cookChicken.StartInteraction();
        }

        private void OnFinishCook()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // The Happy trigger and effect last as long as the voice clip. After that, the finish
            // effect is requested and Kao_ji shrinks to 0 over 0.5 s. Finish runs 0.3 + 1.7 = 2.0
            // s after the clip ends.
            _interactionWidget.Long_NOani_0_Animator.SetTrigger("Happy");
            App.Main.EffectManager.ShowHolders(_interactionWidget.Tong_yong_kai_xin_te_xiao01.name, _interactionWidget.Tong_yong_kai_xin_te_xiao01);
            yield return Coro.Wait(Audio.Voice.Play("z_0x706b.seg/audio/voice/vxzhuo004.ogg").Length);
            App.Main.EffectManager.HideHolders(_interactionWidget.Tong_yong_kai_xin_te_xiao01.name, _interactionWidget.Tong_yong_kai_xin_te_xiao01);

            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _interactionWidget.Long_NOani_0_Animator.SetTrigger("Idle");
            yield return Coro.Wait(0.3f);
           _interactionWidget.Kao_ji.transform.DOScale(0, 0.5f);
            yield return Coro.Wait(1.7f);
            Finish();
        }

        #endregion


        private void LoadCharacterEffect(string character)
        {
            // The effect prefab is instantiated under the first child of Huo_te_xiao_chi_zi. That
            // child is then deactivated and handed to charactPool as its template.
            Transform parentTrans = _interactionWidget.Huo_te_xiao_chi_zi.transform.GetChild(0);
            GameObject.Instantiate(AppCore.Res.Load<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab").Result,parentTrans);
            parentTrans.gameObject.SetActive(false);
            charactPool.InitPool(parentTrans.gameObject);
        }

    }
}
