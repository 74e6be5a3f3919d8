/*
 * Controls one fruit character, which has its own Animator, a book-chair Animator, three state
 * effects and a click collider. SetData binds the widget, the chair Animator, the character
 * effect, the book and the fruit type, and on TV routes clicks to the widget. Initialize hides all
 * effects and disables the collider until SetToSleep or a finished wrong reaction turns it back
 * on. ClickTrueEvent and ClickFalseEvent play the TakeBook or Innocent reaction and run timed
 * follow-ups, whose handlers ShowHideMan cancels. SetBoolAnim keeps the chair and character
 * animators on the same single flag and plays the matching effect and sound.
 */
using Babybus.Evo;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
    public class ReadFruitManItem : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set in InitFinder from the child found by path, and set again in Initialize from child
        /// 0's Animator.
        /// </summary>
        public Animator Anim { get; private set; }

        public Animator bookChairAni;


        public GameObject chieseEf;
        public GameObject book;

        public GameObject ReadScareEf { get; private set; }

        public GameObject ReadAwakeEf { get; private set; }

        public GameObject ReadSleepEf { get; private set; }


        public ReadFruitManType manType;
        private Collider _collider;
        private GameObject _modle;


        public bool isOverShowing;
        private DragEvent3D _event;

        private ITimeHandler _oneTimeHandler;
        private ITimeHandler _twoTimeHandler;
        public Interaction_0x8bfb_Widget widget;
        private ITimeHandler _threeTimeHandler;

        protected ReadFruitManItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to this transform, and the three effects sit under the same model
            // object.
            Anim = BaseView.FindObject("汉字新字教学@水果人", transform).GetComponent<Animator>();
            ReadScareEf = BaseView.FindObject("汉字新字教学@水果人/水果人吓醒特效", transform);
            ReadAwakeEf = BaseView.FindObject("汉字新字教学@水果人/水果人醒来特效", transform);
            ReadSleepEf = BaseView.FindObject("汉字新字教学@水果人/水果人睡觉特效", transform);
        }

        public ReadFruitManItem SetData(Interaction_0x8bfb_Widget widget,Animator animator,GameObject chineseEf,GameObject book, ReadFruitManType manType)
        {
            this.widget = widget;
            bookChairAni = animator;
            this.chieseEf = chineseEf;
            this.book = book;
            this.manType = manType;

            // A click handler is attached here only on TV; it is ignored while the widget is
            // refreshing or the panel is finished.
            if (ChineseCharacterUtility.IsTV())
            {
                gameObject.OnClick(() =>
                {
                    if (widget.inRefreshing ||widget.isOverCurPanel)
                        return;
                    widget.CheckTypeDoEvent(this);
                });
                
            }
                


            return this;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The collider doubles as the click gate: SetClickEnable toggles it and
            // ClickFalseEvent checks it.
            _collider = transform.GetComponent<Collider>();
            _modle = transform.GetChild(0).gameObject;
            Anim = _modle.GetComponent<Animator>();
            IsShowManEf(false);
            SetClickEnable(false);
        }

        public void InitMan()
        {
            ResetManAni();
            IsShowManEf(true, ReadSleepEf);
        }

        public void SetClickEnable(bool isEnable)
        {
            _collider.enabled = isEnable;
        }

        public void ClickTrueEvent(TweenCallback callback = null)
        {
            // The man joins widget.standReadManItems at once. Pronunciation and effect start at
            // 0.3, and isOverShowing stays true until the callback at 2.3; both handlers are kept
            // so ShowHideMan can cancel them.
            isOverShowing = true;
            SetClickEnable(false);
            SetBoolAnim("TakeBook");
            widget.standReadManItems.Add(this);

            //按字发音
            _oneTimeHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                PlayCharacterEFandAudio(chieseEf);

            }, 0.3f);

            _twoTimeHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                isOverShowing = false;
                callback?.Invoke();
            }, 2.3f);
            
        }

        private void PlayCharacterEFandAudio(GameObject chineseEf)
        {
            // The string compare picks a local voice clip over the shared pronunciation
            // notification.
            if (widget.character.Equals("读"))
            {
                Audio.Voice.Play("z_0x8bfb.seg/audio/voice/vxzdu008.ogg");

            }
            else
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            // Turning it off and then on restarts the effect even if it is still active from an
            // earlier click.
            chineseEf.SetActive(false);
            chineseEf.SetActive(true);
        }
       

        public void ClickFalseEvent(TweenCallback oldItemEvent = null, TweenCallback callback = null)
        {
            // A disabled collider means a reaction is running or clicks are not yet open, so the
            // wrong click is ignored.
            if (!_collider.enabled)
                return;
            isOverShowing = true;
            SetClickEnable(false);
            SetBoolAnim("Innocent");

            // After 2.8 the man returns to its sleep animation state with the sleep effect,
            // oldItemEvent runs, and clicks reopen.
            _threeTimeHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ResetManAni();
                IsShowManEf(true, ReadSleepEf);
                isOverShowing = false;
                oldItemEvent?.Invoke();
                SetClickEnable(true);
            }, 2.8f);
        }

        public void SetBoolAnim(string name)
        {
            // All three flags are cleared on both animators first, so at most one of TakeBook,
            // Innocent and PutDownBook is true.
            ResetManAni();
            bookChairAni.SetBool(name, true);
            Anim.SetBool(name, true);

            if (name.Equals("TakeBook"))
            {
                IsShowManEf(true, ReadAwakeEf);

                string audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14205.ogg";
                // Types not listed keep the initial clip.
                switch (manType)
                {
                    case ReadFruitManType.Watermelon:
                        audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14205.ogg";
                        break;
                    case ReadFruitManType.Orange:
                        audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14202.ogg";
                        break;
                    case ReadFruitManType.Peach:
                        audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14208.ogg";
                        break;
                    case ReadFruitManType.Apple:
                        audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14211.ogg";
                        break;
                }
                Audio.Sound.Play(audioUrl);

            }

            if (name.Equals("Innocent"))
            {
                IsShowManEf(true, ReadScareEf);

                string audioUrl1 = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14201.ogg";
                switch (manType)
                {
                    case ReadFruitManType.Watermelon:
                        audioUrl1 = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14204.ogg";
                        break;
                    case ReadFruitManType.Orange:
                        audioUrl1 = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14201.ogg";
                        break;
                    case ReadFruitManType.Peach:
                        audioUrl1 = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14207.ogg";
                        break;
                    case ReadFruitManType.Apple:
                        audioUrl1 = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14210.ogg";
                        break;
                }
                Audio.Sound.Play(audioUrl1);
            }
                
        }

        public void ResetManAni()
        {
            bookChairAni.SetBool("TakeBook", false);
            bookChairAni.SetBool("Innocent", false);
            bookChairAni.SetBool("PutDownBook", false);
            Anim.SetBool("TakeBook", false);
            Anim.SetBool("Innocent", false);
            Anim.SetBool("PutDownBook", false);
        }

        /// <summary>
        /// Hides all three effects, then shows goEf only when isShow is true and goEf is set; with
        /// isShow false the call just hides them all.
        /// </summary>
        private void IsShowManEf(bool isShow, GameObject goEf = null)
        {
            ReadScareEf.SetActive(false);
            ReadAwakeEf.SetActive(false);
            ReadSleepEf.SetActive(false);

            if (goEf)
            {
                if(isShow)
                    goEf.SetActive(true);
            }
        }

        /// <summary>
        /// PutDownBook shows no effect or sound inside SetBoolAnim; they are added here, and the
        /// man becomes clickable again.
        /// </summary>
        public void SetToSleep()
        {
            SetBoolAnim("PutDownBook");

            string audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14206.ogg";
            switch (manType)
            {
                case ReadFruitManType.Watermelon:
                    audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14212.ogg";
                    break;
                case ReadFruitManType.Orange:
                    audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14206.ogg";
                    break;
                case ReadFruitManType.Peach:
                    audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14203.ogg";
                    break;
                case ReadFruitManType.Apple:
                    audioUrl = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14209.ogg";
                    break;
            }
            Audio.Sound.Play(audioUrl);
            IsShowManEf(true, ReadSleepEf);
            SetClickEnable(true);
        }

        public void ShowHideMan()
        {
            // Cancels all three pending reactions first, so none of them fires on a hidden man,
            // then hides the model child and the book and closes clicks.
            ChineseCharacterUtility.CancelInvoke(_oneTimeHandler);
            ChineseCharacterUtility.CancelInvoke(_twoTimeHandler);
            ChineseCharacterUtility.CancelInvoke(_threeTimeHandler);

            if (this.transform != null)
            {
                Transform child = this.transform.GetChild(0);
                if (child != null && child.gameObject != null)
                {
                    child.gameObject.SetActive(false);
                }
            }
            book?.SetActive(false);
            SetClickEnable(false);
        }
    }
}
