/*
 * Hosts the autumn interaction step. SetInteractionInfo names the prefab and page texture.
 * InitWidget builds the view, finds the dinosaur and glass under PageItems, and creates
 * Autumn_GameTick, calling SetDinoState there so it precedes Init. StartInteraction enables the
 * prop camera, starts the game with FinishPlayPart as its finish callback, and moves the camera
 * over 0.5 s. Completion waits 0.8 s before Finish, and CommonFinish disables the prop camera
 * again.
 */
using UnityEngine;
using ILRuntime.Redstone;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb
{
    /// <summary>
    /// Interaction_0x79cb交互对象
    /// </summary>
    public class Interaction_0x79cb_Block: InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x79cb_Block);
        
        /// <summary>
        ///  游戏步骤脚本
        /// </summary>
        public Autumn_GameTick gameStepTick;
        
       #region 界面
       private Interaction_0x79cb_Widget _interaction0X79CbWidget;
       #endregion

       #region 物品
       /// <summary>
       /// 恐龙
       /// </summary>
       private Transform _dinoObject;

       private Transform _glassObject;
       #endregion
       
       #region 构造函数
       public Interaction_0x79cb_Block(string mediatorName) : base(mediatorName)
       {
       }

       public Interaction_0x79cb_Block(string mediatorName, BaseView view) : base(mediatorName, view)
       {
       }
       #endregion
       
       #region 重写方法
       /// <summary>
       /// 设置互动所需信息
       /// </summary>
       protected override void SetInteractionInfo()
       {
           _interactionPrefabPath = "z_0x79cb.seg/prefab/interaction_0x79cb.prefab";
           _bookPageTexturePath = "z_0x79cb.seg/texture/bookpage.png";
       }

       /// <summary>
       /// 初始化控件
       /// </summary>
       protected override void InitWidget()
       {
           base.InitWidget();
           _interactionWidget = this.AddWidget<Interaction_0x79cb_Widget>(_interactionTrans);
           // The cast copy gives access to members only this widget type has, such as
           // PlayCameraPoint and Qiu__xiao_you_xi.
           _interaction0X79CbWidget = _interactionWidget as Interaction_0x79cb_Widget;
           
           _dinoObject = _interactionWidget.PageItems.transform.Find("恐龙");
           _glassObject = _interactionWidget.PageItems.transform.Find("玻璃缸");

           // The game widget sits on the mini-game root, and SetDinoState runs here so the
           // dinosaur controller exists before StartInteraction calls Init.
           gameStepTick = this.AddWidget<Autumn_GameTick>(_interaction0X79CbWidget.Qiu__xiao_you_xi.transform);
           gameStepTick.SetDinoState(_dinoObject, _glassObject);
       }

       protected override void InitPageItem()
       {
           base.InitPageItem();
           SendNotification("interactionstepcmds_page_items_configuration_complete",
               new PageItemInfo_0x79cb().pageItemInfoDic, _interactionWidget.PageItems);
       }

       protected override void GetAudioReady()
       {
           _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x79cb.z_0x79cb_seg.audio);
           base.GetAudioReady();
       }

       protected override void InitInteraction()
       {
           base.InitInteraction();
           _isNeedInteractionCharacter = false;
       }

       protected override void StartInteraction()
       {
           base.StartInteraction();
           SendNotification("scenecameracmds_enable_prop_camera");
           // _character comes from the base block, and FinishPlayPart is stored as the game's
           // finish callback.
           gameStepTick.Init(_character,_glassObject, FinishPlayPart);
           ChineseCharacterUtility.StartCor(RefSObject, MoveCamera());
       }
       
       private System.Collections.IEnumerator MoveCamera(System.Action callBack = null)
       {
           // Moves to the play camera point over 0.5 s; the coroutine waits the same time before
           // the optional callback, which StartInteraction does not pass.
           AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction0X79CbWidget.PlayCameraPoint.transform, 0.5f);
           yield return ILRuntime.Redstone.Coro.Wait(0.5f);
           callBack?.Invoke();
       }

       private void FinishPlayPart()
       {
           ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
       }

       private System.Collections.IEnumerator EndTalk()
       {
           // A 0.8 s pause after the game's ending before the step finishes.
           yield return ILRuntime.Redstone.Coro.Wait(0.8f);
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

       /// <summary>
       /// 结束  正常与强制结束 都会调用
       /// </summary>
       protected override void CommonFinish()
       {
           base.CommonFinish();
           // Pairs with the enable call in StartInteraction.
           SendNotification("scenecameracmds_disable_prop_camera");
       }
       #endregion
    }
}
