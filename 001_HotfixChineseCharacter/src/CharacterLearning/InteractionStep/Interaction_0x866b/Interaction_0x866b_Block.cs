/*
 * Runs a firefly-collecting interaction step. Interaction_0x866b_Block loads its assets and five
 * reusable character-effect objects, plays an opening talk by the large glowworm, and then hands
 * control to CollectGlowwormControl. The Init callback it gives that control starts the closing
 * talk and Finish. CollectGlowwormControl first sends one guided little glowworm along a fixed
 * path; after the first tap it spawns waves between shuffled spawn-point groups under two rules,
 * switching rules by taps per round. Each tap counts toward targetHitCount, shows a character
 * effect and flies the worm to the collect point, and reaching the target ends the step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x866b
{
    public class Interaction_0x866b_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x866b_Block";
        public GlowwormControl glowworm;
        public CollectGlowwormControl collectControl;

        /// <summary>
        /// World position of the large glowworm, captured in StartTalk once it has appeared;
        /// EndTalk moves it back here after collecting.
        /// </summary>
        private Vector3 _oriWormPos;
        
        public Interaction_0x866b_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x866b_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }
        
        /// <summary>
        /// The base class loads the interaction prefab and the book page texture from these asset
        /// paths.
        /// </summary>
        protected override void SetInteractionInfo()
        {
            this._interactionPrefabPath = "z_0x866b.seg/prefab/interaction_0x866b.prefab";
            this._bookPageTexturePath = "z_0x866b.seg/texture/bookpage.png";
        }
        
        protected override void InitWidget()
        {
            base.InitWidget();
            this._interactionWidget = this.AddWidget<Interaction_0x866b_Widget>(this._interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Publishes the page item dictionary together with the widget's page items, after base
            // setup has created them.
            this.SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x866b().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before base.GetAudioReady so the base call runs with this step's audio type in
            // place.
            this._audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x866b.z_0x866b_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Attaches the glowworm and collect controls to the widget's FireFly and
            // CollectFireFly nodes. FindOutside gets the widget root because the collect point
            // path starts at FireFly, outside CollectFireFly's own hierarchy. The character
            // effects then load in the background.
            _isNeedInteractionCharacter = false;
            Interaction_0x866b_Widget pfy = this._interactionWidget as Interaction_0x866b_Widget;
            this.glowworm = this.AddWidget<GlowwormControl>(pfy.FireFly.transform);
            this.collectControl = this.AddWidget<CollectGlowwormControl>(pfy.CollectFireFly.transform);
            this.collectControl.FindOutside(pfy.transform);
            
            //加载特效预设
            LoadCharacterEffect();
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The opening talk runs as a coroutine owned by RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject ,StartTalk());
        }

        IEnumerator StartTalk()
        {
            this.glowworm.PlayIdle();
            this.glowworm.PlayLampEffect();
            this.glowworm.Show();
            yield return Coro.Wait(0.6f);
            // Read after the 0.6 second wait, so the saved position is where the worm rests once
            // shown.
            _oriWormPos = this.glowworm.WormTrans.position;
            this.glowworm.PlayTalk();
            // Waits for the voice clip's length, so the talk animation lasts exactly as long as
            // the clip.
            yield return Coro.Wait(Audio.Voice.Play("z_0x866b.seg/audio/voice/vxzchong001.ogg").Length);
            this.glowworm.PlayIdle();
            StartCollect();
        }

        void StartCollect()
        {
            // Guidance is switched on before Init and StartInteraction, so each run begins with
            // the single guided worm. Init must come first because it stores the finish callback
            // that EndTalk depends on.
            this.collectControl.isNeedGuide = true;
            this.collectControl.Init(this.glowworm, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject ,EndTalk());
            });
            this.collectControl.StartInteraction();
        }

        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.3f);
            // The camera returns over 0.7 seconds, and the worm goes back to its saved position
            // with the same 0.7. The 0.75 second wait lets both moves settle before the happy
            // animation.
            SendNotification("scenecameracmds_move_to_ori_point", 0.7f);
            this.glowworm.MoveTo(_oriWormPos, 1f ,0.7f);
            yield return Coro.Wait(0.75f);
            this.glowworm.PlayHappy();
            Audio.Sound.Play("z_0x866b.seg/audio/sound/sfxcgxzchong02501.ogg");
            yield return Coro.Wait(2.4f);
            this.glowworm.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x866b.seg/audio/voice/vxzchong002.ogg").Length);
            this.glowworm.PlayIdle();
            this.glowworm.Hide();
            // Finish is called one second after the finish effect is requested, once the glowworm
            // has been hidden.
            this.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1f);
            Finish();
        }

        async void LoadCharacterEffect()
        {
            // Fire-and-forget async load tied to this.Token. The Destroyed checks after each await
            // stop work when the block has been torn down in the meantime.
            var handle = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", this.Token);
            //播放生僻字的时候 冒出的提示文字
            if (Destroyed) return;
            Transform store = this._interactionTrans;
            // Five copies of the prefab act as a ring of effects that OnHitGlowworm cycles
            // through, one per tap.
            GameObject[] effectObj = new GameObject[5];
            for (int i = 0; i < effectObj.Length; i++)
            {
                GameObject effect = GameObject.Instantiate(handle.Result, store);
                CharacterEffectWidget characterEffectWidget = this.AddWidget<CharacterEffectWidget>(effect.transform);
                // Each copy shows this step's character in the 少位移字 style, recoloured yellow with
                // a white outline and scaled to 0.75.
                characterEffectWidget.GetCharacterEffect(this._character, CharacterEffectType.少位移字);
                //获取后修改 字体颜色 和 描边颜色
                characterEffectWidget.SetFaceColor(ColorType.黄色);
                characterEffectWidget.SetOutLineColor(Color.white);
                characterEffectWidget.transform.localScale = Vector3.one * 0.75f;
                // Spreads creation over frames with 100 ms gaps. SuppressCancellationThrow turns
                // cancellation into a normal return, and the next check then exits.
                await UniTask.Delay(100, false, PlayerLoopTiming.Update, this.Token).SuppressCancellationThrow();
                if (Destroyed) return;
                effectObj[i] = effect;
                effect = null;
            }
            // All copies start hidden; OnHitGlowworm activates each one at a tapped worm's
            // position.
            for (int i = 0; i < effectObj.Length; i++)
            {
                effectObj[i].SetActive(false);
            }

            // Handed over only after all five exist, so about half a second after InitInteraction.
            this.collectControl.characterEffects = effectObj;
        }
    }
    
    /// <summary>
    /// Drives the collecting phase: it spawns little glowworms, handles taps and collection, shows
    /// idle hints, updates the lamp and reports completion through the Init callback.
    /// </summary>
    public class CollectGlowwormControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Index 0 is the slow opening rule and index 1 the fast burst; _currentRuleIndex switches
        /// between them.
        /// </summary>
        public List<RunTypeGenerateRule> rules;
        
        private GlowwormControl _glowworm;
        private Action _finish;
        
        public Transform GlowwormWaitPoint { get; private set; }
        public Transform CollectPoint { get; private set; }
        public GameObject[] CollectShineEffects { get; private set; }
        /// <summary>
        /// Little glowworms currently in play. When it empties, OnGrowwormOut decides between
        /// finishing and starting a new round.
        /// </summary>
        private List<LittleGlowwormControl> _glowWromList = new List<LittleGlowwormControl>();
        public ItemPoolWidget littleGlowwormPool = null;
        public Transform NearCameraPoint { get; private set; }

        /// <summary>
        /// Each entry is one child of the first child transform and holds spawn points as its
        /// children. The list order is reshuffled during play.
        /// </summary>
        public List<Transform> generatePointParentList = new List<Transform>();

        //提示效果需要用到的内容
        public int targetHitCount = 8;
        /// <summary>
        /// Idle-hint coroutine, restarted on every tap so a hint appears only after 5 quiet
        /// seconds.
        /// </summary>
        private CoroutineID _waitToGuide;
        //生僻字需要用到的变量
        public GameObject[] characterEffects;
        /// <summary>
        /// Next slot in characterEffects; it wraps to 0 at the array end.
        /// </summary>
        private int _characterEffectIndex = 0;
        //提示需要布尔变量
        public bool isNeedGuide = true;
        //第一次需要点击的
        public Vector4 guidePath = new Vector4(1, 1, 0, 2);
        //控制尝试提前结束的时机
        private int _currentHitCount = 0;
        //本轮点击数量
        private int _thisRoundHitCount = 0;
        //规则相关变量 当前规则索引
        private int _currentRuleIndex = 0;
        //生成父节点的索引
        private int _generateParentIndex = 0;
        //生成协程
        private CoroutineID _generateCor;

        //如果需要 尝试提示提前结束
        private CoroutineID _tryToStopCor;
        
        //需要提示的小虫子
        private LittleGlowwormControl _hintWrom;

        /// <summary>
        /// Lazily cached EffectHolder for each of the three CollectShineEffects, used round-robin
        /// through _collectEffectIndex.
        /// </summary>
        private EffectHolder[] _collectEffectHolders;
        private int _collectEffectIndex;
        private XPI.Aud.PlayOptions _collectSoundPlayOption;
        
        /// <summary>
        /// On TV, the remote's Confirm button stands in for tapping a worm.
        /// </summary>
        private bool _isTv = false;
        
        protected override void Initialize()
        {
            base.Initialize();
            InitRule();
            // Spawn groups are the children of this widget's first child, in hierarchy order until
            // first shuffled.
            Transform waikuang = this.transform.GetChild(0);
            for (int i = 0; i < waikuang.childCount; i++)
            {
                generatePointParentList.Add(waikuang.GetChild(i));
            }
            this.littleGlowwormPool = this.AddWidget<ItemPoolWidget>(BaseView.FindObject("萤火虫池", transform).transform);
            _characterEffectIndex = 0;
            _collectEffectHolders = new EffectHolder[3];
            _collectEffectIndex = 0;

            _isTv = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Rule 0 spawns 3 worms every 3 s at speed 1 and gives way to rule 1 after 2 taps in a
        /// round. Rule 1 spawns 5 every 0.7 s at speed 1.4 and stops after 7 worms in total: a full
        /// wave of 5, then 2 more.
        /// </summary>
        private void InitRule()
        {
            rules = new List<RunTypeGenerateRule>();
            rules.Add(new RunTypeGenerateRule()
            {
                generateCount = 3,
                interval = 3f,
                speed = 1f,
                targetCount = 2
            });
            
            rules.Add(new RunTypeGenerateRule()
            {
                generateCount = 5,
                interval = 0.7f,
                speed = 1.4f,
                targetCount = 7
            });
        }
        public void Init(GlowwormControl glowworm ,Action finish)
        {
            _glowworm = glowworm;
            _finish = finish;
            // At most two collect sounds play at once; a third stops the earliest one.
            this._collectSoundPlayOption = new XPI.Aud.PlayOptions()
            {
                MaxNumAllowed = (short)2,
                MaxNumPlayStrategy = XPI.Aud.MaxNumPlayStrategy.StopEarliestSound,
            };
        }

        /// <summary>
        /// Starts the intro move and enables the prop camera. On TV it subscribes OnPress, which
        /// Finish and OnDispose remove again.
        /// </summary>
        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, GetReadyToGenerate());
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");

            if (_isTv)
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", this.OnPress);
            }
        }

        /// <summary>
        /// Confirm taps the paused hint worm if one is active. Otherwise it makes up to 50 random
        /// picks for a working worm, then falls back to a linear scan, so a working worm is found
        /// whenever one exists.
        /// </summary>
        private void OnPress(object buttonObj)
        {
            if (((Babybus.Evo.RemoteControl.RemoteControlButton)buttonObj) == Babybus.Evo.RemoteControl.RemoteControlButton.Confirm)
            {
                if (_hintWrom is not { isWork: true })
                {
                    if (_glowWromList.Count>0)
                    {
                        for (int i = 0; i < 50; i++)
                        {
                            int index = UnityEngine.Random.Range(0, _glowWromList.Count);
                            if (_glowWromList[index].isWork)
                            {
                                _glowWromList[index].OnPointerDown();
                                return;
                            }
                        }

                        for (int i = 0; i < _glowWromList.Count; i++)
                        {
                            if (_glowWromList[i].isWork)
                            {
                                _glowWromList[i].OnPointerDown();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    _hintWrom.OnPointerDown();
                }
            }
        }
        
        IEnumerator GetReadyToGenerate()
        {
            // The large glowworm moves to the wait point, taking that point's x scale, while the
            // camera moves to NearCameraPoint. Both take 1 second, matching the wait.
            _glowworm.MoveTo(GlowwormWaitPoint.position, GlowwormWaitPoint.localScale.x, 1f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 1f);
            yield return Coro.Wait(1f);
            if (isNeedGuide)
            {
                // With guidePath (1,1,0,2) the start is child 1 of group 1 and the end is child 2
                // of group 0. The worm flies only to the midpoint, where it waits for the first
                // tap.
                StartAndEndPointPair startAndEndPointPair = new StartAndEndPointPair()
                {
                    startPoint = generatePointParentList[(int)guidePath.x].GetChild((int)guidePath.y),
                    endPoint = generatePointParentList[(int)guidePath.z].GetChild((int)guidePath.w)
                };
                LittleGlowwormControl littleGlowworm = this.littleGlowwormPool.GetItemByType<LittleGlowwormControl>();
                littleGlowworm.Init(NearCameraPoint.position, OnHitGlowworm, OnGrowwormOut);
                littleGlowworm.SetStart(startAndEndPointPair.startPoint.position);
                littleGlowworm.FlyTo(startAndEndPointPair.startPoint.position + (startAndEndPointPair.endPoint.position - startAndEndPointPair.startPoint.position) * 0.5f, rules[_currentRuleIndex].speed);
                _glowWromList.Add(littleGlowworm);
            }
            else
            {
                // Without guidance, the groups are shuffled and wave generation starts at once.
                ChineseCharacterUtility.OutOfOrder(generatePointParentList);
                StartGenerate();
            }
        }

        void StartGenerate()
        {
            // Each start opens a new round: the round tap count resets and any running generator
            // is stopped, so only one Generate runs at a time.
            _thisRoundHitCount = 0;
            StopGenerate();
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject ,Generate());
        }
        void StopGenerate()
        {
            ChineseCharacterUtility.RemoveCor(_generateCor);
        }
        
        /// <summary>
        /// 循环生成
        /// </summary>
        IEnumerator Generate()
        {
            // Counts worms spawned under rule 1 across waves of this run. With 5 per wave and a
            // target of 7, the first wave spawns 5, and the second spawns 2 and then ends the
            // coroutine.
            int generateCount = 0;
            while (true)
            {
                List<StartAndEndPointPair> pairs = GetStartEndPair(rules[_currentRuleIndex].generateCount);
                for (int i = 0; i < pairs.Count; i++)
                {
                    LittleGlowwormControl littleGlowworm = this.littleGlowwormPool.GetItemByType<LittleGlowwormControl>();
                    littleGlowworm.Init(NearCameraPoint.position, OnHitGlowworm, OnGrowwormOut);
                    littleGlowworm.SetStart(pairs[i].startPoint.position);
                    // Regular worms fly the full start-to-end path with the current rule's speed;
                    // the true flag sets them apart from the guided worm's midpoint flight.
                    littleGlowworm.FlyTo(pairs[i].endPoint.position, rules[_currentRuleIndex].speed ,true);
                    _glowWromList.Add(littleGlowworm);
                    if (_currentRuleIndex == 1)
                    {
                        if (++generateCount>= rules[1].targetCount)
                        {
                            yield break;
                        }
                    }
                }

                // A non-positive interval makes a rule produce a single wave.
                if (rules[_currentRuleIndex].interval > 0)
                {
                    yield return Coro.Wait(rules[_currentRuleIndex].interval);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Builds up to cout start/end pairs. Each start is a random child of the next group in
        /// shuffled order, and each end is a random point from any other group. A segment already
        /// in the list, in either direction, is not used again.
        /// </summary>
        public List<StartAndEndPointPair> GetStartEndPair(int cout)
        {
            List<StartAndEndPointPair> list = new List<StartAndEndPointPair>();
            List<Transform> temp = new List<Transform>();
            StartAndEndPointPair startAndEndPointPair = null;
            bool isCollinear = false;
            while (list.Count < cout)
            {
                // When the group index runs past the end, the groups are reshuffled and walked
                // again. For example, with 4 groups and 3 pairs per wave, the second wave uses
                // index 3 and then starts a fresh shuffle.
                if (_generateParentIndex >= generatePointParentList.Count)
                {
                    ChineseCharacterUtility.OutOfOrder(generatePointParentList);
                    _generateParentIndex = 0;
                }

                startAndEndPointPair = new StartAndEndPointPair()
                {
                    startPoint =  generatePointParentList[_generateParentIndex].GetChild(Random.Range(0 , generatePointParentList[_generateParentIndex].childCount))
                };
                
                //没有重复的点 而且还不能与起点共线
                temp.Clear();
                for (int i = 0; i < generatePointParentList.Count; i++)
                {
                    if (i==_generateParentIndex) continue;
                    for (int j = 0; j < generatePointParentList[i].childCount; j++)
                    {
                        isCollinear = false;
                        for (int k = 0; k < list.Count; k++)
                        {
                            // Rejects the candidate if it would repeat an existing pair with this
                            // start, either as the same start and end or with the two swapped.
                            if ((list[k].startPoint == startAndEndPointPair.startPoint && generatePointParentList[i].GetChild(j) == list[k].endPoint) 
                                ||
                                (list[k].endPoint == startAndEndPointPair.startPoint && generatePointParentList[i].GetChild(j) == list[k].startPoint))
                            {
                                isCollinear = true;
                                break;
                            }
                        }

                        if (isCollinear == false)
                        {
                            temp.Add(generatePointParentList[i].GetChild(j));
                        }
                    }
                }
                
                // If no candidate remains, this group adds no pair, and the loop moves on to the
                // next group.
                if (temp.Count > 0)
                {
                    startAndEndPointPair.endPoint = temp[Random.Range(0, temp.Count)];
                    list.Add(startAndEndPointPair);
                }
                _generateParentIndex++;
            }
            return list;
        }
    
        /// <summary>
        /// Called by a little glowworm when it leaves: isCollect is true when it reached the
        /// collect point, and false when it flew off untapped.
        /// </summary>
        private void OnGrowwormOut(LittleGlowwormControl gw ,bool isCollect)
        {
            //小虫子飞出去 收集了
            //提示让小虫子飞出去
            if (isCollect)
            {
                gw.Recycle();
                _glowWromList.Remove(gw);

                // Shine effects are reused in rotation, 0, 1, 2, 0 and so on, caching each
                // EffectHolder on first use.
                if (null == _collectEffectHolders[_collectEffectIndex])
                {
                    _collectEffectHolders[_collectEffectIndex] = CollectShineEffects[_collectEffectIndex].GetComponent<EffectHolder>();
                }
                _collectEffectHolders[_collectEffectIndex].transform.position = CollectPoint.position;
                _collectEffectHolders[_collectEffectIndex].Play();
                _collectEffectIndex++;
                if (_collectEffectIndex>= CollectShineEffects.Length)
                {
                    _collectEffectIndex = 0;
                }
                
                // The lamp reflects _currentHitCount at collection time, with targetHitCount 8.
                // Counts 1 to 3 light 1 to 3 lights. At 4 the lamp changes and all lights go out.
                // Counts 5 to 7 change the lamp and light 2 to 4. At 8 or more, 4 lights show.
                if (_currentHitCount >= this.targetHitCount)
                {
                    _glowworm.ShowLampLight(4);
                }
                else if (_currentHitCount == this.targetHitCount/2)
                {
                    _glowworm.ChangeLamp();
                    _glowworm.HideAllLight();
                    Audio.Sound.Play("z_0x866b.seg/audio/sound/sfxcgxzchong02504.ogg");
                }
                else
                {
                    int tempCount = _currentHitCount;
                    if (tempCount>3)
                    {
                        tempCount -= 3;
                        //更换 灯笼 图片
                        _glowworm.ChangeLamp();
                        Audio.Sound.Play("z_0x866b.seg/audio/sound/sfxcgxzchong02504.ogg");
                    }
                    _glowworm.ShowLampLight(tempCount);
                }
                //吃到效果音
                Audio.Sound.Play("z_0x866b.seg/audio/sound/sfxcgxzchong02503.ogg");
            }
            else
            {
                // While guiding, the untapped worm is kept: a click hint appears at its position
                // and it faces the guide end point. Otherwise it is recycled.
                if (isNeedGuide)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide" , gw.GlowwormTrans.position);
                    gw.LookAt(generatePointParentList[(int)guidePath.z].GetChild((int)guidePath.w).position);
                }
                else
                {
                    gw.Recycle();
                    _glowWromList.Remove(gw);
                }
            }

            // With no worms left, reaching the target finishes the step. After a rule 1 burst,
            // play drops back to rule 0 for a new round; under rule 0 the generator is still
            // running.
            if (_glowWromList.Count <= 0)
            {
                if (_currentHitCount >= this.targetHitCount)
                {
                    this.Finish();
                }
                else
                {
                    if (_currentRuleIndex == 1)
                    {
                        _currentRuleIndex = 0;
                        this.StartGenerate();
                    }
                }
            }
        }

        /// <summary>
        /// Handles a tap. The first tap ends guidance and starts wave generation; every tap resets
        /// the idle hint, plays a character effect, sends the worm to the collect point and counts
        /// toward the round and the target.
        /// </summary>
        private void OnHitGlowworm(LittleGlowwormControl gw)
        {
            //先确定 是不是需要引导 需要的话 直接结束引导
            if (isNeedGuide)
            {
                isNeedGuide = false;
                ChineseCharacterUtility.OutOfOrder(generatePointParentList);
                this.StartGenerate();
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (_waitToGuide!=null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToGuide);
            }

            // A hint worm paused by ShowGuide starts moving again if a different worm was tapped.
            if (_hintWrom!=null && gw!=_hintWrom)
            {
                _hintWrom.UnpauseMove();
            }
            _waitToGuide = ChineseCharacterUtility.StartCor(RefSObject ,WaitToShowGuide());
            
            GameObject effect = characterEffects[_characterEffectIndex];
            _characterEffectIndex++;
            if (_characterEffectIndex >= characterEffects.Length)
            {
                _characterEffectIndex = 0;
            }

            // Turning the effect off and on again before showing it restarts it, even when this
            // slot was still showing.
            effect.SetActive(false);
            effect.transform.position = gw.GlowwormTrans.position;
            effect.SetActive(true);
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            gw.FlyToCollect(CollectPoint.position ,4);
            Audio.Sound.Play("z_0x866b.seg/audio/sound/sfxcgxzchong02502.ogg", this._collectSoundPlayOption);
            //统计 当前点击的值 如果够了就 结束本次活动
            _thisRoundHitCount++;
            this._currentHitCount++;
            // On reaching the target, generation stops and TryToStop is restarted, so Finish runs
            // 2.5 seconds after the last counted tap unless the empty-list path calls it first.
            if (_currentHitCount >= this.targetHitCount)
            {
                StopGenerate();
                ChineseCharacterUtility.RemoveCor(_tryToStopCor); 
                _tryToStopCor = ChineseCharacterUtility.StartCor(RefSObject ,TryToStop());
            }
            else
            {
                // Under rule 0, 2 taps in a round switch to rule 1; the wrap back to 0 only
                // applies if the rule list grows.
                if (_currentRuleIndex == 0 && _thisRoundHitCount >= rules[0].targetCount)
                {
                    StopGenerate();
                    _currentRuleIndex++;
                    if (_currentRuleIndex >= rules.Count)
                    {
                        _currentRuleIndex = 0;
                    }
                    this.StartGenerate();
                }
            }
        }
        
        /// <summary>
        /// After 5 seconds without a tap, it tries every 0.5 seconds until a worm can be hinted.
        /// </summary>
        IEnumerator WaitToShowGuide()
        {
            yield return Coro.Wait(5f);
            while (!ShowGuide())
            {
                yield return Coro.Wait(0.5f);
            }
        }

        /// <summary>
        /// Picks the first worm inside the world box x in [-1.24, 1.6], y in [1.1, 2.8], pauses it
        /// and shows a click hint on it. It returns false, with no hint worm, when none is inside.
        /// </summary>
        private bool ShowGuide()
        {
            _hintWrom = null;
            Vector3 pos= Vector3.zero;
            for (int i = 0; i < this._glowWromList.Count; i++)
            {
                pos = this._glowWromList[i].GlowwormTrans.transform.position;
                if (pos.x >= -1.24f && pos.x <= 1.6f && pos.y >= 1.1f && pos.y <= 2.8f)
                {
                    _hintWrom = this._glowWromList[i];
                    _hintWrom.PauseMove();
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide" ,_hintWrom.GlowwormTrans.transform.position);
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// The _finish check skips the call when Finish has already run.
        /// </summary>
        IEnumerator TryToStop()
        {
            yield return Coro.Wait(2.5f);
            if (this._finish != null)
            {
                this.Finish();
            }
        }
        /// <summary>
        /// Stops the hint and stop coroutines and disables the prop camera. It then invokes the
        /// callback once; clearing _finish keeps later calls from invoking it again.
        /// </summary>
        void Finish()
        {
            if (_waitToGuide!=null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToGuide);
            }

            ChineseCharacterUtility.RemoveCor(_tryToStopCor);
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            _finish?.Invoke();
            _finish = null;

            if (_isTv)
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", this.OnPress);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Disposal also turns off the prop camera and the TV subscription, covering teardown
            // before Finish runs.
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            if (_isTv)
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", this.OnPress);
            }
        }

        #region Find Object

        protected CollectGlowwormControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Looks up the wait point, the near camera point and the three shine effects by name under
        /// this widget.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            GlowwormWaitPoint = BaseView.FindObject("大萤火虫点", transform).transform;
            NearCameraPoint = BaseView.FindObject("近景镜头", transform).transform;
            CollectShineEffects = new GameObject[3];
            CollectShineEffects[0] = BaseView.FindObject("反馈特效", transform);
            CollectShineEffects[1] = BaseView.FindObject("反馈特效1", transform);
            CollectShineEffects[2] = BaseView.FindObject("反馈特效2", transform);
        }

        public void FindOutside(Transform outParent)
        {
            // The collect point sits deep in the large glowworm's bone chain, so the effects and
            // collection follow the animated lamp.
            CollectPoint = BaseView.FindObject("FireFly/大萤火虫_花灯_NOani_0/dl_point003/dl_Bone001/dl_Bone002/dl_Point004/收集点", outParent)
                .transform;
        }
        #endregion
        
        
        #region 2024年8月22日

        /// <summary>
        /// One flight path for a little glowworm, between points in two different spawn groups.
        /// </summary>
        public class StartAndEndPointPair
        {
            public Transform startPoint;
            public Transform endPoint;
        }
        /// <summary>
        /// Wave settings: worms per wave, flight speed, seconds between waves, and a rule-specific
        /// target.
        /// </summary>
        public class RunTypeGenerateRule
        {
            public int generateCount;
            public float speed;
            public float interval;
            public int targetCount;
        }
        
        #endregion
    }
}
