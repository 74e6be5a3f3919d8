/*
 * Drives a drag prop that flies into view, is dragged by the player and, once released after real
 * movement, snaps onto a child model where its animation and sounds play. FindOutside must run
 * before Init, since Init copies SonTrans and Box into the fields that DragBase_035 reads. Init
 * then runs the base drag setup, tweens the prop to its rest position, and only afterwards enables
 * its collider and guidance. OnDown and OnUp bracket a looping drag sound, and the release chooses
 * between MoveToChild and a return tween. AutoFinish reaches the same end state without a drag.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    using DG.Tweening;
    using UnityEngine;

    public class BathTowelController_035 : DragBase_035
    {

        public Animator Anim { get; private set; }
        public Transform ChildTrans { get; private set; }
        public Transform SonTrans { get; private set; }
        public Collider Box { get; private set; }
        
        [Header("拖动距离")]
        public float dis = 1f;

        /// <summary>
        /// Screen position at press time, which CheckPos compares with the position at release.
        /// </summary>
        private Vector3 _mousePos;

        private XPI.Aud.IAudioPlaybackInfo _loopInfo;

		private ILRuntime.Redstone.ITimeHandler _invoke;

        /// <summary>
        /// Set by AutoFinish so that the tween completion in MoveToChild skips HitAction, because
        /// the base AutoFinish already calls Finish.
        /// </summary>
        private bool _autoFinished;

		protected BathTowelController_035(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("新汉字-新字教学-第25课道具-浴巾_NOani_0", transform).GetComponent<Animator>();
            Box = gameObject.GetComponent<Collider>();
            
        }

        public override void FindOutside(Transform outParent)
        {
            ChildTrans = BaseView.FindObject("PageItems/小孩/汉字新字教学@儿子_NOani_0", outParent).transform;
            SonTrans = BaseView.FindObject("PageItems/小孩", outParent).transform;
        }

        public override void Init(int hitNum, System.Action finishCallBack)
        {
            // These base fields are filled before ToolInScreen and the guidance it starts read
            // oripos, _audioKey and sonTrans.
            sonTrans = SonTrans;
            box = Box;
            // Drag clamp as screen fractions: x from 10% to 90% of the width, y from 20% to 70% of
            // the height.
            limitPos = new Vector4(0.1f, 0.9f, 0.2f, 0.7f);
            oripos = new Vector3(1.26f, 1.598f, -1.188f);

            _audioKey = "z_0x513f.seg/audio/voice/vxzer003.ogg";
            _autoFinished = false;
            
            base.Init(hitNum, finishCallBack);
            
            gameObject.SetActive(true);
            
            ToolInScreen(() =>
            {
                // The collider is enabled only after the fly-in tween completes, and guidance
                // starts at that point with an immediate voice.
                Box.enabled = true;
                Guidance(true);
            });
        }

        private void MoveToChild()
        {
            transform.SetParent(ChildTrans);
            // Kills any running tween on the transform, such as a return tween, before the snap
            // move starts.
            transform.DOKill();
            transform.DOLocalMove(new Vector3(0, 0.147f, 0.092f), 0.3f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(
                () =>
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    transform. localEulerAngles = new Vector3(-63f, 90f, 0f);
                    ChineseCharacterUtility.ChangeLayer(transform, 0);
                    Anim.enabled = true;
                    // The second sound is scheduled for when the first sound's length has elapsed;
                    // the handle is kept so OnDispose can cancel it.
                    _invoke = ChineseCharacterUtility.Invoke(RefSObject, Audio.Sound.Play("z_0x513f.seg/audio/sound/sfxcgxzer12705.ogg").Length, () =>
		            {
			            Audio.Sound.Play("z_0x513f.seg/audio/sound/sfxcgxzer12706.ogg");
		            });
                    // Counts as one hit toward the base hit total; it is skipped after AutoFinish,
                    // which finishes through the base instead.
                    if (!_autoFinished) HitAction(null);
                });
        }

        public override void OnUp(Babybus.Evo.Gestures.DragEvent3D data)
        {
            // Stops the looping drag sound that OnDown started.
            _loopInfo?.Dispose();
            base.OnUp(data);
            box.enabled = false;
            // Example: pressing at (300, 400) and releasing at (300.5, 400) gives a distance of
            // 0.5, which is not above dis = 1, so the prop flies back instead of snapping.
            if (CheckPos())
            {
                MoveToChild();
            }
            else
            {
                ToolInScreen(() =>
                {
                    box.enabled = true;
                });
            }
        }

        public override void OnDown(Babybus.Evo.Gestures.DragEvent3D data)
        {
            base.OnDown(data);
            _mousePos = Input.mousePosition;
            // Disposes any earlier loop first so repeated presses do not stack the sound.
            _loopInfo?.Dispose();
            _loopInfo = Audio.Sound.Play("z_0x513f.seg/audio/sound/sfxcgxzshou00302.ogg", true);
        }

        private bool CheckPos()
        {
            // Compares raw screen pixels, so dis is measured in pixels, not world units.
            return Vector3.Distance(Input.mousePosition, _mousePos) > dis;
        }
        
        public override void AutoFinish(System.Action callBack)
        {
            _autoFinished = true;
            MoveToChild();
            callBack?.Invoke();
            base.AutoFinish(callBack);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_invoke != null) ChineseCharacterUtility.CancelInvoke(_invoke);
        }

        protected override void Finger()
        {
            // Projects world positions through the main camera to screen space and then into the
            // UI camera's world space, so the guide hand lines up with the prop (nudged 0.1 to the
            // left) and the child. Both positions must be set before base.Finger sends them.
            _startGuidePos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(transform.position + new Vector3(-0.1f, 0, 0)));
            _endGuidePos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(sonTrans.position));
            base.Finger();
        }
    }
}
