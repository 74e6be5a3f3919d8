/*
 * Drives the draggable sickle. On grab, it snaps to a fixed depth, rotation and scale under
 * moveTrans and starts the cutting animation with a looping sound. Trigger hits on the blade box
 * come through SickleBoxController_034 into HitCallBack, which stops the loop, plays a hit sound
 * and calls base.HitAction. Release stops the loop and freezes the animator. AutoMoveToTarget
 * moves the sickle with the blade box disabled, then runs a timed cut at the target.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class SickleController_034 : DragController_034
    {
        public Animator Anim { get; private set; }
        public BoxCollider Box{ get; private set; }
        public Transform SickleBox{ get; private set; }
        public float animTime = 1.2f;
        private IAudioPlaybackInfo _audioPlaybackInfo;
        public  SickleBoxController_034 boxCtrl;
        protected override void Initialize()
        {
            base.Initialize();

            // Speed 0 holds the animation still until Cut starts it.
            Anim.speed = 0f;
            boxCtrl = AddWidget<SickleBoxController_034>(SickleBox);
            boxCtrl.Init(HitCallBack);
        }

        public override void Init(Action<int> hitCallBack, Action downCallBack, Action upCallBack)
        {
            base.Init(hitCallBack, downCallBack, upCallBack);
            transform.localEulerAngles = new Vector3(62f,-145f,-90f);
            heightPercent = new Vector2(0.15f, 0.7f);
            widPercent  = new Vector2(0.15f, 0.85f);
        }

        /// <summary>
        /// The loop is stopped before the hit sound plays. The base HitAction is then called
        /// directly, because this class's override does nothing.
        /// </summary>
        private void HitCallBack(Transform hitTrans, string hitGoName)
        {
            _audioPlaybackInfo?.Stop(false, true);
            Audio.Sound.Play("z_0x6625.seg/audio/sound/sfxcgxzchun12103.ogg",false);
            base.HitAction(hitTrans, hitGoName);
        }

        /// <summary>
        /// Calls that reach this override do nothing, so base.HitAction runs only through
        /// HitCallBack.
        /// </summary>
        public override void HitAction(Transform hitTrans, string hitGoName)
        {
           
        }

        public override void OnDown(DragEvent3D data)
        {
            base.OnDown(data);
            _thisTrans.SetParent(moveTrans);
            // Keeps x and y but forces local z to 1.75 under moveTrans.
            _thisTrans.localPosition=new Vector3(_thisTrans.localPosition.x,_thisTrans.localPosition.y,1.75f);
            _thisTrans.localEulerAngles = new Vector3(143.7f,-171.327f,-182.379f);
            _thisTrans.localScale = Vector3.one * 1.875f;
            Cut();
        }

        public override void OnUp(DragEvent3D data)
        {
            _audioPlaybackInfo?.Stop(false, true);
            // Clearing the handle makes later ?.Stop calls skip it until Cut starts a new loop.
            _audioPlaybackInfo = null;
            base.OnUp(data);
            
            Anim.speed = 0f;
        }
        
        /// <summary>
        /// Switching the Animator off and on before Play restarts layer 0 at normalized time 0, and
        /// speed animTime (1.2 by default) then runs it.
        /// </summary>
        private void Cut()
        {
            _audioPlaybackInfo = Audio.Sound.Play("z_0x6625.seg/audio/sound/sfxcgxzchun12102.ogg", true);
            Anim.enabled = false;
            Anim.enabled = true;
            Anim.Play("", 0, 0);
            Anim.speed = animTime;
        }
        
        public override void AutoMoveToTarget(Vector3 pos)
        {
            base.AutoMoveToTarget(pos);
            // The blade box is off during the 0.3 linear tween, so crossing other objects on the
            // way triggers nothing.
            SickleBox.GetComponent<BoxCollider>().enabled = false;
            transform.DOMove(pos, 0.3f).SetEase(Ease.Linear)
                .OnComplete(()=>
                {
                    DoCut();
                });
        }

        /// <summary>
        /// After OnDown starts the cut and the blade box is re-enabled, this waits 0.3 seconds and
        /// releases. Cancelling _token ends the wait without reaching OnUp.
        /// </summary>
        async void DoCut()
        {
            OnDown(null);
            SickleBox.GetComponent<BoxCollider>().enabled = true;
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f), cancellationToken: _token);
            OnUp(null);
        }

        protected SickleController_034(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            // All three objects come from fixed child paths under this transform. SickleBox is the
            // 刀锋box child of the object that carries Box.
            Anim = BaseView.FindObject("汉字新字教学@镰刀_汉字-春_NOani_0", transform).GetComponent<Animator>();
            Box = BaseView.FindObject("汉字新字教学@镰刀_汉字-春_NOani_0/新汉字-新字教学-第33课道具-镰刀_1/新汉字-新字教学-第33课道具-镰刀_2/新汉字-新字教学-第33课道具-镰刀_3/新汉字-新字教学-第33课道具-镰刀_4", transform).GetComponent<BoxCollider>();
            SickleBox = BaseView.FindObject("汉字新字教学@镰刀_汉字-春_NOani_0/新汉字-新字教学-第33课道具-镰刀_1/新汉字-新字教学-第33课道具-镰刀_2/新汉字-新字教学-第33课道具-镰刀_3/新汉字-新字教学-第33课道具-镰刀_4/刀锋box", transform).transform;
        }
    }
}
