/*
 * Runs a handwriting interaction in which a sprite eats a cake of up to three floors once the
 * character is written. SetGameParameter creates the MakeCakeMgrWidget and the three eat anchors.
 * Init then resets the per-round state and starts InitGame, which loads the manager's sprites,
 * this widget's textures and effect prefabs, and hands the flavor list to InitManager. That
 * callback runs StartGame. While strokes are written, WriteTrueFeedback reacts to each stroke and
 * PlayFeedback passes the fly-to-table move to the manager. PlayFinishFeedback runs SpriteEatShow,
 * which picks the animation, effects and cake-hiding coroutine from the manager's floor count;
 * stored coroutine IDs let each restart, and Skip, stop earlier runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using static XPI.Aud;
using static XPI.Res;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;
using Cysharp.Threading.Tasks;
using System;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;


namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_MakeCakeWidget : WriteInteractionBaseWidget
    {
        /// <summary>
        /// Root of the manager hierarchy, found in InitFinder. SetGameParameter attaches
        /// MakeCakeMgrWidget to it, so InitFinder has to run first.
        /// </summary>
        public GameObject InteractionMgr { get; private set; }
        public MakeCakeMgrWidget mgrWidget;
        /// <summary>
        /// EatPos, EatPos1 and EatPos2 are the per-floor anchors. SetGameParameter packs them into
        /// _eatPos in that order.
        /// </summary>
        public GameObject EatPos { get; private set; }
        public GameObject EatPos1 { get; private set; }

        public GameObject EatPos2 { get; private set; }
        /// <summary>
        /// Slot floorNum - 1 is the anchor for a cake of floorNum floors, so GetFloorNum must
        /// return 1 to 3 wherever this array is indexed.
        /// </summary>
        private Transform[] _eatPos;

        /// <summary>
        /// Assigned in LoadUseEffect. Instantiated only once, in the two-floor branch of
        /// SpriteEatShow, and reused after that.
        /// </summary>
        public GameObject burpEFPrefab;
        /// <summary>
        /// Three entries each, one per floor count, filled in LoadUseEffect and read in
        /// GetPlayEatEffect at floorNum - 1.
        /// </summary>
        public GameObject[] eatCakeEFPrefab;
        public GameObject[] eatDebrisEFPrefab;
        /// <summary>
        /// PlayEatEF indexes this with the integer value of a FlavorType, so every flavor the
        /// manager returns must cast into 0..4.
        /// </summary>
        public Texture[] cakeTexs;

        /// <summary>
        /// _burpEF is created once. _eatEffect and _eatDebrisEffect are replaced by fresh instances
        /// on every GetPlayEatEffect call, and PlayEatEF and Skip act on the latest pair.
        /// </summary>
        private GameObject _burpEF;
        private GameObject _eatEffect;
        private GameObject _eatDebrisEffect;

        /// <summary>
        /// Private copy filled by SetFlavorTypeList and passed to InitManager once InitGame's loads
        /// finish.
        /// </summary>
        private List<FlavorType> _flavorTypes = new List<FlavorType>();
        /// <summary>
        /// Each of these three IDs is removed before its coroutine is started again, and Skip
        /// removes all three, so a restart never leaves two copies running.
        /// </summary>
        ILRuntime.Redstone.ILRSCoroutine.CoroutineID _eatCor;
        ILRuntime.Redstone.ILRSCoroutine.CoroutineID _hideCakeCor;
        ILRuntime.Redstone.ILRSCoroutine.CoroutineID _startGameCor;
        /// <summary>
        /// Set while a stroke reaction plays. It blocks further reactions until the delayed
        /// callback in WriteTrueFeedback clears it.
        /// </summary>
        bool _isWriteFeedBack;
        private float _appearTime;
        /// <summary>
        /// Set once eating starts, so a pending stroke-reaction callback does not switch the sprite
        /// back to Fly in the middle of the eat show.
        /// </summary>
        private bool _isStartEat;
        /// <summary>
        /// Found under the sprite prefab in Init; the eat effect is parented here so it follows the
        /// mouth.
        /// </summary>
        private Transform _mouth;
        private W_MakeCakeProxy _cakeProxy;
        /// <summary>
        /// Correct strokes so far in this round, compared with _totalStrokeCount in
        /// WriteTrueFeedback.
        /// </summary>
        private int _currentStroke;
        /// <summary>
        /// Shared work list for the hide coroutines. SetHideCake clears it, and each coroutine
        /// refills it floor by floor.
        /// </summary>
        private List<Transform> _cakeTfs = new List<Transform>();
        protected W_MakeCakeWidget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// Paths are resolved relative to this widget's transform and must match the prefab
        /// hierarchy. SetGameParameter dereferences all four results.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            InteractionMgr = BaseView.FindObject("写字拼蛋糕", transform);
            EatPos = BaseView.FindObject("SpritePoint/EatPos", transform);
            EatPos1 = BaseView.FindObject("SpritePoint/EatPos (1)", transform);
            EatPos2 = BaseView.FindObject("SpritePoint/EatPos (2)", transform);
        }
        protected override List<string> GetAllAudioClip()
        {
            // Combines the segment's generated sound-key list and voice-key list into one list.
            List<string> audios = new List<string>();
            audios.AddRange(ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep.writestep_makecake_seg.audio.sound.all);
            audios.AddRange(ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep.writestep_makecake_seg.audio.voice.all);
            return audios;
        }
        /// <summary>
        /// Sets the interaction type and the two candidate sprite names, and creates the manager
        /// widget on InteractionMgr.
        /// </summary>
        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.MakeCake;
            _spriteNameList = new List<string>() { "小嘀嗒", "腓腓" };
            mgrWidget = AddWidget<MakeCakeMgrWidget>(InteractionMgr.transform);
            // The array order sets the floor mapping: one floor uses EatPos, two floors use EatPos
            // (1), three floors use EatPos (2).
            _eatPos = new Transform[3] { EatPos.transform, EatPos1.transform, EatPos2.transform };
        }
        /// <summary>
        /// Loads in two concurrent batches: five cake textures, then seven effect prefabs whose
        /// addresses come from EffectHolder components under the manager's EatEffects. WhenAll
        /// returns results in input order, and SuppressCancellationThrow turns cancellation into a
        /// returned flag instead of an exception. The IsDisposed checks stop the assignments if the
        /// widget was disposed while loading.
        /// </summary>
        public async UniTask LoadUseEffect()
        {
            eatCakeEFPrefab = new GameObject[3];
            eatDebrisEFPrefab = new GameObject[3];
            cakeTexs = new Texture[5];

            // cakeTexs slots follow the order of these calls, not the numbers in the file names;
            // slot 0 is the first load.
            var cakeTask1 = AppCore.Res.LoadAsync<Texture>("writestep_makecake.seg/texture/3eff_lizi58-y4.png", Token).AsUniTask();
            var cakeTask2 = AppCore.Res.LoadAsync<Texture>("writestep_makecake.seg/texture/3eff_lizi58-y3.png", Token).AsUniTask();
            var cakeTask3 = AppCore.Res.LoadAsync<Texture>("writestep_makecake.seg/texture/3eff_lizi58-y5.png", Token).AsUniTask();
            var cakeTask4 = AppCore.Res.LoadAsync<Texture>("writestep_makecake.seg/texture/3eff_lizi58-y1.png", Token).AsUniTask();
            var cakeTask5 = AppCore.Res.LoadAsync<Texture>("writestep_makecake.seg/texture/3eff_lizi58-y.png", Token).AsUniTask();
            var cakeArr = await UniTask.WhenAll(new[] { cakeTask1, cakeTask2, cakeTask3, cakeTask4, cakeTask5 }).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            cakeTexs[0] = cakeArr.Item2[0].Result;
            cakeTexs[1] = cakeArr.Item2[1].Result;
            cakeTexs[2] = cakeArr.Item2[2].Result;
            cakeTexs[3] = cakeArr.Item2[3].Result;
            cakeTexs[4] = cakeArr.Item2[4].Result;

            // Picks the EatEffects child group for the current sprite: 0 when the name contains
            // "小嘀嗒", otherwise 1.
            var index = _spriteName.Contains("小嘀嗒") ? 0 : 1;
            Transform eatTf = mgrWidget.EatEffects.transform;
            // Child order inside the group is fixed: child 6 is the burp, children 0, 2 and 4 are
            // the eat effects for one, two and three floors, and children 1, 3 and 5 are the
            // matching debris effects. The assignments below rely on this task order.
            var task1 = AppCore.Res.LoadAsync<GameObject>(eatTf.GetChild(index).GetChild(6).GetComponent<EffectHolder>().Address, Token).AsUniTask();
            var task2 = AppCore.Res.LoadAsync<GameObject>(eatTf.GetChild(index).GetChild(0).GetComponent<EffectHolder>().Address, Token).AsUniTask();
            var task3 = AppCore.Res.LoadAsync<GameObject>(eatTf.GetChild(index).GetChild(2).GetComponent<EffectHolder>().Address, Token).AsUniTask();
            var task4 = AppCore.Res.LoadAsync<GameObject>(eatTf.GetChild(index).GetChild(4).GetComponent<EffectHolder>().Address, Token).AsUniTask();
            var task5 = AppCore.Res.LoadAsync<GameObject>(eatTf.GetChild(index).GetChild(1).GetComponent<EffectHolder>().Address, Token).AsUniTask();
            var task6 = AppCore.Res.LoadAsync<GameObject>(eatTf.GetChild(index).GetChild(3).GetComponent<EffectHolder>().Address, Token).AsUniTask();
            var task7 = AppCore.Res.LoadAsync<GameObject>(eatTf.GetChild(index).GetChild(5).GetComponent<EffectHolder>().Address, Token).AsUniTask();
            var resArr = await UniTask.WhenAll(new[] { task1, task2, task3, task4, task5, task6, task7 }).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            burpEFPrefab = resArr.Item2[0].Result;
            eatCakeEFPrefab[0] = resArr.Item2[1].Result;
            eatCakeEFPrefab[1] = resArr.Item2[2].Result;
            eatCakeEFPrefab[2] = resArr.Item2[3].Result;
            eatDebrisEFPrefab[0] = resArr.Item2[4].Result;
            eatDebrisEFPrefab[1] = resArr.Item2[5].Result;
            eatDebrisEFPrefab[2] = resArr.Item2[6].Result;
        }
        protected override void AddOpenAndEndingAudioKeys()
        {
            // One opening key and three ending keys, one ending key per floor count. GetEndingKey
            // reads them at floorNum - 1.
            _isRandomAudioKeys = false;
            _openAudioKeys = new string[1] { "writestep_makecake.seg/audio/voice/vxzty0401.ogg" };
            _endingAudioKeys = new string[3]
            {
                "writestep_makecake.seg/audio/voice/vxzty0402.ogg",
                "writestep_makecake.seg/audio/voice/vxzty0403.ogg",
                "writestep_makecake.seg/audio/voice/vxzty0404.ogg"
            };
            // The "小嘀嗒" sprite gets its own voice set by overwriting every slot in place, so both
            // arrays keep their lengths.
            if (_spritePrefab != null && _spritePrefab.name.Contains("小嘀嗒"))
            {
                _openAudioKeys[0] = "writestep_makecake.seg/audio/voice/vxzty0405.ogg";
                _endingAudioKeys[0] = "writestep_makecake.seg/audio/voice/vxzty0406.ogg";
                _endingAudioKeys[1] = "writestep_makecake.seg/audio/voice/vxzty0407.ogg";
                _endingAudioKeys[2] = "writestep_makecake.seg/audio/voice/vxzty0408.ogg";
            }
        }

        protected override async UniTask LoadSprites()
        {
            // Loads the two sprite prefabs one after another, keyed by sprite name and kept until
            // the scene changes. If the first load fails or the widget is disposed, the method
            // returns before the second load, leaving the dictionary with fewer entries.
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            var task1 = AppCore.Res.LoadAsync<GameObject>("writestep_makecake.seg/prefab/s_feifei.prefab", Token, ReleasePolicy.UntilSceneChange);
            var result1 = await task1;
            if (IsDisposed || result1 == null || null == result1.Result)
            {
                return;
            }
            _spriteLoadedPreDic.TryAdd("腓腓", result1.Result);
            var task2 = AppCore.Res.LoadAsync<GameObject>("writestep_makecake.seg/prefab/s_taiyi.prefab", Token, ReleasePolicy.UntilSceneChange);
            var result2 = await task2;
            if (IsDisposed || result2 == null || null == result2.Result)
            {
                return;
            }
            _spriteLoadedPreDic.TryAdd("小嘀嗒", result2.Result);
        }

        /// <summary>
        /// Copies the items, so later changes to the caller's list do not reach InitManager. Call
        /// it before InitGame reaches InitManager.
        /// </summary>
        public void SetFlavorTypeList(List<FlavorType> ts)
        {
            _flavorTypes.Clear();
            _flavorTypes.AddRange(ts);
        }

        /// <summary>
        /// After the base init, this returns early if the widget was disposed or its object is
        /// inactive. Otherwise it resets the round counters and flags and finds the mouth bone.
        /// InitGame is async void and is not awaited, so Init completes before the loads finish.
        /// </summary>
        public override async UniTask Init(int strokeCount, Action finish)
        {
            await base.Init(strokeCount, finish);
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            _currentStroke = 0;
            _isWriteFeedBack = false;
            _isStartEat = false;
            _mouth = GetTransform(_spritePrefab.transform, "mouth");
            InitGame(strokeCount);
        }
        /// <summary>
        /// Runs the remaining setup in order: proxy lookup, manager sprite loading, this widget's
        /// effect loading, and a show-then-hide of the dot-line window. It stops after each load if
        /// the widget was disposed or deactivated. InitManager's completion callback starts
        /// StartGame.
        /// </summary>
        async void InitGame(int strokeCount)
        {
            _cakeProxy = AppCore.Facade.GetProxy<W_MakeCakeProxy>("W_MakeCakeProxy");
            await mgrWidget.LoadSprite().SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            await LoadUseEffect().SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.WndCakeDotLine);
            AppCore.UI.Hide(UIs.WndCakeDotLine);
            // Stops a StartGame left from an earlier round, so only the one started by the new
            // callback runs.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            mgrWidget.InitManager(strokeCount, _flavorTypes, () =>
                            {
                                _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
                            });
        }

        /// <summary>
        /// Opening timeline: hide the progress bar, wait 0.5 s, scale the sprite in, and wait 0.3
        /// s. Then show the dot line and write panel, lift the sprite to layer 13, wait for the
        /// hungry clip returned by PlayOpenShow, return to Fly on the default layer, and play the
        /// pronunciation.
        /// </summary>
        IEnumerator StartGame()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            yield return Coro.Wait(0.5f);
            ScaleShowSprite();
            yield return Coro.Wait(0.3f);
            AppCore.UI.Show(UIs.WndCakeDotLine);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            ChangeSpritePrefabLayer(13);
            AppCore.UI.Show(UIs.WndWriteStepPanel);
            AppCore.Facade.SendNotification("writestepcmds_set_complete_a_stroke_delay_time");
            AppCore.Facade.SendNotification("writestepcmds_is_show_common_write_ui", true);
            yield return Coro.Wait(PlayOpenShow());
            PlaySpriteAnim(SpriteAnimType.Fly);
            ChangeSpritePrefabLayer(ChineseCharacterLayerType.Default);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }
        protected override void ScaleShowSprite()
        {
            // Places the sprite at the anchor for the current floor count, so with two floors it
            // appears at EatPos (1). DOScale(0).From() grows it from zero to its current scale
            // over 0.3 s, and SetLink ties the tween's life to the sprite object.
            _spritePrefab.transform.position = _eatPos[mgrWidget.GetFloorNum() - 1].position;
            _spritePrefab.SetActive(true);
            _spritePrefab.transform.DOScale(0, 0.3f).From().SetLink(_spritePrefab);
        }
        /// <summary>
        /// Shows the dot line, starts the hungry animation and the opening voice, and returns the
        /// hungry clip's length. StartGame waits exactly that long.
        /// </summary>
        public float PlayOpenShow()
        {
            AppCore.Facade.SendNotification("w_makecakecmds_is_show_dot_line", true);
            PlaySpriteAnim(SpriteAnimType.Hungry);
            var animName = _cakeProxy.GetAnimName(SpriteAnimType.Hungry, _spritePrefab.transform.name);
            _appearTime = GetAnimatorLength(_spriteAnimator, animName);
            _openKeyAudioName = GetOpenKey();
            Audio.Voice.Play(_openKeyAudioName);
            return _appearTime;
        }
        public override void StopOpenPrologue()
        {
            // Nothing to stop if the opening voice never started. Otherwise it stops the voice if
            // it is still playing and puts the sprite back in Fly on the default layer, as
            // StartGame would have done.
            if (string.IsNullOrEmpty(_openKeyAudioName))
            {
                return;
            }
            IAudioPlaybackInfo info = Audio.Voice.GetInfo(_openKeyAudioName);
            if (info != null && info.IsPlaying)
            {
                info.Stop();
            }
            PlaySpriteAnim(SpriteAnimType.Fly);
            ChangeSpritePrefabLayer(ChineseCharacterLayerType.Default);
        }
        /// <summary>
        /// 小怪物飞到蛋糕上
        /// </summary>
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // Stops the opening coroutine so its later steps cannot override the feedback. The
            // incoming position is projected through the UI camera to screen space and then
            // converted to world space before the manager moves the sprite.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            Vector3 ScreenPos = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(ScreenPos);
            mgrWidget.FlyToTable(pos, cb, finish);
        }

        /// <summary>
        /// 小怪物吃蛋糕
        /// </summary>
        public override void PlayFinishFeedback(Action finish)
        {
            // Hides the dot line, then restarts the eat coroutine so only one eat show runs at a
            // time.
            AppCore.Facade.SendNotification("w_makecakecmds_is_show_dot_line", false);
            AppCore.UI.Hide(UIs.WndCakeDotLine);
            if (_eatCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_eatCor);
            }
            _eatCor = ChineseCharacterUtility.StartCor(RefSObject, SpriteEatShow(finish));
        }
        /// <summary>
        /// Eat timeline for one floor count. With two floors and the "腓腓" sprite: wait 0.2 s, fly
        /// to EatPos (1) over 0.3 s, create the effects, wait 0.4 s, start Eat1, start hiding the
        /// cake, wait the Eat1 clip length, then play the EatShow and burp branch. With three
        /// floors the wait after the eat clip is fixed at 7 s, and then the default branch only
        /// calls finish.
        /// </summary>
        IEnumerator SpriteEatShow(Action finish)
        {
            _isStartEat = true;
            _saveWordPicture?.Invoke();
            yield return Coro.Wait(0.2f);
            // The floor count is read before ChangeCakeLayer, and the anchor, effects and hide
            // coroutine below all use this value.
            var floorNum = mgrWidget.GetFloorNum();
            mgrWidget.ChangeCakeLayer();
            PlaySpriteAnim(SpriteAnimType.Fly);
            _spritePrefab.transform.DOMove(_eatPos[floorNum - 1].position, 0.3f).SetLink(_spritePrefab);
            GetPlayEatEffect(floorNum);
            // The "小嘀嗒" sprite starts eating after 0.15 s instead of 0.4 s.
            float eatWaitTime = 0.4f;
            if (_spritePrefab.name.Contains("小嘀嗒"))
            {
                eatWaitTime = 0.15f;
            }
            yield return Coro.Wait(eatWaitTime);
            var spriteEatAnimTime = PlaySpriteEat(floorNum);
            float waitTime = 1;
            if (floorNum == 3)
            {
                waitTime = spriteEatAnimTime;
                spriteEatAnimTime = 7;
            }
            if (_hideCakeCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hideCakeCor);
            }
            // The cake-hiding coroutine runs alongside this one, so pieces disappear while the eat
            // clip plays.
            SetHideCake(floorNum);
            ChangeSpritePrefabLayer(ChineseCharacterLayerType.Default);
            yield return Coro.Wait(spriteEatAnimTime);
            switch (floorNum)
            {
                // One floor: play Happy1 with its sprite-specific sound, wait the clip length,
                // clear every animator bool, then call finish.
                case 1:
                    PlaySpriteAnim(SpriteAnimType.Happy1);
                    if (_spritePrefab.name.Contains("小嘀嗒"))
                    {
                        Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty111.ogg");
                    }
                    else
                    {
                        Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty095.ogg");
                    }
                    var animName1 = _cakeProxy.GetAnimName(SpriteAnimType.Happy1, _spritePrefab.transform.name);
                    waitTime = GetAnimatorLength(_spriteAnimator, animName1);
                    yield return Coro.Wait(waitTime);
                    ResetAnim();
                    finish?.Invoke();
                    break;
                // Two floors: play EatShow and show the burp effect, then after the clip play the
                // sound, return to Fly and call finish.
                case 2:
                    PlaySpriteAnim(SpriteAnimType.EatShow);
                    var animName = _cakeProxy.GetAnimName(SpriteAnimType.EatShow, _spritePrefab.transform.name);
                    waitTime = GetAnimatorLength(_spriteAnimator, animName);
                    if (_burpEF == null)
                    {
                        _burpEF = UnityEngine.Object.Instantiate(burpEFPrefab, _spritePrefab.transform);
                    }
                    _burpEF.SetActive(true);
                    yield return Coro.Wait(waitTime);
                    if (_spritePrefab.name.Contains("小嘀嗒"))
                    {
                        Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty109.ogg");
                    }
                    else
                    {
                        Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty098.ogg");
                    }
                    PlaySpriteAnim(SpriteAnimType.Fly);
                    finish?.Invoke();
                    break;
                default:
                    finish?.Invoke();
                    break;
            }
        }
        /// <summary>
        /// Clears the shared list, stops any running hide coroutine and starts the one for this
        /// floor count. A floor count other than 1 to 3 starts nothing.
        /// </summary>
        void SetHideCake(int floorNum)
        {
            _cakeTfs.Clear();
            if (_hideCakeCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hideCakeCor);
            }
            switch (floorNum)
            {
                case 1:
                    _hideCakeCor = ChineseCharacterUtility.StartCor(RefSObject, EatOneFloorCake());
                    break;
                case 2:
                    _hideCakeCor = ChineseCharacterUtility.StartCor(RefSObject, EatTwoFloorCake());
                    break;
                case 3:
                    _hideCakeCor = ChineseCharacterUtility.StartCor(RefSObject, EatThreeFloorCake());
                    break;
            }
        }
        /// <summary>
        /// Hides the bottom floor's children in child order. Delays add up from the table: 0.35,
        /// 0.75, 1.05, 1.45, 1.65 and 1.75 s. The loop indexes the table by child index, so the
        /// floor must have at most six children.
        /// </summary>
        IEnumerator EatOneFloorCake()
        {
            Transform cakeParent = mgrWidget.cakeFloorTFs[0];
            _cakeTfs.AddRange(GetChildrenTransforms(cakeParent, true));
            float[] disappearTime = new float[6]
            {
                0.35f,
                0.4f,
                0.3f,
                0.4f,
                0.2f,
                0.1f
            };
            for (int i = 0; i < cakeParent.childCount; i++)
            {
                yield return Coro.Wait(disappearTime[i]);
                // On the first piece, play the sprite-specific chew sound and turn on the
                // one-floor eat effects with their textures.
                if (i == 0)
                {
                    Audio.Sound.Play(_spritePrefab.name.Contains("小嘀嗒") ? "writestep_makecake.seg/audio/sound/sfxcgxzty108.ogg" : "writestep_makecake.seg/audio/sound/sfxcgxzty094.ogg");
                    PlayEatEF(1);
                }
                cakeParent.GetChild(i).gameObject.SetActive(false);
                // After the third piece is hidden, the sprite slides to the first child of EatPos
                // over 0.3 s.
                if (i == 2)
                {
                    _spritePrefab.transform.DOMove(_eatPos[0].GetChild(0).position, 0.3f).SetLink(_spritePrefab);
                }
            }
        }
        /// <summary>
        /// Hides the second floor's pieces 0.15 s apart after 0.2 s, then the bottom floor. The
        /// bottom floor goes in reverse child order, excluding the last child, and the last child
        /// comes at the end. With four children the order is 2, 1, 0, 3.
        /// </summary>
        IEnumerator EatTwoFloorCake()
        {
            _cakeTfs.AddRange(GetChildrenTransforms(mgrWidget.cakeFloorTFs[1], true));
            if (_cakeTfs.Count > 0)
            {
                yield return Coro.Wait(0.2f);
                PlayEatEF(2);
                for (int i = 0; i < _cakeTfs.Count; i++)
                {
                    yield return Coro.Wait(0.15f);
                    _cakeTfs[i].gameObject.SetActive(false);
                }
            }
            _cakeTfs.Clear();
            Transform cakeParent = mgrWidget.cakeFloorTFs[0];
            // GetChild(childCount - 1) below needs at least one child on the bottom floor.
            for (int i = cakeParent.childCount - 2; i >= 0; i--)
            {
                _cakeTfs.Add(cakeParent.GetChild(i));
            }
            _cakeTfs.Add(cakeParent.GetChild(cakeParent.childCount - 1));
            if (_cakeTfs.Count > 0)
            {
                yield return Coro.Wait(0.35f);
                for (int i = 0; i < _cakeTfs.Count; i++)
                {
                    // The final bottom piece waits an extra 0.1 s, 0.31 s in total.
                    if (i == _cakeTfs.Count - 1)
                    {
                        yield return Coro.Wait(0.1f);
                    }
                    yield return Coro.Wait(0.21f);
                    _cakeTfs[i].gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Eats from the top down. Third-floor pieces go 0.15 s apart after 0.1 s, and the
        /// strawberry decorations vanish with the second piece. Second-floor pieces go 0.43 s apart
        /// except the last three, which go at 0.2 s. After a 1.2 s pause the bottom floor goes in
        /// the same order as in EatTwoFloorCake.
        /// </summary>
        IEnumerator EatThreeFloorCake()
        {
            _cakeTfs.AddRange(GetChildrenTransforms(mgrWidget.cakeFloorTFs[2], true));
            if (_cakeTfs.Count > 0)
            {
                yield return Coro.Wait(0.1f);
                PlayEatEF(3);
                for (int i = 0; i < _cakeTfs.Count; i++)
                {
                    yield return Coro.Wait(0.15f);
                    _cakeTfs[i].gameObject.SetActive(false);
                    // The decorations are hidden only on the second top piece (i == 1), and only
                    // if the manager reports a strawberry.
                    if (i == 1)
                    {
                        if (mgrWidget.HasStrawberry())
                        {
                            for (int j = 0; j < mgrWidget.fruitDecorateTF.childCount; j++)
                            {
                                mgrWidget.fruitDecorateTF.GetChild(j).gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            _cakeTfs.Clear();
            _cakeTfs.AddRange(GetChildrenTransforms(mgrWidget.cakeFloorTFs[1], true));
            if (_cakeTfs.Count > 0)
            {
                yield return Coro.Wait(0.25f);
                for (int i = 0; i < _cakeTfs.Count; i++)
                {
                    // With five middle pieces, indices 0 and 1 wait 0.43 s and indices 2 to 4 wait
                    // 0.2 s.
                    if (i >= _cakeTfs.Count - 3)
                    {
                        yield return Coro.Wait(0.2f);
                    }
                    else
                    {
                        yield return Coro.Wait(0.43f);
                    }
                    _cakeTfs[i].gameObject.SetActive(false);
                }
            }
            _cakeTfs.Clear();
            yield return Coro.Wait(1.2f);
            Transform cakeParent = mgrWidget.cakeFloorTFs[0];
            for (int i = cakeParent.childCount - 2; i >= 0; i--)
            {
                _cakeTfs.Add(cakeParent.GetChild(i));
            }
            _cakeTfs.Add(cakeParent.GetChild(cakeParent.childCount - 1));
            if (_cakeTfs.Count > 0)
            {
                for (int i = 0; i < _cakeTfs.Count; i++)
                {
                    // On the bottom floor, the second-last piece waits an extra 0.03 s and the
                    // last piece an extra 0.05 s on top of the 0.18 s step.
                    if (i == _cakeTfs.Count - 2)
                    {
                        yield return Coro.Wait(0.03f);
                    }
                    if (i == _cakeTfs.Count - 1)
                    {
                        yield return Coro.Wait(0.05f);
                    }
                    yield return Coro.Wait(0.18f);
                    _cakeTfs[i].gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Turns on the instances created by GetPlayEatEffect, so it must run after that call for
        /// the same floor count, and then textures them by flavor. Each case indexes the manager's
        /// flavor list up to floorNum - 1, and the effect prefabs must have as many children as are
        /// addressed. For example, with two floors, eat children 0 and 1 and the debris get
        /// types[1] and eat child 2 gets types[0]. Reading Renderer.material gives each renderer
        /// its own material instance.
        /// </summary>
        void PlayEatEF(int floorNum)
        {
            _eatDebrisEffect.SetActive(true);
            _eatEffect.SetActive(true);
            var types = mgrWidget.GetFlavorTypes();
            switch (floorNum)
            {
                case 1:
                    for (int t = 0; t < 5; t++)
                    {
                        _eatEffect.transform.GetChild(t).GetComponent<Renderer>().material.mainTexture = cakeTexs[(int)types[0]];
                    }
                    _eatDebrisEffect.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = cakeTexs[(int)types[0]];
                    break;
                case 2:
                    for (int t = 0; t < 2; t++)
                    {
                        _eatEffect.transform.GetChild(t).GetComponent<Renderer>().material.mainTexture = cakeTexs[(int)types[1]];
                    }
                    _eatEffect.transform.GetChild(2).GetComponent<Renderer>().material.mainTexture = cakeTexs[(int)types[0]];
                    _eatDebrisEffect.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = cakeTexs[(int)types[1]];
                    break;
                case 3:
                    _eatEffect.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = cakeTexs[(int)types[2]];
                    _eatEffect.transform.GetChild(1).GetComponent<Renderer>().material.mainTexture = cakeTexs[(int)types[0]];
                    _eatDebrisEffect.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = cakeTexs[(int)types[2]];
                    break;
            }
        }
        /// <summary>
        /// Creates fresh, inactive instances for this floor count: the eat effect under the mouth
        /// and the debris under the sprite. PlayEatEF turns them on later, once the hide coroutine
        /// reaches that point.
        /// </summary>
        void GetPlayEatEffect(int floorNum)
        {
            _eatEffect = GameObject.Instantiate(eatCakeEFPrefab[floorNum - 1], _mouth);
            _eatEffect.SetActive(false);
            _eatDebrisEffect = GameObject.Instantiate(eatDebrisEFPrefab[floorNum - 1], _spritePrefab.transform);
            _eatDebrisEffect.SetActive(false);
        }
        /// <summary>
        /// Starts the eat clip for this floor count and returns its length, with 1 s as the
        /// default. One floor uses Eat, two use Eat1, and any other value uses Eat2 and plays its
        /// sound at once.
        /// </summary>
        float PlaySpriteEat(int floorNum)
        {
            float eatTime = 1;
            if (floorNum == 1)
            {
                PlaySpriteAnim(SpriteAnimType.Eat);
                var animName = _cakeProxy.GetAnimName(SpriteAnimType.Eat, _spritePrefab.transform.name);
                eatTime = GetAnimatorLength(_spriteAnimator, animName);
            }
            else if (floorNum == 2)
            {
                PlaySpriteAnim(SpriteAnimType.Eat1);
                var animName = _cakeProxy.GetAnimName(SpriteAnimType.Eat1, _spritePrefab.transform.name);
                eatTime = GetAnimatorLength(_spriteAnimator, animName);
                // A dummy 0-to-1 tween serves as a 0.3 s timer before the two-floor chew sound. It
                // is linked to this widget's object, so it is killed if that object is destroyed.
                DOTween.To(() => { return 0.0f; }, x => { }, 1.0f, 0.3f)
                        .SetLink(gameObject).OnComplete(() =>
                        {
                            if (_spritePrefab.name.Contains("小嘀嗒"))
                            {
                                Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty112.ogg");
                            }
                            else
                            {
                                Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty096.ogg");
                            }
                        });
            }
            else
            {
                PlaySpriteAnim(SpriteAnimType.Eat2);
                var animName = _cakeProxy.GetAnimName(SpriteAnimType.Eat2, _spritePrefab.transform.name);
                eatTime = GetAnimatorLength(_spriteAnimator, animName);
                if (_spritePrefab.name.Contains("小嘀嗒"))
                {
                    Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty113.ogg");
                }
                else
                {
                    Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty097.ogg");
                }
            }
            return eatTime;
        }
        public override string GetEndingKey()
        {
            // Three floors give index 2. An index outside the ending-key array is logged, and the
            // first key is used instead.
            int index = mgrWidget.GetFloorNum() - 1;
            if (index < 0 || index >= _endingAudioKeys.Length)
            {
                Log.Info($"！！！播放的音频编号错误！！！", Color.red);
                return _endingAudioKeys[0];
            }
            return _endingAudioKeys[index];
        }

        public override void PlayHappy()
        {
            // The happy step here only shows the final effect.
            ShowFinalEffect();
        }

        public override void WriteTrueFeedback()
        {
            // Counts every correct stroke, but reacts only if no reaction is playing and this is
            // not the last stroke. With three strokes, only strokes 1 and 2 can trigger one.
            _currentStroke++;
            if (!_isWriteFeedBack && _currentStroke < _totalStrokeCount)
            {
                _isWriteFeedBack = true;
                PlaySpriteAnim(SpriteAnimType.WriteFeedBack);
                if (_spritePrefab.name.Contains("小嘀嗒"))
                {
                    Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty114.ogg");
                }
                else
                {
                    Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty093.ogg");
                }
                var animName = _cakeProxy.GetAnimName(SpriteAnimType.WriteFeedBack, _spritePrefab.transform.name);
                // After the WriteFeedBack clip length, this clears the busy flag and returns to
                // Fly. If eating has started, it leaves both as they are.
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    if (!_isStartEat)
                    {
                        _isWriteFeedBack = false;
                        PlaySpriteAnim(SpriteAnimType.Fly);
                    }
                }, GetAnimatorLength(_spriteAnimator, animName));
            }
        }
        public override void Skip()
        {
            // Stops all three coroutines and hides any effect instances. The implicit Unity bool
            // check is false for missing or destroyed objects. Then the base skip runs, then the
            // manager's.
            if (_eatCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_eatCor);
            }
            if (_hideCakeCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hideCakeCor);
            }
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            if (_eatEffect)
            {
                _eatEffect.SetActive(false);
            }
            if (_eatDebrisEffect)
            {
                _eatDebrisEffect.SetActive(false);
            }
            if (_burpEF)
            {
                _burpEF.SetActive(false);
            }
            base.Skip();
            mgrWidget.SkipGameMethod();
        }
        public void PlaySpriteAnim(SpriteAnimType animType)
        {
            // Clears every animator bool first, so only one bool is true at a time. The "小嘀嗒"
            // sprite uses FlyIdle wherever Fly is requested.
            ResetAnim();
            if (_spritePrefab.name.Contains("小嘀嗒") && animType == SpriteAnimType.Fly)
            {
                animType = SpriteAnimType.FlyIdle;
            }
            _spriteAnimator.SetBool(GetAnimName(animType), true);
            string animState = "";
            switch (animType)
            {
                case SpriteAnimType.Eat:
                    animState = "腓腓-写字蛋糕互动-吃蛋糕";
                    break;
                case SpriteAnimType.Eat1:
                    animState = "腓腓-写字蛋糕互动-吃两层蛋糕";
                    break;
                case SpriteAnimType.Eat2:
                    animState = "腓腓-写字蛋糕互动-吃三层蛋糕";
                    break;
            }
            // For the three eat types, CrossFade with zero duration jumps straight to the named
            // state instead of waiting for a transition from the bool.
            if (animType == SpriteAnimType.Eat || animType == SpriteAnimType.Eat1 || animType == SpriteAnimType.Eat2)
            {
                _spriteAnimator.CrossFade(animState, 0);
            }
        }
        /// <summary>
        /// Sets every SpriteAnimType bool to false. A member added to the enum needs a line here
        /// too.
        /// </summary>
        void ResetAnim()
        {
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.FlyIdle), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.Speak), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.Fly), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.Hungry), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.EatShow), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.Happy1), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.Happy2), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.Eat), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.Eat1), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.Eat2), false);
            _spriteAnimator.SetBool(GetAnimName(SpriteAnimType.WriteFeedBack), false);
        }
        string GetAnimName(SpriteAnimType animType)
        {
            // The enum member's name is used as the Animator parameter name, so renaming a member
            // breaks its link to the animator.
            return Enum.GetName(typeof(SpriteAnimType), animType);
        }
        /// <summary>
        /// Address of this widget's prefab in the segment.
        /// </summary>
        public const string AB = "writestep_makecake.seg/prefab/w_makecake.prefab";
    }
    /// <summary>
    /// Member names double as Animator bool parameters through GetAnimName. The values are also
    /// passed to the proxy's GetAnimName to look up clip names for timing.
    /// </summary>
    public enum SpriteAnimType
    {
        Eat,
        Eat1,
        Eat2,
        Speak,
        Fly,
        FlyIdle,
        Hungry,
        EatShow,
        Happy1,
        Happy2,
        WriteFeedBack
    }
}
