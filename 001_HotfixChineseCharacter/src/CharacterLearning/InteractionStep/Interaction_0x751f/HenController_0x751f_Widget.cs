/*
 * Controls one hen. It marks itself ready while hurting, reacts to taps according to its Animator
 * state, and on a hit plays a timed laying sequence that shows the shared character effect and an
 * egg. It then reports back through the callbacks given in Init. The game widget reads IsReady and
 * IsChoose to pick tap targets and end loops, and sets DoTweenSpeed to shorten the laying
 * intervals.
 */
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;
using Babybus.Evo.Gestures;
using System;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x751f
{
    public class HenController_0x751f_Widget : BaseWidgetWithSObject
    {
        protected HenController_0x751f_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Animator = BaseView.FindObject("汉字新字教学@母鸡_NOani_0", transform).GetComponent<Animator>();
            BoxCollider = BaseView.FindObject("", transform).GetComponent<BoxCollider>();
            EggObj = BaseView.FindObject("鸡蛋", transform);
            HappyEffect = BaseView.FindObject("汉字新字教学@母鸡_NOani_0/通用开心特效01", transform);
            PainEffect = BaseView.FindObject("汉字新字教学@母鸡_NOani_0/母鸡痛苦特效-惊叹", transform);
            PainEffectLeft = BaseView.FindObject("汉字新字教学@母鸡_NOani_0/母鸡_1/母鸡_2/母鸡_3/母鸡_4/母鸡_5/母鸡_9_L/eye_base_L/母鸡痛苦特效-左", transform);
            PainEffectRight = BaseView.FindObject("汉字新字教学@母鸡_NOani_0/母鸡_1/母鸡_2/母鸡_3/母鸡_4/母鸡_5/母鸡_25_R/eye_base_R/母鸡痛苦特效-右", transform);
        }

        #region API

        /// <summary>
        /// Set when the hen has been hit or the game is frozen; it ends PlayePainSound and any
        /// guidance loop waiting on this hen.
        /// </summary>
        public bool IsChoose    { get; set; }
        /// <summary>
        /// True from BeginPain until a tap, and marks the hen as a target for guidance and screen
        /// taps.
        /// </summary>
        public bool IsReady     { get; set; }
        /// <summary>
        /// Added to each of the three laying intervals: 0 gives 1.8 s in total, and -0.3 gives 0.9
        /// s.
        /// </summary>
        public float DoTweenSpeed { get; set; }
        public bool IsCanClick { get; set; }
        
        /// <summary>
        /// Resets state and stores the game widget's callbacks; id is the lair index sent back with
        /// each egg.
        /// </summary>
        public void Init(
            System.Action doWaitToGuidance,
            Action<Vector3, int> getEggDoInsToUI,
            int id,
            GameObject characterEffect,
            Action addCount)
        {
            IsChoose = false;
            IsReady = false;
            IsCanClick = true;
            _doWaitToGuidance = doWaitToGuidance;
            _getEggDoInsToUI = getEggDoInsToUI;
            _addCount = addCount;
            _henID = id;
            _characterEffect = characterEffect;
            gameObject.OnClick(OnPointerDown);
        }

        public void OnPointerDown()
        {
            // Taps are ignored once the game widget has frozen the hen at the target count.
            if (!IsCanClick) return;
            
            // Branches on the base layer's current state: idle plays a prompt voice, pain counts a
            // hit, and any other state, such as laying, does nothing.
            switch (true)
            {
                case true when Animator.GetCurrentAnimatorStateInfo(0).IsName("母鸡_生_待机"):
                    Audio.Voice.Play("z_0x751f.seg/audio/voice/vxzsheng003.ogg");
                    break;
                case true when Animator.GetCurrentAnimatorStateInfo(0).IsName("母鸡_生_痛苦"):
                    // Clearing IsReady and setting IsChoose first removes the hen as a guide
                    // target and ends its pain-sound loop. The count is then raised before the
                    // laying sequence starts.
                    IsReady = false;
                    IsChoose = true;
                    DoPainEffect(false);
                    _addCount?.Invoke();
                    BeginSpawnEgg();
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");

                    break;
            }
        }

        /// <summary>
        /// Hides all three pain effects, then shows them again if active is true, so calling with
        /// true restarts them.
        /// </summary>
        public void DoPainEffect(bool active)
        {
            App.Main.EffectManager.HideHolders(PainEffect.name, PainEffect);
            App.Main.EffectManager.HideHolders(PainEffectLeft.name, PainEffectLeft);
            App.Main.EffectManager.HideHolders(PainEffectRight.name, PainEffectRight);

            if (active)
            {
                App.Main.EffectManager.ShowHolders(PainEffect.name, PainEffect);
                App.Main.EffectManager.ShowHolders(PainEffectLeft.name, PainEffectLeft);
                App.Main.EffectManager.ShowHolders(PainEffectRight.name, PainEffectRight);
            }
        }

        public void PlayAni(string name)
        {
            _playAniName = name;
            Animator.Play(name);
        }

        public void OffsetAni(float time = 0)
        {
            Animator.SetFloat("offset", time);
        }

        /// <summary>
        /// Hides any leftover egg, marks the hen ready, enters pain, restarts the pain effects and
        /// starts the looping pain sound. The first hen enters pain through the Animator trigger,
        /// and later hens jump straight to the state with Play.
        /// </summary>
        public void BeginPain(bool isfirst = false)
        {
            EggObj.SetActive(false);
            IsChoose = false;
            IsReady = true;
            
            if (isfirst)
                Animator.SetTrigger("母鸡_生_痛苦");
            else
                PlayAni("母鸡_生_痛苦");

            DoPainEffect(false);
            DoPainEffect(true);
            _waitBornCor = ChineseCharacterUtility.StartCor(RefSObject, PlayePainSound());
        }

        #endregion

        #region private

        private int _henID;
        private Action<Vector3, int> _getEggDoInsToUI;
        private System.Action _doWaitToGuidance;
        private System.Action _addCount;
        private GameObject _characterEffect;
        private CoroutineID _waitBornCor;
        private string _playAniName;

        /// <summary>
        /// Timeline with DoTweenSpeed at 0: at once, the laying animation, the character effect 1
        /// unit above the hen and the pronunciation; at 0.3 s, the egg and the happy effect; at 1.4
        /// s, a sound pair; at 1.8 s, the egg is hidden and handed to the flight with position and
        /// id, and guidance is restarted.
        /// </summary>
        private void BeginSpawnEgg()
        {
            Audio.Sound.Play("z_0x751f.seg/audio/sound/sfxcgxzsheng15802.ogg");

            DOTween.Sequence()
                    .SetLink(gameObject)
                    .AppendCallback(() =>
                    {
                        PlayAni("母鸡_生_生蛋");
                        // The shared effect is switched off before the move and on again after it,
                        // so it reappears over this hen.
                        _characterEffect.SetActive(false);
                        _characterEffect.transform.position 
                            = transform.position + new Vector3(0F, 1F, 0F);
                        AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                        _characterEffect.SetActive(true);
                        Audio.Sound.Play("z_0x751f.seg/audio/sound/sfxcgxzsheng15801.ogg");
                    })
                    .AppendInterval(0.3F + DoTweenSpeed)
                    .AppendCallback(() =>
                    {
                        EggObj.SetActive(true);
                        Audio.Sound.Play("z_0x751f.seg/audio/sound/sfxcgxzsheng15804.ogg");

                        App.Main.EffectManager
                            .HideHolders(HappyEffect.name, HappyEffect);
                        App.Main.EffectManager
                           .ShowHolders(HappyEffect.name, HappyEffect);
                    })
                    .AppendInterval(1.1F + DoTweenSpeed)
                    .AppendCallback(() =>
                    {
                        // A separate sequence times the second sound from the first clip's length
                        // minus 0.2 s without delaying the main timeline.
                        DOTween.Sequence()
                               .AppendInterval(Audio.Sound.Play("z_0x751f.seg/audio/sound/sfxcgxzsheng15807.ogg").Length - 0.2F)
                               .AppendCallback(() =>
                                {
                                    Audio.Sound.Play("z_0x751f.seg/audio/sound/sfxcgxzsheng15803.ogg");
                                })
                               .SetLink(gameObject);
                    })
                    .AppendInterval(0.4F + DoTweenSpeed)
                    .AppendCallback(() =>
                    {
                        EggObj.SetActive(false);
                        _getEggDoInsToUI?.Invoke(transform.position, _henID);
                        _doWaitToGuidance?.Invoke();
                        _playAniName = "母鸡_生_待机";
                    });
        }
        
        /// <summary>
        /// Replays the pain sound back to back until IsChoose is set, then removes its own
        /// coroutine record.
        /// </summary>
        private System.Collections.IEnumerator PlayePainSound()
        {
            while (!IsChoose)
            {
                yield return Coro.Wait(Audio.Sound
                                            .Play("z_0x751f.seg/audio/sound/sfxcgxzsheng15808.ogg").Length);
            }

            ChineseCharacterUtility.RemoveCor(_waitBornCor);
        }
        #endregion

        #region widget

        public Animator Animator { get; private set; }
        public BoxCollider BoxCollider { get; private set; }
        public GameObject EggObj { get; private set; }
        public GameObject HappyEffect { get; private set; }
        public GameObject PainEffect { get; private set; }
        public GameObject PainEffectLeft { get; private set; }
        public GameObject PainEffectRight { get; private set; }
        
        public void FindOutside(Transform outParent) { }

        #endregion
    }
}
