/*
 * Turns a scene object into a rock that reacts to taps. InitRock hooks a tap handler; while
 * SetInteractable(true) is in effect, it counts taps and passes the rock and the running count to
 * the caller's callback. The caller then decides when to call SetRockState, which shows a cracked
 * texture, and Disapear, which hides the rock and shows CharaterEffect. StartHint and StopHint
 * control a reusable looping hint, and both state-change methods rewind it. FindOutside must be
 * called before Disapear, because it is the only place CharaterEffect is set.
 */
using App.Main;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UINamespace = UnityEngine.UI;
using Babybus.Evo;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    /// <summary>
    /// NorthRock
    /// </summary>
    public class NorthRock : BaseWidgetWithSObject
    {
        //Fill in all components that need to be serialized
        public Transform Rock { get; private set; }
        public Renderer Renderer { get; private set; }
        /// <summary>
        /// Indexed by SetRockState, so the index passed there must lie within this array.
        /// </summary>
        public Texture[] rockTexes;

        public GameObject CenterObj { get; private set; }
        public GameObject BreakEffect { get; private set; }
        public GameObject DisapearEffect { get; private set; }
        public GameObject CharaterEffect { get; private set; }

        public Transform HintTrans { get; private set; }

        private Material _mat;
        private Action<NorthRock, int> _downCallback;
        /// <summary>
        /// Reset to 0 by InitRock, so the first counted tap after that reports 1.
        /// </summary>
        private int _downCount;
        private Tween _hintTween;

        private Action _onHint;

        /// <summary>
        /// Gates taps. It is false after Initialize until SetInteractable(true) is called.
        /// </summary>
        private bool _isWork;

        protected NorthRock(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Rock = transform;
            // The visible Renderer sits on the first grandchild, and the effects are looked up
            // under it. HintTrans is the child in between, so the wobble tilts the mesh without
            // rotating the root.
            Renderer = transform.GetChild(0).GetChild(0).GetComponent<Renderer>();
            var trans = transform.GetChild(0).GetChild(0);
            BreakEffect = BaseView.FindObject("石头裂开",trans);
            DisapearEffect = BaseView.FindObject("石头消失",trans);
            HintTrans = transform.GetChild(0);
            CenterObj = transform.GetChild(0).gameObject;
        }
        public void FindOutside(Transform outParent)
        {
            CharaterEffect = BaseView.FindObject("字特效",outParent);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Renderer.material gives an instance, so texture swaps affect only this rock.
            _mat = Renderer.material;
            SetInteractable(false);
        }
        public void InitRock(Action<NorthRock, int> downCallback) 
        {
            // Taps are always delivered here; _isWork decides in OnDown whether they count.
            gameObject.OnDown(OnDown);
            _downCallback = downCallback;
            _downCount = 0;

        }
        public void SetInteractable(bool isInteractable) 
        {
            _isWork = isInteractable;
        }

        private void OnDown() 
        {
            if (_isWork)
            {
                _downCount++;
                // A tap while the rock is disabled is ignored and does not raise the count.
                _downCallback.Invoke(this,_downCount);
            }
        }
        public void StartHint() 
        {
            // The sequence is built once and reused. SetAutoKill(false) keeps it alive after a
            // loop so it can be rewound and replayed.
            if (_hintTween==null)
            {
                var sequence = DOTween.Sequence().SetLink(Rock.gameObject).SetLink(HintTrans.gameObject);
                // One loop lasts 5.86 s: a 5 s idle, a 0.2 s lift by 0.2, the guide and voice, a
                // 0.36 s wobble of +10, -20, +20 and -10 degrees that nets zero, and a 0.2 s drop.
                // Every loop therefore ends where it began.
                sequence
                    .AppendInterval(5)
                    .Append(Rock.DOBlendableLocalMoveBy(Vector3.up * 0.2f, 0.2f))
                    .AppendInterval(0.05f)
                    .AppendCallback(() =>
                    {
                        // The guide is placed 1.1 units above the rock's world position, the same
                        // spot where Disapear later puts CharaterEffect.
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide", Rock.position + Vector3.up * 1.1f);
                        Audio.Voice.Play("z_0x5317.seg/audio/voice/vxzbei005.ogg");
                    })
                    .Append(HintTrans.DOBlendableLocalRotateBy(Vector3.forward * 10f, 0.06f, RotateMode.Fast).SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(Vector3.forward * -20f, 0.12f, RotateMode.Fast).SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(Vector3.forward * 20f, 0.12f, RotateMode.Fast).SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(Vector3.forward * -10f, 0.06f, RotateMode.Fast).SetEase(Ease.Linear))
                    .AppendInterval(0.05f)
                    .Append(Rock.DOBlendableLocalMoveBy(Vector3.up * -0.2f, 0.2f))
                    .SetLoops(-1)
                    .SetAutoKill(false)
                    .Pause();
                _hintTween = sequence;
            }
            // Rewinds and plays from the start, so each StartHint waits the full 5 s before the
            // first hint.
            _hintTween.Goto(0, true);
        }
        public void StopHint() 
        {
            if (_hintTween!=null)
            {
                _hintTween.Pause();
                // Goto without play leaves the sequence paused at its start.
                _hintTween.Goto(0);
            }
        }
        /// <summary>
        /// Plays a single 0.36 s wobble that nets zero rotation; it is not stored and does not
        /// touch the looping hint.
        /// </summary>
        public void HintOnce() 
        {
            DOTween.Sequence().SetLink(HintTrans.gameObject)
                .Append(HintTrans.DOBlendableLocalRotateBy(Vector3.forward * 10f, 0.06f, RotateMode.Fast).SetEase(Ease.Linear))
                .Append(HintTrans.DOBlendableLocalRotateBy(Vector3.forward * -20f, 0.12f, RotateMode.Fast).SetEase(Ease.Linear))
                .Append(HintTrans.DOBlendableLocalRotateBy(Vector3.forward * 20f, 0.12f, RotateMode.Fast).SetEase(Ease.Linear))
                .Append(HintTrans.DOBlendableLocalRotateBy(Vector3.forward * -10f, 0.06f, RotateMode.Fast).SetEase(Ease.Linear));
        }

        public void SetRockState(int index) 
        {
            Audio.Sound.Play("z_0x5317.seg/audio/sound/sfxcgxzbei03802.ogg");
            if (_hintTween!=null)
            {
                // Rewinds the looping hint to its start and leaves it paused, so it does not play
                // over the break feedback.
                _hintTween.Goto(0);
            }
            _mat.SetTexture("_MainTex",rockTexes[index]);
            BreakEffect.SetActive(true);
            BreakEffect.GetComponent<EffectHolder>().Show();
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        public void Disapear() 
        {
            Audio.Sound.Play("z_0x5317.seg/audio/sound/sfxcgxzbei03803.ogg");
            if (_hintTween!=null)
            {
                _hintTween.Goto(0);
            }
            // Only rendering is turned off; the object stays active, so the effects under this
            // transform can still play.
            Renderer.enabled = false;
            DisapearEffect.SetActive(true);
            DisapearEffect.GetComponent<EffectHolder>().Show();
            // Deactivating before moving and reactivating re-enables the effect at its new
            // position, even if it was already active.
            CharaterEffect.SetActive(false);
            CharaterEffect.transform.position = Rock.position+Vector3.up * 1.1f;
            CharaterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_hintTween!=null)
            {
                // Needed because SetAutoKill(false) means the sequence is never removed on its
                // own.
                _hintTween.Goto(0);
                _hintTween.Kill();
            }
        }
    }
}
