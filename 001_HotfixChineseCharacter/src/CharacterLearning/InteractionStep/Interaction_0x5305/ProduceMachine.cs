/*
 * Drives the machine and worker from one state name. The name sets bools on both animators and
 * chooses the worker's sound, the anger effect and the worker's texture. The two worker textures
 * are loaded asynchronously in Initialize. Only once both loads finish is Start registered, so
 * Start's call to SetMachineWokerAnim("Idle") finds the textures in place. A looping sound is kept
 * in _loopInfo so that later states and OnDispose can stop it.
 */
using System;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;
using Texture = UnityEngine.Texture;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5305;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class ProduceMachine : BaseWidgetWithSObject
    {
        public Transform ShootPos { get; private set; }
        public Animator MachineAnim { get; private set; }
        public Animator WokerAnim { get; private set; }
        public Renderer WokerRenderer { get; private set; }
        public GameObject AngryEF { get; private set; }
        public Texture[] textures;
        /// <summary>
        /// Holds only the looping sound started for "Made"; one-shot sounds are not stored here.
        /// </summary>
        private IAudioPlaybackInfo _loopInfo;

        protected ProduceMachine(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            InitTextures();
        }

        /// <summary>
        /// textures[0] is loaded from names[1] and textures[1] from names[2], so names[0] is not
        /// used. If the widget is disposed during a load, that slot stays null while the loop and
        /// the Start registration still go on.
        /// </summary>
        private async void InitTextures()
        {
            string[] names = z_0x5305_seg.texture.all;
            textures = new Texture[2];
            for (int i = 0; i < textures.Length; i++)
            {
                var res = await AppCore.Res.LoadAsync<Texture>(names[i + 1], Token);
                if (!IsDisposed)
                {
                    textures[i] = res.Result;
                }
            }

            gameObject.HandleStartEvent(Start);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ShootPos = BaseView.FindObject("机器/ShootPos", transform).transform;
            MachineAnim = BaseView.FindObject("机器/汉字新字教学@生产机器_NOani_0", transform)
                .GetComponent<Animator>();
            WokerAnim = BaseView.FindObject("工人/第15课角色-工人_NOani_0", transform).GetComponent<Animator>();
            WokerRenderer = BaseView.FindObject("工人/第15课角色-工人_NOani_0/工人", transform).GetComponent<Renderer>();
            AngryEF = BaseView.FindObject("工人/第15课角色-工人_NOani_0/发怒效果", transform);
        }

        public void Start()
        {
            SetMachineWokerAnim("Idle");
            App.Main.EffectManager.StopHolders("发怒效果", AngryEF);
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// The machine and the worker each get five bools, and all ten are cleared before the new
        /// one is set on both. For example, "MadeShoot" stops any loop, plays the shoot sound once,
        /// turns the anger effect off and uses textures[1]. Any name outside the five sets its bool
        /// but changes no sound, effect or texture.
        /// </summary>
        public void SetMachineWokerAnim(string animName)
        {
            ResetAllAnim();
            SeMachineAnim(animName);
            SetWokerAnim(animName);
            if (animName == "Idle")
            {
                StopAllWokeSound();
                AngryEF.SetActive(false);
                App.Main.EffectManager.StopHolders("发怒效果", AngryEF);
                SetTexture(false);
            }
            else if (animName == "Made" || animName == "MadeShoot")
            {
                PlayMadeSound(animName);
                AngryEF.SetActive(false);
                App.Main.EffectManager.StopHolders("发怒效果", AngryEF);
                SetTexture(false);
            }
            else if (animName == "AddSpeadMade" || animName == "AddSpeadMadeShoot")
            {
                PlayAddSpeedMadeSound(animName);
                AngryEF.SetActive(true);
                App.Main.EffectManager.PlayHolders("发怒效果", AngryEF);
                SetTexture(true);
            }
        }

        private void SeMachineAnim(string animName)
        {
            MachineAnim.SetBool(animName, true);
        }

        private void SetWokerAnim(string animName)
        {
            WokerAnim.SetBool(animName, true);
        }

        private void ResetAllAnim()
        {
            MachineAnim.SetBool("Idle", false);
            MachineAnim.SetBool("Made", false);
            MachineAnim.SetBool("AddSpeadMade", false);
            MachineAnim.SetBool("MadeShoot", false);
            MachineAnim.SetBool("AddSpeadMadeShoot", false);
            WokerAnim.SetBool("Idle", false);
            WokerAnim.SetBool("Made", false);
            WokerAnim.SetBool("AddSpeadMade", false);
            WokerAnim.SetBool("MadeShoot", false);
            WokerAnim.SetBool("AddSpeadMadeShoot", false);
        }

        /// <summary>
        /// The angry look uses textures[0], and every other state uses textures[1].
        /// </summary>
        private void SetTexture(bool isAngry)
        {
            if (isAngry)
            {
                WokerRenderer.material.SetTexture("_MainTex", textures[0]);
            }
            else
            {
                WokerRenderer.material.SetTexture("_MainTex", textures[1]);
            }
        }

        private void StopAllWokeSound()
        {
            _loopInfo?.Dispose();
        }

        /// <summary>
        /// Stops the previous loop in every case. A "Shoot" name plays a one-shot instead, while
        /// plain "Made" starts a new loop and keeps it in _loopInfo for the next state to stop.
        /// </summary>
        private void PlayMadeSound(string animName)
        {
            StopAllWokeSound();
            if (animName.Contains("Shoot"))
            {
                PlayShootSound();
                return;
            }

            _loopInfo?.Dispose();
            _loopInfo = Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06407.ogg", true);
        }

        /// <summary>
        /// The non-shoot speed-up sound plays once and is not kept in _loopInfo, so
        /// StopAllWokeSound has no handle to stop it early.
        /// </summary>
        private void PlayAddSpeedMadeSound(string animName)
        {
            StopAllWokeSound();
            if (animName.Contains("Shoot"))
            {
                PlayShootSound();
                return;
            }

            Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06409.ogg", false);
        }

        private void PlayShootSound()
        {
            Audio.Sound.Play("z_0x5305.seg/audio/sound/sfxcgxzbao06408.ogg", false);
        }

        /// <summary>
        /// Releases any loop still playing when the widget is torn down.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _loopInfo?.Dispose();
        }
    }
}
