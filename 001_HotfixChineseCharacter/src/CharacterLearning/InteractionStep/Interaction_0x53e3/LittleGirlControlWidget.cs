/*
 * Controls the girl character in the mouth-treatment step. InitFinder takes the Animator from the
 * first child and the head renderer. Initialize collects the redness marker transforms under a
 * fixed head bone. Show and Hide scale her in and out. SetMouth swaps the head material between
 * the original face material and a copy of a red-mouth material that is loaded on demand. The Play
 * methods set Animator triggers, and PlayHappy also starts an effect and sounds and returns how
 * long the caller should wait. Speed changes pause and resume the Animator.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53e3
{
    public class LittleGirlControlWidget: BaseWidgetWithSObject
    {
        public Animator GirlAmin { get; private set; }
        public Transform GirlTrans { get; private set; }
        public SkinnedMeshRenderer HeadRenderer {get; private set;}
        /// <summary>
        /// Stays null until LoadRedMouthMat succeeds; SetMouth(true) loads it only on first use.
        /// </summary>
        public Material redMouthMat;
        public List<Transform> rednessTransList;
        private Material _faceMat;
        private ISObject _refObj;

        protected LittleGirlControlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GirlTrans = transform;
            // Expects the Animator on the first child; GetChild(0) throws if the object has no
            // children.
            GirlAmin = transform.GetChild(0).GetComponent<Animator>();
            HeadRenderer = BaseView.FindObject("头", GirlAmin.transform).GetComponent<SkinnedMeshRenderer>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refObj = new SObjectInternal();
            rednessTransList = new List<Transform>();
            // Takes the fifth child (index 4) of the head bone at this fixed path, and adds every
            // child of that object in order as a redness marker for the treatment widget's
            // InitRedness.
            Transform parent = BaseView.FindObject("汉字新字教学@新患者女口起泡_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head",transform).transform.GetChild(4);
            for (int i = 0; i < parent.childCount; i++)
            {
                rednessTransList.Add(parent.GetChild(i));
            }
        }

        public void Show()
        {
            // From() makes the tween run from scale 0 to the current scale over 0.5s with an
            // overshoot. SetLink ties the tween to gameObject's lifetime. The object is activated
            // right after, so it starts invisible at scale 0.
            transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetLink(gameObject);
            gameObject.SetActive(true);
        }

        public async void SetMouth(bool isRed = false)
        {
            // Renderer.material gives this renderer's own material instance; caching it on the
            // first call lets SetMouth(false) restore the original face later.
            if (_faceMat == null)
            {
                _faceMat = HeadRenderer.material;
            }

            if (isRed)
            {
                if (null == redMouthMat)
                {
                    // SuppressCancellationThrow turns a cancelled load into a normal return, and
                    // the IsDisposed check below then stops the swap.
                    await LoadRedMouthMat().SuppressCancellationThrow();
                }

                if (IsDisposed)
                    return;
                
                // The head gets a new copy, so changes to it do not touch the loaded asset.
                HeadRenderer.material = new Material(redMouthMat);

            }
            else
            {
                HeadRenderer.material = _faceMat;
            }
            
        }

        private async Cysharp.Threading.Tasks.UniTask LoadRedMouthMat()
        {
            const string mouthMatPath = "z_0x53e3.seg/material/redmouth.mat";
            // The load uses the widget's Token. Its result is kept only if the widget is still
            // alive and the result is not null.
            IRes<Material> mouthMatRes = await AppCore.Res.LoadAsync<Material>(mouthMatPath, Token);
            if (!IsDisposed && null != mouthMatRes.Result)
            {
                redMouthMat = mouthMatRes.Result;
            }
        }
        
        
        public void Hide()
        {
            // Only shrinks to 0 over 0.15s; the object stays active, and Show later scales it back
            // in.
            transform.DOScale(0, 0.15f).SetLink(gameObject);
        }

        public void PlayMouthIdle()
        {
            GirlAmin.SetTrigger("MouthIdle");
        }

        public void PlayMouthTalk()
        {
            GirlAmin.SetTrigger("MouthTalk");
        }

        public void PlayMouthCureIdle()
        {
            GirlAmin.SetTrigger("MouthCureIdle");
        }

        public float PlayHappy()
        {
            GirlAmin.SetTrigger("Happy");
            BaseView.FindObject("通用开心特效", transform).SetActive(true);
            Audio.Sound.Play("z_0x53e3.seg/audio/sound/sfxcgxzkou00203.ogg");
            Audio.Sound.PlayAsync("globalassets.seg/audio/sound/sfxcgxzty150.ogg", Token);
            // Fixed length in seconds that EndTalk waits on; it is not taken from the animation or
            // the sounds.
            return 3.6f;
        }

        public void StopAnim()
        {
            // Animator speed 0 freezes all animation until StartAnim sets it back to 1.
            GirlAmin.speed = 0;
        }

        public void StartAnim()
        {
            GirlAmin.speed = 1;
        }

        public void PlayHealthyIdle()
        {
            GirlAmin.SetTrigger("HealthyIdle");
        }

        public void PlayHealthyTalk()
        {
            GirlAmin.SetTrigger("HealthyTalk");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Releases the SObject created in Initialize.
            _refObj?.Dispose();
        }
    }
}
