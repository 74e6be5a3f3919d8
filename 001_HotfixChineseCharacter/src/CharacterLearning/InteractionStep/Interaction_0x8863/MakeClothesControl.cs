/*
 * Runs the clothes-making sequence: it moves the scene camera to an interaction point, then starts
 * the entries of steps one after another. Each step gets OnFinishStep as its finish callback,
 * which advances the index. Index 0 must be a DrawClothesLines and index 2 a DecorateClothes;
 * every other index must be a CutCloth, or the as-cast yields null and the call throws. Before
 * index 2 starts, the cloth is swapped for the finished clothes with an effect. After the last
 * step, the owner's finish callback fires once, half a second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
    public class MakeClothesControl : BaseWidgetWithSObject
    {
        public Transform CameraPoint { get; private set; }
        /// <summary>
        /// Must be filled before StartInteraction; its order fixes which step type each index must
        /// hold.
        /// </summary>
        public BaseWidgetWithSObject[] steps;
        public GameObject ClothesObj { get; private set; }
        public GameObject ClothObj { get; private set; }
        public DecorateClothes decorateClothes;
        private Camera _uiCam;
        private int _stepIndex = 0;
        private Action _finish;
        private Camera _mainCamera;
        protected MakeClothesControl(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = FindObject("互动镜头", transform).transform;
            ClothesObj = FindObject("clothes", transform);
            ClothObj = FindObject("衣服布", transform);
        }
        public void FindOutside(Transform outParent)
        {
        }
        public void Init(Camera uiCam, Action finish)
        {
            _uiCam = uiCam;
            //完成回调
            _finish = finish;
        }
        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject,GetReadyToStart());
        }
        private IEnumerator GetReadyToStart()
        {
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCamera = sceneCameraProxy.mainCameraWidget.Self_Camera;
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",CameraPoint,0.8f);
            // Waits as long as the camera move requested above, so the first step starts once the
            // camera has arrived.
            yield return Coro.Wait(0.8f);
            Audio.Voice.Play("z_0x8863.seg/audio/voice/vxzyi003.ogg");
            var ds = (steps[_stepIndex] as DrawClothesLines);
            ds.InitStep(_mainCamera, OnFinishStep);
            ds.StartStep();
        }
        private void OnFinishStep()
        {
            _stepIndex++;
            if (_stepIndex >= steps.Length)
            {
                // The callback is cleared after use, so a repeat call past the end cannot fire it
                // again.
                WaitToFireAciton(0.5f, () =>
                {
                    _finish?.Invoke();
                    _finish = null;
                });
            }
            else
            {
                if (_stepIndex == 2)
                {
                    Audio.Sound.Play("z_0x8863.seg/audio/sound/sfxcgxzyi07204.ogg");
                    // The cloth object is swapped for the finished clothes before decorating; the
                    // decorate step starts half a second later.
                    transform.Find("clothes/衣服替换特效").GetComponent<EffectHolder>().Play();
                    ClothesObj.SetActive(true);
                    ClothObj.SetActive(false);
                    WaitToFireAciton(0.5f, () =>
                    {
                        Audio.Voice.Play("z_0x8863.seg/audio/voice/vxzyi005.ogg");
                        (steps[_stepIndex] as DecorateClothes).InitStep(_uiCam, OnFinishStep);
                        (steps[_stepIndex] as DecorateClothes).StartStep();
                    });
                }
                else
                {
                    Audio.Voice.Play("z_0x8863.seg/audio/voice/vxzyi004.ogg");
                    (steps[_stepIndex] as CutCloth).InitStep(_mainCamera, OnFinishStep);
                    (steps[_stepIndex] as CutCloth).StartStep();
                }
            }
        }

        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject,WaitToActon(d, ac));
        }
        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
    }
}
