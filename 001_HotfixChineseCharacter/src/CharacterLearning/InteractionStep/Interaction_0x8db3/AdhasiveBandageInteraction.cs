/*
 * Runs a three-slot bandage-matching interaction. Initialize wraps the first three children in
 * controllers and keys each one by the name of that child's own first child. StartInteraction
 * first loads three option prefabs, shows them in the common option bar and starts a repeating
 * voice hint. Only after that does it give every controller the same two callbacks. FindOneToHit
 * sends a chosen option to the first unbandaged slot, and CheckInteractionState counts successes.
 * The third success stops hinting and runs a timed ending that uses the boy set by Init, so Init
 * must be called before the interaction can complete.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    /// <summary>
    /// 交互0x8db3 对应新汉字五年级上册第9课0x8db3步骤的小男孩夹伤口交互
    /// </summary>
    public class AdhasiveBandageInteraction : BaseWidgetWithSObject
    {
        /// <summary>
        /// 3个伤口的控制脚本
        /// </summary>
        public AdhasiveBandageController[] adhasiveBandageCtrls;

        /// <summary>
        /// 外层可视化通过名字判断该控制哪个伤口
        /// </summary>
        public Dictionary<string, AdhasiveBandageController> adhasiveBandageCtrlsDic;

        /// <summary>
        /// 全局缓存三个创可贴选项，避免反复实例化
        /// </summary>
        public OptionItem_BandageWidget[] optionWidgets;

        /// <summary>
        /// 透视检查机
        /// </summary>
        public FluoroscopyControlWidget fluoroscopy;
       
       
        
        /// <summary>
        /// 统一UI
        /// </summary>
        public OptionCtrlImp oPCtrl;

        /// <summary>
        /// Set by Init and used only in the ending coroutine after the third success.
        /// </summary>
        private LittleBoyControl _boy;

        /// <summary>
        /// Invoked once, as the last step of the ending; a null callback is skipped.
        /// </summary>
        private System.Action _finishCallback;

        /// <summary>
        /// Counts success reports from all three controllers. The ending fires only when the count
        /// equals exactly 3, so a later report does not trigger it again.
        /// </summary>
        private int _hitSuccessCount;


        /// <summary>
        /// Both points are looked up by name under the parent passed to FindOutside and stay null
        /// until it is called.
        /// </summary>
        public Transform NearCameraPoint { get; private set; }
        public Transform OriCameraPoint { get; private set; }

        protected AdhasiveBandageInteraction(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The size and the child indices 0 to 2 are fixed. The transform needs three children,
            // each with at least one child of its own, or GetChild throws.
            adhasiveBandageCtrls = new AdhasiveBandageController[3];
            // Keys are grandchild names, and Dictionary.Add throws on a duplicate key, so the
            // three grandchild names must all differ.
            adhasiveBandageCtrlsDic = new Dictionary<string, AdhasiveBandageController>();
            adhasiveBandageCtrls[0] = AddWidget<AdhasiveBandageController>(transform.GetChild(0));
            // Each controller receives this interaction's transform as the outer parent for its
            // own lookups.
            adhasiveBandageCtrls[0].FindOutside(transform);
            adhasiveBandageCtrlsDic.Add(transform.GetChild(0).GetChild(0).name, adhasiveBandageCtrls[0]);
            
            adhasiveBandageCtrls[1] = AddWidget<AdhasiveBandageController>(transform.GetChild(1));
            adhasiveBandageCtrls[1].FindOutside(transform);
            adhasiveBandageCtrlsDic.Add(transform.GetChild(1).GetChild(0).name, adhasiveBandageCtrls[1]);
            adhasiveBandageCtrls[2] = AddWidget<AdhasiveBandageController>(transform.GetChild(2));
            adhasiveBandageCtrls[2].FindOutside(transform);
            adhasiveBandageCtrlsDic.Add(transform.GetChild(2).GetChild(0).name, adhasiveBandageCtrls[2]);
           

        }


       

        protected override void InitFinder()
        {
            base.InitFinder();
          
            
        }




        public void FindOutside(Transform outParent)
        {
            NearCameraPoint = BaseView.FindObject("近景镜头", outParent).transform;
            OriCameraPoint = BaseView.FindObject("CameraPoint", outParent).transform;
          
          
        }

        public void Init(LittleBoyControl boy, System.Action finishCallback)
        {
            _boy = boy;
           
            _finishCallback = finishCallback;
           
        }

        public async Task StartInteraction()
        {
            
            // The option bar is shown and the hint timer is running before the controllers receive
            // their callbacks.
            await EnterBandageStep();
            SplicingStep();
        }

        private void SplicingStep()
        {
           
            
            for (int i = 0; i < adhasiveBandageCtrls.Length; i++)
            {
                // All controllers share one success counter and one placement handler, so progress
                // is counted across the three slots.
                adhasiveBandageCtrls[i].Init(CheckInteractionState, FindOneToHit);
                
                
               
            }

           

        }
        /// <summary>
        /// 找到一个没贴的创可贴贴上，
        /// 该方法应该在选择命确
        /// </summary>
        private void FindOneToHit(OptionItemObjBaseWidget op,int index)
        {
          

            // Scans in array order and gives the option object to the first slot whose isBandage
            // is still false. For example, if slot 0 is done, slot 1 receives it. If all three are
            // done, nothing happens.
            for (int i = 0; i < adhasiveBandageCtrls.Length; i++)
            {
                
                if (adhasiveBandageCtrls[i].isBandage == false)
                {
                    adhasiveBandageCtrls[i].RightAction(op.gameObject);
                    
                    break;
                }
                    
            }
          
        }
        




        /// <summary>
        /// 检查是否交互完成
        /// </summary>
        private void CheckInteractionState(int num)
        {
            // Each report adds one, no matter which controller sent it.
            _hitSuccessCount++;
            if (_hitSuccessCount == 3)
            {

                // Clearing canHint stops the timer body from prompting, and cancelling the handles
                // stops further ticks.
                canHint = false;
                ChineseCharacterUtility.CancelInvokeRepeating(_timer);
                // Runs the ending as a coroutine on RefSObject, so this callback returns at once.
                ChineseCharacterUtility.StartCor(RefSObject, WaitForCharacterEffectDis());

            }

        }


        private IEnumerator WaitForCharacterEffectDis()
        {
            // Hides the option bar before the 1.2 second wait, so no option remains selectable
            // during the wait.
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            yield return Coro.Wait(1.2f);
            // Destroys every object in every controller's vessels list.
            foreach (var controller in adhasiveBandageCtrls)
            {
                foreach (var gameObject in controller.vessels)
                {
                    Object.Destroy(gameObject);
                }
            }
            _boy.StartAnim();
            fluoroscopy.Hide();
            _boy.PlayFeetTalk();
            // The camera returns to its original point before the finish callback, which runs
            // last.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            FinishInteraction();
        }

        /// <summary>
        /// 完成这个交互
        /// </summary>
        private void FinishInteraction()
        {
            _finishCallback?.Invoke();


        }

        List<ITimeHandler> _timer;

        /// <summary>
        /// 进入创可贴颜色匹配步骤
        /// 配合 透视机的CommonTable延伸出来的创可贴选项
        /// 外部不会调
        /// </summary>
        public async Task EnterBandageStep()
        {
           
            // Loads the three prefabs in parallel. SuppressCancellationThrow turns a cancellation
            // through Token into a flag in the result tuple instead of an exception, and Item2
            // keeps the argument order, so option i comes from prefab i+1.
            var resourceResults = await UniTask.WhenAll(

                AppCore.Res.LoadAsync<GameObject>("z_0x8db3.seg/prefab/optionitem_bandage1.prefab", Token, ReleasePolicy.Elapsed).AsUniTask(true)
                , AppCore.Res.LoadAsync<GameObject>("z_0x8db3.seg/prefab/optionitem_bandage2.prefab", Token, ReleasePolicy.Elapsed).AsUniTask(true)
                , AppCore.Res.LoadAsync<GameObject>("z_0x8db3.seg/prefab/optionitem_bandage3.prefab", Token, ReleasePolicy.Elapsed).AsUniTask(true)

                ).SuppressCancellationThrow();

            IRes<GameObject>[] goResults = resourceResults.Item2;

            // Stops before instantiating if the widget was disposed while loading.
            if (IsDisposed) return;

            optionWidgets = new OptionItem_BandageWidget[3];

            // Each instance is parented under this transform and wrapped as a widget, in the same
            // order as the loaded prefabs.
            for (int i = 0; i < 3; i++)
            {
                GameObject obj = GameObject.Instantiate(goResults[i].Result, transform);
                OptionItem_BandageWidget bandageWidget = AddWidget<OptionItem_BandageWidget>(obj.transform);
                optionWidgets[i] = bandageWidget;
               
            }

            OptionItemObjBaseWidget[] widgets = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < 3; i++)
            {
                widgets[i] = optionWidgets[i];
            }

            // The bar window receives the three options in load order.
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, widgets,1.6f,OptionUsedType.不自动控制);

            // Waits half a second. A cancellation is swallowed here, so the lines after it still
            // run.
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();

            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            Audio.Voice.Play("z_0x8db3.seg/audio/voice/vxzzu004.ogg");
            // Repeats the notification and the voice prompt while canHint is true. The returned
            // handles are kept in _timer so CheckInteractionState can cancel them.
            _timer = ChineseCharacterUtility.InvokeRepeating(RefSObject, () =>
            {
                if (canHint)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once");
                    Audio.Voice.Play("z_0x8db3.seg/audio/voice/vxzzu004.ogg");
                }
            }, 5, 5);

        }


        protected override void OnDispose()
        {
            base.OnDispose();

            // Closes the shared option bar if it is still open, so leaving early does not leave it
            // on screen.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }

        }

        /// <summary>
        /// Gates the repeating prompt and is set to false on completion.
        /// </summary>
        public bool canHint = true;

        private void pla()
        {
            if (canHint)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once");
                Audio.Voice.Play("z_0x8db3.seg/audio/voice/vxzzu004.ogg");
            }
        }
    }
}
