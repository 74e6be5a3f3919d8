/*
 * Hosts a three-stage cloth-making interaction, with the stages held by sewUpStepIns, dyeStepIns
 * and appliqueStepIns, and chains them through completion callbacks. Init builds the stages,
 * renders a camera into a new RenderTexture bound to the cloth's second material, and starts the
 * sew-up stage. OnSewUpFinish starts dye, OnDyeFinish starts applique, and OnAppliqueFinish
 * invokes the finish callback. Each later hand-off repositions the cloth, moves the scene camera
 * to that stage's camera transform and starts the stage 1s later. SetCharacter must be called
 * before Init, which passes the stored character to the effect load.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
    public class Interaction_0x5e03_Widget : InteractionBaseWidget
    {
        public Transform SewUpCameraTrans { get; private set; }

        public Transform DyeCameraTrans { get; private set; }

        public Transform AppliqueCameraTrans { get; private set; }

        public GameObject Cloth { get; private set; }

        public SkinnedMeshRenderer SkinnedMeshRenderer { get; private set; }

        public Camera Cam { get; private set; }

        public Transform SewUpPart { get; private set; }

        public Transform DyePart { get; private set; }

        public Transform AppliquePart { get; private set; }

        public GameObject CharacterEffect { get; private set; }
        
        /// <summary>
        /// Created in Init. CheckHit, Down and OnClickConfirm forward to appliqueStepIns, so they
        /// only work once Init has run.
        /// </summary>
        public SewUpStep sewUpStepIns;
        public DyeStep dyeStepIns;
        public AppliqueStep appliqueStepIns;

        private string _character;

        /// <summary>
        /// Created in Init and destroyed in OnDispose.
        /// </summary>
        private RenderTexture _rt;

        public const string AB = "z_0x5e03.seg";
        
        public void SetCharacter(string character)
        {
            _character = character;
        }

        public override void Init(Action finishCallBack)
        {
            base.Init(finishCallBack);

            // Not awaited: Init carries on as soon as the load starts, and the effect is filled in
            // whenever the load completes.
            LoadCharacterEffect(_character);

            sewUpStepIns = AddWidget<SewUpStep>(SewUpPart);
            dyeStepIns = AddWidget<DyeStep>(DyePart);
            appliqueStepIns = AddWidget<AppliqueStep>(AppliquePart);

            //动态生成RenderTexture
            _rt = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
            _rt.name = "布互动rt";
            _rt.antiAliasing = 4;
            // The camera draws up to 20 units deep into the 512x512, 4x-antialiased texture. That
            // texture is bound to the "_MainTexUV2" slot of the cloth's second material, so what
            // this camera sees appears on the cloth.
            Cam.farClipPlane = 20f;
            Cam.targetTexture = _rt;
            Cam.Render();
            RenderTexture.active = _rt;
            SkinnedMeshRenderer.materials[1].SetTexture("_MainTexUV2",_rt);

            Cloth.transform.position = new Vector3(0, 0.4f, 0);
            // The cloth is placed at (0, 0.4, 0) and tweened to scale 1 over 0.3s as it is shown.
            Cloth.transform.DOScale(1, 0.3f).SetLink(Cloth);
            Cloth.SetActive(true);

            sewUpStepIns.Init(CharacterEffect, OnSewUpFinish);
            // The camera move and the first voice clip start together. Sew-up input begins once
            // the clip's length plus 0.3s has passed, and its callback shows the effect holders on
            // the cloth.
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, SewUpCameraTrans, 1f);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                sewUpStepIns.StartInteraction(() =>
                {
                    App.Main.EffectManager.ShowHolders("布拼合特效", Cloth); 
                });
            }, Audio.Voice.Play($"{AB}/audio/voice/vxzbu001.ogg").Length + 0.3f);
        }

        /// <summary>
        /// Fire-and-forget load. The effect container is shown while loading; once the prefab
        /// arrives, it is instantiated under the container and configured with the character, and
        /// then the container is hidden. The IsDisposed check skips all of this if the widget was
        /// disposed during the await. A null result also skips it, which leaves the container
        /// active.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            CharacterEffect.SetActive(true);
            var res = await AppCore.Res.LoadAsync<GameObject>($"{AB}/prefab/charactereffect.prefab",Token);
            if (res != null && IsDisposed == false)
            {
                GameObject characterEffect = GameObject.Instantiate(res.Result,CharacterEffect.transform);
                var characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffect.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
                characterEffectWidget.SetFaceColor(ColorType.黄色);
                characterEffectWidget.SetOutLineColor(Color.white);
                CharacterEffect.SetActive(false);
            }
        }

        public void OnClickConfirm()
        {
            appliqueStepIns.OnClickConfirm();
        }
        
        public void CheckHit(int index)
        {
            appliqueStepIns.CheckHit(index);
        }
        
        public void Down(int index)
        {
            appliqueStepIns.DownAction(index);
        }
        
        /// <summary>
        /// Each hand-off moves the cloth for the next stage. The end of sew-up sets its world
        /// position to (0, 0.1, -0.15), and the end of dye shifts it a further 0.27 along local z.
        /// </summary>
        private void OnSewUpFinish()
        {
            Cloth.transform.position = new Vector3(0, 0.1f, -0.15f);
            dyeStepIns.Init(CharacterEffect, OnDyeFinish);
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, DyeCameraTrans, 0.7f);
            ChineseCharacterUtility.Invoke(RefSObject, () => { dyeStepIns.StartInteraction(); }, 1f);
        }

        private void OnDyeFinish()
        {
            appliqueStepIns.Init(CharacterEffect, OnAppliqueFinish);
            Cloth.transform.localPosition += new Vector3(0, 0, 0.27f);
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT,AppliqueCameraTrans,0.7f);
            ChineseCharacterUtility.Invoke(RefSObject, () => { appliqueStepIns.StartInteraction();}, 1f);
        }

        private void OnAppliqueFinish()
        {
            // The finish callback runs before the camera is sent back to its original point.
            _finishCallBack?.Invoke();
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Returns the camera even when disposal happens mid-interaction, and releases the
            // RenderTexture made in Init if one exists.
            AppCore.Facade?.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
            if (null != _rt)
            {
                UnityEngine.Object.Destroy(_rt);
            }
        }

        protected Interaction_0x5e03_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // All lookups are relative to this widget's transform under one shared root; the
            // render camera sits under the applique camera transform.
            SewUpPart = BaseView.FindObject("[制作布]/缝合", transform).transform;
            DyePart = BaseView.FindObject("[制作布]/染色",transform).transform;
            AppliquePart = BaseView.FindObject("[制作布]/贴花",transform).transform;
            Cam = BaseView.FindObject("[制作布]/贴花/贴花镜头/Camera",transform).GetComponent<Camera>();
            SewUpCameraTrans = BaseView.FindObject("[制作布]/缝合/缝合镜头",transform).transform;
            DyeCameraTrans = BaseView.FindObject("[制作布]/染色/染色镜头",transform).transform;
            AppliqueCameraTrans = BaseView.FindObject("[制作布]/贴花/贴花镜头",transform).transform;
            Cloth = BaseView.FindObject("[制作布]/布",transform);
            SkinnedMeshRenderer = BaseView.FindObject("[制作布]/布/汉字新字教学@针线布_NOani_0/布01",transform).GetComponent<SkinnedMeshRenderer>();
            CharacterEffect = BaseView.FindObject("[制作布]/字特效",transform);
        }

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
