/*
 * Coordinates the head-care game and holds its shared state: the character's animator, a render
 * texture fed by the head camera, and the references to each step's widget. Init prepares
 * rendering and must run after fluoroscopy is assigned. GameInit resets the wound, and StartGame
 * moves the camera, opens the fluoroscopy close-up and starts the cleaning step. Later steps are
 * entered through EnterSprayStep and EnterStickBandAidStep. GameOverMethod unfreezes the
 * character, and its ShowGameOver hides the close-up and then invokes finishAction.
 */
using static Hotfix.AppCore;
using XPI;
using static XPI.Res;

using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;
using DG.Tweening;
using Babybus.Evo.Gestures;
using static XPI.Aud;
using Babybus.Evo.InformationSave;
using static Hotfix.ChineseCharacter.ChineseCharacterUtility;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class TouGameController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Invoked at the end of ShowGameOver. A null value is allowed and is simply skipped.
        /// </summary>
        public Action finishAction;

        public Transform CleanCamPos { get; private set; }
        public Transform Man { get; private set; }

        public Renderer WoundRender { get; private set; }

        Animator _manAnim;

        public Camera HeadPartCam { get; private set;}

        RenderTexture _rt;
        
        public FluoroscopyControlWidget fluoroscopy;
        public TouCleanWound touCleanWound;
        public TouSprayWound touSprayWound;
        public WoundControl woundControl;
        public Texture dirtyWound;
        public TouStickBandaid touStickBandaid;
        public GameObject HappyEF { get; private set; }
        public GameObject DisAppearEF { get; private set; }
        private string _character;

        public void Init(string character)
        {
            _manAnim = Man.GetComponent<Animator>();
            // A 256 x 256 texture with a 24-bit depth buffer. The head camera renders into it and
            // WoundRender uses it as _MainTex, so the quad shows the camera's view. OnDispose
            // destroys it.
            _rt = new RenderTexture(256, 256, 24);
            _rt.name = "头互动RT";
            WoundRender.material.SetTexture("_MainTex", _rt);
            HeadPartCam.targetTexture = _rt;
            // The character starts at zero scale and grows to 1.8 in GameInit.
            Man.localScale = Vector3.zero;
            fluoroscopy.GetReady();
            _character = character;
        }

        public void GameInit()
        {
            woundControl.SetWoundStete(WoundState.干净伤口);
            // Builds a new material from toSmallWoundMat, puts the dirty wound texture in
            // _MainTex2 and starts _Transitions at 1; the cleaning step later fades that value to
            // 0.
            Material material = new Material(woundControl.toSmallWoundMat);
            material.SetTexture("_MainTex2", AppCore.Res.Load<Texture>("z_0x5934.seg/texture/dirtywound.png", ReleasePolicy.Manual).Result);
            material.SetFloat("_Transitions", 1);
            woundControl.WoundRendrer.material = material;

            Man.DOScale(Vector3.one * 1.8f, 0.3f).SetLink((gameObject));
        }

        public void StartGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, ShowEnterGame());
        }

        IEnumerator ShowEnterGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CleanCamPos);
            yield return Coro.Wait(0.1f); //等待相机摆正
            //镜头拉近
            fluoroscopy.StartShow();
            // Waits for the fluoroscopy's own inOutDuration plus 0.1 s before showing the close-up
            // child.
            yield return Coro.Wait(fluoroscopy.inOutDuration + 0.1f);
            Audio.Sound.Play("z_0x5934.seg/audio/sound/sfxcgxzkou00204.ogg", false);
            fluoroscopy.transform.Find("头部特写").gameObject.SetActive(true);
            yield return Coro.Wait(0.5f);
            // Animator speed 0 freezes the character during the care steps; GameOverMethod sets it
            // back to 1.
            _manAnim.speed = 0;
            touCleanWound.EnterThisStep();
        }
        public  void EnterSprayStep()
        {
            touSprayWound.EnterThisStep(_character);
        }

     
        public void EnterStickBandAidStep()
        {
            touStickBandaid.EnterThisStep();
        }

        //自由状态
        public void GameOverMethod()
        {
            _manAnim.speed = 1;
            ChineseCharacterUtility.StartCor(RefSObject, ShowGameOver());
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowGameOver()
        {
            // The duration is set to 0.5 before Hide, which matches the 0.5 s wait before
            // finishAction runs.
            fluoroscopy.inOutDuration = 0.5f;
            fluoroscopy.Hide();
            yield return Coro.Wait(0.5f);
            finishAction?.Invoke();
        }

        public void ShowHappyMethod()
        {
            Audio.Sound.Play("z_0x5934.seg/audio/sound/sfxcgxztou05803.ogg");
            _manAnim.SetTrigger("Speak");

        }

        public void ShowDisappearMethod()
        {
            Man.gameObject.SetActive(false);
        }

        /// <summary>
        /// 触发动画
        /// </summary>
        public void SetTriggerAnim(string v)
        {
            this._manAnim.SetTrigger(v);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            //我创建的东西用完了要自己销毁
            if (null != _rt)
                GameObject.Destroy(_rt);


        }

        protected TouGameController(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();

            // All lookups are relative to HeadInteraction, the transform this controller is
            // attached to.
            CleanCamPos = FindObject("CleanCamPos", transform).transform;
            Man = FindObject("Oldman/第9课角色-老爷爷4_NOani_0", transform).transform;
            WoundRender = FindObject("Fluoroscopy/头部特写/Quad", transform).GetComponent<Renderer>();
            HeadPartCam = FindObject("头部相机", transform).GetComponent<Camera>();
        }

        public void FindOutside(Transform outParent)
        {
          
        }
    }
}
