/*
 * Drives one of two insect characters through a shoe-fitting sequence. Init picks the insect by
 * index, TakeShoes moves shoe objects onto foot anchor slots and may play a leg animation, and
 * PlayHappy runs the closing reaction before handing control back through a callback. InitFinder
 * must have run before TakeShoes, because TakeShoes reads ShoeTrans and InsectShowEffect. The
 * shared field _shoeNum counts attached shoes; it picks the next anchor slot and decides which leg
 * trigger and sound apply. Timed steps go through ChineseCharacterUtility.Invoke, and when
 * TakeShoes is called while the animator is not idle, ResetState cancels the pending return to
 * idle first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc
{
    public class InsectController_040 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Filled by Init; entries 0 and 1 are the two insect roots, and _insectNum picks one of
        /// them.
        /// </summary>
        public GameObject[] insects;
        public Animator[] anims;
        private Animator _currentAnim;
        /// <summary>
        /// Set by Init to 0 or 1; it indexes insects, anims, happyAnimTime and legAnimTime, and
        /// chooses the branch in PlayHappy, ResetState and TakeShoes.
        /// </summary>
        private int _insectNum;
        /// <summary>
        /// Running count of attached shoes, used as the next index into ShoeTrans; only TakeShoes
        /// changes it, and only by increasing it.
        /// </summary>
        private int _shoeNum;
        private ITimeHandler _takeShoeCor_One;
        /// <summary>
        /// Pending switch back to idle after a leg animation; ResetState cancels it so an old timer
        /// cannot trigger idle over a new sequence.
        /// </summary>
        private ITimeHandler _takeShoeCor_Two;

        /// <summary>
        /// Seconds to wait after the happy trigger, indexed by _insectNum: 2.6 s for insect 0, 3.3
        /// s for insect 1.
        /// </summary>
        public float[] happyAnimTime = new float[] { 2.6f, 3.3f };
        /// <summary>
        /// Seconds a leg animation runs before TakeShoes triggers idle, indexed by _insectNum: 1.3
        /// s or 1.6 s.
        /// </summary>
        public float[] legAnimTime = new float[] { 1.3f, 1.6f };

        #region 生成组件

        public GameObject DisEffect { get; private set; }
        public GameObject HappyEffect { get; private set; }
        public GameObject InsectShowEffect { get; private set; }
        public GameObject InsshoeTrans0 { get; private set; }
        public GameObject InsshoeTrans1 { get; private set; }
        public GameObject InsshoeTrans2 { get; private set; }
        public GameObject InsshoeTrans4 { get; private set; }
        public GameObject InsshoeTrans3 { get; private set; }
        public GameObject InsshoeTrans5 { get; private set; }
        public GameObject InsshoeTrans8 { get; private set; }
        public GameObject InsinsectEffect2 { get; private set; }
        public GameObject InsshoeTrans9 { get; private set; }
        public GameObject InsinsectEffect1 { get; private set; }
        public GameObject InsshoeTrans6 { get; private set; }
        public GameObject InsshoeTrans7 { get; private set; }
        public GameObject InsinsectEffect0 { get; private set; }
        public GameObject InsshoeTrans12 { get; private set; }
        public GameObject InsshoeTrans13 { get; private set; }
        public GameObject InsshoeTrans10 { get; private set; }
        public GameObject InsshoeTrans11 { get; private set; }
        /// <summary>
        /// Entries 0 to 5 sit under insects[0] and entries 6 to 13 under insects[1].
        /// </summary>
        public GameObject[] ShoeTrans { get; private set; }

        #endregion

        /// <summary>
        /// Looks up both insects and keeps the chosen one's animator, but tweens only the chosen
        /// insect's scale, to 2.2 for insect 0 or 1 for insect 1, over 0.3 s. _shoeNum is not reset
        /// here.
        /// </summary>
        public void Init(int insectNum)
        {
            _insectNum = insectNum;
            insects = new GameObject[] { transform.Find("蜻蜓").gameObject, transform.Find("蜈蚣").gameObject };
            anims = new Animator[] { insects[0].GetComponentInChildren<Animator>(), insects[1].GetComponentInChildren<Animator>() };
            _currentAnim = anims[_insectNum];
            float scale = _insectNum == 0 ? 2.2f : 1f;
            // SetLink ties the tween to the insect's GameObject, so the tween is killed if that
            // object is destroyed.
            insects[_insectNum].transform.DOScale(scale, 0.3f).SetEase(Ease.Linear).SetLink(insects[_insectNum].gameObject);
        }

        public void RotateInsect()
        {
            insects[_insectNum].transform.DORotate(new Vector3(-5.313f, 142.672f, 0.394f), 0.2f, RotateMode.Fast).SetLink(insects[_insectNum].gameObject);
        }

        private void PlayAnimState(string stateName)
        {
            _currentAnim.SetTrigger(stateName);
        }

        /// <summary>
        /// Plays the happy reaction, then waits happyAnimTime[_insectNum]. Insect 0 then talks
        /// through a voice line, returns to idle and shrinks away; insect 1 hides the celebration
        /// effect. In both cases callBack runs last.
        /// </summary>
        public void PlayHappy(Action callBack)
        {
            PlayAnimState("happy");
            Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15109.ogg", false);
            if (_insectNum == 1)
            {
                App.Main.EffectManager.ShowHolders("角色开心", gameObject);
            }
            // Turns the insect to 180 degrees on Y over 0.2 s while the happy animation plays.
            insects[_insectNum].transform.DORotate(new Vector3(0f, 180f, 0f), 0.2f, RotateMode.Fast).SetLink(insects[_insectNum].gameObject);
            ChineseCharacterUtility.Invoke(RefSObject, happyAnimTime[_insectNum], () =>
            {
                if (_insectNum == 0)
                {
                    PlayAnimState("talk");
                    // The wait is the length returned by Voice.Play, so idle starts when the voice
                    // clip ends.
                    ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x53cc.seg/audio/voice/vxzshuang010.ogg", false).Length, () =>
                    {
                        PlayAnimState("idle");
                        ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
                        {
                            Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15108.ogg", false);
                            // Scaling to zero hides insect 0. callBack fires when this 0.3 s tween
                            // starts, not when it finishes.
                            insects[_insectNum].transform.DOScale(0f, 0.3f).SetEase(Ease.Linear).SetLink(insects[_insectNum].gameObject);
                            callBack?.Invoke();
                        });
                    });
                    // Returning here keeps the insect 1 lines below from also invoking callBack.
                    return;
                }
                // Undoes the ShowHolders call made for insect 1 at the start of PlayHappy.
                App.Main.EffectManager.HideHolders("角色开心", gameObject);
                callBack?.Invoke();
            });
        }

        public void PlayTalk()
        {
            // Clears a pending idle trigger so it cannot fire right after talk and cut the talk
            // short.
            _currentAnim.ResetTrigger("idle");
            PlayAnimState("talk");
        }

        public void PlayIdle()
        {
            PlayAnimState("idle");
        }

        /// <summary>
        /// Undoes a leg animation that may still be running: it clears the leg trigger, stops that
        /// leg's sound and cancels the delayed return to idle. For insect 1 the trigger and sound
        /// depend on _shoeNum, which still holds the count used when that leg started; for example,
        /// 8 gives "leg8" and sound 15103.
        /// </summary>
        private void ResetState()
        {
            if (_insectNum == 1)
            {
                _currentAnim.ResetTrigger("leg" + _shoeNum);
                switch (_shoeNum)
                {
                    case 8:
                        Audio.Sound.GetInfo("z_0x53cc.seg/audio/sound/sfxcgxzshuang15103.ogg")?.Stop(false, true);
                        break;
                    case 10:
                        Audio.Sound.GetInfo("z_0x53cc.seg/audio/sound/sfxcgxzshuang15102.ogg")?.Stop(false, true);
                        break;
                    case 12:
                        Audio.Sound.GetInfo("z_0x53cc.seg/audio/sound/sfxcgxzshuang15102.ogg")?.Stop(false, true);
                        break;
                }
            }
            else
            {
                _currentAnim.ResetTrigger("leg");
                InsectShowEffect.SetActive(false);
                Audio.Sound.GetInfo("z_0x53cc.seg/audio/sound/sfxcgxzshuang15104.ogg")?.Stop(false, true);
            }
            if (_takeShoeCor_Two != null)
            {
                ChineseCharacterUtility.CancelInvoke(_takeShoeCor_Two);
            }
        }

        /// <summary>
        /// Parents each shoe in transList to the next anchor slots. After 0.3 s, when the move
        /// tweens end, it shows the arrival effect and then either plays a leg animation or calls
        /// callBack; setBoxCallBack runs in both cases. For example, with _shoeNum at 6 and two
        /// shoes, the shoes go to slots 6 and 7 and _shoeNum becomes 8.
        /// </summary>
        public void TakeShoes(bool needPlayLeg, List<ShoeController_040> transList, Action setBoxCallBack, Action callBack)
        {
            // Being in neither insect's idle state means a leg animation is still playing, so it
            // is cancelled and idle is triggered before the new shoes arrive.
            if (!_currentAnim.GetCurrentAnimatorStateInfo(0).IsName("蜻蜓_汉字-双_待机动作")
                && !_currentAnim.GetCurrentAnimatorStateInfo(0).IsName("蜈蚣_汉字-双_待机动作"))
            {
                ResetState();
                PlayAnimState("idle");
            }
            Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15107.ogg", false);
            // _shoeNum plus transList.Count must stay within the 14 ShoeTrans entries.
            for (int i = 0; i < transList.Count; i++)
            {
                transList[i].ShowTailEffect(true);
                // Reparenting first makes the local tweens below move the shoe onto the slot's own
                // origin and orientation.
                transList[i].transform.SetParent(ShoeTrans[_shoeNum].transform);
                transList[i].transform.DOLocalRotate(Vector3.zero, 0.3f, RotateMode.Fast).SetLink(transList[i].gameObject);
                transList[i].transform.DOLocalMove(Vector3.zero, 0.3f, false).SetLink(transList[i].gameObject);
                // With the 0.2 s delay, the 0.1 s scale ends at 0.3 s, together with the move and
                // rotate tweens.
                transList[i].transform.DOScale(Vector3.one, 0.1f).SetDelay(0.2f).SetLink(transList[i].gameObject);
                transList[i].transform.GetChild(3).gameObject.SetActive(false);
                transList[i].UnableEffect();
                _shoeNum++;
            }
            // The 0.3 s wait matches the move and rotate tweens. By now _shoeNum already counts
            // every shoe from this call.
            _takeShoeCor_One = ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
            {
                for (int i = 0; i < transList.Count; i++)
                {
                    transList[i].ShowTailEffect(false);
                    App.Main.EffectManager.ShowHolders("鞋子生成特效", transList[i].gameObject);
                    ChineseCharacterUtility.ChangeLayer(transList[i].transform, 0);
                }
                if (needPlayLeg)
                {
                    if (_insectNum == 1)
                    {
                        // The trigger name carries the running shoe count, so after the eighth
                        // shoe it is "leg8". Only counts 8, 10 and 12 add a sound.
                        PlayAnimState("leg" + _shoeNum);
                        switch (_shoeNum)
                        {
                            case 8:
                                Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15103.ogg", false);
                                break;
                            case 10:
                                Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15102.ogg", false);
                                break;
                            case 12:
                                Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15102.ogg", false);
                                break;
                        }
                    }
                    else
                    {
                        Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15104.ogg", false);
                        PlayAnimState("leg");
                        // The effect is switched off, moved to slot _shoeNum (the slot after the
                        // last one filled) with a zeroed local transform, then switched on again
                        // so it restarts there.
                        InsectShowEffect.SetActive(false);
                        InsectShowEffect.transform.SetParent(ShoeTrans[_shoeNum].transform);
                        InsectShowEffect.transform.localPosition = Vector3.zero;
                        InsectShowEffect.transform.localEulerAngles = Vector3.zero;
                        InsectShowEffect.transform.localScale = Vector3.zero;
                        InsectShowEffect.SetActive(true);
                    }
                    // Kept so ResetState can cancel it if another TakeShoes call arrives before
                    // the leg animation ends.
                    _takeShoeCor_Two = ChineseCharacterUtility.Invoke(RefSObject, legAnimTime[_insectNum], () =>
                    {
                        PlayAnimState("idle");
                    });
                }
                else
                {
                    // callBack runs only on this path; when needPlayLeg is true, this method never
                    // calls it.
                    callBack?.Invoke();
                }
                setBoxCallBack?.Invoke();
            });
        }

        /// <summary>
        /// Shows the disappear effect and hides insects[1], whatever _insectNum is.
        /// </summary>
        public void SetDis()
        {
            DisEffect.SetActive(true);
            insects[1].SetActive(false);
        }

        protected InsectController_040(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves the effect objects and the fourteen shoe anchors by path under this transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            DisEffect = BaseView.FindObject("牛消失特效", transform);
            HappyEffect = BaseView.FindObject("角色开心", transform);
            InsectShowEffect = BaseView.FindObject("蜻蜓展示特效", transform);
            InsshoeTrans0 = BaseView.FindObject("蜻蜓/汉字新字教学@蜻蜓_NOani_0/新汉字-新字教学-第31课角色-蜻蜓002_1/新汉字-新字教学-第31课角色-蜻蜓002_2/新汉字-新字教学-第31课角色-蜻蜓002_3/新汉字-新字教学-第31课角色-蜻蜓002_7/新汉字-新字教学-第31课角色-蜻蜓002_8/新汉字-新字教学-第31课角色-蜻蜓002_9/脚上鞋子位置1", transform);
            InsshoeTrans1 = BaseView.FindObject("蜻蜓/汉字新字教学@蜻蜓_NOani_0/新汉字-新字教学-第31课角色-蜻蜓002_1/新汉字-新字教学-第31课角色-蜻蜓002_2/新汉字-新字教学-第31课角色-蜻蜓002_3/新汉字-新字教学-第31课角色-蜻蜓002_10/新汉字-新字教学-第31课角色-蜻蜓002_11/新汉字-新字教学-第31课角色-蜻蜓002_12/脚上鞋子位置1", transform);
            InsshoeTrans2 = BaseView.FindObject("蜻蜓/汉字新字教学@蜻蜓_NOani_0/新汉字-新字教学-第31课角色-蜻蜓002_1/新汉字-新字教学-第31课角色-蜻蜓002_2/新汉字-新字教学-第31课角色-蜻蜓002_3/新汉字-新字教学-第31课角色-蜻蜓002_13/新汉字-新字教学-第31课角色-蜻蜓002_14/新汉字-新字教学-第31课角色-蜻蜓002_15/脚上鞋子位置2", transform);
            InsshoeTrans4 = BaseView.FindObject("蜻蜓/汉字新字教学@蜻蜓_NOani_0/新汉字-新字教学-第31课角色-蜻蜓002_1/新汉字-新字教学-第31课角色-蜻蜓002_2/新汉字-新字教学-第31课角色-蜻蜓002_3/新汉字-新字教学-第31课角色-蜻蜓002_16/新汉字-新字教学-第31课角色-蜻蜓002_17/新汉字-新字教学-第31课角色-蜻蜓002_18/脚上鞋子位置3", transform);
            InsshoeTrans3 = BaseView.FindObject("蜻蜓/汉字新字教学@蜻蜓_NOani_0/新汉字-新字教学-第31课角色-蜻蜓002_1/新汉字-新字教学-第31课角色-蜻蜓002_2/新汉字-新字教学-第31课角色-蜻蜓002_3/新汉字-新字教学-第31课角色-蜻蜓002_19/新汉字-新字教学-第31课角色-蜻蜓002_20/新汉字-新字教学-第31课角色-蜻蜓002_21/脚上鞋子位置2", transform);
            InsshoeTrans5 = BaseView.FindObject("蜻蜓/汉字新字教学@蜻蜓_NOani_0/新汉字-新字教学-第31课角色-蜻蜓002_1/新汉字-新字教学-第31课角色-蜻蜓002_2/新汉字-新字教学-第31课角色-蜻蜓002_3/新汉字-新字教学-第31课角色-蜻蜓002_22/新汉字-新字教学-第31课角色-蜻蜓002_23/新汉字-新字教学-第31课角色-蜻蜓002_24/脚上鞋子位置3", transform);
            InsshoeTrans8 = BaseView.FindObject("蜈蚣/汉字新字教学@蜈蚣_NOani_0/新汉字-新字教学-第40课角色-小蜈蚣004_1/新汉字-新字教学-第40课角色-小蜈蚣004_2/新汉字-新字教学-第40课角色-小蜈蚣004_15/新汉字-新字教学-第40课角色-小蜈蚣004_16/新汉字-新字教学-第40课角色-小蜈蚣004_9/新汉字-新字教学-第40课角色-小蜈蚣004_10/新汉字-新字教学-第40课角色-小蜈蚣004_11/鞋子位置2", transform);
            InsshoeTrans9 = BaseView.FindObject("蜈蚣/汉字新字教学@蜈蚣_NOani_0/新汉字-新字教学-第40课角色-小蜈蚣004_1/新汉字-新字教学-第40课角色-小蜈蚣004_2/新汉字-新字教学-第40课角色-小蜈蚣004_15/新汉字-新字教学-第40课角色-小蜈蚣004_16/新汉字-新字教学-第40课角色-小蜈蚣004_12/新汉字-新字教学-第40课角色-小蜈蚣004_13/新汉字-新字教学-第40课角色-小蜈蚣004_14/鞋子位置2", transform);
            InsshoeTrans6 = BaseView.FindObject("蜈蚣/汉字新字教学@蜈蚣_NOani_0/新汉字-新字教学-第40课角色-小蜈蚣004_1/新汉字-新字教学-第40课角色-小蜈蚣004_2/新汉字-新字教学-第40课角色-小蜈蚣004_15/新汉字-新字教学-第40课角色-小蜈蚣004_16/新汉字-新字教学-第40课角色-小蜈蚣004_17/新汉字-新字教学-第40课角色-小蜈蚣004_3/新汉字-新字教学-第40课角色-小蜈蚣004_4/新汉字-新字教学-第40课角色-小蜈蚣004_5/鞋子位置1", transform);
            InsshoeTrans7 = BaseView.FindObject("蜈蚣/汉字新字教学@蜈蚣_NOani_0/新汉字-新字教学-第40课角色-小蜈蚣004_1/新汉字-新字教学-第40课角色-小蜈蚣004_2/新汉字-新字教学-第40课角色-小蜈蚣004_15/新汉字-新字教学-第40课角色-小蜈蚣004_16/新汉字-新字教学-第40课角色-小蜈蚣004_17/新汉字-新字教学-第40课角色-小蜈蚣004_6/新汉字-新字教学-第40课角色-小蜈蚣004_7/新汉字-新字教学-第40课角色-小蜈蚣004_8/鞋子位置1", transform);
            InsshoeTrans12 = BaseView.FindObject("蜈蚣/汉字新字教学@蜈蚣_NOani_0/新汉字-新字教学-第40课角色-小蜈蚣004_1/新汉字-新字教学-第40课角色-小蜈蚣004_2/新汉字-新字教学-第40课角色-小蜈蚣004_15/新汉字-新字教学-第40课角色-小蜈蚣004_20/新汉字-新字教学-第40课角色-小蜈蚣004_21/新汉字-新字教学-第40课角色-小蜈蚣004_39/新汉字-新字教学-第40课角色-小蜈蚣004_40/新汉字-新字教学-第40课角色-小蜈蚣004_41/鞋子位置4", transform);
            InsshoeTrans13 = BaseView.FindObject("蜈蚣/汉字新字教学@蜈蚣_NOani_0/新汉字-新字教学-第40课角色-小蜈蚣004_1/新汉字-新字教学-第40课角色-小蜈蚣004_2/新汉字-新字教学-第40课角色-小蜈蚣004_15/新汉字-新字教学-第40课角色-小蜈蚣004_20/新汉字-新字教学-第40课角色-小蜈蚣004_21/新汉字-新字教学-第40课角色-小蜈蚣004_42/新汉字-新字教学-第40课角色-小蜈蚣004_43/新汉字-新字教学-第40课角色-小蜈蚣004_44/鞋子位置4", transform);
            InsshoeTrans10 = BaseView.FindObject("蜈蚣/汉字新字教学@蜈蚣_NOani_0/新汉字-新字教学-第40课角色-小蜈蚣004_1/新汉字-新字教学-第40课角色-小蜈蚣004_2/新汉字-新字教学-第40课角色-小蜈蚣004_15/新汉字-新字教学-第40课角色-小蜈蚣004_20/新汉字-新字教学-第40课角色-小蜈蚣004_45/新汉字-新字教学-第40课角色-小蜈蚣004_46/新汉字-新字教学-第40课角色-小蜈蚣004_47/鞋子位置3", transform);
            InsshoeTrans11 = BaseView.FindObject("蜈蚣/汉字新字教学@蜈蚣_NOani_0/新汉字-新字教学-第40课角色-小蜈蚣004_1/新汉字-新字教学-第40课角色-小蜈蚣004_2/新汉字-新字教学-第40课角色-小蜈蚣004_15/新汉字-新字教学-第40课角色-小蜈蚣004_20/新汉字-新字教学-第40课角色-小蜈蚣004_48/新汉字-新字教学-第40课角色-小蜈蚣004_49/新汉字-新字教学-第40课角色-小蜈蚣004_50/鞋子位置3", transform);
            // The anchors are looked up out of numeric order, but this array lists them by suffix,
            // so ShoeTrans[k] is the property ending in k.
            ShoeTrans = new GameObject[] { InsshoeTrans0, InsshoeTrans1, InsshoeTrans2, InsshoeTrans3, InsshoeTrans4, InsshoeTrans5, InsshoeTrans6, InsshoeTrans7, InsshoeTrans8, InsshoeTrans9, InsshoeTrans10, InsshoeTrans11, InsshoeTrans12, InsshoeTrans13 };
        }
    }
}
