/*
 * Runs a timed jump-and-perform sequence for one of four sprites on a trampoline. Init wraps the
 * four sprite and four trampoline transforms in controller widgets, and ShowSprite(n) starts the
 * chain for index n. The chain is a series of delayed callbacks and DOTween moves: ShowSprite,
 * then ClickScreen, then PresentMoveFinish, then ScaleDisappear (through ShowLastAnim for the last
 * index), ending in the callback given to Init. Each step reads the shared _currentState when it
 * fires, so that index picks the sprite, trampoline and timing entries throughout. InitFinder and
 * FindPageItems must fill the Sprite and Trampoline arrays before Init runs.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211
{
    public class JumpToHitBallStep : BaseWidgetWithSObject
    {
        /// <summary>
        /// Filled by InitFinder from this widget's own children, and Init reads all four entries.
        /// </summary>
        public Transform[] Sprite { get; private set; }
        /// <summary>
        /// Filled by FindPageItems, where index 3 holds the same transform as index 2.
        /// </summary>
        public Transform[] Trampoline { get; private set; }


        public float waitTime = 0.15f;
        /// <summary>
        /// Final local Y that ClickScreen moves index 3 to; every other index rises to -0.4
        /// instead.
        /// </summary>
        [Header("----寒露最后的高度")]
        public float yValue = -0.7f;
        /// <summary>
        /// Duration in seconds of the drops to local Y -1.8, both before the jump in ShowSprite and
        /// after the performance in PresentMoveFinish.
        /// </summary>
        public float downTime = 0.3f;
        /// <summary>
        /// Per-index delays in seconds, indexed by _currentState, so each list needs at least four
        /// entries: preJumpTimes is the wait before the rise in ClickScreen, animLastTimes is how
        /// long the performance runs in PresentMoveFinish, and jumpOutTimes is the wait before the
        /// drop in ShowSprite.
        /// </summary>
        public List<float> preJumpTimes = new List<float> { 0.7f, 0.7f, 0.9f, 0.9f };
        public List<float> animLastTimes = new List<float> { 3.333f, 3.5f, 3.133f, 2.4f };
        public List<float> jumpOutTimes = new List<float> { 1.533f, 1.1f, 1f, 1 };
        public List<float> lastJumpTimes;

        public List<SpriteController_025> spriteCtrl;
        public List<TrampolineController_025> trampolineCtrls;
        /// <summary>
        /// Set by ShowSprite, and paused until the sprite lands on it.
        /// </summary>
        private TrampolineController_025 _currentTrampoline;
        /// <summary>
        /// Index 0–3 of the sprite being played. Callbacks read it when they run, so calling
        /// ShowSprite again mid-sequence redirects the pending steps to the new index.
        /// </summary>
        private int _currentState = 0;
        private Action _finishCallBack;

        /// <summary>
        /// Trampoline[2] and Trampoline[3] are one transform, so two trampoline controllers end up
        /// on it. Only the sprite controllers get Init() called here.
        /// </summary>
        public void Init(Action finishCallBack)
        {
            trampolineCtrls = new List<TrampolineController_025>();
            spriteCtrl = new List<SpriteController_025>();
            for (int i = 0; i < 4; i++)
            {
                var s = AddWidget<SpriteController_025>(Sprite[i]);
                spriteCtrl.Add(s);
            }

            for (int i = 0; i < 4; i++)
            {
                var tr = AddWidget<TrampolineController_025>(Trampoline[i]);
                trampolineCtrls.Add(tr);
            }
            spriteCtrl.ForEach(x => { x.Init(); });
            _finishCallBack = finishCallBack;
        }

        /// <summary>
        /// currentState must be 0–3, since it indexes the sprites, the trampolines and all
        /// per-index lists.
        /// </summary>
        public void ShowSprite(int currentState)
        {
            _currentState = currentState;
            // With indices 2 and 3 sharing one trampoline object, this loop also hides that object
            // for either index, and only the SetActive(true) after the loop makes it visible
            // again.
            for (int i = 0; i < trampolineCtrls.Count; i++)
            {
                if (_currentState != i)
                {
                    trampolineCtrls[i].gameObject.SetActive(false);
                }
            }
            _currentTrampoline = trampolineCtrls[_currentState];
            _currentTrampoline.gameObject.SetActive(true);
            _currentTrampoline.AnimPause();

            spriteCtrl[_currentState].gameObject.SetActive(true);

            // After jumpOutTimes[index] one sound plays for indices 0 and 2 and another for 1 and
            // 3. The sprite then drops to -1.8 over downTime, lands, resumes the trampoline and
            // hands off to ClickScreen; for example, index 1 waits 1.1 s and then drops for 0.3 s.
            ChineseCharacterUtility.Invoke(RefSObject, jumpOutTimes[_currentState], delegate
            {
                string sound = "z_0x6211.seg/audio/sound/sfxcgxzwo08804.ogg";
                if (_currentState == 0 || _currentState == 2)
                {
                    sound = "z_0x6211.seg/audio/sound/sfxcgxzwo08805.ogg";
                }
                Audio.Sound.Play(sound);
                // SetLink ties the tween's lifetime to the sprite's GameObject.
                spriteCtrl[_currentState].transform.DOLocalMoveY(-1.8f, downTime).SetEase(Ease.Linear).SetLink(spriteCtrl[_currentState].gameObject)
                    .OnComplete(() =>
                    {
                        spriteCtrl[_currentState].PlayAnimState("IdleJump");
                        _currentTrampoline.AnimPlay();
                        ClickScreen();
                    });
            });
        }

        /// <summary>
        /// Plays the index's sound, voice, GetTarget animation and holder effects on the sprite,
        /// then waits animLastTimes[index] before ending that index.
        /// </summary>
        private void PresentMoveFinish()
        {
            string sound = null;
            string voice = null;
            switch (_currentState)
            {
                case 0:
                    sound = "z_0x6211.seg/audio/sound/sfxcgxzwo08810.ogg";
                    voice = "z_0x6211.seg/audio/voice/vxzwo004.ogg";
                    break;
                case 1:
                    sound = "z_0x6211.seg/audio/sound/sfxcgxzwo08807.ogg";
                    voice = "z_0x6211.seg/audio/voice/vxzwo007.ogg";
                    break;
                case 2:
                    sound = "z_0x6211.seg/audio/sound/sfxcgxzwo08809.ogg";
                    voice = "z_0x6211.seg/audio/voice/vxzwo006.ogg";
                    break;
                case 3:
                    sound = "z_0x6211.seg/audio/sound/sfxcgxzwo08808.ogg";
                    voice = "z_0x6211.seg/audio/voice/vxzwo005.ogg";
                    break;
            }
            Audio.Sound.Play(sound);
            Audio.Voice.Play(voice);

            spriteCtrl[_currentState].PlayAnimState("GetTarget");
            switch (_currentState)
            {
                case 0:
                    App.Main.EffectManager.ShowHolders("毕月乌表演特效", spriteCtrl[_currentState].gameObject);
                    App.Main.EffectManager.ShowHolders("毕月乌表演特效_吃", spriteCtrl[_currentState].gameObject);
                    App.Main.EffectManager.ShowHolders("毕月乌表演特效_翅膀1", spriteCtrl[_currentState].gameObject);
                    App.Main.EffectManager.ShowHolders("毕月乌表演特效_翅膀2", spriteCtrl[_currentState].gameObject);
                    break;
                case 2:
                    App.Main.EffectManager.ShowHolders("魔法杖特效_1", spriteCtrl[_currentState].gameObject);
                    App.Main.EffectManager.ShowHolders("魔法杖特效_2", spriteCtrl[_currentState].gameObject);
                    App.Main.EffectManager.ShowHolders("魔法杖特效_3", spriteCtrl[_currentState].gameObject);
                    break;
                case 1:
                    App.Main.EffectManager.ShowHolders("泡泡机出现特效_paopao", spriteCtrl[_currentState].gameObject);
                    App.Main.EffectManager.ShowHolders("泡泡机出现特效", spriteCtrl[_currentState].gameObject);
                    break;
                case 3:
                    App.Main.EffectManager.ShowHolders("皮球特效", spriteCtrl[_currentState].gameObject);
                    App.Main.EffectManager.ShowHolders("皮球特效_拖尾", spriteCtrl[_currentState].gameObject);
                    break;
            }

            // HandGo stays active through the performance, and only the last-index branch below
            // turns it off.
            spriteCtrl[_currentState].HandGo.SetActive(true);
            ChineseCharacterUtility.Invoke(RefSObject, animLastTimes[_currentState], delegate
            {
                // With four sprites, indices 0–2 drop and shrink, while index 3 goes to
                // ShowLastAnim; for example, index 0 waits 3.333 s, drops for 0.3 s, then shrinks.
                if (_currentState < spriteCtrl.Count - 1)
                {
                    spriteCtrl[_currentState].transform.DOLocalMoveY(-1.8f, downTime).SetEase(Ease.Linear)
                        .SetLink(spriteCtrl[_currentState].gameObject).OnComplete(ScaleDisappear);
                }
                else
                {
                    App.Main.EffectManager.HideHolders("皮球特效", spriteCtrl[_currentState].gameObject);
                    App.Main.EffectManager.HideHolders("皮球特效_拖尾", spriteCtrl[_currentState].HandGo);
                    spriteCtrl[_currentState].HandGo.SetActive(false);
                    ShowLastAnim();
                }
            });
        }

        /// <summary>
        /// Lowers the last sprite to -2 over 0.5 s and plays Talk while a voice clip plays. It
        /// waits the clip's Length, sends the finish-effect notification, returns to Idle and
        /// shrinks after another 0.3 s.
        /// </summary>
        private void ShowLastAnim()
        {
            spriteCtrl[_currentState].transform.DOLocalMoveY(-2, 0.5f).SetEase(Ease.Linear).SetLink(spriteCtrl[_currentState].gameObject)
                .OnComplete(() =>
                {
                    spriteCtrl[_currentState].PlayAnimState("Idle");
                    spriteCtrl[_currentState].PlayAnimState("Talk");
                    var len = Audio.Voice.Play("z_0x6211.seg/audio/voice/vxzwo002.ogg").Length;
                    ChineseCharacterUtility.Invoke(RefSObject, len, delegate
                    {
                        Facade.SendNotification("characterlearningcmds_show_finish_effect");
                        spriteCtrl[_currentState].PlayAnimState("Idle");
                        ChineseCharacterUtility.Invoke(RefSObject, 0.3f, ScaleDisappear);
                    });
                });
        }

        /// <summary>
        /// Both branches of PresentMoveFinish end here: the sprite shrinks to scale 0 over 0.5 s,
        /// is hidden, and the Init callback fires if one was given.
        /// </summary>
        private void ScaleDisappear()
        {
            spriteCtrl[_currentState].transform.DOScale(0, 0.5f).SetLink(spriteCtrl[_currentState].gameObject)
                .OnComplete(() =>
                {
                    spriteCtrl[_currentState].gameObject.SetActive(false);
                    _finishCallBack?.Invoke();
                });
        }

        /// <summary>
        /// Waits preJumpTimes[index], plays Air and rises over 0.3 s, then starts the performance;
        /// for example, index 2 waits 0.9 s and rises to -0.4, while index 3 waits 0.9 s and rises
        /// to yValue.
        /// </summary>
        private void ClickScreen()
        {
            ChineseCharacterUtility.Invoke(RefSObject, preJumpTimes[_currentState], delegate
            {
                spriteCtrl[_currentState].PlayAnimState("Air");
                var targetY = (_currentState == 3) ? yValue : -0.4f;
                spriteCtrl[_currentState].transform.DOLocalMoveY(targetY, 0.3f).SetEase(Ease.Linear)
                    .SetLink(spriteCtrl[_currentState].gameObject).OnComplete(() =>
                    {
                        PresentMoveFinish();
                    });
            });
        }

        /// <summary>
        /// Kills tweens on the current sprite only and cancels every pending delayed call on
        /// RefSObject, so the chain stops at whatever step it has reached. Indexing spriteCtrl here
        /// relies on Init having run.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (spriteCtrl[_currentState] != null && null != spriteCtrl[_currentState].transform)
            {
                spriteCtrl[_currentState].transform.DOKill();
            }
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }

        #region 给ILR用的构造
        protected JumpToHitBallStep(Transform transform) : base(transform)
        {
        }
        #endregion

        /// <summary>
        /// Searches from two levels above this widget for the trampoline objects, and index 3
        /// reuses index 2's transform so the last two sprites share one trampoline.
        /// </summary>
        public void FindPageItems()
        {
            Trampoline = new Transform[4];
            var p = transform.parent.parent;
            Trampoline[0] = FindObject("PageItems/汉字新字教学@毕月乌-汉字-我-待机_dj",p).transform;
            Trampoline[1] = FindObject("PageItems/汉字新字教学@天狗-汉字-我-待机_dj", p).transform;
            Trampoline[2] = FindObject("PageItems/汉字新字教学@立春-汉字-我-待机_dj", p).transform;
            Trampoline[3] = Trampoline[2];
        }


        /// <summary>
        /// Collects the four sprites from this widget's children in the 0–3 order used by every
        /// per-index list.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Sprite = new Transform[4];
            Sprite[0] = FindObject("精灵Pres/毕月乌", transform).transform;
            Sprite[1] = FindObject("精灵Pres/天狗", transform).transform;
            Sprite[2] = FindObject("精灵Pres/立春", transform).transform;
            Sprite[3] = FindObject("精灵Pres/寒露", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }

}
