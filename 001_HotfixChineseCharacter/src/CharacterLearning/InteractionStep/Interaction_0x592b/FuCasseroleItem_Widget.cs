/*
 * Runs one pot in a tap-the-boiling-pot round: it animates the lid, keeps an elf figure under the
 * lid, and flies a character effect to the progress bar. FindOutside resolves the lid, elf slot
 * and effect holder, then calls Init, which depends on those properties. SetCasseroleParamer must
 * then supply the interaction widget and build the effect, before any boil or tap. That widget
 * calls SetBoiling to enable the collider so the pot can be tapped. A timeout reverts the pot
 * through SetUnBoiling, while a tap lifts the lid, plays the effect and later drops the lid again
 * through PancoverFallDown. All pots share the interaction widget's canBoilCaslist,
 * lastCasseroleItem, isGuide and isGameOver.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using App.Main;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b
{
    public class FuCasseroleItem_Widget : BaseWidgetWithSObject
    {
        private Animator _anim;

        private Collider _collider;

        public Renderer PancoverRender { get; private set; }

        public Transform PanCover { get; private set; }

        public FuElfItem_Widget bigElfItem;

        private GameObject _fallWaterEF;

        /// <summary>
        /// Set when a tap begins and cleared only when the lid has settled, so a second tap during
        /// the lift-and-drop sequence is ignored.
        /// </summary>
        private bool _isClick;

        /// <summary>
        /// Incremented by each SetBoiling call so that a pending timeout can tell whether a newer
        /// boil has replaced its own.
        /// </summary>
        private int _boilRound;

        private Interaction_0x592b_Widget _interaction_0X592B_Widget;

        public Transform BigElfParentTF { get; private set; }

        private GameObject _characterEffect;
        public GameObject CharacterEffect { get; private set; }
        /// <summary>
        /// Captured in Init and restored before each play, because PlayCharacterEFandAudio moves
        /// the effect toward the progress bar.
        /// </summary>
        private Vector3 _oriCharacterEffectPos;
        
        protected override void Initialize()
        {
            base.Initialize();
            // Stops the looping boil sound whenever this object is disabled, so the loop cannot
            // outlive the pot.
            gameObject.HandleOnDisableEvent(StopLoopBoilAudio);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unity's overloaded null check, which also returns true when the object is already
            // destroyed, so the handler is only removed from a live object.
            if (null == gameObject)
            {
                return;
            }

            gameObject.UnHandleOnDisableEvent(StopLoopBoilAudio);
        }

        public void Init()
        {
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();
            // The pot starts frozen and untappable, and only SetBoiling enables both the animator
            // and the collider.
            _anim.enabled = false;
            _collider.enabled = false;
            bigElfItem = AddWidget<FuElfItem_Widget>(BigElfParentTF.GetChild(0));
            // The elf widget resolves its own head and renderer from its root and initialises
            // itself there.
            bigElfItem.FindOutside(BigElfParentTF.GetChild(0));
            _fallWaterEF = transform.GetChild(0).GetChild(1).GetChild(0).gameObject;
            var sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // Only the press callback is wired, so a tap goes straight to ClickDownEvent.
            AddWidget<DragEvent3DWidget>(transform).SetDrag(sceneCamera, ClickDownEvent).SetUpdatePositionState(false);
            _oriCharacterEffectPos = CharacterEffect.transform.localPosition;
            // A pot with this exact object name starts with its lid object hidden, and
            // PancoverFallDown reactivates it the first time the lid drops.
            if (transform.name.Equals("沙锅 (1)"))
            {
                PancoverRender.gameObject.SetActive(false);
            }
        }

        public void StopIdle()
        {
            // Playing from time 0, applying the pose with Update(0) and then setting speed 0
            // freezes the lid on the clip's first frame. PlayBoil uses the same steps but lets the
            // clip run.
            _anim.Play("锅_汉字夫_锅盖跳动", 0, 0);
            _anim.Update(0);
            _anim.speed = 0;
        }

        public void PlayBoil()
        {
            _anim.Play("锅_汉字夫_锅盖跳动", 0, 0);
            _anim.Update(0);
            _anim.speed = 1;
        }

        public void FallDownAndStart()
        {
            // The lid is lifted out of view, the elf grows to full size and drops to y 0 over 0.4
            // s, and only then does the lid fall onto it.
            PanCover.localPosition = new Vector3(0, 6, 0);
            bigElfItem.elfAnim_Widget.SetAnim("Idle");
            bigElfItem.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutSine).SetLink(bigElfItem.gameObject);
            Audio.Sound.Play("z_0x592b.seg/audio/sound/sfxcgxzfu09404.ogg");
            bigElfItem.transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                PancoverFallDown();
            }).SetLink(bigElfItem.gameObject);
        }

        public void SetCasseroleParamer(string character, Interaction_0x592b_Widget interactionW)
        {
            _interaction_0X592B_Widget = interactionW;
            LoadCharacterEffect(character);
        }

        public void InitCasserole()
        {
            // Joining canBoilCaslist blocks taps on this pot in ClickDownEvent until the pot is
            // removed by PancoverFallDown or SetUnBoiling.
            _interaction_0X592B_Widget.canBoilCaslist.Add(this);
            PancoverRender.enabled = true;
            bigElfItem.transform.GetChild(0).gameObject.SetActive(true);
            bigElfItem.elfAnim_Widget.SetAnim("Idle");
            bigElfItem.transform.localPosition = Vector3.zero;
            PanCover.localPosition = Vector3.zero;
        }
        
        void PancoverFallDown()
        {
            ShowFallWaterEF();
            // Needed for the pot whose lid object Init hid.
            if (PancoverRender.gameObject.activeSelf==false)
            {
                PancoverRender.gameObject.SetActive(true);
            }
            PancoverRender.enabled = true;
            PanCover.localPosition = new Vector3(0, 0.15f, 0);
            PanCover.localScale = Vector3.zero;
            PanCover.localEulerAngles = Vector3.zero;
            // Kills the lid's lift tweens from the tap so that they cannot fight the drop.
            PanCover.DOKill();
            // The lid grows from scale 0 while moving from y 0.15 to 0.1 over 0.2 s, then shakes
            // for 0.3 s and settles to y 0 after a 0.1 s delay, about 0.4 s in all.
            PanCover.DOScale(Vector3.one, 0.2f).SetLink(PanCover.gameObject);
            PanCover.DOLocalMoveY(0.1f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanCover.DOShakeRotation(0.3f, 10, 10, 90).SetEase(Ease.OutCubic)
                    .SetLink(PanCover.gameObject);
                PanCover.DOLocalMoveY(0, 0.1f).SetDelay(0.1f).OnComplete(() =>
                {
                    PanCover.localPosition = Vector3.zero;
                    // The pot can only be tapped again once it has left the list and _isClick is
                    // cleared. Outside guide mode, a tip is also scheduled 5 s later.
                    _interaction_0X592B_Widget.RemoveBoilCasList(this);
                    _isClick = false;
                    if (!_interaction_0X592B_Widget.isGuide)
                        _interaction_0X592B_Widget.InvokeTip(5f);
                }).SetLink(PanCover.gameObject);
            });
        }
        
        private void ClickDownEvent(DragEvent3D eventData)
        {
            // Taps are ignored while this pot's own sequence is running and while the interaction
            // widget holds a lastCasseroleItem.
            if (_isClick||_interaction_0X592B_Widget.lastCasseroleItem!=null) return;
            if (_interaction_0X592B_Widget.canBoilCaslist.Contains(this)) return;
            StopLoopBoilAudio();
            _isClick = true;
            _collider.enabled = false;
            StopIdle();
            ClickChangeScale();
            _interaction_0X592B_Widget.IsChangeLevel(this);
            _anim.enabled = false;
            bigElfItem.elfAnim_Widget.SetAnim("AmazeIdle");
            // The elf is re-parented under the lid so that it rises with it, and it slides to y
            // -0.55 after 0.2 s.
            bigElfItem.transform.SetParent(PanCover);
            bigElfItem.ChangeLongHeadPos(-0.4f,0.3f);
            bigElfItem.transform.localScale = Vector3.one * 1.1f;
            bigElfItem.transform.localEulerAngles = Vector3.zero;
            bigElfItem.transform.DOLocalMove(new Vector3(0, -0.55f, 0), 0.1f).SetDelay(0.2f).SetLink(bigElfItem.gameObject);
            Audio.Sound.Play("z_0x592b.seg/audio/sound/sfxcgxzfu09402.ogg");
            //显示花花水效果
            ShowOutWaterEF();

            PanCover.DOKill();
            PanCover.localPosition = Vector3.zero;
            
            PlayCharacterEFandAudio();
            PanCover.DOLocalRotate(new Vector3(-10, 0, 0), 0.3f).SetLink(PanCover.gameObject);
            // The lid tilts -10° and rises 1.5 units over 0.3 s. After 1 s more, the lid and the
            // elf are hidden. When the game is over, the pot is handed to DisAppearCasserole.
            // Otherwise, 0.2 s later the elf is rebuilt in its slot and the lid drops.
            PanCover.DOLocalMoveY(1.5f, 0.3f).SetLink(PanCover.gameObject)
                .OnComplete(() =>
                {
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        PancoverRender.enabled = false;
                        bigElfItem.gameObject.SetActive(false);
                        if (_interaction_0X592B_Widget.isGameOver)
                        {
                            _interaction_0X592B_Widget.DisAppearCasserole(this);
                            return;
                        }

                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            bigElfItem.ResetBigELf(BigElfParentTF);
                            PancoverFallDown();
                        }, 0.2f);
                    }, 1f);
                });
        }
        
        private void ClickChangeScale()
        {
            // SetTarget(transform) ties the sequence to the transform, so this DOKill also stops a
            // squash that is still running from an earlier tap. The squash goes to (1.2, 0.9, 1)
            // over 0.1 s, then springs back to 1 over 0.12 s.
            transform.DOKill();
            DOTween.Sequence()
                .Append(transform.DOScale(new Vector3(1.2f,0.9f, 1.0f), 0.1f).SetEase(Ease.OutQuad).SetLink(gameObject))
                .Append(transform.DOScale(Vector3.one * 1.0f, 0.12f).SetEase(Ease.OutBack).SetLink(gameObject))
                .SetTarget(transform)
                .SetLink(gameObject);
        }

        public void SetBoiling(float boilTime)
        {
            // Example: SetBoiling(3) at t=0 gives round 1, and SetBoiling(3) at t=2 gives round 2.
            // At t=3 the first timer sees 1 ≠ 2 and does nothing, and at t=5 the second timer ends
            // the boil.
            var round = ++_boilRound;
            Audio.Sound.Play("z_0x592b.seg/audio/sound/sfxcgxzfu09403.ogg", true);
            _anim.enabled = true;
            _collider.enabled = true;
            bigElfItem.transform.GetChild(0).localScale = Vector3.one * 0.9f;
            bigElfItem.ChangeLongHeadPos(-0.1f, 0.1f);
            PlayBoil();
            // In guide mode no timeout is scheduled, so the pot boils until it is tapped or
            // SetUnBoiling is called.
            if (!_interaction_0X592B_Widget.isGuide)
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    if (_isClick == false && round == _boilRound)
                    {
                        SetUnBoiling();
                    }
                }, boilTime);
        }

        public void SetUnBoiling()
        {
            // Undoes SetBoiling: it silences the loop, blocks taps, shrinks the elf's child back
            // to 0.8, freezes the lid and leaves canBoilCaslist.
            StopLoopBoilAudio();
            _collider.enabled = false;
            bigElfItem.transform.GetChild(0).localScale = Vector3.one * 0.8f;
            StopIdle();
            _anim.enabled = false;
            PanCover.localPosition = Vector3.zero;
            _interaction_0X592B_Widget.RemoveBoilCasList(this);
            bigElfItem.ChangeShortHeadPos(0.1f);
        }

        /// <summary>
        /// The collider is enabled only between SetBoiling and the next tap or SetUnBoiling, so it
        /// doubles as the boiling flag.
        /// </summary>
        public bool IsInBoiling() => _collider.enabled;

        //点击后 播放音频和特效
        public async void PlayCharacterEFandAudio()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            
            this.CharacterEffect.transform.localPosition = _oriCharacterEffectPos;
            CharacterEffect.transform.localScale = Vector3.one;
            
            this.CharacterEffect.SetActive(true);
            // Toggling the inner effect off and on restarts its animation from the beginning.
            _characterEffect.SetActive(false); //重置 播放特效动画
            _characterEffect.SetActive(true);
            
            ChineseCharacterUtility.ChangeLayer(_characterEffect.transform, 13);
            
            // Cancellation is suppressed, so a cancelled token resumes at once, and the IsDisposed
            // check then ends the method.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), false,
                    PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();
            
            if (IsDisposed)
            {
                return;
            }
            
            var progressScreenpos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos();
            var sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            var camTF =sceneCamera.transform;
            // The effect's distance along the camera's forward axis becomes the screen point's
            // depth, so ScreenToWorldPoint finds the spot under the progress bar icon at the same
            // depth as the effect.
            var pointCamPos = Vector3.Project(CharacterEffect.transform.position - camTF.position, camTF.forward);
            progressScreenpos = new Vector3(progressScreenpos.x, progressScreenpos.y, pointCamPos.magnitude);
            var targetWorldpos = sceneCamera.ScreenToWorldPoint(progressScreenpos);
            
            EffectManager.ShowHolders("CharacterEffect", CharacterEffect);
            // The effect moves and halves its scale over 0.5 s, and the progress notifications are
            // sent after a matching 0.5 s wait.
            CharacterEffect.transform.DOMove(targetWorldpos, 0.5f).SetLink(CharacterEffect);
            CharacterEffect.transform.DOScale(0.5f,0.5f).SetLink(CharacterEffect);
            Audio.Sound.Play("z_0x592b.seg/audio/sound/sfxcgxzfu09405.ogg");
            
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), false,
                    PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();
            
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect",
                ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                    
            EffectManager.HideHolders("CharacterEffect", CharacterEffect);
        }
        
        private void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            // The prefab is instantiated under the holder and configured, then left inactive until
            // PlayCharacterEFandAudio turns it on.
            var custom = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect = UnityEngine.Object.Instantiate(custom,CharacterEffect.transform);
            var cFW = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            cFW.GetCharacterEffect(character, CharacterEffectType.叠字);
            cFW.SetFaceColor(ColorType.粉色);
            cFW.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }

        public void ShowOutWaterEF()
        {
            // Stopping before playing makes the splash restart from its beginning even while it is
            // still running.
            EffectManager.StopHolders("通用水花效果", _fallWaterEF);
            EffectManager.PlayHolders("通用水花效果",_fallWaterEF);
        }
        
        public void ShowFallWaterEF()
        {
            EffectManager.StopHolders("通用水花效果", _fallWaterEF);
            EffectManager.PlayHolders("通用水花效果",_fallWaterEF);
        }

        public void StopLoopBoilAudio()
        {
            // The loop is looked up by its clip path, so this can be called whether or not the
            // loop is playing.
            var audio = Audio.Sound.GetInfo("z_0x592b.seg/audio/sound/sfxcgxzfu09403.ogg");
            if (audio != null && audio.IsPlaying)
            {
                audio.Stop(false, true);
            }
        }

        protected FuCasseroleItem_Widget(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            // All four lookups are relative to outParent and must succeed before Init runs,
            // because Init reads BigElfParentTF, CharacterEffect and PancoverRender.
            PancoverRender = BaseView.FindObject("汉字新字教学@锅_汉字夫_NOani_0/新字教学-场景-汉字夫-锅盖", outParent).GetComponent<Renderer>();
            PanCover = BaseView.FindObject("汉字新字教学@锅_汉字夫_NOani_0/xzjx_guo_01/xzjx_guo_02/xzjx_guo_03/xzjx_guo_05/xzjx_guo_06", outParent).transform;
            BigElfParentTF = BaseView.FindObject("汉字新字教学@锅_汉字夫_NOani_0/xzjx_guo_01/xzjx_guo_02/xzjx_guo_03/BigElfPos", outParent).transform;
            CharacterEffect = BaseView.FindObject("CharacterEffect", outParent);
            Init();
        }
    }
}
