/*
 * Sets up and runs interaction step 0x5173 through the InteractionBaseBlock lifecycle. InitWidget
 * builds the page widget, renders the lesson character onto the background renderers and creates
 * the Close_GameTick game. StartInteraction then starts the game and moves the camera. When the
 * game calls back, Finish runs 0.8 s later.
 */
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.SubAppSys;
using ILRuntime.Redstone;
using UnityEngine;
using System.Collections;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5173
{
    public class Interaction_0x5173_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5173_Block";
        public Close_GameTick gameStepTick;
        private Interaction_0x5173_Widget _iw;
        private CreatCharacterTextureWidget _characterTexture;
        private Renderer[] _characterList;
        public Interaction_0x5173_Block(string mediatorName) : base(mediatorName)
        {
        }
        public Interaction_0x5173_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            // Paths from which the base class loads the prefab and the page texture.
            _interactionPrefabPath = "z_0x5173.seg/prefab/interaction_0x5173.prefab";
            _bookPageTexturePath = "z_0x5173.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5173_Widget>(_interactionTrans);
            _iw = _interactionWidget as Interaction_0x5173_Widget;

            //生字获取
            Transform wordTrans = _iw.PageItems.transform.Find("新字教学-第31课场景-汉字关-背景");
            // Each child of the background node holds its renderer on its own first child, and
            // every one of these receives the generated character texture.
            _characterList = new Renderer[wordTrans.childCount];
            for (int i = 0; i < wordTrans.childCount; i++)
            {
                _characterList[i] = wordTrans.GetChild(i).GetChild(0).GetComponent<Renderer>();
            }
            _characterTexture = AddWidget<CreatCharacterTextureWidget>(_iw.CreatCharacterTexture.transform);
            // Shader property the generated texture is written to.
            _characterTexture.textureName = "_MainTex";
            XPI.Log.Info((_characterList.Length.ToString() + "Create"), Color.magenta);
            _characterTexture.Create(_character, _characterList, true);

            gameStepTick = AddWidget<Close_GameTick>(_iw.GameStepTick.transform);
            // The game's doors look up their leaves under PageItems, so PageItems is passed here.
            gameStepTick.InitData(_iw.PageItems.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5173().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5173.z_0x5173_seg.audio);

            //文案获取
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so that the false value stands afterwards.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // Waits one frame, then starts the game with FinishPlayPart as its finish callback and
            // moves the camera alongside it.
            yield return null;
            gameStepTick.Init(FinishPlayPart);
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera());
        }

        private IEnumerator MoveCamera(System.Action callBack = null)
        {
            // The camera moves to PlayCameraTrans over 0.5 s, and the wait matches that before
            // callBack runs; StartTalk passes no callBack.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _iw.PlayCameraTrans, 0.5f);
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);
            callBack?.Invoke();
        }
        /// <summary>
        /// 完成交互玩法之后
        /// </summary>
        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // Waits 0.8 s after the game ends before finishing the step.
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
