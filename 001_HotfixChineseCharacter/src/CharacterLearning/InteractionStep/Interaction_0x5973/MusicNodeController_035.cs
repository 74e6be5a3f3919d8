/*
 * Drives one tappable note. Init binds the camera and prefab. Instance spawns or reuses the
 * bundle, grows it, makes it float, and starts a 2.3 s timer that counts as a miss and shrinks the
 * note if nothing taps it. OnPointerDown kills that timer and sends the hit with the note's index.
 * MoveToGirl then flies the bundle to the progress-bar icon position set by SetCharacterPos and
 * resets it. state records each phase, and StopWaitT and ContinueWaitT freeze and resume the timer
 * while the game pauses.
 */
using DG.Tweening;
using UnityEngine;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
   public class MusicNodeController_035 : BaseWidgetWithSObject
   {
        /// <summary>
        /// Set to 1 after the grow tween, 2 during the flight, 3 on a timeout while shrinking, and
        /// 0 once free again.
        /// </summary>
        public int state;

        /// <summary>
        /// Values of state that the notes window checks: free to spawn, tappable, flying to the bar.
        /// </summary>
        public static class StateType
        {
            public const int 入口2 = 0;
            public const int 按2 = 1;
            public const int 出口2 = 2;
        }

        /// <summary>
        /// The index sent with the hit notification. Init sets it.
        /// </summary>
        public int musicNodeNum;
        public GameObject musicNodeIns;
        private Vector3 _pos;
        //音符破碎特效
        public GameObject BrokenEffect
        {
            get;
            private set;
        }

        public BoxCollider Box
        {
            get;
            private set;
        }

        public Transform GirlTrans
        {
            get;
            private set;
        }
        //动画参数
        [Header("浮动参数")] public float halfDuration = 0.8f;
        /// <summary>
        /// Float amplitude in world units above and below the rest position. StartFlow reads this
        /// only when it first builds its sequence.
        /// </summary>
        public float flowDistance = 5f;

        private Transform _thisTrans;

        private BundleController_035 _ins;

        private Tween _scaleT;

        private Tween _flowTween;

        private Tween _waitScaleT;

        private Camera _cam;

        private DragEvent3D _dragEvent3D;

        public void Init(int index,GameObject musicNodeObj)
        {
            var proxy = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME);
            _cam = proxy.mainCameraWidget.Self_Camera;
            _thisTrans = this.gameObject.transform;
            // The float tween is killed when this object is destroyed.
            GameObjectExtensions.HandleOnDestroyEvent(gameObject, OnDestroy);
            this.musicNodeNum = index;
            this.musicNodeIns = musicNodeObj;
        }

        public void SetCharacterPos()
        {
            // Converts the bar icon's screen position through the UI camera into the world point
            // that MoveToGirl flies to. It must run before the first flight, or _pos stays at
            // zero.
            _pos = AppCore.UI.uiCamera.ScreenToWorldPoint(AppCore.Facade.GetProxy<ProgressBarProxy>(ProgressBarProxy.NAME).GetBarIconScreenPos());
        }

        public void Instance(string character)
        {
            Box.enabled = true;
            // The bundle is created once from musicNodeIns as a child of this node and reused
            // afterwards.
            if (_ins != null)
            {
                _ins.Show();
            }
            else
            {
                _ins = AddWidget<BundleController_035>(Object.Instantiate(musicNodeIns.gameObject, _thisTrans).transform);
                _ins.Init(character);
                _ins.Show();
            }

            // Pointer-down events on this node's collider go to OnPointerDown. Position updates
            // are turned off, so the note doesn't follow the drag.
            _dragEvent3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam,OnPointerDown);
            _dragEvent3D.SetUpdatePositionState(false);
            _ins.SetBunddleIcon(true);
            _ins.ShowEffect();

            // Grows from the current scale, which is zero after a previous flight or timeout, to
            // 1.5 over 0.3 s. The note then becomes tappable and starts floating.
            _ins.transform.DOScale(1.5f, 0.3f).SetEase(Ease.Linear).SetLink(_ins.gameObject).OnComplete(() =>
            {
                state = 1;
                StartFlow();
            });
            float timer = 0f;
            // A 2.3 s dummy tween used as the tap window. A tap kills it. If it completes, the
            // note counts as missed: the collider turns off and the note shrinks over 0.3 s before
            // it is hidden and freed.
            _waitScaleT = DOTween.To(() => { return timer; }, (x) => { timer = x; }, 1f, 2.3f).SetLink(gameObject).OnComplete(() =>
			{
			    state = 3;
				Box.enabled = false;
				AppCore.Facade.SendNotification("interaction_0x5973cmds_miss_callback");
				StopFlow();
				_scaleT = _ins.transform.DOScale(0f, 0.3f).SetEase(Ease.Linear).SetLink(_ins.gameObject).OnComplete(() =>
				{
					_ins.Hide();
					state = 0;
				});
			});
	    }

        //移动到公主身上
        public void MoveToGirl(float moveTime)
        {
            #region 音符点击

            Audio.Sound.Play("z_0x5973.seg/audio/sound/sfxcgxznv12804.ogg");
            _ins.SetBunddleIcon(false);
            _ins.SetTailEffect(true);
            _ins.HideEffect();
            StopFlow();
            // While state is 2 the note is in flight. It returns to 0 only after the flight
            // completes.
            state = 2;
            #endregion
            Audio.Sound.Play("z_0x5973.seg/audio/sound/sfxcgxznv12805.ogg");
            var startLocalPos = _ins.transform.localPosition;
            // Flies in world space over a fixed 0.5 s. On completion the local position and scale
            // are reset, so the next Instance starts from the same spot at zero size.
            _ins.transform.DOMove(_pos, 0.5f).SetEase(Ease.Linear).SetLink(_ins.gameObject).OnComplete(() =>
            {
                _ins.transform.localPosition = startLocalPos;
                AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
                AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                _ins.SetTailEffect(false);
                _ins.transform.localScale = Vector3.zero;
                state = 0;
                AppCore.Facade.SendNotification("interaction_0x5973cmds_move_to_girl_callback");
            });
        }

        public void OnPointerDown(DragEvent3D eventData)
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            #region 变大判断
            //大小变化方案
            App.Main.EffectManager.PlayHolders("泡泡点破特效", BrokenEffect);
            ChineseCharacterUtility.ChangeLayer(BrokenEffect.transform, 5);
            // Killing the tap timer stops the miss path. Killing _scaleT stops any shrink already
            // running. Turning off the collider stops a double tap.
            _waitScaleT.Kill();
            _scaleT.Kill();
            Box.enabled = false;
            #endregion

            AppCore.Facade.SendNotification("interaction_0x5973cmds_hit_callback",musicNodeNum);
       }

        //暂停波纹动画
        public void StopWaitT()
        {
            // Pausing keeps the remaining tap time. The collider is re-enabled so the note can
            // still be tapped while the game is paused.
            _waitScaleT.Pause();
            _scaleT.Kill();
            Box.enabled = true;
        }

        //恢复波纹
        public void ContinueWaitT()
        {
            // Resumes the paused timer from where it stopped.
            _waitScaleT?.PlayForward();
        }

        public void StartFlow()
        {
            // Built once and then reused. Up d over h, down 2d over 2h, and up d over h add to
            // zero, so each 4h loop (3.2 s with the defaults) ends where it began. The moves are
            // blendable, so they combine with other moves on the same transform.
            if (_flowTween == null)
            {
                var sequence = DOTween.Sequence().SetLink(_ins.gameObject);
                sequence.Append(_ins.transform.DOBlendableMoveBy(Vector3.up * flowDistance, halfDuration)
                    .SetEase(Ease.Linear).SetLink(_ins.gameObject)).Append(_ins.transform
                    .DOBlendableMoveBy(Vector3.up * -2 * flowDistance, 2 * halfDuration).SetEase(Ease.Linear)
                    .SetLink(_ins.gameObject)).Append(_ins.transform
                    .DOBlendableMoveBy(Vector3.up * flowDistance, halfDuration).SetEase(Ease.Linear)
                    .SetLink(_ins.gameObject)).SetLoops(-1).SetAutoKill().Pause();
                _flowTween = sequence;
            }

            // Play resumes the paused sequence, so StartFlow and StopFlow can alternate without
            // rebuilding it.
            _flowTween.Play();
        }

        public void StopFlow()
        {
            _flowTween?.Pause();
        }

        private void OnDestroy()
        {
            _flowTween?.Kill();
        }

        protected MusicNodeController_035(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.BrokenEffect = BaseView.FindObject("泡泡点破特效", this.transform);
            // The collider must be on the same object. Instance, the timeout, OnPointerDown and
            // StopWaitT all toggle it.
            Box = gameObject.GetComponent<BoxCollider>();
        }
        
        public void FindOutside(Transform outParent)
        {
            // The lookup expects the prefab's "PageItems/女" path under outParent.
            GirlTrans = BaseView.FindObject("PageItems/女", outParent).transform;
        }
    }
}
