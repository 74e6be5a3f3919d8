/*
 * Sets up one character-learning interaction step: it supplies asset paths and an audio type,
 * builds the widgets, and hands the scene objects to a She_GameTick controller. InitWidget
 * attaches the tick to the She_interaction node and fills it with a prince controller, six
 * princess controllers, three monster objects and two rounds of GameData. It also places the
 * character effect. InitWidget must run before StartInteraction, because the start path calls
 * gameStepTick.Init. When the interaction starts, the step enables the prop camera and waits one
 * frame. It then moves the camera over moveCameraTime and runs the tick. When the tick calls back,
 * it waits 0.8 seconds and calls Finish.
 */
using UnityEngine;
using System.Collections;
using System;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    /// <summary>
    /// 0x5979_心
    /// </summary>
    public class Interaction_0x5979_Block : InteractionBaseBlock
    {
        #region 成员变量

        public bool isShowCharacter;

        #endregion

        #region Constant
        public const string NAME = "Interaction_0x5979_Block";
        #endregion
        /// <summary>
        /// Assigned in InitWidget and used by StartTalk, so it stays null until the widgets are
        /// built.
        /// </summary>
        public She_GameTick gameStepTick;

        #region 系统函数
        public Interaction_0x5979_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5979_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        protected override void SetInteractionInfo()
        {
            // Both paths are stored in base-class fields, so this override only chooses which
            // assets the step uses.
            _interactionPrefabPath = "z_0x5979.seg/prefab/interaction_0x5979.prefab";
            _bookPageTexturePath = "z_0x5979.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x5979_Widget>(_interactionTrans);
            // AddWidget was called with Interaction_0x5979_Widget, so this cast yields that widget
            // and gives access to its named nodes.
            Interaction_0x5979_Widget wid = _interactionWidget as Interaction_0x5979_Widget;
            gameStepTick = this.AddWidget<She_GameTick>(wid.She_interaction.transform);

            // The prince controller is attached to the Wang_zi node and is then given the
            // interaction root through FindOutside.
            gameStepTick.princeCtrl = this.AddWidget<PrinceController_036>(wid.Wang_zi.transform);
            gameStepTick.princeCtrl.FindOutside(_interactionWidget.transform);

            gameStepTick.princesses = new PrincessController_036[6];
            // Gong_zhu_men needs at least six children, because GetChild(i) is called for indexes
            // 0 through 5; FindOutside receives a 1-based number, from 1 to 6.
            for (int i = 0; i < 6; i++)
            {
                gameStepTick.princesses[i] = this.AddWidget<PrincessController_036>(wid.Gong_zhu_men.transform.GetChild(i));
                gameStepTick.princesses[i].FindOutside(_interactionWidget.transform, i + 1);
            }
            
            gameStepTick.monsters = new GameObject[3];
            // Guai_wu needs at least three children; only their GameObjects are stored, and no
            // controller is attached to them.
            for (int i = 0; i < 3; i++)
            {
                gameStepTick.monsters[i] = wid.Guai_wu.transform.GetChild(i).gameObject;
            }
            // There are two rounds: the first uses intervalTime 3, moveTime 12 and targetNum 3,
            // and the second uses 2, 10 and 6.
            gameStepTick.datas = new She_GameTick.GameData[]
            {
                new She_GameTick.GameData(){intervalTime = 3, moveTime = 12,targetNum = 3},
                new She_GameTick.GameData(){intervalTime = 2, moveTime = 10,targetNum = 6},
            };
            // The effect is created under the 字特效 node, and LoadCharacterEffect then deactivates
            // that node.
            LoadCharacterEffect(_character, _interactionWidget.transform.Find("字特效"));
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The notification carries a fresh PageItemInfo_0x5979 dictionary together with this
            // widget's PageItems.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5979().pageItemInfoDic,
                _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // The audio type is set before the base call so that base.GetAudioReady works with
            // this step's audio resource class.
            this._audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5979.z_0x5979_seg.audio);
            base.GetAudioReady();
        }
        #endregion

        #region 自定义函数

        /// <summary>
        /// 初始化时需要做的操作
        /// </summary>
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is set after the base call so that this step's value is the one that remains.
            _isNeedInteractionCharacter = false;
        }


        #region Interaction流程
        /// <summary>
        /// 开始流程(在字卡下落完毕后调用)
        /// </summary>
        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");
            // The coroutine runs on RefSObject; StartTalk then starts a second coroutine for the
            // camera move.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // Waits one frame after the prop camera notification before the camera is moved.
            yield return null;
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                // gameStepTick.Init receives the completion callback, and that callback is the
                // only route from this flow to EndTalk and Finish.
                gameStepTick.Init(() =>
                {
                    ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
                });
            }));

        }
        /// <summary>
        /// 移动到大视野位置
        /// </summary>
        public float moveCameraTime = 0.5f;
        /// <summary>
        /// The same moveCameraTime value is both sent with the move notification and used as the
        /// wait, so callBack runs once the move time has passed.
        /// </summary>
        private IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", moveCameraTime);
            yield return Coro.Wait(moveCameraTime);
            if (null != callBack)
            {
                callBack();
            }
        }
        private IEnumerator EndTalk()
        {
            // Waits 0.8 seconds after the game callback before the step finishes.
            yield return Coro.Wait(0.8f);
            Finish();
        }
        #endregion

        // 生成字特效
        private void LoadCharacterEffect(string character, Transform pos)
        {
            // The prefab is loaded with ReleasePolicy.Tick, its Result is read at once, and the
            // instance is created as a child of pos.
            var obj = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", XPI.Res.ReleasePolicy.Tick).Result, pos.transform);
            CharacterEffectWidget widget = this.AddWidget<CharacterEffectWidget>(obj.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            widget.SetFaceColor(ColorType.红色);
            widget.SetOutLineColor(Color.white);//白色
            // The new effect is a child of pos, so deactivating pos also hides the effect until
            // the node is shown again.
            pos.gameObject.SetActive(false);
        }
        #endregion

        #region API

        /// <summary>
        /// Finish, ForceFinish and CommonFinish each forward to the base implementation without
        /// changes.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
        }
        #endregion
        #region FoceFinish 强制finish
        public override void ForceFinish()
        {
            base.ForceFinish();
        }
        #endregion

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
