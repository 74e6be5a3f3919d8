/*
 * Mediator block for this character interaction: it sets the prefab, page texture and audio type,
 * registers its proxy and creates the interaction widget. On start it enables the prop camera and
 * attaches the game tick to the mini-game object. It then loads and configures the character
 * effect and moves the camera to the widget's camera point. Controllers show or hide that effect
 * by sending the interaction notice, which HandleNotices routes to ShowOrHideCharacter. When the
 * game tick reports completion, the block waits 0.8 s and finishes.
 */
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections;
using App.Main;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class Interaction_0x6625_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x6625_Block";

        public Spring_GameTick gameStepTick;

        private GameObject _characterEffect;
        private Interaction_0x6625_Widget _interaction0X6625Widget;

        public Interaction_0x6625_Block(string mediatorName) : base(mediatorName)
        {

        }

        public Interaction_0x6625_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {

        }

        public override List<IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            // The proxy is added after the base call, so the returned list holds the base entries
            // and this one.
            _registerProxies.Add(new Interaction_0x6625_Proxy());
            return _registerProxies;
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interaction_0x6625cmds_show_character_effect");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "interaction_0x6625cmds_show_character_effect")
            {
                // One argument only toggles visibility, two also place the effect, and any other
                // count is ignored.
                if (args.Length == 1) { ShowOrHideCharacter((bool)args[0]); }
                if (args.Length == 2) { ShowOrHideCharacter((bool)args[0],(Vector3) args[1]); }
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x6625.seg/prefab/interaction_0x6625.prefab";
            _bookPageTexturePath = "z_0x6625.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget is later cast to Interaction_0x6625_Widget in OnClickStartTrigger, so it must be
            // created here with that type.
            _interactionWidget = AddWidget<Interaction_0x6625_Widget>(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x6625().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The audio type is set before the base call so the base preparation can use it.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6625.z_0x6625_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so it replaces whatever the base set.
            _isNeedInteractionCharacter = false;
        }

        protected async void OnClickStartTrigger()
        {
            _interaction0X6625Widget = _interactionWidget as Interaction_0x6625_Widget;
            gameStepTick = AddWidget<Spring_GameTick>(_interaction0X6625Widget.Chun__xiao_you_xi.transform);
            // FinishPlayPart runs when the tick reports that the game is done.
            gameStepTick.Init(FinishPlayPart);

            // 加载字特效
            await LoadCharacterEffect(_character).SuppressCancellationThrow();
            if (!Destroyed)
            {
                // 镜头定位
                Transform cameraPoint = _interaction0X6625Widget.CameraPoint.transform;
                ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(cameraPoint));
            }
        }

        private IEnumerator MoveCamera(Transform cameraPoint)
        {
            // The camera move lasts 0.5 s and the coroutine waits the same time.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", cameraPoint, 0.5f);
            yield return Coro.Wait(0.5f);
        }

        private async UniTask LoadCharacterEffect(string character)
        {
            _characterEffect = _interaction0X6625Widget.transform.Find("字特效").gameObject;
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);

            // If loading yields nothing, no instance or effect widget is made and the holder keeps
            // its current state.
            if (res != null && res.Result != null) {
                // 加载特效
                GameObject _effect = UnityEngine.Object.Instantiate(res.Result, _characterEffect.transform);
                ChineseCharacterUtility.ChangeLayer(_effect.transform, 12);
                // 设置特效
                CharacterEffectWidget _effectWidget = AddWidget<CharacterEffectWidget>(_effect.transform);
                _effectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                _effectWidget.SetFaceColor(ColorType.粉色); 
                _effectWidget.SetOutLineColor(Color.white);

                // The holder is hidden after setup and appears only when a notice asks for it.
                _characterEffect.SetActive(false);       
            }       
        }

        // 隐藏或显示特效 pos:特效位置
        private void ShowOrHideCharacter(bool isShow, Vector3 pos = default(Vector3))
        {
            _characterEffect.SetActive(isShow);  
            // A zero vector counts as no position, so this call cannot move the effect to exactly
            // the world origin.
            if (pos != default(Vector3)) { _characterEffect.transform.position = pos; }     
        }

        void FinishPlayPart()
        {
            // EndTalk waits 0.8 s before calling Finish.
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            Finish();
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // Not awaited; the async void body continues on its own after the effect has loaded.
            OnClickStartTrigger();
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
