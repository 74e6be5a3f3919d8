/*
 * Runs a ring-throwing round. The player swipes a swimming ring upward and it flies along a path;
 * a sprite that reports the ring through OnSpriteGetRing counts as a hit, and a sprite that
 * reaches the end of its path jumps into the water as a miss. Callers use SetMuElfs, then Init,
 * then StartInteraction, because Init needs the sprites that SetMuElfs creates. The first hit
 * starts the GenerateSprite coroutine, which spawns sprites at the current rule's pace, and
 * PlayGetRing moves through the rules until every target is met. Hits and misses share rightCount
 * and wrongCount, which slow spawning after misses, and the final hit calls the finish callback
 * once its fly-to-progress-bar animation ends.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.AppCore;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine.Timeline;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c
{
    public class PutSwimRingOnSpriteControl : BaseWidgetWithSObject
    {
        #region 参数
        public Transform ApplyRingPoint { get;private set; }
        public Transform SpriteOutPoint { get; private set; }
        public Transform CameraPoint { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject FallIntoWaterWithRingEffect { get; private set; }
        public GameObject FallIntoWaterEffect { get; private set; }
        public GameObject RingEffect { get; private set; }
        public GameObject Pointer { get; private set; }
        public SpriteRenderer SpriteRD { get; private set; }

        /// <summary>
        /// Pause that GenerateSprite inserts before the next sprite once the first rule is met.
        /// </summary>
        [Header("阶段切换间隔")]
        public float duration = 0.8f;
       
        /// <summary>
        /// Delay between a ring being thrown and the next ring appearing at ApplyRingPoint.
        /// </summary>
        public float applySwimRintInterval = 0.3f;
        /// <summary>
        /// True until the first ring is thrown. While it is set, StartInteraction shows the drag
        /// guide, and the first throw hides that guide instead of stopping the audio hint.
        /// </summary>
        public bool isNeedGuide = true;

        public List<MuSpriteChangeToBenRule> rules;
        public Color hintColor = Color.yellow;

        public SwimRingItem[] rings;
        public  MuChangeToBenSprite[] sprites;
        public Transform[] allSpritePathPoints;
        /// <summary>
        /// wrongCount rises each time a sprite falls into the water, and GenerateSprite caps it at
        /// 2. rightCount counts hits since the last fall, and two such hits clear wrongCount.
        /// </summary>
        public int wrongCount;
        public int rightCount;
        bool _isUpLevel;
        bool _isGuideSpritePass;
        /// <summary>
        /// Starts at 1, so GenerateSprite spawns sprites[1] first and then cycles through all five.
        /// </summary>
        int _currentSpriteIndex = 1;
        /// <summary>
        /// Hits counted toward the current rule; the first hit, which starts the generator, is not
        /// counted.
        /// </summary>
        int _currentPutOnCount;
        int _currentRingIndex;
        int _currentRuleIndex;
        bool _isFinish;
        Vector3[] _wps;
        Vector3[] _jumpWps ;
        List<MuChangeToBenSprite> _currentSprites = new List<MuChangeToBenSprite>();
        Action<MuChangeToBenSprite> _finish;
        private List<int> _spriteTypeList = new List<int>();
        private int _spriteTypeIndex = 0;
        bool _isPointerHint;
        private AudioHintManagerWidget _audioHintManager;

        #endregion
        /// <summary>
        /// Total hits needed to finish: the sum of the rule targets plus one for the first hit,
        /// which counts toward no rule. With the two rules from Initialize this is 1 + 2 + 1 = 4.
        /// </summary>
        public int GetTargetCount()
        {
            int count = 0;
            for (int i = 0; i < rules.Count; i++)
            {
                count += rules[i].targetCount;
            }
            return count + 1;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Replaces any rules list set beforehand. The first rule needs one hit and spawns a
            // sprite every 3.5 s; the second needs two hits and spawns every 2.5 s; in both, a
            // sprite walks its path in 4 s.
            rules = new List<MuSpriteChangeToBenRule>();
            rules.Add(new MuSpriteChangeToBenRule() { interval = 3.5f, duration = 4f, targetCount = 1 });
            rules.Add(new MuSpriteChangeToBenRule() { interval = 2.5f, duration = 4f, targetCount = 2 });

            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Must run before Init, which calls InitSprite on all five entries. It takes the first
        /// five children of trans, so fewer children make GetChild throw.
        /// </summary>
        public MuChangeToBenSprite SetMuElfs(Transform trans, string character)
        {
            sprites = new MuChangeToBenSprite[5];
            for (int i = 0; i < 5; i++)
            {
                sprites[i] = AddWidget<MuChangeToBenSprite>(trans.GetChild(i));
            }

            LoadCharacterEffect(character);
            return sprites[0];
        }

        /// <summary>
        /// Activates the holder while building the effect and deactivates it afterwards, so the
        /// effect stays hidden until PlayGetRing shows it. The prefab load blocks on Result.
        /// </summary>
        void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            var effect = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            var characterEffectGO = Object.Instantiate(effect, CharacterEffect.transform);
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffectGO.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            characterEffectWidget.SetFaceColor(ColorType.黄色);
            characterEffectWidget.SetOutLineColor(ColorType.红色);
            CharacterEffect.SetActive(false);
        }
        /// <summary>
        /// Rebuilds rings from the first four children of this transform's first child. Each ring's
        /// type is its child index, which PlayGetRing later matches against the index a sprite
        /// reports. On TV, rings accept a release without a swipe.
        /// </summary>
        public void Init(Action<MuChangeToBenSprite> finish)
        {
            _finish = finish;
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(this.transform);
            ChineseCharacterUtility.OutOfOrder(rings);
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            rings = new SwimRingItem[4];
            for (int i = 0; i < 4; i++)
            {
                rings[i] = AddWidget<SwimRingItem>(transform.GetChild(0).GetChild(i));
                _cam = sceneCameraProxy.mainCameraWidget.Self_Camera;
                rings[i].InitRing(i, _cam, OnDragRingUp, () =>
                {

                });
                rings[i].isIgnoreDis = _isTV;
            }
            for (int i = 0; i < 5; i++)
            {
                sprites[i].InitSprite(OnSpriteGetRing,CheckHint);
            }
            // Seven walk points from the first path parent and two from the second fill the nine
            // entries.
            allSpritePathPoints = new Transform[9];
            Transform moveParent = this.transform.Find("木精灵移动路径");
            Transform jumpParent = this.transform.Find("木精灵跳水路径");
            for (int i = 0; i < 9; i++)
            {
                if (i<7)
                {
                    allSpritePathPoints[i] = moveParent.GetChild(i);
                }
                else
                {
                    allSpritePathPoints[i] = jumpParent.GetChild(i - 7);
                }
                
            }
            // The walk path uses the first seven points (length 9 - 2).
            _wps = new Vector3[allSpritePathPoints.Length-2];
            for (int i = 0; i < _wps.Length; i++)
            {
                _wps[i] = allSpritePathPoints[i].position;
            }

            // Takes the last three points: i = 2 reads index 8, i = 1 reads index 7 and i = 0
            // reads index 6, so the jump starts where the walk ends.
            _jumpWps = new Vector3[3];//木精灵跳水路径
            for (int i = 2; i >=0; i--)
            {
                _jumpWps[i] = allSpritePathPoints[allSpritePathPoints.Length - (3 - i)].position;
            }
            
            // Colour types 0 to 3 in shuffled order; GenerateSprite uses one per spawned sprite.
            for (int i = 0; i < 4; i++)
            {
                _spriteTypeList.Add(i);
            }
            ChineseCharacterUtility.OutOfOrder(_spriteTypeList);
  
            _tailEffect = CharacterEffect.GetComponent<App.Main.EffectHolder>();
        }

        public void MoveCamera()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",CameraPoint,0.3f);
        }

        /// <summary>
        /// Shows the first ring, then plays the voice prompt after 0.3 s. While guidance is still
        /// needed, TV builds hook Update so a button press can throw the ring, and other builds
        /// show the drag guide.
        /// </summary>
        public void StartInteraction()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            ApplyRing();
            rings[_currentRingIndex].SetInteractable(false);
            WaitToFireAciton(0.3f, () =>
            {
                Audio.Voice.Play("z_0x672c.seg/audio/voice/vxzben002.ogg");
                if (isNeedGuide)
                {
                    rings[_currentRingIndex].SetInteractable(true);
                    if (_isTV)
                    {
                        gameObject.HandleUpdateEvent(Update);
                        return;
                    }
                    ShowGuide();
                }
            });
            
        }

        /// <summary>
        /// Shows the ring at _currentRingIndex and records it as _currentRing; its effects, pointer
        /// and TV binding appear only when its entry tween completes. The index then advances, and
        /// after the fourth ring the array is reshuffled. If the shuffle puts the ring just shown
        /// first, that ring is swapped to the end so the same ring never appears twice in a row:
        /// with A, B, C, D just shown, a shuffle of D, A, C, B becomes B, A, C, D.
        /// </summary>
        void ApplyRing()
        {
            var curRing = rings[_currentRingIndex];
            curRing.Show(ApplyRingPoint.position, () =>
            {
                RingEffect.SetActive(true);
                SpriteRD.color = Color.white;
                Pointer.SetActive(true);
                BindTVButton(curRing.gameObject);
            });
            _currentRingIndex++;
            if (_currentRingIndex>=rings.Length)
            {
                var lastRing= rings[_currentRingIndex-1];
                ChineseCharacterUtility.OutOfOrder(rings);
                if (rings[0]== lastRing)
                {
                    rings[0] = rings[_currentRingIndex - 1];
                    rings[_currentRingIndex - 1] = lastRing;
                }
                _currentRingIndex = 0;
            }
            _currentRing = curRing;
        }

        /// <summary>
        /// Maps ApplyRingPoint from the scene camera through screen space into the UI camera's
        /// world space and flattens z. It then drags the guide 120 units straight up, matching the
        /// upward swipe SwimRingItem waits for.
        /// </summary>
        void ShowGuide()
        {
            var startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(ApplyRingPoint.position));
            startPos.z = 0;
            var endPos = startPos + Vector3.up * 120;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, true);
        }
        /// <summary>
        /// Each sprite calls this with a flag for whether it reports being in its area.
        /// _isPointerHint limits colour writes to actual changes, switching the arrow between
        /// hintColor and white.
        /// </summary>
        void CheckHint(bool isInArea)
        {
            if (isInArea)
            {
                if (!_isPointerHint)
                {
                    SpriteRD.color = hintColor;
                    _isPointerHint = true;
                }
            }
            else
            {
                if (_isPointerHint == true)
                {
                    SpriteRD.color = Color.white;
                    _isPointerHint = false;
                }
            }
        }
        /// <summary>
        /// Clearing _currentRing first stops the TV Update handler from throwing the same ring
        /// twice. The next ring is scheduled after applySwimRintInterval, and _isFinish is checked
        /// again when that timer fires because the last hit can end the round during the wait.
        /// </summary>
        void OnDragRingUp(SwimRingItem ring)
        {
            _currentRing = null;

            if (isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                isNeedGuide = false;
            }
            else
                _audioHintManager.StopHint();
            RingEffect.SetActive(false);
            Pointer.SetActive(false);
            ring.PlayPath();

            if (!_isFinish)
            {
                WaitToFireAciton(applySwimRintInterval, () =>
                {
                    if (_isFinish) return;
                    ApplyRing();
                    _audioHintManager.StartHint("z_0x672c.seg/audio/voice/vxzben002.ogg");
                });
            }
            UnbindTVButton(ring.gameObject);
        }

        void OnSpriteGetRing(MuChangeToBenSprite sprite, int index)
        {
            RefSObject.StartCor(PlayGetRing(sprite,index));
        }
        /// <summary>
        /// Uses the ring whose type equals index, or rings[0] if none matches. After a 0.6 s pause
        /// it counts the hit, replays the character effect above the sprite and sends it toward the
        /// progress bar. The first hit starts GenerateSprite; later hits count toward the current
        /// rule, and meeting its target moves to the next rule. With the default rules, hit 1
        /// starts the generator, hit 2 meets rule 0 and sets _isUpLevel, and hits 3 and 4 meet rule
        /// 1 and end the round.
        /// </summary>
        IEnumerator PlayGetRing(MuChangeToBenSprite sprite,int index)
        {
            SwimRingItem curRing = rings[0];
            if (rings.Length >= 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (rings[i].type==index)
                    {
                        curRing = rings[i];
                        break;
                    }
                }
            }
            curRing.HitSprite();
            sprite.ShowRing(curRing.type);
            sprite.PauseMove();
            yield return Coro.Wait(0.6f);
            rightCount++;
            if (rightCount >= 2)
            {
                wrongCount = 0;
            }
            CharacterEffect.SetActive(false);
            // The transform and animator are looked up once and cached, and the layer change
            // happens only on that first pass.
            if (null == _characterEffectAnim)
            {
                _characterEffectTransform = CharacterEffect.transform;
                _characterEffectAnim = _characterEffectTransform.GetComponentInChildren<Animator>();
                _characterEffectTransform.ChangeLayer(13);
            }
            _characterEffectAnim.gameObject.SetActive(true);
            _characterEffectAnim.enabled = true;
            _characterEffectTransform.DOKill();
            // Scale and position are reset because PlayFlyToProgressBar leaves the effect shrunk
            // at the progress bar.
            _characterEffectTransform.localScale = Vector3.one;
            _characterEffectTransform.position = sprite.Sprite.position + new Vector3(0, 0.6f, -0.3f);
            _tailEffect.Hide();
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            if (!_isGuideSpritePass)
            {
                _isGuideSpritePass = true;
                // The coroutine id is kept so the generator can be stopped when the last rule is
                // met.
                _cor = RefSObject.StartCor(GenerateSprite());
            }
            else
            {
                _currentPutOnCount++;
            }
            RefSObject.StartCor(PlayFlyToProgressBar(_characterEffectTransform, _characterEffectAnim, sprite));
            if (_currentRuleIndex>=0 && _currentRuleIndex <rules.Count && _currentPutOnCount >= rules[_currentRuleIndex].targetCount)
            {
                _currentPutOnCount = 0;
                _currentRuleIndex++;
                // Past the last rule the round ends. Spawning stops and every ring is hidden. The
                // hitting sprite stays in idle, while all other live sprites are stopped, hidden
                // and reset. _isFinish then lets PlayFlyToProgressBar call Finish.
                if (_currentRuleIndex>=rules.Count)
                {

                    if (_cor!=null)
                    {
                        ChineseCharacterUtility.RemoveCor(_cor);
                    }
                    RingEffect.SetActive(false);
                    Pointer.SetActive(false);
                    for (int i = 0; i < rings.Length; i++)
                    {
                        rings[i].Hide();
                    }
                    sprite.StopMove();
                    sprite.PlayIdle();
                    CharacterEffect.SetActive(false);
                    _isFinish = true;
                    if (_isTV)
                    {
                        Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
                    }

                    for (int i = 0; i < _currentSprites.Count; i++)
                    {
                        if (_currentSprites[i] != sprite)
                        {
                            _currentSprites[i].StopMove();
                            _currentSprites[i].gameObject.SetActive(false);
                            _currentSprites[i].ResetSprite();
                        }
                    }
                    _audioHintManager.StopHint();
                }
                else
                {
                    sprite.StopMove();
                    sprite.gameObject.SetActive(false);
                    sprite.ResetSprite();
                }
                // Only the step into the second rule sets _isUpLevel, which gives one pause of
                // duration seconds before the faster spawning begins.
                if (_currentRuleIndex == 1)
                {
                    _isUpLevel = true;
                }
            }
            else
            {
                // A hit that does not complete a rule, including the first hit: the sprite is
                // hidden and reset so GenerateSprite can reuse it.
                sprite.StopMove();
                sprite.gameObject.SetActive(false);
                sprite.ResetSprite();
            }

        }
        /// <summary>
        /// Flies the character effect to the progress bar icon over 0.5 s while shrinking it to
        /// 0.3, then updates the bar. If the round has ended by the final wait, it unhooks the TV
        /// Update and calls Finish. Several of these coroutines can reach that point, but Finish
        /// passes the callback on only once.
        /// </summary>
        IEnumerator PlayFlyToProgressBar(Transform characterT,Animator anim,MuChangeToBenSprite sprite)
        {
            yield return Coro.Wait(0.4f);
            anim.enabled = false;
            var barIconPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos();
            var cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            var camT = cam.transform;
            // Depth is the camera-to-effect vector projected on the camera's forward axis. Using
            // it as z places the target on the effect's own depth plane, so the flight moves
            // across the screen without changing depth.
            var position = characterT.position - camT.position;
            var zValue = Vector3.Project(position, camT.forward);
            barIconPos = new Vector3(barIconPos.x, barIconPos.y, zValue.magnitude);
            Vector3 worldPos3D = cam.ScreenToWorldPoint(barIconPos);
            _tailEffect.Show();
            characterT.DOMove(worldPos3D, 0.5f).SetLink(characterT.gameObject);
            characterT.DOScale(0.3f,0.5f).SetLink(characterT.gameObject);
            Audio.Sound.Play("z_0x672c.seg/audio/sound/sfxcgxzben05206.ogg");
            yield return Coro.Wait(0.5f);
            anim.gameObject.SetActive(false);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            yield return Coro.Wait(0.5f);
            if (_isFinish)
            {
                if (_isTV)
                    gameObject.UnHandleUpdateEvent(Update);
                Finish(sprite);
            }

        }

        /// <summary>
        /// Spawns one sprite per pass until the rules run out. Each sprite drops from
        /// SpriteOutPoint to the first path point, walks the seven walk points in the rule's
        /// duration, then jumps along the three jump points in 0.65 s. Reaching the end of the jump
        /// counts as a miss.
        /// </summary>
        IEnumerator GenerateSprite()
        {
            while (true)
            {
                if (_currentRuleIndex>=rules.Count)
                {
                    yield break;
                }
                if (_isUpLevel)
                {
                    yield return Coro.Wait(duration);
                    _isUpLevel = false;
                }

                float curDuration = rules[_currentRuleIndex].duration;
                var sprite = sprites[_currentSpriteIndex];
                sprite.SetColor(_spriteTypeList[_spriteTypeIndex]);
                _spriteTypeIndex++;
                // Uses the same no-repeat reshuffle as ApplyRing, so two sprites in a row never
                // share a colour type.
                if (_spriteTypeIndex >= _spriteTypeList.Count)
                {
                    var lastIndex = _spriteTypeList[_spriteTypeIndex-1];
                    ChineseCharacterUtility.OutOfOrder(_spriteTypeList);
                    if (lastIndex == _spriteTypeList[0])
                    {
                        _spriteTypeList[0] = _spriteTypeList[_spriteTypeIndex - 1];
                        _spriteTypeList[_spriteTypeIndex - 1] = lastIndex;
                    }
                    _spriteTypeIndex = 0;
                }              
                // The fall takes 28% of the walk time, capped at 0.5 s: with the 4 s rules, 1.12 s
                // becomes 0.5 s.
                float fallDutation = curDuration * 0.28f;
                if (fallDutation>0.5f)
                {
                    fallDutation = 0.5f;
                }
                // Remove followed by Add keeps one entry per sprite and moves a reused sprite to
                // the end.
                _currentSprites.Remove(sprite);
                _currentSprites.Add(sprite);
                sprite.HideAllRings();
                sprite.PlayFall();
                sprite.SetPosition(SpriteOutPoint.position);
                sprite.FallFromTo(SpriteOutPoint.position, allSpritePathPoints[0].position, fallDutation, (a)=>
                {
                    // Sprites that land after the round ends do not start walking.
                    if(_currentRuleIndex>=rules.Count)
                    {
                        return;
                    } 
                    sprite.PlayWalk();
                    sprite.PlayPath(_wps, curDuration, (b)=>
                    {
                        sprite.PlayJump();
                        sprite.PlayPath(_jumpWps, 0.65f, (s)=> {
                            s.IntoWater();
                            // A miss resets the hit streak and raises wrongCount. The water effect
                            // is switched off and then on so that an effect already active is
                            // enabled again.
                            rightCount = 0;
                            wrongCount++;
                            FallIntoWaterEffect.SetActive(false);
                            FallIntoWaterEffect.SetActive(true);

                            Audio.Sound.Play("z_0x672c.seg/audio/sound/sfxcgxzben05205.ogg");
                            _currentSprites.Remove(s);
                        }, true);
                    },false);
                });
                _currentSpriteIndex++;
                if (_currentSpriteIndex >= sprites.Length)
                {
                    _currentSpriteIndex = 0;
                }
                // After two misses, the wait is pinned to the first rule's interval and wrongCount
                // is held at 2 until two hits in a row clear it. In the second rule, for example,
                // the gap grows from 2.5 s to 3.5 s.
                float minInterval = rules[_currentRuleIndex].interval;
                if (wrongCount>=2)
                {
                    wrongCount = 2;
                    minInterval = rules[0].interval;
                }
                yield return Coro.Wait(minInterval);
                // If the sprite got a ring during the wait, the next spawn is delayed by another
                // 0.8 s.
                if (sprite.isGetRing)
                {
                    yield return Coro.Wait(0.8f);
                }
            }
        }
        /// <summary>
        /// Clears the callback after calling it, so later calls do nothing.
        /// </summary>
        void Finish(MuChangeToBenSprite s)
        {
            _finish?.Invoke(s);
            _finish = null;
        }

        /// <summary>
        /// Runs ac after d seconds on RefSObject's coroutine runner and returns that coroutine's
        /// id.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID WaitToFireAciton(float d, System.Action ac)
        {
            return RefSObject.StartCor(WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, System.Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        /// <summary>
        /// Stops every coroutine started through RefSObject, including pending rings and the
        /// generator, then removes TV bindings and unhooks Update.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            RefSObject.RemoveAllCor();
            UnbindTVButton();
            if (gameObject != null)
            {
                gameObject.UnHandleUpdateEvent(Update);
            }
        }

        #region 电视端部分
        /// <summary>
        /// TV only: registers the ring with the remote control manifest and makes it the default
        /// selection.
        /// </summary>
        private void BindTVButton(GameObject obj)
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, obj);
                SetDefaultButton(obj);
            }
        }
        /// <summary>
        /// Removes all four rings in one notification, and only if a ring was bound.
        /// </summary>
        private void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                List<GameObject> objs = new List<GameObject>();
                for (int i = 0; i < rings.Length; i++)
                {
                    objs.Add(rings[i].gameObject);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, objs.ToArray());
            }
        }
        private void UnbindTVButton(GameObject itemObj)
        {
            if (_isTV && _isBindTVButton)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }
        void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }
        /// <summary>
        /// Hooked only on TV. Pressing mouse button 0 while the shown ring is draggable calls that
        /// ring's OnUp directly, and because TV rings ignore swipe distance, this throws the ring.
        /// </summary>
        void Update()
        {

            if (Input.GetMouseButtonDown(0) && _currentRing != null && _currentRing.drag.enabled)
            {
                _currentRing.OnUp(_currentRing.drag);
            }
        }
        #endregion
        #region 临时数据
        private bool _isTV;
        private bool _isBindTVButton;
        /// <summary>
        /// The ring waiting to be thrown; ApplyRing sets it and OnDragRingUp clears it.
        /// </summary>
        private SwimRingItem _currentRing;
        private Camera _cam;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _cor;
        private Transform _characterEffectTransform;
        private Animator _characterEffectAnim;
        private App.Main.EffectHolder _tailEffect;
        #endregion

        protected PutSwimRingOnSpriteControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds scene objects by fixed child paths under this transform; the other methods use
        /// these results without null checks.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            ApplyRingPoint = BaseView.FindObject(@"游泳圈展示点", transform).transform;
            SpriteOutPoint = BaseView.FindObject(@"木精灵屏幕外点", transform).transform;
            CameraPoint = BaseView.FindObject(@"互动镜头", transform).transform;
            CharacterEffect = BaseView.FindObject(@"本字重叠效果", transform);
            FallIntoWaterEffect = BaseView.FindObject(@"木精灵跳水特效", transform);
            RingEffect = BaseView.FindObject(@"游泳圈展示点/p/转圈效果", transform);
            Pointer = BaseView.FindObject(@"提示 (1)", transform);
            SpriteRD = BaseView.FindObject(@"提示 (1)/箭头", transform).GetComponent<SpriteRenderer>();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
