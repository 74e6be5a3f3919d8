/*
 * Runs a two-lane timed tapping game. Init starts an intro in which a talking sun sprite plays a
 * voice line, shrinks away and opens the lights. The intro then sets up both lane controllers with
 * SuccessHitBeat as their hit handler, starts the background music and progress bar, and calls
 * StartInstance. StartInstance launches one coroutine per entry in times, and each coroutine
 * spawns a falling sprite on lane musicRoad at that entry's offset from the first entry. Sprite
 * trigger results go to the lane controller's UpdateInsList. Successful hits are counted until
 * targetCount is reached, which plays the finish sequence and invokes the finish callback. If the
 * last spawn passes without enough hits, the whole round starts again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7530
{
    public class SunSpritePointController : BaseWidgetWithSObject
    {
        protected SunSpritePointController(Transform transform) : base(transform)
        {
        }

        public Transform Light { get; private set; }
        
        public Transform RowLight { get; private set; }
        
        public List<Transform> lightBottoms;
        
        public GameObject SunSprite { get; private set; }
        
        /// <summary>
        /// One spawn slot: the time it is scheduled for, and the lane index it uses.
        /// </summary>
        [Serializable]
        public struct MusicFlowStrcut
        {
            public float time;
            
            public int musicRoad;
        }
        
        /// <summary>
        /// musicRoad indexes both sunSpritesTrans and spriteCtrls, which hold two entries each, so
        /// every musicRoad must be 0 or 1.
        /// </summary>
        public MusicFlowStrcut[] times;

        public Transform[] sunSpritesTrans;
        
        /// <summary>
        /// Spawned sprites tween down to this y over downTime seconds.
        /// </summary>
        public float targetYValue = -2.2F;
        
        /// <summary>
        /// On the first run, the first sprite stops at this y instead, and the guidance is shown
        /// there.
        /// </summary>
        public float tempYValue = 2F;

        public float downTime = 4.2F;
        
        /// <summary>
        /// Number of successful hits that ends the game. It is also passed to the progress bar as
        /// its target count.
        /// </summary>
        public int targetCount = 5;

        public SolarTermsController[] spriteCtrls;

        public Material[] materials;

        /// <summary>
        /// Gate that every spawn except the first waits on. A hit or a timed callback opens it, and
        /// StartInstance closes it again.
        /// </summary>
        private bool _isContinue = false;
        
        // 点击成功次数
        private int _successHitNum = 0;
        
        private GameObject talkSunSprite;

        private SunSpriteController talkSunSpriteCom;

        public string character;

        /// <summary>
        /// Cleared by the first spawn, so the guided pause happens only in the first round.
        /// </summary>
        private bool _isNeedGuidance = true;

        /// <summary>
        /// Always holds the newest hint coroutine, because each repeat replaces it. This lets
        /// SuccessHitBeat stop the chain.
        /// </summary>
        private CoroutineID _hintCor;

        /// <summary>
        /// Collects the spawn coroutines from every round so that ShowFinishCor can stop all of
        /// them.
        /// </summary>
        private List<CoroutineID> _instanceCorList;

        private List<SunSpriteController> _sunSpriteCtrlList;

        private Action _finishCallBack;

        private bool isTV;

        /// <summary>
        /// 是否完成
        /// </summary>
        private bool _isFinish = false;

        protected override void InitFinder()
        {
            base.InitFinder();
            SunSprite = BaseView.FindObject("SpritePrefab", this.transform);
        }

        public void FindOutside(Transform outParent)
        {
            Light = BaseView.FindObject("光效部分/新汉字-新字教学-第13课场景-汉字田光效", outParent).transform;
            RowLight = BaseView.FindObject("光效部分/新汉字-新字教学-第13课场景-汉字田光效横", outParent).transform;
        }

        protected override void Initialize()
        {
            //第二行记录时间和要判断记录的次数
            times = new MusicFlowStrcut[16];
            // The schedule is filled before base.Initialize runs. Lane indices alternate 1, 0, 1,
            // 0 across all sixteen slots.
            times[0].time = 2.7693f;
            times[0].musicRoad = 1;
            times[1].time = 4.6155f;
            times[1].musicRoad = 0;
            times[2].time = 6.4617f;
            times[2].musicRoad = 1;
            times[3].time = 9.231f;
            times[3].musicRoad = 0;
            times[4].time = 10.1541f;
            times[4].musicRoad = 1;
            times[5].time = 11.0772f;
            times[5].musicRoad = 0;
            times[6].time = 13.8465f;
            times[6].musicRoad = 1;
            times[7].time = 16.6158f;
            times[7].musicRoad = 0;
            times[8].time = 18.462f;
            times[8].musicRoad = 1;
            times[9].time = 19.3851f;
            times[9].musicRoad = 0;
            times[10].time = 21.2313f;
            times[10].musicRoad = 1;
            times[11].time = 24.0006f;
            times[11].musicRoad = 0;
            times[12].time = 24.9237f;
            times[12].musicRoad = 1;
            times[13].time = 27.693f;
            times[13].musicRoad = 0;
            times[14].time = 29.5392f;
            times[14].musicRoad = 1;
            times[15].time = 30.4623f;
            times[15].musicRoad = 0;
            
            base.Initialize();
            _instanceCorList = new List<CoroutineID>();
            _sunSpriteCtrlList = new List<SunSpriteController>();
            // Lookups are made relative to this widget's parent. FindOutside at the end sets Light
            // again from the same path and also fills RowLight.
            Light = BaseView.FindObject("光效部分/新汉字-新字教学-第13课场景-汉字田光效",this.transform.parent).transform;
            this.lightBottoms = new List<Transform>();
            // These three transforms are scaled up together at the end of the intro.
            this.lightBottoms.Add(BaseView.FindObject("光效部分/新汉字-新字教学-第13课场景-汉字田光效圈2",this.transform.parent).transform);
            this.lightBottoms.Add(BaseView.FindObject("光效部分/新汉字-新字教学-第13课场景-汉字田光效圈1",this.transform.parent).transform);
            this.lightBottoms.Add(BaseView.FindObject("光效部分/新汉字-新字教学-第13课场景-汉字田光效横",this.transform.parent).transform);
            SunSprite = BaseView.FindObject("SunSpritePoint/SpritePrefab", this.transform.parent);
            sunSpritesTrans = new Transform[2];
            sunSpritesTrans[0] = BaseView.FindObject("SunSpritePoint/Sprite2",this.transform.parent).transform;
            sunSpritesTrans[1] = BaseView.FindObject("SunSpritePoint/Sprite3",this.transform.parent).transform;
            spriteCtrls = new SolarTermsController[2];
            this.spriteCtrls[0] = this.AddWidget<SolarTermsController>(BaseView.FindObject("Sprites",this.transform.parent).transform.GetChild(0));
            this.spriteCtrls[1] = this.AddWidget<SolarTermsController>(BaseView.FindObject("Sprites",this.transform.parent).transform.GetChild(1));
            // Three materials, matching the range of the random colour index picked for each
            // spawn.
            materials = new Material[3];
            materials[0] = AppCore.Res.Load<Material>(
                "z_0x7530.seg/material/新汉字-新字教学-第13课角色-日精灵紫色.mat").Result;
            materials[1]  = AppCore.Res.Load<Material>(
                "z_0x7530.seg/material/新汉字-新字教学-第13课角色-日精灵黄色.mat").Result;
            materials[2] = AppCore.Res.Load<Material>(
                "z_0x7530.seg/material/新汉字-新字教学-第13课角色-日精灵蓝色.mat").Result;

            FindOutside(this.transform.parent);

        }

        public void Init(System.Action finishInteractionCB)
        {
            isTV = ChineseCharacterUtility.IsTV();
            this._finishCallBack = finishInteractionCB;
            // The intro must finish before any spawn starts, because StartInstance is only called
            // at the end of SpriteTalkPart.
            ChineseCharacterUtility.StartCor(RefSObject, SpriteTalkPart());
        }
        
        /// <summary>
        /// 太阳精灵说话
        /// </summary>
        /// <returns></returns>
        private IEnumerator SpriteTalkPart()
        {
            talkSunSprite = GameObject.Instantiate(SunSprite, this.transform);
            // The collider is turned off so the talking sprite never registers a hit.
            this.talkSunSprite.GetComponent<BoxCollider>().enabled = false;
            this.talkSunSprite.transform.localPosition=new Vector3(0f,-4.5f,0f);
            this.talkSunSprite.transform.localScale = Vector3.zero;
            this.talkSunSprite.transform.DOScale(2.3f, 0.3f).SetLink(this.gameObject);

            talkSunSpriteCom = this.AddWidget<SunSpriteController>(this.talkSunSprite.transform);
            talkSunSpriteCom.PlayTalk();
           
            // Waits for the full length of the voice clip before switching to idle.
            yield return Coro.Wait(Audio.Voice.Play("z_0x7530.seg/audio/voice/vxztian001.ogg").Length);
            talkSunSpriteCom.PlayIdle();
            this.talkSunSprite.transform.DOScale(0f, 0.5f).SetLink(this.gameObject);
            yield return Coro.Wait(0.5f);
            this.talkSunSprite.GetComponent<BoxCollider>().enabled = false;
            RowLight.DOScaleX(1F, 0.4f).SetLink(this.gameObject);
            Light.DOLocalMoveY(-0.14f, 0.4f).SetLink(this.gameObject);
            this.lightBottoms.ForEach(x => { x.DOScale(1F, 0.4f).SetLink(this.gameObject); });
            for (int i = 0; i < spriteCtrls.Length; i++)
            {
                // Both lane controllers get SuccessHitBeat as their hit handler, along with the
                // character field.
                spriteCtrls[i].Init(SuccessHitBeat,character);
            }
            yield return Coro.Wait(1F);
            Audio.Bgm.Play("z_0x7530.seg/audio/bgm/bgmxz011.ogg");
            
            AppCore.UI.Show(UIs.WndNormalBar);
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", 
                new Vector3(-717f, 54f, 0f),
                "z_0x7530.seg/texture/icon.png", 
                targetCount,
                false,
                0.8f
            );
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_icon",
                new Vector2(6f, 0f)
            );
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            // Sets up the progress bar UI before any sprite falls, so hits can advance it from the
            // first one.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            StartInstance();
        }

        private void BindTvButton()
        {
            // Only registered from ShowGuidance, and only on TV devices.
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }

        private void OnEnterButtonPress(object o)
        {
            // Presses are ignored unless the default remote manifest is active.
            if(RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;
            if ((RemoteControlButton) o == RemoteControlButton.Enter)
            {
                // Lane 0 is checked first, so one Enter press clicks at most one lane.
                if (spriteCtrls[0].IsAutoClick())
                {
                    spriteCtrls[0].OnPointerClick();
                }
                else if (spriteCtrls[1].IsAutoClick())
                {
                    spriteCtrls[1].OnPointerClick();
                }
            }
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        private void ShowGuidance()
        {
            if (isTV)
            {
                BindTvButton();
            }

            // The background music is paused during guidance; SuccessHitBeat resumes it.
            Audio.Bgm.Pause();
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                spriteCtrls[1].transform.position + new Vector3(0f, 0.3f, 0f));
            for (int i = 0; i < spriteCtrls.Length; i++)
            {
                // Lane clicks are first enabled here, once the guided sprite has stopped.
                spriteCtrls[i].canClick = true;
            }

            // The hint starts with no delay, then repeats itself.
            this._hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatHintCoroutine(0f));
        }

        private IEnumerator RepeatHintCoroutine(float waitTime)
        {
            yield return Coro.Wait(waitTime);
            yield return Coro.Wait(Audio.Voice.Play("z_0x7530.seg/audio/voice/vxztian002.ogg").Length);
            // After the voice line, it reschedules itself with a 5-second wait, storing the new id
            // so that a later removal cancels the current link in the chain.
            this._hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatHintCoroutine(5f));
        }

        void StartInstance()
        {
            // Closing the gate makes every spawn except the first in this round wait for a hit or
            // for the first spawn's timer.
            _isContinue = false;
            for (int i = 0; i < times.Length; i++)
            {
                this._instanceCorList.Add(ChineseCharacterUtility.StartCor(RefSObject,
                    InstanceSunSprite(times[i].musicRoad, i)));
            }
        }
        
        IEnumerator InstanceSunSprite(int musicRoad, int num)
        {
            if (num != 0)
            {
                while (!_isContinue)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            
            // The delay is measured from the first slot. For example, slot 3 waits 9.231 - 2.7693
            // = 6.4617 seconds after the gate opens.
            yield return Coro.Wait(num > 0 ? times[num].time - times[0].time : 0);
            if (num == times.Length - 1)
            {
                // Starts at the moment the last sprite spawns. For example, slot 15 spawns 30.4623
                // - 2.7693 = 27.693 seconds after the gate, and the round check follows 4.6147
                // seconds later.
                ChineseCharacterUtility.StartCor(RefSObject, WaitForLastMove(4.6147f));
            }
            GameObject ins = GameObject.Instantiate(SunSprite, sunSpritesTrans[musicRoad]);
            // Appending the slot number gives each instance a distinct name. That name becomes its
            // tween id, and SunSpriteController kills tweens by that name.
            ins.name = ins.name + num;
            SunSpriteController insCtrl = this.AddWidget<SunSpriteController>(ins.transform);
            _sunSpriteCtrlList.Add(insCtrl);
            // Renderer.materials returns a copy of the array, so the changed array has to be
            // assigned back for the new colour to take effect.
            var tempMats = insCtrl.SKMR.materials;
            // The integer overload excludes its upper bound, so colorNum is 0, 1 or 2, one index
            // per material.
            int colorNum = UnityEngine.Random.Range(0, 3);
            tempMats[0] = materials[colorNum];
            insCtrl.SKMR.materials = tempMats;
            ins.transform.DORotate(new Vector3(0F, 180F, 0F), 0F).SetLink(this.gameObject);
            ins.transform.DOMove(sunSpritesTrans[musicRoad].position, 0F).SetLink(this.gameObject);
            // The sprite's trigger result is passed, together with the instance and its colour, to
            // the controller for its lane.
            insCtrl.Init(isCouldClick =>
            {
                spriteCtrls[musicRoad].UpdateInsList(isCouldClick, ins, colorNum);
            });
            if (num == 0)
            {
                if (this._isNeedGuidance)
                {
                    this._isNeedGuidance = false;
                    // The guided first sprite falls to tempYValue over times[0].time seconds. The
                    // gate then stays closed until a successful hit opens it.
                    ins.transform.DOMoveY(this.tempYValue, times[num].time).SetId(ins.name).SetEase(Ease.Linear)
                        .SetLink(this.gameObject)
                        .OnComplete(() =>
                        {
                            ShowGuidance();
                        });
                }
                else
                {
                    // Without guidance, the gate opens after times[0].time seconds, so later slots
                    // keep their offsets relative to this first sprite.
                    ins.transform.DOMoveY(this.targetYValue, this.downTime).SetId(ins.name).SetEase(Ease.Linear)
                        .SetLink(this.gameObject);
                    ChineseCharacterUtility.Invoke(RefSObject, times[num].time,
                        () => { _isContinue = true; });
                }
            }
            else
            {
                ins.transform.DOMoveY(this.targetYValue, this.downTime).SetId(ins.name).SetEase(Ease.Linear)
                    .SetLink(this.gameObject);
            }
        }

        IEnumerator WaitForLastMove(float waitingTime)
        {
            yield return Coro.Wait(waitingTime);
            // If the round ended with too few hits, the music restarts and a new round of spawns
            // begins. Its first sprite takes the unguided path.
            if (this._successHitNum < targetCount)
            {
                Audio.Bgm.Play("z_0x7530.seg/audio/bgm/bgmxz011.ogg");
                StartInstance();
            }
        }

        private void SuccessHitBeat(int musicRoad, GameObject ins, int cNum)
        {
            // Hits that arrive after completion are ignored.
            if(_isFinish) return;
            Audio.Bgm.UnPause();
            this._successHitNum++;
            if (this._hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(this._hintCor);
            }

            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            // Opening the gate releases any spawns still waiting; without it, the guided round
            // would never continue.
            _isContinue = true;
            // Stops the sprite's fall tween so it can be moved to the branch instead.
            ins.transform.DOKill();
            spriteCtrls[musicRoad].PlayThrow();
            spriteCtrls[musicRoad].MoveBranch(ins.transform, cNum);
            Audio.Sound.Play("z_0x7530.seg/audio/sound/sfxcgxztian07701.ogg");
            // Uses >= so a hit beyond the target still finishes, but _isFinish stops any later
            // call from reaching this point.
            if (this._successHitNum >= targetCount)
            {
                if (isTV)
                {
                    UnBindTvButton();
                }

                this._isFinish = true;
                ChineseCharacterUtility.StartCor(RefSObject, ShowFinishCor());
            }
        }

        private IEnumerator ShowFinishCor()
        {
            yield return Coro.Wait(2F);
            Audio.Bgm.StopAll(false, true);
            // Stops the spawn coroutines from every round that have not finished yet.
            for (int i = 0; i < this._instanceCorList.Count; i++)
            {
                ChineseCharacterUtility.RemoveCor(this._instanceCorList[i]);
            }
            for (int i = 0; i < this._sunSpriteCtrlList.Count; i++)
            {
                // Skips entries whose transform compares as null, as Unity objects do once
                // destroyed; falling sprites destroy themselves below the threshold.
                if (null != this._sunSpriteCtrlList[i].transform)
                {
                    this._sunSpriteCtrlList[i].transform.DOScale(0F, 0.1F).SetLink(this._sunSpriteCtrlList[i].gameObject);
                }
            }
            for (int i = 0; i < this.spriteCtrls.Length; i++)
            {
                // Each lane controller's transform is moved to layer 0 before it is hidden.
                ChineseCharacterUtility.ChangeLayer(this.spriteCtrls[i].gameObject.transform, 0);
                this.spriteCtrls[i].Dis();
            }
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            yield return Coro.Wait(0.3f);
            // The talking sprite returns, now showing its stick, for the closing voice line.
            this.talkSunSpriteCom.ShowStick();
            this.talkSunSprite.transform.DOScale(2.3f, 0.3f).SetEase(Ease.Linear).SetLink(this.gameObject);
            yield return Coro.Wait(0.3f);
            this.talkSunSpriteCom.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x7530.seg/audio/voice/vxztian003.ogg").Length);
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            yield return Coro.Wait(0.3f);
            this.talkSunSprite.transform.DOScale(0f, 0.3f).SetEase(Ease.Linear).SetLink(this.gameObject);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            // The finish callback runs last, after the progress bar is hidden and the finish
            // effect is requested.
            this._finishCallBack?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The progress bar window opened during the intro is closed here, and the TV button
            // handler is removed on TV devices.
            AppCore.UI.Close(UIs.WndNormalBar);

            if (isTV)
            {
                UnBindTvButton();
            }
        }
    }
}
