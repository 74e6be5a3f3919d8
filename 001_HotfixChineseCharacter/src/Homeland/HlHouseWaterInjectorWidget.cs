/*
 * Sets up the watering-can furniture and runs its watering sequence. InitFurniture creates the
 * tool widget, wires its tap callback to ClickToWatterPlanting, then runs the base init.
 * ReadyAutoWaterPlanting instead pops the tool in and starts the same sequence when the pop
 * finishes. PlayWaterInjector locks the tool's input and plays the animation, sound, notifications
 * and tap spray. After 2.55 s it returns the tool to its idle stream and unlocks it.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{

    //主线精灵之家使用
    public class HlHouseWaterInjectorWidget : HlHouseFurnitureBaseWidget
    {
        private Animator _animator;
        
        private HlHouseWaterInjectorToolWidget _waterInjectorToolWidget;

        public override async UniTask InitFurniture(System.Collections.Generic.List<string> newShowUnlockTool,
            System.Collections.Generic.List<string> unlockTool)
        {
            
            _tag = FindObject("标签", transform);
            AddTagInteractive();
            
            _animator = FindObject("正常/浇水壶拖拽对象/汉字@浇水壶_NOani_0", transform).GetComponent<Animator>();
            
            _animator = FindObject("正常/浇水壶拖拽对象/汉字@浇水壶_NOani_0",transform).GetComponent<Animator>();
            _waterInjectorToolWidget = AddWidget<HlHouseWaterInjectorToolWidget>(FindObject("正常/浇水壶拖拽对象",transform).transform);
            // The plane handed to the tool becomes the collision plane for its drag particles.
            _waterInjectorToolWidget.InitTool(ClickToWatterPlanting, FindObject("FertilizerEffectPlane_Holder/FertilizerEffectPlane",transform).transform);
            
            
            await base.InitFurniture(newShowUnlockTool,unlockTool).SuppressCancellationThrow();
        }


        public override async UniTask SetNormalState()
        {
            await base.SetNormalState().SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            gameObject.SetActive(true);
            // The tag and idle stream appear only when auto watering is reported; drag is enabled
            // either way.
            if (HlGameProxy.HlHouseHasAutoWatering())
            {
                _tag.SetActive(true);
                _waterInjectorToolWidget.ShowIdleWater();
            }
            _waterInjectorToolWidget.SetIsCanDrag(true);
        }

        //拖拽到精灵,开始工作
        void ClickToWatterPlanting()
        {
            HouseProxy.SendInteractive(toolName,false);
            ReadToolName();
            PlayWaterInjector();
        }
        
        //准备好后自动播放
        public void ReadyAutoWaterPlanting()
        {
            HouseProxy.SendInteractive(toolName,false);
            ReadToolName();
            _waterInjectorToolWidget.ShowTool(() =>
            {
                _tag.SetActive(true);
                PlayWaterInjector();
            });
        }

        //播放喷水动画
        async void PlayWaterInjector()
        {
            // This method is async void, so its callers return before the 2.55 s wait ends. The
            // flag is set first so that taps and drags on the tool are ignored until then.
            _waterInjectorToolWidget.SetIsInShowingInteractiveEffect(true);
            HlGameProxy.HlCompleteAutoWatering();//记录自动浇花
            
            // The subtitle is placed 0.2 left, 1.1 up and 0.5 toward negative z from this
            // furniture's position.
            AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", toolName,transform.position + new Vector3(-0.2f,1.1f,-0.5f));
            _animator.Play("浇水壶_精灵之家_浇水");
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01086.ogg");
            AppCore.Facade.SendNotification("hlhouseplantingcmds_click_water_injector");
            
            _waterInjectorToolWidget.ShowNormalWater();

            await UniTask.DelaySeconds(2.55f).SuppressCancellationThrow();

            // The widget or the tool may be gone after the wait; if so, nothing further is
            // touched.
            if (IsDisposed || _waterInjectorToolWidget == null || _waterInjectorToolWidget.gameObject == null)
            {
                return;
            }
            
            _waterInjectorToolWidget?.ShowIdleWater();
            _waterInjectorToolWidget?.SetIsInShowingInteractiveEffect(false);
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // The tool exists only after InitFurniture, so earlier calls update the base state
            // alone.
            if (_waterInjectorToolWidget != null)
            {
                _waterInjectorToolWidget.SetIsCanInteractive(isCanInteractive);
            }
        }

        protected HlHouseWaterInjectorWidget(Transform transform) : base(transform)
        {
        }
    }
}
