/*
 * A pooled fruit character that appears on a stand point and reacts to a click by sitting on its
 * spring chair. On a wrong choice it is thrown into water, then later sinks and is recycled.
 * Initialize caches the collider, model animator, shadow and splash effect from fixed children.
 * InitMan sets its type and routes clicks to the interaction widget, and InitAppear must run
 * before any click event because it supplies the chair. Animation states are bool parameters, and
 * SetBoolAnim clears all of them before setting one. Sequences chain RefSObject timers while
 * isOverShowing marks one in progress.
 */
using DG.Tweening;
using UnityEngine;
using static Hotfix.AppCore;
using App.Main;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750
{
    public class SitFruitManItem_Widget : ItemInPoolBaseWidget
    {
        private GameObject                      _shadow;
        /// <summary>
        /// Set from the index passed to InitMan.
        /// </summary>
        public ZuoFruitManType                  manType;
        private Animator                        _anim;
        private Collider                        _collider;
        private GameObject                      _modle;
        /// <summary>
        /// Set by ClickFalseEvent so a fallen fruit ignores further wrong-click events until
        /// InitAppear clears it.
        /// </summary>
        public bool                             isFall;
        private GameObject                      _fallDownEff;
        /// <summary>
        /// Makes the splash child deactivation in IsShowFallDownEF happen only once per instance.
        /// </summary>
        private bool                            _isCloseEff;
        private SitSpringChairItem_Widget       _springChair;
        /// <summary>
        /// True from the start of a sit sequence until just before its callback runs.
        /// </summary>
        public  bool                            isOverShowing;
        private Interaction_0x5750_Widget       _interactionW;
        /// <summary>
        /// Restored by InitAppear after ClickFalseEvent moved the fruit to layer 12.
        /// </summary>
        private int                             _originLayer;

        protected SitFruitManItem_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _collider = transform.GetComponent<Collider>();
            _originLayer = transform.gameObject.layer;
            // Child 0 must be the model holding the Animator and the splash effect; child 1 is the
            // shadow.
            _modle = transform.GetChild(0).gameObject;
            _anim = _modle.GetComponent<Animator>();
            _shadow = transform.GetChild(1).gameObject;
            _fallDownEff = _modle.transform.Find("通用水花效果").gameObject;
            
            IsShowSitDownEF(false);
            IsShowSiwmEF(false);
            IsShowFallDownEF(false);
            IsShowSitScareEF(false);
            // Clicks stay off until InitAppear or SitToStand enables them.
            SetClickEnable(false);
        }

        public void InitMan(int i,Interaction_0x5750_Widget interactionW)
        {
            manType = (ZuoFruitManType)i;
            _interactionW = interactionW;
            gameObject.OnClick(() =>
            {
                // The collider doubles as the click gate, so disabling it also blocks taps routed
                // through this handler.
                if (!_collider.enabled) return;
                _interactionW.CheckTypeDoEvent(this);
            });
        }
       
        public void SetAnimEnable(bool isable)
        {
            _anim.enabled = isable;
        }
        
        /// <summary>
        /// Resets effects, the fall flag, the layer and clicks, then attaches to standPos at zero
        /// local pose and plays Appear. After 0.5 s it switches to Idle, enabling clicks only once
        /// the guide is over.
        /// </summary>
        public void InitAppear(Transform standPos,SitSpringChairItem_Widget springChair)
        {
            IsShowSitDownEF(false);
            IsShowSiwmEF(false);
            IsShowFallDownEF(false);
            IsShowSitScareEF(false);
            isFall = false;
            ChineseCharacterUtility.ChangeLayer(transform, _originLayer);
            SetClickEnable(false);
            transform.SetParent(standPos);
            transform.localPosition= Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            _shadow.SetActive(false);
            _modle.SetActive(true);
            SetAnimEnable(true);
            _springChair = springChair;
            SetBoolAnim("Appear");
            Audio.Sound.Play("z_0x5750.seg/audio/sound/sfxcgxzzuo10701.ogg");
            _shadow.SetActive(true);
            RefSObject.Invoke(() =>
            {
                SetBoolAnim("Idle");
                if (_interactionW.isGuideOver)
                {
                    SetClickEnable(true);
                }
            }, 0.5f);
        }

        public  void SetClickEnable(bool isEnable)
        {
            _collider.enabled = isEnable;
        }
        /// <summary>
        /// Timeline from the call: sit down at 0 s, sit effect at 0.5 s, then chair spray, TrueSit
        /// and sound at 0.7 s. At 2.0 s the chair resets, isOverShowing clears and the callback
        /// runs. Clicks stay disabled afterwards.
        /// </summary>
        public void ClickTrueEvent(TweenCallback callback = null)
        {
            isOverShowing = true;
            SetClickEnable(false);
            _shadow.SetActive(false);
            SetBoolAnim("SitDown");
            _springChair.SetBoolAnim("SitDown");
            Audio.Sound.Play("z_0x5750.seg/audio/sound/sfxcgxzzuo10702.ogg");
            RefSObject.Invoke(() =>
            {
                IsShowSitDownEF();
            }, 0.5f);
            RefSObject.Invoke(() =>
            {
                _springChair.ShowSitSprayEF();
                _springChair.SetBoolAnim("TrueSit");
                SetBoolAnim("TrueSit");
                Audio.Sound.Play("z_0x5750.seg/audio/sound/sfxcgxzzuo10703.ogg");
                RefSObject.Invoke(() =>
                {
                    _springChair.ResetAllAnim();
                    isOverShowing = false;
                    callback?.Invoke();
                },1.3f);
            },0.7f);

        }
        
        /// <summary>
        /// Timeline: sit down at 0 s; at 0.8 s the chair plays Hit, the fruit flies out and
        /// oldItemEvent runs. At 1.4 s it moves to layer 12 and the splash plays; at 1.8 s it swims
        /// idle and the callback runs.
        /// </summary>
        public void ClickFalseEvent(TweenCallback oldItemEvent=null,TweenCallback callback = null)
        {
            if (isFall)
            {
                return;
            }

            isOverShowing = true;
            SetClickEnable(false);
            isFall = true;
            SetBoolAnim("SitDown");
            _springChair.SetBoolAnim("SitDown");
            Audio.Sound.Play("z_0x5750.seg/audio/sound/sfxcgxzzuo10702.ogg");
            _shadow.SetActive(false);
            IsShowSitScareEF();
            RefSObject.Invoke(() =>
            {
                IsShowSitScareEF(false);
                _springChair.SetBoolAnim("Hit");
                SetBoolAnim("FlyOut");
                Audio.Sound.Play("z_0x5750.seg/audio/sound/sfxcgxzzuo10704.ogg");
                oldItemEvent?.Invoke();
                RefSObject.Invoke(() =>
                {
                    ChineseCharacterUtility.ChangeLayer(transform, 12);
                    _springChair.ResetAllAnim();
                    IsShowFallDownEF();
                    RefSObject.Invoke(() =>
                    {
                        SetBoolAnim("SwimIdle");
                        IsShowSiwmEF();
                        isOverShowing = false;
                        callback?.Invoke();
                    }, 0.4f);
                }, 0.6f);
                
            },0.8f);
            
        }

        /// <summary>
        /// Clears every bool this fruit uses, so only the one set next stays active.
        /// </summary>
        public void ResetAnim()
        {
            _anim.SetBool("Appear",false);
            _anim.SetBool("Idle",false);
            _anim.SetBool("SitDown",false);
            _anim.SetBool("Stand",false);
            _anim.SetBool("TrueSit",false);
            _anim.SetBool("Vectory",false);
            _anim.SetBool("FlyOut",false);
            _anim.SetBool("SwimIdle",false);

        }

        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            _anim.SetBool(animName,true);
        }
        /// <summary>
        /// Sinks 1 unit relative to its position over 1 s, then zeroes the local position, stops
        /// the animator and returns to the pool before the callback runs.
        /// </summary>
        public void SwimDepthDisappear(TweenCallback callback=null)
        {
            IsShowSiwmEF(false);
            transform.DOMoveY(-1, 1).SetRelative().OnComplete(() =>
            {
                transform.localPosition = Vector3.zero;
                SetAnimEnable(false);
                Recycle();
                callback?.Invoke();
            }).SetLink(gameObject);
        }

        private void IsShowSitDownEF(bool isShow=true)
        {
        }

        private void IsShowSitScareEF(bool isShow=true)
        {
        }
        /// <summary>
        /// Showing plays the splash and hides it again after 2 s; hiding is immediate. The effect
        /// is moved to layer 12 to match the fallen fruit.
        /// </summary>
        private void IsShowFallDownEF(bool isShow = true)
        {
            if (isShow)
            {
              
                EffectManager.ShowHolders("通用水花效果", _fallDownEff);
                EffectManager.PlayHolders("通用水花效果", _fallDownEff);
                if (!_isCloseEff)
                {
                    // Turns off grandchild 5 under the effect's first child, once per instance.
                    _fallDownEff.transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
                    _isCloseEff = true;
                }
                ChineseCharacterUtility.ChangeLayer(_fallDownEff.transform, 12);
                RefSObject.Invoke(() =>
                {
                    EffectManager.HideHolders("通用水花效果", _fallDownEff);
                }, 2);
            }
            else
            {
                EffectManager.HideHolders("通用水花效果", _fallDownEff);
            }
        }
        public void IsShowSiwmEF(bool isShow=true)
        {
        }

        /// <summary>
        /// Clicks are enabled at once, while the shadow returns and the callback runs only after
        /// 0.5 s.
        /// </summary>
        public void SitToStand(TweenCallback callback = null)
        {
           
            SetBoolAnim("Stand");
            SetClickEnable(true);
            RefSObject.Invoke(() =>
            {
                _shadow.SetActive(true);
                callback?.Invoke();
            }, 0.5f);
        }
    }
}
