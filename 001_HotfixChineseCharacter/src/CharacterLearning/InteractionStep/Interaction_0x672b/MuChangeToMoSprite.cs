/*
 * Drives the character that catches falling hats. It jumps on request, and while it is airborne a
 * trigger under its model reports any hat whose collider name contains the hat marker. The first
 * such hat is passed by its HatForMuSprite to the handler set in InitHat, and a feedback coroutine
 * starts when the jump lands. isGetHat stays true through that feedback, and the block polls it.
 * FindOutside must run before IiniHatsForMu and before the start event, since both use objects
 * found there.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672b
{
    public class MuChangeToMoSprite : BaseWidgetWithSObject
    {
        
        public Transform MuSprite { get; private set; }
        public Animator Anim { get; private set; }
        public Transform HatPoint { get; private set; }
        
        /// <summary>
        /// Hat visuals on the character's model, children 4 to 7 of its first child, shown by
        /// ShowHat and all hidden by HideHats at the end of each catch feedback.
        /// </summary>
        public GameObject[] hats;

        /// <summary>
        /// The four scene hats in slot order, so a parsed hat number maps to its widget.
        /// </summary>
        private HatForMuSprite[] _hatForMuSprites;

        public GameObject DisapearEffect { get; private set; }
        public GameObject Shadow { get; private set; }
        public GameObject GetHatEffect { get; private set; }

        public bool isJumping;
        public bool isJumpable;
        public bool isNeedGuide = true;

        private BoxTriggerWidget _triggerWidget;

        public bool isGetHat;

        public GameObject GuideTrigger { get; private set; }

        public Transform MarkHat { get; private set; }

        private System.Action<HatForMuSprite> _onHitHat;
        private System.Action _onHatEnterGuideArea;

        public GameObject CharacterEffect { get; private set; }
        
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _showFeedbackCor;
        
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _waitCor;

        protected MuChangeToMoSprite(Transform transform) : base(transform) { }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            MuSprite = transform;
            Anim = BaseView.FindObject("汉字新字教学@木精灵__NOani_0", transform).GetComponent<Animator>();
            HatPoint = BaseView.FindObject("汉字新字教学@木精灵__NOani_0/maozi01/maozi02", transform).transform;
            MarkHat = BaseView.FindObject("汉字新字教学@木精灵__NOani_0/12课角色-木精灵_02/12课角色-木精灵_03/12课角色-木精灵_04/12课角色-木精灵_05/12课角色-木精灵_06/12课角色-木精灵_07/12课角色-木精灵_27/新汉字-新字教学-第12课道具-帽子04 (1)", transform).transform;
            GuideTrigger = BaseView.FindObject("汉字新字教学@木精灵__NOani_0/12课角色-木精灵_02/12课角色-木精灵_03/12课角色-木精灵_04/12课角色-木精灵_05/12课角色-木精灵_06/12课角色-木精灵_07/12课角色-木精灵_27/Cube", transform);
        }

        public void FindOutside(Transform outParent)
        {
            Shadow = BaseView.FindObject("影子", outParent);
            CharacterEffect = BaseView.FindObject("末字重叠效果", outParent);
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            hats = new GameObject[4];
            var hats2 = transform.GetChild(0);
            for (int i = 0; i < 4; i++)
            {
                hats[i] = hats2.GetChild(4 + i).gameObject;
            }

            // The trigger box is child 3 of the model child; the enter and stay callbacks are
            // wired, and exit is not.
            _triggerWidget = AddWidget<BoxTriggerWidget>(transform.GetChild(0).GetChild(3));
            _triggerWidget.Init(OnTriggerEnter,null,OnTriggerStay);
            
            // Start reads Shadow, so FindOutside must have run before the start event fires.
            gameObject.HandleStartEvent(Start);
        }

        public void IiniHatsForMu(HatForMuSprite[] forMuSprites, string character)
        {
            // Copies the first four entries; a shorter array throws.
            _hatForMuSprites = new HatForMuSprite[4];
            for (int i = 0; i < 4; i++)
            {
                _hatForMuSprites[i] = forMuSprites[i];
            }
            
            LoadChracterEff(character);
        }

        private async void LoadChracterEff(string character)
        {
            // The effect holder stays active while the prefab loads and is instantiated, then is
            // hidden until a catch shows it.
            CharacterEffect.SetActive(true);
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // The widget may be disposed during the await; returning here avoids adding a child to
            // a disposed widget.
            if (IsDisposed)
                return;
            var obj = Object.Instantiate(res.Result, CharacterEffect.transform);
            var effectWidget = AddWidget<CharacterEffectWidget>(obj.transform);
            effectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            effectWidget.SetFaceColor(Color.white);
            effectWidget.SetOutLineColor(ColorType.红色);
            CharacterEffect.SetActive(false);
        }

        private void Start()
        {
            // Starts scaled to zero and without a shadow, so that Show can tween it in.
            MuSprite.localScale = Vector3.zero;
            Shadow.SetActive(false);
        }
        
        public void InitHat(System.Action<HatForMuSprite> onHitHat, System.Action onHatEnterGuideArea)
        {
            _onHitHat = onHitHat;
            _onHatEnterGuideArea = onHatEnterGuideArea;
        }

        public void Show()
        {
            MuSprite.DOScale(1f, 0.3f).SetLink(MuSprite.gameObject);
            Shadow.SetActive(true);
        }

        public void Hide()
        {
            Anim.gameObject.SetActive(false);
            Shadow.SetActive(false);
        }

        

        public void HideHats()
        {
            for (int i = 0; i < hats.Length; i++)
            {
                hats[i].SetActive(false);
            }
        }

        public void ShowHat(int index)
        {
            hats[index].SetActive(true);
        }
        
        private void OnTriggerEnter(Collider other)
        {
            if (other.name.Contains("帽子0"))
            {
                // Called without a null check, so InitHat must be called before any hat reaches
                // the trigger.
                _onHatEnterGuideArea.Invoke();
            }
        }

        private void OnTriggerStay(Collider other)
        {
            // Acts only during a jump and only until one hat is taken; setting isGetHat below
            // blocks further catches until the feedback resets it.
            if(isJumping && !isGetHat)
            {
                string name = other.name;
                if(name.Contains("帽子0"))
                {
                    // The last character of the name is the hat's one-based number: a name ending
                    // in 3 gives index 2. A non-digit ending throws from int.Parse.
                    int index = int.Parse(name.Substring(name.Length - 1, 1)) - 1;
                    Anim.SetBool("IsGetHat", true);
                    
                    App.Main.EffectManager.ShowHolders("戴帽子成功特效", other.gameObject);
                    
                    isGetHat = true;
                    _onHitHat?.Invoke(_hatForMuSprites[index]);

                    Audio.Sound.Play("z_0x672b.seg/audio/sound/sfxcgxzmo05501.ogg", false);
                    Audio.Sound.Play("z_0x672b.seg/audio/sound/sfxcgxzmo05502.ogg", false);
                }
            }
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }
        
        public void PalyInteractionIdle()
        {
            Anim.SetTrigger("InteractionIdle");
        }

        public void PlayJump()
        {
            Anim.SetBool("Show", false);
            isGetHat = false;

            isJumping = true;
            isJumpable = false;
            Anim.SetBool("IsGetHat", false);
            Anim.SetTrigger("Jump");
            // Moves up 1.1 units in 0.1 s, then the yoyo loop brings it back down, 0.2 s in total;
            // because the move is relative and blendable, it adds to any other moves on the same
            // transform.
            MuSprite.DOBlendableMoveBy(Vector3.up * 1.1f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).SetLink(MuSprite.gameObject)
                .OnComplete(() =>
                {
                    if(gameObject != null)
                    {
                        isJumping = false;
                        
                        // A jump that lands without a catch allows the next jump at once; after a
                        // catch, isJumpable stays false until the feedback ends.
                        if(!isGetHat)
                        {
                            isJumpable = true;
                        }
                        else
                        {
                            _showFeedbackCor = ChineseCharacterUtility.StartCor(RefSObject,ShowGetHatFeedback());
                        }
                    }
                });
        }

        /// <summary>
        /// Runs about 1.4 s: the effect restarts and the pronunciation notice is sent after 0.4 s,
        /// the caught pose follows after another 0.5 s, and after 0.5 s more the hats hide and
        /// jumping and catching open again.
        /// </summary>
        private System.Collections.IEnumerator ShowGetHatFeedback()
        {
            yield return Coro.Wait(0.4f);
            // Turning the effect off and then on restarts it if it is still active from the
            // previous catch.
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return Coro.Wait(0.5f);
            Anim.SetBool("Show", true);
            yield return Coro.Wait(0.5f);
            isJumpable = true;

            HideHats();
            isGetHat = false;
        }

        public void ShowMarkHat()
        {
            MarkHat.gameObject.SetActive(true);
            // Keeps the resting local position, lifts the hat 3.5 world units, then tweens it back
            // so that it drops into place in 0.3 s.
            var localPos = MarkHat.localPosition;
            MarkHat.position += Vector3.up * 3.5f;
            
            MarkHat.DOLocalMove(localPos, 0.3f).SetEase(Ease.InFlash).SetLink(MarkHat.gameObject);
        }

        public void PlayHatTalk()
        {
            Anim.SetTrigger("HatTalk");
        }
        
        public void PlayHatIdle()
        {
            Anim.SetTrigger("HatIdle");
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            
            if(_showFeedbackCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_showFeedbackCor);
            }

            if(_waitCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitCor);
            }
        }
    }
}
