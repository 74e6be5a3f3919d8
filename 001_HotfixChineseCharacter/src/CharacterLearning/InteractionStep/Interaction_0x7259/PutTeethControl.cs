/*
 * Sets up the tooth-choice step. InitOptions loads three option prefabs and hands them to the
 * shared option bar, while StartInteraction moves the camera and polls until that load has
 * finished before showing and hinting the bar. The _isLoadEnd flag is the only link between the
 * two async methods, and both stop early once the widget is disposed.
 */
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    public class PutTeethControl : BaseWidgetWithSObject
    {
        public Transform CameraPoint { get; private set; }
        public GameObject HightlightEffectObj { get; private set; }
        private bool _isLoadEnd;
        private ToothItem[] _toothList;
        public Transform toothTrans;
        private OptionItemObjBaseWidget[] _optionBaseWidgets;

        /// <summary>
        /// Resets _isLoadEnd, so StartInteraction waits for a new InitOptions run.
        /// </summary>
        public void Initial(ToothItem[] toothiList, Transform toothTrans)
        {
            _toothList = toothiList;
            this.toothTrans = toothTrans;
            _isLoadEnd = false;
        }

        /// <summary>
        /// Loads path-list entries 1 to 3 one after another, skipping entry 0, and binds option i
        /// to tooth i, so at least three teeth are needed. A disposed widget or null result ends
        /// the method without setting _isLoadEnd.
        /// </summary>
        public async void InitOptions()
        {
            var _optionItemList = new OptionItem_Tooth7259Widget[3];
            var pathList = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7259.z_0x7259_seg.prefab.all;
            for(int i =0;i<3;i++)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(pathList[i+1],Token);
                if (IsDisposed||res == null)
                {
                    return;
                }
                
                var gameObject = Object.Instantiate(res.Result, transform);
                gameObject.SetActive(false);
                _optionItemList[i] = AddWidget<OptionItem_Tooth7259Widget>(gameObject.transform);
                _optionItemList[i].InitTooth(_toothList[i]);
            }
            _optionBaseWidgets = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < 3; i++)
            {
                _optionBaseWidgets[i] = _optionItemList[i];
            }
            // _isLoadEnd is set only after the bar has been shown with these widgets.
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar,_optionBaseWidgets,1.4f);
            if (IsDisposed)
            {
                return;
            }
            _isLoadEnd = true;
        }

        /// <summary>
        /// Polls every 500 ms with cancellation through Token suppressed; the IsDisposed checks end
        /// both the loop and the method.
        /// </summary>
        public async void StartInteraction()
        {
            ChineseCharacterUtility.ChangeLayer(toothTrans, 12);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            while (!_isLoadEnd && !IsDisposed)
            {
                await UniTask.Delay(500, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            }
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("interactionstepcmds_set_common_option_bar", OptionUsedType.消失);
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            Voice.Play(
                "z_0x7259.seg/audio/voice/vxzya003.ogg");
        }

        /// <summary>
        /// Plays the highlight effect on the object found by FindOutside, so FindOutside must have
        /// run first.
        /// </summary>
        public void ShowHighLight()
        {
            EffectManager.PlayHolders("牙齿高光", HightlightEffectObj);
            Sound.Play(
                "z_0x7259.seg/audio/sound/sfxcgxzya01508.ogg");
        }

        protected PutTeethControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("镜头", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            HightlightEffectObj =
                BaseView.FindObject("[拔牙]/透视仪 (1)/Contain/牙/牙齿高光", outParent);
        }
    }
}
