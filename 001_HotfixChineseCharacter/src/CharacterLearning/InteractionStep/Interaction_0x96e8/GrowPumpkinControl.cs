using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8
{
    public class GrowPumpkinControl : BaseWidgetWithSObject
    {
        
        public List<PumpkinControl> pumpkinList = new List<PumpkinControl>();

        private bool _isNeedGuide = false; //是否需要引导
        private bool _isAllPumpkinGrowOut = false; //是否都发芽了
        private RainSpiritControl _rainSpirit;
        private int _grownUpPumpkinCount = 0;
        private System.Action _finishCallback;
        private bool _isShowGuide;
        private Camera _mainCam;
        private AudioHintManagerWidget _audioHintManager;
        private PumpkinControl _hintPumpkin;

        protected GrowPumpkinControl(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// pumpkinList must be filled before this runs, because only pumpkins already in the list
        /// get callbacks. Init must also run before StartInteraction, which uses _rainSpirit.
        /// </summary>
        public void Init(RainSpiritControl rs, string cha, System.Action finishCallback)
        {
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCam = cameraProxy.mainCameraWidget.Self_Camera;
            _rainSpirit = rs;
            _finishCallback = finishCallback;
            _isNeedGuide = true;
            for (int i = 0; i < pumpkinList.Count; i++)
            {
                // Only the pumpkin at index 0 carries the hint and gets no half-grow callback.
                // _hintPumpkin keeps this pumpkin even if the list order changes later.
                if (i == 0)
                {
                    pumpkinList[i].InitPumpkin(false, null, OnPumpkinGrownUp);
                    pumpkinList[i].isNeedHint = _isNeedGuide;
                    _hintPumpkin = pumpkinList[i];
                }
                else
                    pumpkinList[i].InitPumpkin(false, OnPumpkinHalfGrow, OnPumpkinGrownUp);
            }
        }
        public void StartInteraction()
        {
            _rainSpirit.ChangeToCloud(() =>
            {
                _rainSpirit.rainCloud.InitRainCloud(_mainCam, transform.parent, OnDownCloud, OnUpCloud);
                _rainSpirit.rainCloud.SetDragable(true);
                // Runs after Init has chosen _hintPumpkin, so the hint pumpkin does not depend on
                // the order after this call.
                ChineseCharacterUtility.OutOfOrder(pumpkinList);
                _audioHintManager.SetHintCallback(ShowGuide);
                _audioHintManager.StartHint("z_0x96e8.seg/audio/voice/vxzyu002.ogg", Audio.Voice.Play("z_0x96e8.seg/audio/voice/vxzyu002.ogg").Length);
                ShowGuide();
            });
            
        }
        // 显示拖引导
        private void ShowGuide()
        {
            // _isShowGuide stops the drag guide from being sent twice. OnDownCloud clears it so
            // the hint callback can show the guide again.
            if (_isShowGuide == false)
            {
                // The guide drags from the cloud to a point 1.2 units to its right in world X.
                var toPos = _rainSpirit.rainCloud.CloudTrans.position + new Vector3(1.2f, 0, 0);
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle", _rainSpirit.rainCloud.CloudTrans.position, toPos);
                _isShowGuide = true;
            }
        }
        #region Pumpkin Callback
        private void OnDownCloud()
        {
            // The hint pumpkin is only allowed to prompt while no pumpkin has grown. After the
            // first growth, neither cloud callback touches it.
            if (_isNeedGuide && _grownUpPumpkinCount == 0)
            {
                _hintPumpkin.isCanHint = true;
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint();
            _isShowGuide = false;
        }
        private void OnUpCloud()
        {
            // Finishing is checked only when the cloud is released, not when the last pumpkin
            // grows. With four pumpkins the count must reach 4; dragging is then disabled and
            // FinishGrow runs 0.5 s later.
            if (_grownUpPumpkinCount >= pumpkinList.Count)
            {
                _rainSpirit.rainCloud.SetDragable(false);
                WaitToFireAciton(0.5f, FinishGrow);
            }
            else
            {
                _audioHintManager.StartHint();
            }

            if (_isNeedGuide && _grownUpPumpkinCount == 0)
            {
                _hintPumpkin.isCanHint = false;
                _hintPumpkin.StopHint();
            }
        }
        private  void OnPumpkinGrownUp()
        {
            // Each pumpkin adds one at most, because PumpkinControl fires this only on the change
            // from 发芽 to 长成.
            _grownUpPumpkinCount++;
            _rainSpirit.rainCloud.StopPlayAudio();
        }
        private void OnPumpkinHalfGrow()
        {
            if (_isAllPumpkinGrowOut == false)
            {
                _isAllPumpkinGrowOut = true;
            }
        }
        #endregion
        private void FinishGrow()
        {
            _audioHintManager.StopHint();
            _finishCallback?.Invoke();
        }
        private void WaitToFireAciton(float d,System.Action ac)
        {
            ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d,ac));
        }
        private IEnumerator WaitToActon(float d, System.Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
