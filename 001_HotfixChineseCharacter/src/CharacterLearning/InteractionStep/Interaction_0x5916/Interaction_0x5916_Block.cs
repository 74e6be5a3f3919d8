/*
 * Interaction block for the 0x5916 gift-guessing step: it names the prefab and book-page texture
 * to load, builds the widget tree, passes page-item layout and the audio type to the base class,
 * and runs the opening sequence. InitWidget wires the child control into the guess-gift control,
 * which later receives Finish as its completion callback, so ending the step is left to that
 * control. StartInteraction switches to the prop camera and starts a coroutine that shows the box,
 * then the child, and then hands off to the game.
 */
using System.Collections;
using Babybus.Evo.InformationSave;
using App.Main;
using ILRuntime.Redstone;
using Coro = ILRuntime.Redstone.Coro;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5916; //配置文件声音的类
using System.Collections.Generic;
using DG.Tweening;
using Hotfix;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
    public class Interaction_0x5916_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5916_Block";
        #region 交互字段
        /// <summary>
        /// Both controls are created in InitWidget and are null before it runs.
        /// </summary>
        public ChildAskForGiftControl child;
        public GuessGiftInBoxControl guessGiftControl;

        #endregion
        
        #region 构造函数，逻辑块初始化
        public Interaction_0x5916_Block(string mediatorName) : base(mediatorName)
        {

        }

        public Interaction_0x5916_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        #endregion

        #region 资源预设置
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5916.seg/prefab/interaction_0x5916.prefab";
            _bookPageTexturePath = "z_0x5916.seg/texture/bookpage.png";
        }
        #endregion

        #region  装载预设体对接动作
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5916_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x5916_Widget;
            // The guess-gift control must exist first, because the child's transform is the first
            // child of its ChildPoint; the control then receives the character and the child
            // instance.
            guessGiftControl = AddWidget<GuessGiftInBoxControl>(widget.GuessGift.transform);
            child = AddWidget<ChildAskForGiftControl>(guessGiftControl.ChildPoint.GetChild(0));
            guessGiftControl.character = _character;
            guessGiftControl.InserChild(child);
        }
        #endregion

        #region 互动流程

        #region 【指当前互动内的交互组件的信息设置】，此方法需要被重写
        /// <summary>
        /// 设置map内互动需要鼠标左键和右键的初始状态
        /// </summary>
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The notification carries two arguments in order: the per-slot display settings keyed
            // by index, and the widget's PageItems they apply to.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new object[] { new PageItemInfo_0x5916().pageItemInfoDic, (_interactionWidget as Interaction_0x5916_Widget).PageItems });
        }

        #endregion
      
        #region 【初始化语音配置文件】，此方法需要被重写
        /// <summary>
        /// 初始化扫描语音资源文件
        /// </summary>
        protected override void GetAudioReady()
        {
            // Set before base.GetAudioReady() so the base call sees this step's audio resource
            // type.
            _audioType = typeof(z_0x5916_seg.audio);
            base.GetAudioReady();
        }
        #endregion
        
        #region 【基于资源的交互变量赋值】，此方法需要被重写
        /// <summary>
        /// 各交互赋值
        /// </summary>
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so false is the value that remains.
            _isNeedInteractionCharacter = false;
        }
        #endregion

        #region 【主动触发交互】，此方法需要被重写
        /// <summary>
        /// 触发交互方法
        /// </summary>
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");//切到道具相机
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // Timeline: voice and box start at 0 s, the child scales in at 0.5 s, and idle plus
            // hand-off happen at 1.0 s (0.5 + 0.3 + 0.2).
            Audio.Voice.Play("z_0x5916.seg/audio/voice/vxzwai001.ogg");
            guessGiftControl.Show();
            yield return Coro.Wait(0.5f);
            child.Show();
            // From() grows the child from zero to its current scale over 0.3 s.
            child.Child.DOScale(0, 0.3f).SetLink(child.gameObject).From();
            yield return Coro.Wait(0.3f); 
            yield return Coro.Wait(0.2f); 
            child.PlayIdle();
            StartChangeToDoctor();
        }

        void StartChangeToDoctor()
        {
            // Init has to run before StartInteraciton so the control already holds Finish as its
            // end callback when the game starts.
            guessGiftControl.Init(Finish);
            guessGiftControl.StartInteraciton();
        }
        #endregion

        #region 【互动正常结束】，此方法需要被重写
        public override void Finish()
        {
            base.Finish();    
        }
        #endregion
        
        #region 【用户中断状态互动清除】，此方法需要被重写ForceFinish()


        public override void ForceFinish()
        {
            base.ForceFinish();
        }
        #endregion
        #region 【互动后处理】，此方法需要被重写
        /// <summary>
        /// 互动结束后，手势、音频音乐、Invoke、SetTimeOut代码的处理
        /// </summary>
        protected override void CommonFinish()
        {
            base.CommonFinish();
            
        }
        #endregion

        #endregion

    }
    
}
