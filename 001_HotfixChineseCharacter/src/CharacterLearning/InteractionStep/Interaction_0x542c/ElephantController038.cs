/*
 * Drives the elephant model in this interaction. SetData must run first, because it fills the
 * speed, wait-time and renderer arrays that FinishMove indexes. PlayAnimState is the only path for
 * animator states: it cross-fades, cancels any pending auto-return, and latches once the wake
 * state has played. FinishMove plays that wake state and then runs a timed chain of scheduled
 * callbacks: the effect, a speed change, hiding the shadow, a camera move and finally the caller's
 * callback. OnDispose cancels only the single auto-return handle this class stores.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x542c
{
    public class ElephantController038 : BaseWidgetWithSObject
    {
        public GameObject WakeUpEffect { get; private set; }
        public GameObject Shadow { get; private set; }
        public Animator Anim { get; private set; }
        public Transform OutCam { get; private set; }

        /// <summary>
        /// Handle of the last scheduled return to the sleeping idle state. It is kept so a new
        /// state request or disposal can cancel that return before it fires.
        /// </summary>
        private ITimeHandler _delayHandler;
        /// <summary>
        /// Set when the wake state is requested. From then on PlayAnimState ignores every call,
        /// including the pending return to sleep.
        /// </summary>
        private bool _isEndHappy;

        public float[] animSpeeds;
        public float[] waitTime;
        public SkinnedMeshRenderer[] skmrs;

        protected ElephantController038(Transform transform) : base(transform)
        {
            
        }

        /// <summary>
        /// Returns this so it can be chained after the widget is created. Index 0 of animSpeeds and
        /// waitTime is used right after the wake state starts, and the later indices are used
        /// inside the timed chain of FinishMove.
        /// </summary>
        public ElephantController038 SetData(Interaction_0x542c_Widget widget)
        {
            OutCam = widget.OutCameraPoint.transform;
            animSpeeds = new []
            {
                1.2f,
                1.3f,
            };
            waitTime = new[]
            {
                2.8f,
                1.5f,
                5f
            };
            skmrs = new []
            {
                widget.Eleskmrs0.GetComponentInChildren<SkinnedMeshRenderer>(),
                widget.Eleskmrs1.GetComponentInChildren<SkinnedMeshRenderer>(),
                widget.Eleskmrs2.GetComponentInChildren<SkinnedMeshRenderer>(),
                widget.Eleskmrs3.GetComponentInChildren<SkinnedMeshRenderer>(),
                widget.Eleskmrs4.GetComponentInChildren<SkinnedMeshRenderer>(),
                widget.Eleskmrs5.GetComponentInChildren<SkinnedMeshRenderer>(),
                widget.Eleskmrs6.GetComponentInChildren<SkinnedMeshRenderer>(),
                widget.Eleskmrs7.GetComponentInChildren<SkinnedMeshRenderer>(),
            };
            return this;
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Both objects are looked up relative to this widget's transform, so renaming anything
            // in the prefab hierarchy breaks these lookups.
            WakeUpEffect = BaseView.FindObject("汉字新字教学@小飞象_NOani_0/小飞象醒来特效",transform);
            Shadow = BaseView.FindObject("TrainingShadow",transform);
            Anim = BaseView.FindObject("汉字新字教学@小飞象_NOani_0",transform).GetComponent<Animator>();
        }

        public void PlayAnimState(string stateName)
        {
            if (_isEndHappy)
            {
                return;
            }

            // Without this cancel, two quick ear requests would each schedule a return, and the
            // older one could cut the newer animation short.
            if (null != _delayHandler)
            {
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
            }
            Anim.CrossFadeInFixedTime(stateName, 0.25f);
            // Any state whose name contains this character is treated as a short one-off: 0.30s
            // later the animator is sent back to the sleeping idle state through this same method.
            if (stateName.Contains("耳"))
            {
                _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    PlayAnimState("小飞象_汉字听_睡觉待机");
                }, 0.30f);
            }
            else if (stateName == "小飞象_汉字听_醒来")
            {
                _isEndHappy = true;
            }
        }

        /// <summary>
        /// Timing traced from the call: the effect shows at 0.5s. At 2.8s the speed rises from 1.2
        /// to 1.3 and the shadow hides. The camera move starts at 2.8 + 1.5 = 4.3s, and the
        /// callback fires at 2.8 + 5 = 7.8s.
        /// </summary>
        public void FinishMove(System.Action callBack)
        {
            for (int i = 0; i < skmrs.Length; i++)
            {
                // Raises all eight elephant materials to render queue 3500, so they draw after
                // materials with a lower queue.
                skmrs[i].material.renderQueue = 3500;
            }
            // Called before the speed change below; this call also sets the latch, so the wake
            // animation can't be replaced afterwards.
            PlayAnimState("小飞象_汉字听_醒来");
            Audio.Voice.Play("z_0x542c.seg/audio/voice/vxzting002.ogg");
            Audio.Sound.Play("z_0x542c.seg/audio/sound/sfxcgxzting14302.ogg");
            Anim.speed = animSpeeds[0];
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f,() =>
            {
                WakeUpEffect.SetActive(true);
            });
            ChineseCharacterUtility.Invoke(RefSObject, waitTime[0], () =>
            {
                Anim.speed = animSpeeds[1];
                Shadow.SetActive(false);
                // Both inner delays are counted from this outer callback, not from each other.
                ChineseCharacterUtility.Invoke(RefSObject, waitTime[1], () =>
                {
                    AppCore.Facade.SendNotification("scenecameracmds_move_to_point", OutCam.transform,1f);
                });
                ChineseCharacterUtility.Invoke(RefSObject, waitTime[2], () =>
                {
                    callBack?.Invoke();
                });
            });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (null != _delayHandler)
            {
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
            }
        }
    }
}
