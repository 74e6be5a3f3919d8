/*
 * Runs one character-learning interaction step in which the player rebuilds a door. InitWidget
 * hides the shadow and broken door, and InitInteraction binds the character widget and the door
 * transform. StartInteraction then starts the StartTalk coroutine: the broken door pops in, the
 * character speaks one voice clip and leaves, and a fresh door drops in with a squash bounce.
 * MakeDoorControl is created during that coroutine and receives the option-bar notices from
 * HandleNotices. When the controller reports completion, EndTalk resets the camera, plays the
 * closing voice, swaps the door for the disappear effect and calls Finish.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    public class Interaction_0x95e8_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x95e8_Block";

        /// <summary>
        /// Created only in StartTalk on the widget's MakeDoorObj, after the intro animation, and
        /// from then on receives the select, drop and hit calls forwarded by HandleNotices.
        /// </summary>
        public MakeDoorControl makeDoorControl;
        /// <summary>
        /// Assigned in InitInteraction to the widget's DoorObj, and then moved and scaled in
        /// StartTalk when the new door drops in.
        /// </summary>
        public Transform door;
        public SiGirlControl boy;
        private Interaction_0x95e8_Widget _theInteractionWidget; //当前交互控件
        /// <summary>
        /// Captured in InitWidget before the shadow is set to zero, so StartTalk can tween the
        /// shadow back to its real size when the door lands.
        /// </summary>
        private Vector3 _oriShadowScale; //阴影原始大小

        #region 初始化

        public Interaction_0x95e8_Block(string mediatorName) : base(mediatorName)
        {
        }


        public Interaction_0x95e8_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Adds this step's two option notices to the base list, so HandleNotices also receives
        /// them.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_manual_option_back");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            //事件触发
            if (name == "interactionstepcmds_down_common_option_item")
            {
                makeDoorControl.OnSelect();
            }else if (name == "interactionstepcmds_manual_option_back")
            {
                // On a manual option back the controller first drops, then gets a hit with
                // args[1]; the cast needs args[1] to be a boxed int, otherwise it throws
                // InvalidCastException.
                makeDoorControl.OnDrop();
                makeDoorControl.OnHit((int)args[1]);
            }
        }
        #endregion

        /// <summary>
        /// Fills the base class's path fields for this step's prefab and book page texture.
        /// </summary>
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x95e8.seg/prefab/interaction_0x95e8.prefab";
            _bookPageTexturePath = "z_0x95e8.seg/texture/bookpage.png";
        }
        #region 初始化控件

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            //当前交互
            _theInteractionWidget = this.AddWidget<Interaction_0x95e8_Widget>(_interactionTrans);
            //公共控制器赋值
            _interactionWidget = _theInteractionWidget;
            // The original scale is read before it is zeroed; reversing the order would save
            // Vector3.zero, and the shadow would never grow back.
            _oriShadowScale = _theInteractionWidget.Shadow.localScale;
            _theInteractionWidget.Shadow.localScale = Vector3.zero;
            _theInteractionWidget.BrokenDoor.SetActive(false);
        }
        #endregion

        #region 初始化页面元素
        /// <summary>
        /// 初始化页面元素
        /// </summary>
        protected override void InitPageItem()
        {
            base.InitPageItem();
            //开始页面元素配置
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x95e8().pageItemInfoDic, _interactionWidget.PageItems);
        }
        #endregion

        #region 准备音效
        protected override void GetAudioReady()
        {
            // Set before the base call, so the base prepares this step's generated audio resource
            // type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x95e8.z_0x95e8_seg.audio);
            base.GetAudioReady();
        }
        #endregion

        #region 初始化交互
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = true;
            boy = this.AddWidget<SiGirlControl>(_theInteractionWidget.Boy.transform);
            door = _theInteractionWidget.DoorObj.transform;
        }
        #endregion

        #region 开始交互

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // Runs the intro as a coroutine owned by RefSObject, so the base call finishes first
            // and the sequence plays out over several frames.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        /// <summary>
        /// 开始对话协程
        /// </summary>
        private IEnumerator StartTalk()
        {
            // DOScale(0).From() grows the broken door from zero to its current scale over 0.5 s,
            // with an OutBack overshoot; SetLink ties the tween's lifetime to the object.
            _theInteractionWidget.BrokenDoor.SetActive(true);
            //面板变形动画
            _theInteractionWidget.BrokenDoor.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack)
                .SetLink(_theInteractionWidget.BrokenDoor.gameObject);
            boy.ShowGirl();
            yield return Coro.Wait(0.8f);
            boy.PlayTalk();
            // The wait equals the length Play returns for the clip, so the idle pose starts right
            // after the line ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen001.ogg").Length);
            boy.PlayIdle();
            yield return Coro.Wait(0.5f);
            boy.HideGirl();
            //面板消失
            _theInteractionWidget.BrokenDoor.transform.DOScale(0, 0.3f)
                .SetLink(_theInteractionWidget.BrokenDoor.gameObject);
            //做门
            makeDoorControl = this.AddWidget<MakeDoorControl>(_theInteractionWidget.MakeDoorObj.transform);
            // Gives the new controller the interaction root to search from.
            makeDoorControl.FindOutside(_theInteractionWidget.transform);
            // The 0.3 s shrink above finishes inside this 0.5 s wait, so the broken door is
            // already at zero scale when it is deactivated.
            yield return Coro.Wait(0.5f);

            boy.gameObject.SetActive(false);
            _theInteractionWidget.BrokenDoor.SetActive(false);
            //门显示
            door.gameObject.SetActive(true);
            // The door starts 5.47 units up and falls to y 0.26 in 0.15 s, keeping x and z.
            door.localPosition = new Vector3(0, 5.47f, -0.96f);
            //门下落
            door.DOLocalMove(new Vector3(0, 0.26f, -0.96f), 0.15f).SetEase(Ease.Linear)
                .SetLink(door.gameObject);
            // Squash timeline: on landing at 0.15 s it squashes to (1.15, 0.8) by 0.23 s, returns
            // to one from 0.25 to 0.33 s, then eases through (1.05, 0.95) and back to one, ending
            // near 0.575 s, inside the 0.6 s wait below.
            door.DOScale(new Vector3(1.15f, 0.8f, 1), 0.08f).SetDelay(0.15f).SetLink(door.gameObject);
            door.transform.DOScale(Vector3.one, 0.08f).SetDelay(0.25f).SetLink(door.gameObject).OnComplete(() =>
            {
                door.transform.DOScale(new Vector3(1.05f, 0.95f, 1), 0.115f).SetLink(door.gameObject)
                    .OnComplete(() => { door.transform.DOScale(Vector3.one, 0.13f).SetLink(door.gameObject); });
            });
            // The shadow grows from zero to its saved scale over 0.5 s, alongside the fall.
            _theInteractionWidget.Shadow.DOScale(_oriShadowScale, 0.5f).SetLink(_theInteractionWidget.Shadow.gameObject);
            Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01302.ogg");
            yield return Coro.Wait(0.6f);

            //初始化做门控制器
            makeDoorControl.Init(door.transform, AppCore.UI.uiCamera, () => { ChineseCharacterUtility.StartCor(RefSObject, EndTalk()); });
            makeDoorControl.StartInteraction();
        }
        /// <summary>
        /// 结束对话协程
        /// </summary>
        private IEnumerator EndTalk()
        {
            // Asks the scene camera to return to its original point, then waits 0.5 s before the
            // closing voice.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen002.ogg").Length);
            SendNotification("interactionstepcmds_hide_interaction_character");
            //消失动画
            _theInteractionWidget.Shadow.gameObject.SetActive(false);
            _theInteractionWidget.DoorObj.SetActive(false);
            _theInteractionWidget.DisapearEffectObj.SetActive(true);
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1f);
            Finish();
        }

        #endregion
        #region 交互超时

        /// <summary>
        /// Besides the base timeout handling, this also closes the common option bar, which is
        /// opened while the step runs.
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
        #endregion
    }
}
