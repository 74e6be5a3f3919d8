/*
 * Runs the juice-making read step around one JuicerWidget. Init adds and initialises the juicer
 * and sets tail-effect options. PlayStart runs an intro coroutine (voice line with talk and idle
 * triggers, hiding hula, then the callback). After the panel hides, it shows the sprite effect and
 * sprites and schedules the plunger press for 1.3 s later, and bad feedback plays the break. Skip
 * and OnFlip cancel the pending press and the intro, and OnFlip also resets the juicer and
 * restores hula. The hula fields are null-checked at every use.
 */
using System;
using System.Collections;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public partial class MakeJuiceWidget : ReadInteractionBase
    {
        public const string AB = "readstepmakejuice.seg/prefab/makejuice.prefab";

        #region 变量

        public JuicerWidget juicer;
        public GameObject hula;
        public Animator hulaAnim;
        public GameObject disapearEffect;
        private bool _isHulaShow;
        private ITimeHandler _waitToMakeJuice;
        private ILRSCoroutine.CoroutineID _startCor;

        #endregion

        protected MakeJuiceWidget(Transform transform) : base(transform)
        {
        }

        #region 公开方法

        public override void Init(GameObject[] gotoShowSpriteEffectObjs)
        {
            base.Init(gotoShowSpriteEffectObjs);
            juicer = AddWidget<JuicerWidget>(BaseView.FindObject("书页内容/榨汁机", transform).transform);
            juicer.Init();
            juicer.gameObject.SetActive(true);
            
            splitPoint = new int[1];
    
            showCommonTailEffect = true;
            singleCommonTailEffect = true;
            _tailEffectLastPointOffset = new Vector3(0, 0.35f, 0);
            isNeedTailFeedBack = false;
            _tailMoveTime = 0.9f;
        }

        public override void PlayStart(Action cb)
        {
            base.PlayStart(cb);
            // The coroutine id is kept so that Skip and OnFlip can remove it.
            _startCor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
        }

        private IEnumerator StartCor(Action cb)
        {
            HulaPlayTalk();
            // Waits for the voice clip's full length, so the idle trigger fires when the voice
            // ends.
            yield return Coro.Wait(Audio.Voice.Play("readstepmakejuice.seg/audio/voice/vxzty0901.ogg", false).Length);
            HulaPlayIdle();
            yield return Coro.Wait(0.3f);
            HideHula();
            if (null != disapearEffect)
            {
                disapearEffect.SetActive(true);
            }
            yield return Coro.Wait(0.18f);
            // The callback runs 0.48 s (0.3 + 0.18) after the voice ends.
            cb();
        }
        
        public void HulaPlayTalk()
        {
            if (null != hulaAnim)
            {
                hulaAnim.SetTrigger("Talk");
            }
        }

        public void HulaPlayIdle()
        {
            if (null != hulaAnim)
            {
                hulaAnim.SetTrigger("Idle");
            }
        }

        public void HideHula()
        {
            if (null != hula)
            {
                hula.SetActive(false);
            }
        }

        public override void SetLevel(int level, int score)
        {
            base.SetLevel(level, score);
            // A negative level leaves the juicer's previous level and downDis unchanged.
            if (level >= 0)
            {
                juicer.SetLevel(level);
            }
        }

        public override float AfterHidePanel()
        {
            ShowSpriteEffect();
            ShowSprite();
            // The press starts 1.3 s after the sprites appear, and the handle is kept so that Skip
            // or OnFlip can cancel it. The returned duration is 4.3 s.
            _waitToMakeJuice = ChineseCharacterUtility.Invoke(RefSObject, MakeJuice, 1.3f);
            return 2f + 2.3f;
        }
        
        public override float PlayBadFeedback()
        {
            juicer.PlayBreak();
            // The returned 1.7 s is this feedback's duration.
            return 1.7f;
        }

        #endregion

        public void ShowSpriteEffect()
        {
            juicer.ShowSpriteEffectObj();
        }

        public void ShowSprite()
        {
            juicer.ShowSprite();
        }

        public void MakeJuice()
        {
            juicer.StartDownPlunger();
        }

        public override void Stop()
        {
            base.Stop();
            juicer.Stop();
        }

        public override void Skip()
        {
            base.Skip();
            HideHula();
            ChineseCharacterUtility.CancelInvoke(_waitToMakeJuice);
            ChineseCharacterUtility.RemoveCor(_startCor);
        }

        public override void Flip(Action callback)
        {
            juicer.HideJuicer();
            base.Flip(callback);
        }

        protected override void OnFlip()
        {
            // Cancelling before ResetJuicer keeps a pending MakeJuice or intro step from running
            // on a juicer that has just been reset.
            ChineseCharacterUtility.CancelInvoke(_waitToMakeJuice);
            ChineseCharacterUtility.RemoveCor(_startCor);
            juicer.ResetJuicer();
            if (null != hula)
            {
                hula.SetActive(true);
            }
            if (null != disapearEffect)
            {
                disapearEffect.SetActive(false);
            }

            juicer.gameObject.SetActive(false);
        }
    }
}
