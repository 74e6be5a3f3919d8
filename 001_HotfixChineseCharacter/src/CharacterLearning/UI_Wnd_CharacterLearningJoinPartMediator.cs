/*
 * Builds and animates the join-part screen of a character lesson: a row of character cards (mode
 * 0) or one term card with a character-using part (mode 1), followed by arrows and a target card.
 * OnRegistered picks the mode from checkpoint config, fetches proxies, hides the screen and starts
 * async loading, which ends by sending the join-part-ready notice. Each play notice handled in
 * HandleNotices starts a coroutine or async chain that normally ends with its own matching finish
 * notice, so the sender should wait for that before the next step. SetCharacterInfo derives each
 * card's look from proxy data and is shared by every phase, while _isShowing, _isGetFlower,
 * _curIndex and _isInit carry state between calls.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;
using Log = XPI.Log;
using ILRuntime.Redstone;


namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Mediator for the join-part view; everything it does is started by the notices in
    /// ListenNotices, apart from the loading begun in OnRegistered.
    /// </summary>
    public class UI_Wnd_CharacterLearningJoinPartMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_CharacterLearningJoinPartMediator";

        /// <summary>
        /// The component must be that view type: the as-cast yields null otherwise, and almost
        /// every method dereferences _view.
        /// </summary>
        private readonly UI_Wnd_CharacterLearningJoinPartView _view;
        /// <summary>
        /// Fetched only in mode 0, so it stays null in mode 1; Hide relies on that null check to
        /// decide whether to show the character progress bar.
        /// </summary>
        private CharacterLearningProxy _characterLearningProxy;
        /// <summary>
        /// Fetched only in mode 1; when it is null, the learned, flower and audio lookups fall back
        /// to _characterUsingManagerProxy and the common data.
        /// </summary>
        private CharacterLearningPremiumProxy _characterLearningPremiumProxy;
        private CharacterUsingManagerProxy _characterUsingManagerProxy;
        private StorageCommonDataProxy _commonDataProxy;

        private int _mode; //0免费课程 1付费课程
        private int _lesson; //课程

        /// <summary>
        /// Filled by InitCharacters in mode 0 or InitTerm in mode 1, one widget per character;
        /// widget index i matches proxy index i in the Check helpers and GetCharacterAudioClip.
        /// </summary>
        private CharacterWidget[] _characterWidgets;
        /// <summary>
        /// Three state backgrounds indexed by (int)WordLearnState and loaded by InitStateInfo, with
        /// a separate sprite set for each mode.
        /// </summary>
        private Sprite[] _characterSprites;
        /// <summary>
        /// Four colours: indices 0 to 2 follow the same state index as the sprites, and index 3 is
        /// the colour used for the skip mark.
        /// </summary>
        private Color[] _characterColors;
        private string _openAudioKey;
        /// <summary>
        /// Set by LoadOpenClip only when the load succeeds; PlayStartCor polls this field until it
        /// is non-null.
        /// </summary>
        private AudioClip _openClip;

        /// <summary>
        /// Looked up lazily on the first flower throw and reused by every later throw;
        /// _flowerEffect is cached the same way and is also used to stop a leftover effect.
        /// </summary>
        private Transform _flowerPoint;
        private EffectHolder _flowerEffect;
        /// <summary>
        /// Index of the character last shown by PlayCharacter; -1 means none has been shown yet.
        /// </summary>
        private int _curIndex = -1;

        /// <summary>
        /// True between Show and Hide; Show does its activation and staggered reveal only while
        /// this is false.
        /// </summary>
        private bool _isShowing;

        /// <summary>
        /// Two voice keys: element 0 is a fixed opening line, and element 1 is a closing line
        /// picked at random by mode and gift flag.
        /// </summary>
        private string[] _finalSettlementAudioKeys;
        /// <summary>
        /// Set to true by a character or term settlement that earns any flower and kept true there;
        /// PlayCharacterUsingSettlement overwrites it with its own argument.
        /// </summary>
        private bool _isGetFlower;
        /// <summary>
        /// Counts how many SetCharacterInfo calls on a repeat play have forced the locked state;
        /// after one call per widget the real learned state is used.
        /// </summary>
        private int _isInit;

        /// <summary>
        /// Created only by InitTerm, so it stays null in mode 0; PlayFinalSettlementCor and
        /// PlayTermCor reach it through ?. for that reason.
        /// </summary>
        private JoinPartTitleLabelWidget _characterPartTitleLabelWidget;
        /// <summary>
        /// Created in OnRegistered only in mode 1.
        /// </summary>
        private JoinCharacterUsingPartWidget _joinCharacterUsingPartWidget;
        /// <summary>
        /// Created in both modes, but InitTarget runs on it only when the lesson was not entered
        /// from the word table.
        /// </summary>
        private JoinTargetPartWidget _joinTargetPartWidget;

        public UI_Wnd_CharacterLearningJoinPartMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CharacterLearningJoinPartView;
        }

        /// <summary>
        /// Every name returned here must have a case in HandleNotices; a name without a case is
        /// received and silently ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("characterlearningjoinpartcmds_play_opening");
            notices.Add("characterlearningjoinpartcmds_play_show_character");
            notices.Add("characterlearningjoinpartcmds_play_final_settlement");
            notices.Add("characterlearningjoinpartcmds_play_character_settlement");
            notices.Add("characterlearningjoinpartcmds_play_show_term");
            notices.Add("characterlearningjoinpartcmds_play_term_settlement");
            notices.Add("characterlearningjoinpartcmds_play_settlement_to_character_using");
            notices.Add("characterlearningjoinpartcmds_play_character_using_settlement");
            return notices;
        }
        /// <summary>
        /// The argument types are fixed by the casts: args[0] is an int index for show_character, a
        /// bool for the character and character-using settlements, and a bool[] for term
        /// settlement, which must hold at least one entry per character widget.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "characterlearningjoinpartcmds_play_opening":
                    PlayStart();
                    break;
                case "characterlearningjoinpartcmds_play_show_character":
                    this.StartCor(PlayCharacterCor((int)args[0]));
                    break;
                case "characterlearningjoinpartcmds_play_show_term":
                    this.StartCor(PlayTermCor());
                    break;
                case "characterlearningjoinpartcmds_play_character_settlement":
                    PlayCharacterSettlement((bool)args[0]);
                    break;
                case "characterlearningjoinpartcmds_play_term_settlement":
                    PlayTermSettlement((bool[])args[0]);
                    break;
                case "characterlearningjoinpartcmds_play_settlement_to_character_using":
                    PlayToCharacterUsing();
                    break;
                case "characterlearningjoinpartcmds_play_character_using_settlement":
                    PlayCharacterUsingSettlement((bool)args[0]);
                    break;
                case "characterlearningjoinpartcmds_play_final_settlement":
                    PlayToFinal();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Common data supplies the skip-word and learned-word lookups used in mode 1 and by
            // the skip check.
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");

            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _lesson = gameProxy.CurrentCheckpointId;
            var premiumLessonId = gameProxy.Config.GetCheckpointGame(gameProxy.CurrentCheckpointId).PremiumLessonID;
            // A positive PremiumLessonID selects paid mode 1; zero or a negative value selects
            // mode 0.
            _mode = premiumLessonId > 0 ? 1 : 0;
            // Entering from a connect course forces mode 0 whatever the premium ID is, and hides
            // the lesson title.
            if (gameProxy.isFromConnectCourse)
            {
                _view.Content.transform.Find("Title").gameObject.SetActive(false);
                _mode = 0;
            }
            if (_mode == 1)
            {
                _characterLearningPremiumProxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
                _characterUsingManagerProxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy");
                _joinCharacterUsingPartWidget = AddWidget<JoinCharacterUsingPartWidget>(_view.CharacterUsing.transform);
            }
            else
            {
                _characterLearningProxy =
                    AppCore.Facade.GetProxy<CharacterLearningProxy>("CharacterLearningProxy");
            }
            _joinTargetPartWidget = AddWidget<JoinTargetPartWidget>(_view.Target.transform);
            // Hide runs before any loading so the screen starts hidden with the progress bars
            // restored; Init is fire-and-forget and does not block registration.
            Hide();
            Init();
        }


        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Until this sends the ready notice, _characterWidgets may still be null or only partly
        /// filled, so play notices should follow that notice; nothing is sent if the mediator was
        /// destroyed while loading.
        /// </summary>
        private async void Init()
        {
            await InitCharactersByMode();
            if (Destroyed)
            {
                return;
            }
            SendNotification("characterlearningjoinpartcmds_join_part_ready");
        }

        /// <summary>
        /// Picks the loaders by mode and entry source. Mode 1 builds the term card and the
        /// character-using part; mode 0 builds the character cards. Word-table entry skips the
        /// target setup and shifts the row right, by 300 for the term card and 219 for the cards.
        /// The loaders run concurrently, and cancellation is swallowed instead of thrown.
        /// </summary>
        private async UniTask InitCharactersByMode()
        {
            if (_mode == 1)
            {
                if (GetIsFromWordTable())
                {
                    await UniTask.WhenAll(
                        InitTerm(300),
                        _joinCharacterUsingPartWidget.InitCharacterUsing(_lesson),
                        InitLessonInfo()
                    ).SuppressCancellationThrow();
                }
                else
                {
                    await UniTask.WhenAll(
                        InitTerm(),
                        _joinCharacterUsingPartWidget.InitCharacterUsing(_lesson),
                        _joinTargetPartWidget.InitTarget(_lesson, _mode),
                        InitLessonInfo()
                    ).SuppressCancellationThrow();
                }
            }
            else
            {
                if (GetIsFromWordTable())
                {
                    await UniTask.WhenAll(
                        InitCharacters(219),
                        InitLessonInfo()
                    ).SuppressCancellationThrow();
                }
                else
                {
                    await UniTask.WhenAll(
                        InitCharacters(),
                        _joinTargetPartWidget.InitTarget(_lesson, _mode),
                        InitLessonInfo()
                    ).SuppressCancellationThrow();
                }
            }
        }

        /// <summary>
        /// Mode-0 loader. It reads _characterLearningProxy.Characters, so it must never run in mode
        /// 1, where that proxy is null.
        /// </summary>
        private async UniTask InitCharacters(int startOffset = 0)
        {
            // Sprites and colours must exist before the SetCharacterInfo calls below index into
            // them.
            await InitStateInfo().SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            var resCharacter = await AppCore.Res.LoadAsync<GameObject>(
                "_com#storymap/prefab/ui/character.prefab", Token);
            // On failure it returns before the widget array is created, leaving _characterWidgets
            // null.
            if (Destroyed || !resCharacter.IsLoaded)
            {
                Log.Info("新字结算未加载成功0");
                return;
            }
            var characters = _characterLearningProxy.Characters;
            var len = characters.Length;
            _characterWidgets = new CharacterWidget[len];

            // Centres the row. With an even count of 4 and offset 0: -349 - 1*308 = -657, giving
            // cards at -657, -389, -121 and 147 with 268 spacing. With an odd count of 3: -219 -
            // 1*278 = -497, giving cards at -497, -229 and 39.
            var startX = len % 2 == 0 ? (-349 - (len / 2 - 1) * 308 + startOffset) : (-219 - len / 2 * 278 + startOffset);

            var charactersTrans = _view.Characters.transform;
            var characterX = 0;
            for (var i = 0; i < len; i++)
            {
                _characterWidgets[i] = AddWidget<CharacterWidget>(Object.Instantiate(resCharacter.Result, charactersTrans).transform);
                // Card widgets get Init(true) here, while the term slots in InitTerm get
                // Init(false).
                _characterWidgets[i].Init(true);
                characterX = (int)(startX + i * 268);
                _characterWidgets[i].SetPosX(characterX);
                _characterWidgets[i].SetCharacter(characters[i]);
                SetCharacterInfo(i);
                // Cards appear one every 100 ms. A cancelled delay returns at once, leaving the
                // later array slots null and the arrow and target where they were.
                if (await UniTask.Delay(100, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow())
                {
                    return;
                }
            }

            var temp = _view.Arrow1.GetComponent<RectTransform>();
            var pos = temp.anchoredPosition;
            // characterX still holds the last card's x. The arrow goes 200 to its right and the
            // target 418 to its right; with four cards that is 347 and 565.
            characterX += 200;
            pos.x = characterX;
            temp.anchoredPosition = pos;

            if (await UniTask.Delay(100, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow())
            {
                return;
            }

            temp = _view.Target.GetComponent<RectTransform>();

            pos = temp.anchoredPosition;
            pos.x = characterX + 218;
            temp.anchoredPosition = pos;
        }

        /// <summary>
        /// Mode-1 loader: one term prefab whose children serve as the card slots, then the title,
        /// arrows, character-using part and target are laid out relative to it.
        /// </summary>
        private async UniTask InitTerm(int startOffset = 0)
        {
            await UniTask.WhenAll(
                InitStateInfo()
                ).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            var resCharacter = await AppCore.Res.LoadAsync<GameObject>(
                "_com#storymap/prefab/ui/term.prefab", Token);
            if (Destroyed || !resCharacter.IsLoaded)
            {
                return;
            }

            var charactersTrans = _view.Characters.transform;
            var termTrans = Object.Instantiate(resCharacter.Result, charactersTrans).transform;
            termTrans.transform.localScale = Vector3.one * 0.66f;
            // Making it the first sibling is what lets PlayTermCor find this card as GetChild(0)
            // of Characters.
            termTrans.SetAsFirstSibling();

            termTrans.Find("词卡闪烁特效").GetComponent<EffectHolder>().enabled = true;

            // The prefab needs at least as many children as the lesson has words, because each
            // word takes GetChild(i).
            var characters = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLessonWords(_lesson);
            var len = characters.Length;
            _characterWidgets = new CharacterWidget[len];
            for (var i = 0; i < len; i++)
            {
                _characterWidgets[i] = AddWidget<CharacterWidget>(termTrans.GetChild(i));
                _characterWidgets[i].Init(false);
                _characterWidgets[i].SetCharacter(characters[i]);
                SetCharacterInfo(i);
            }
            var temp = termTrans.GetComponent<RectTransform>();
            var pos = temp.anchoredPosition;
            // startOffset shifts the whole group, since every later x is derived from startX.
            pos.x += startOffset;
            temp.anchoredPosition = pos;

            var startX = temp.anchoredPosition.x;

            var titleTrans = charactersTrans.Find("标题");
            _characterPartTitleLabelWidget = AddWidget<JoinPartTitleLabelWidget>(titleTrans);
            _characterPartTitleLabelWidget.Init("新字学习");
            titleTrans.gameObject.SetActive(true);

            temp = titleTrans.GetComponent<RectTransform>();
            pos = temp.anchoredPosition;
            // Layout relative to startX. If the term card sits at x 0: title at -24, first arrow
            // at 250, character-using part at 516, second arrow at 784, and target at 1021 with y
            // 25. A word-table offset of 300 moves each of these 300 to the right.
            pos.x = startX - 24;
            temp.anchoredPosition = pos;

            //箭头
            temp = _view.Arrow.GetComponent<RectTransform>();
            pos = temp.anchoredPosition;
            pos.x = startX + 250;
            temp.anchoredPosition = pos;

            //完美应用
            temp = _view.CharacterUsing.GetComponent<RectTransform>();
            pos = temp.anchoredPosition;
            pos.x = startX + 516;
            temp.anchoredPosition = pos;

            //箭头
            temp = _view.Arrow1.GetComponent<RectTransform>();
            pos = temp.anchoredPosition;
            pos.x = startX + 784;
            temp.anchoredPosition = pos;

            // A cancelled delay returns before the target is placed and before its title is shown.
            if (await UniTask.Delay(100, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow())
            {
                return;
            }

            //结成词语
            temp = _view.Target.GetComponent<RectTransform>();
            pos = temp.anchoredPosition;
            pos.y = 25;
            pos.x = startX + 1021;
            temp.anchoredPosition = pos;

            titleTrans = _view.Target.transform.Find("标题");
            titleTrans.gameObject.SetActive(true);
        }

        /// <summary>
        /// Loads the three state sprites concurrently, using the term variants in mode 1; task i
        /// pairs with WordLearnState value i.
        /// </summary>
        private async UniTask InitStateInfo()
        {
            var tasks = new UniTask<IRes<Sprite>>[3];
            if (_mode == 1)
            {
                tasks[0] = AppCore.Res.LoadAsync<Sprite>(
                                "_com#storymap/ui/lessoninfo/characterbg/character_unlearn_term.png", Token).AsUniTask(true);
                tasks[1] = AppCore.Res.LoadAsync<Sprite>(
                                "_com#storymap/ui/lessoninfo/characterbg/character_learning_term.png", Token).AsUniTask(true);
                tasks[2] = AppCore.Res.LoadAsync<Sprite>(
                                "_com#storymap/ui/lessoninfo/characterbg/character_learned_term.png", Token).AsUniTask(true);
            }
            else
            {
                tasks[0] = AppCore.Res.LoadAsync<Sprite>(
                                "_com#storymap/ui/lessoninfo/characterbg/character_unlearn.png", Token).AsUniTask(true);
                tasks[1] = AppCore.Res.LoadAsync<Sprite>(
                                "_com#storymap/ui/lessoninfo/characterbg/character_learning.png", Token).AsUniTask(true);
                tasks[2] = AppCore.Res.LoadAsync<Sprite>(
                                "_com#storymap/ui/lessoninfo/characterbg/character_learned.png", Token).AsUniTask(true);
            }
            // Item2 of the tuple holds the loaded resources in the same order as the tasks.
            var res = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            _characterSprites = new Sprite[3];
            for (var i = 0; i < _characterSprites.Length; i++)
            {
                _characterSprites[i] = res.Item2[i].Result;
            }

            // Colours are written in the 0 to 255 range and divided by 255; for example, 204
            // becomes 0.8.
            _characterColors = new Color[4];
            _characterColors[0] = new Color(204, 166, 136, 255) / 255f;
            _characterColors[1] = new Color(177, 80, 16, 255) / 255f;
            _characterColors[2] = new Color(80, 145, 94, 255) / 255f;
            _characterColors[3] = new Color(50, 145, 151, 255) / 255f;
        }

        /// <summary>
        /// Fills the lesson title: child 1 gets the lesson type followed by the 类 suffix, and child
        /// 0 gets the type icon.
        /// </summary>
        private async UniTask InitLessonInfo()
        {
            //课程信息
            var lessonCfg = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLesson(_lesson);
            var lessonInfoTrans = _view.Content.transform.Find("Title");
            lessonInfoTrans.GetChild(1).GetComponent<TextMeshProUGUI>().text = lessonCfg.LessonType + "类";

            var lessonLogoPath = "_com#storymap/ui/lessoninfo/身体.png";
            // Lesson ID 1 (or lower) uses a fixed icon; higher IDs load an icon named after the
            // lesson type.
            if (lessonCfg.ID > 1)
            {
                lessonLogoPath = "storymapuiaddition.seg/ui/课程类别图标/" + lessonCfg.LessonType + ".png";
            }

            var resLessonLogo = await AppCore.Res.LoadAsync<Sprite>(lessonLogoPath, Token);
            if (Destroyed)
            {
                return;
            }

            var image = lessonInfoTrans.GetChild(0).GetComponent<Image>();
            // A failed load hides the icon by making its colour clear; the sprite itself is left
            // as it was.
            if (!resLessonLogo.IsLoaded)
            {
                image.color = Color.clear;
                return;
            }

            image.sprite = resLessonLogo.Result;
            image.SetNativeSize();
            image.color = Color.white;
        }

        private void PlayStart()
        {
            this.StartCor(PlayStartCor());
        }

        /// <summary>
        /// Opening: reveals the screen with staggered cards, shows the sprite after 0.5 s, speaks
        /// the opening line, then starts the current character's show and sends the opening finish
        /// notice 1.3 s later.
        /// </summary>
        private IEnumerator PlayStartCor()
        {
            var contentAnim = _view.Content.GetComponent<Animator>();
            contentAnim.enabled = true;
            Show(true);
            // The clip loads in parallel with the two 0.5 s waits below.
            LoadOpenClip();

            yield return Coro.Wait(0.5f);
            _view.Sprite.SetActive(true);
            yield return Coro.Wait(0.5f);

            // Polls every 0.1 s until LoadOpenClip has stored the clip.
            while (_openClip == null)
            {
                yield return Coro.Wait(0.1f);
            }
            _view.Sprite_Animator.SetTrigger("Talk");
            // Waits exactly the voice length before switching the sprite back to idle.
            yield return Coro.Wait(Audio.Voice.Play(_openAudioKey, _openClip).Length);

            _view.Sprite_Animator.SetTrigger("Idel");
            yield return Coro.Wait(0.3f);

            // Runs as a separate coroutine. PlayCharacterCor takes 0.5 + 0.8 s, which matches the
            // 1.3 s wait, and it sends its own show_character_finish in addition to the opening
            // finish notice.
            this.StartCor(PlayCharacterCor(GetCurrentCharacterIndex()));
            yield return Coro.Wait(1.3f);
            contentAnim.enabled = false;
            SendNotification("characterlearningjoinpartcmds_opening_finish");
        }

        /// <summary>
        /// Fire-and-forget; its only result is _openClip, which PlayStartCor waits on.
        /// </summary>
        private async void LoadOpenClip()
        {
            _openAudioKey = "characterlearningjoinpart.seg/audio/voice/vxzty005.ogg";
            var res = await AppCore.Res.LoadAsync<AudioClip>(_openAudioKey, Token);
            if (Destroyed)
            {
                return;
            }
            if (res.IsLoaded)
            {
                _openClip = res.Result;
            }
        }

        /// <summary>
        /// Single-card settlement for the current index. In mode 1 that index is always 0.
        /// </summary>
        private void PlayCharacterSettlement(bool isGetFlower)
        {
            if (!_isGetFlower && isGetFlower)
            {
                _isGetFlower = true;
            }

            var index = GetCurrentCharacterIndex();
            // No flower earned and the card already shows a flower or check: refresh it and finish
            // synchronously, with no animation.
            if (!isGetFlower)
            {
                if (_characterWidgets[index].isMarkFlower || _characterWidgets[index].isMarkCheck)
                {
                    SetCharacterInfo(index);
                    SendNotification("characterlearningjoinpartcmds_character_settlement_finish");
                    return;
                }
            }

            // Stops a leftover throw effect before the new throw starts.
            if (isGetFlower)
            {
                _view.Flower.SetActive(false);
                if (null != _flowerEffect)
                {
                    _flowerEffect.Stop();
                    _flowerEffect.Hide();
                }
            }

            this.StartCor(PlayCharacterSettlementCor(isGetFlower));
        }

        /// <summary>
        /// Flower throw: the flower starts at the sprite, plays its animation, then moves and
        /// shrinks over 0.7 s onto the card's flower slot. The waits add up to 0.5 + 2/3 + 1.5 +
        /// 1/3 + 0.7 + 0.5 = 4.2 s before the finish notice.
        /// </summary>
        private IEnumerator PlayCharacterSettlementCor(bool isGetFlower)
        {
            var index = GetCurrentCharacterIndex();
            if (isGetFlower)
            {
                _view.Flower_Animator.enabled = true;

                var flowerTrans = _view.Flower.transform;
                var spriteTrans = _view.Sprite.transform;
                flowerTrans.position = spriteTrans.position;
                flowerTrans.localScale = spriteTrans.localScale;

                // The card is refreshed and then its flower hidden, so the slot stays empty until
                // the flying flower lands.
                SetCharacterInfo(index);
                _characterWidgets[index].HideFlower();
                Show();
                _view.Sprite.SetActive(true);
                if (null == _flowerPoint)
                {
                    _flowerPoint = flowerTrans.Find("xiaohonghua01/xiaohonghua02/xiaohonghua03");
                }
                _view.Sprite_Animator.Play("太一_新字通用_侧面待机");
                yield return Coro.Wait(0.5f);
                _view.Flower.SetActive(true);
                if (null == _flowerEffect)
                {
                    _flowerEffect = _flowerPoint.Find("小红花抛花特效").GetComponent<EffectHolder>();
                }

                _view.Sprite_Animator.SetTrigger("PlayFlower");
                _view.Flower_Animator.SetTrigger("PlayFlower");
                _flowerEffect.Show();
                Audio.Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01032.ogg", Token);
                yield return Coro.Wait(2.0f / 3);

                PlayGoodDoneVoice();
                yield return Coro.Wait(1.5f);

                yield return Coro.Wait(1f / 3);
                // Takes x and y from the slot but z from the sprite, so the flower stays in the
                // sprite's depth plane as it moves.
                var endPos = _characterWidgets[index].Flower.transform.position;
                endPos.z = spriteTrans.position.z;
                // Turns the animator off so it no longer drives the flower transform during the
                // scripted move.
                _view.Flower_Animator.enabled = false;

                _flowerPoint.gameObject.Move(endPos, Vector3.up, 0.7f, null);
                // SetLink ties the tween to _view.Flower, so the tween is killed if that object is
                // destroyed.
                _flowerPoint.DOScale(0.25f, 0.7f).SetEase(Ease.Linear).SetLink(_view.Flower);
                yield return Coro.Wait(0.7f);

                _characterWidgets[index].ShowFlower();
                _characterWidgets[index].PlayFlowerEffect();
                _view.Flower.SetActive(false);
                Audio.Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01033.ogg", Token);
                yield return Coro.Wait(0.5f);
            }
            else
            {
                SetCharacterInfo(index);
                Show();
            }
            SendNotification("characterlearningjoinpartcmds_character_settlement_finish");
        }

        /// <summary>
        /// Term settlement. It uses one flag per card, indexed exactly like _characterWidgets.
        /// </summary>
        private void PlayTermSettlement(bool[] isGetFlowers)
        {
            Log.Warning("======新字学习结算========");

            // Any true entry sets the flag, and a flag already true is kept.
            if (!_isGetFlower)
            {
                for (int i = 0; i < isGetFlowers.Length; i++)
                {
                    if (isGetFlowers[i])
                    {
                        _isGetFlower = true;
                        break;
                    }
                }
            }

            // Pre-pass over the flags: cards without a flower that already show a mark are
            // refreshed, and any earned flower stops a leftover throw effect.
            for (int i = 0; i < isGetFlowers.Length; i++)
            {
                var isGetFlower = isGetFlowers[i];
                if (!isGetFlower)
                {
                    if (_characterWidgets[i].isMarkFlower || _characterWidgets[i].isMarkCheck)
                    {
                        SetCharacterInfo(i);
                        continue;
                    }
                }

                if (isGetFlower)
                {
                    _view.Flower.SetActive(false);
                    if (null != _flowerEffect)
                    {
                        _flowerEffect.Stop();
                        _flowerEffect.Hide();
                    }
                }
            }

            if (_isGetFlower)
            {
                this.StartCor(PlayTermSettlementCor(isGetFlowers));
            }
            else
            {
                // Without any flower, every card still in 未解锁 becomes 已完成 with a blank flower
                // slot, and the finish notice goes out synchronously.
                var characterLearnState = WordLearnState.已完成;
                for (int i = 0; i < _characterWidgets.Length; i++)
                {
                    if (_characterWidgets[i].State == WordLearnState.未解锁)
                    {
                        SetCharacterState(i, characterLearnState);
                        _characterWidgets[i].ShowFlowerBlank();
                    }
                }
                SendNotification("characterlearningjoinpartcmds_term_settlement_finish");
            }
        }

        /// <summary>
        /// Character-using settlement: refreshes every card, marks the title, the first arrow and
        /// the character-using part as learned, then throws a flower only when isGetFlower is true;
        /// otherwise it finishes at once.
        /// </summary>
        private void PlayCharacterUsingSettlement(bool isGetFlower)
        {
            Log.Warning("======词句应用结算========");

            for (int i = 0; i < _characterWidgets.Length; i++)
            {
                SetCharacterInfo(i);
            }

            _characterPartTitleLabelWidget.SetState((int)TermState.Learned);
            SetArrowColor(_view.Arrow, TermState.Learned);
            _joinCharacterUsingPartWidget.IsShowLockMark(false);
            _joinCharacterUsingPartWidget.SetLearnedStateInfo();

            _isGetFlower = isGetFlower;
            if (_isGetFlower)
            {
                // The slot is emptied here and refilled by SetFlowerState(true) once the flying
                // flower lands.
                _joinCharacterUsingPartWidget.SetFlowerState(false);
                this.StartCor(PlayCharacterUsingSettlementCor());
            }
            else
            {
                SendNotification("characterlearningjoinpartcmds_character_using_settlement_finish");
            }
        }

        /// <summary>
        /// Same throw and timing as PlayCharacterSettlementCor, but the flower lands on the
        /// character-using part's flower instead of a card.
        /// </summary>
        private IEnumerator PlayCharacterUsingSettlementCor()
        {
            _view.Flower.SetActive(false);
            if (null != _flowerEffect)
            {
                _flowerEffect.Stop();
                _flowerEffect.Hide();
            }

            _view.Flower_Animator.enabled = true;

            var flowerTrans = _view.Flower.transform;
            var spriteTrans = _view.Sprite.transform;
            flowerTrans.position = spriteTrans.position;
            flowerTrans.localScale = spriteTrans.localScale;

            Show();
            _view.Sprite.SetActive(true);
            if (null == _flowerPoint)
            {
                _flowerPoint = flowerTrans.Find("xiaohonghua01/xiaohonghua02/xiaohonghua03");
            }
            _view.Sprite_Animator.Play("太一_新字通用_侧面待机");
            yield return Coro.Wait(0.5f);
            _view.Flower.SetActive(true);
            if (null == _flowerEffect)
            {
                _flowerEffect = _flowerPoint.Find("小红花抛花特效").GetComponent<EffectHolder>();
            }

            _view.Sprite_Animator.SetTrigger("PlayFlower");
            _view.Flower_Animator.SetTrigger("PlayFlower");
            _flowerEffect.Show();
            Audio.Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01032.ogg", Token);
            yield return Coro.Wait(2.0f / 3);

            PlayGoodDoneVoice();
            yield return Coro.Wait(1.5f);

            yield return Coro.Wait(1f / 3);
            var endPos = _joinCharacterUsingPartWidget.Flower.transform.position;
            endPos.z = spriteTrans.position.z;
            _view.Flower_Animator.enabled = false;

            _flowerPoint.gameObject.Move(endPos, Vector3.up, 0.7f, null);
            _flowerPoint.DOScale(0.25f, 0.7f).SetEase(Ease.Linear).SetLink(_view.Flower);
            yield return Coro.Wait(0.7f);

            _joinCharacterUsingPartWidget.SetFlowerState(true);
            _joinCharacterUsingPartWidget.PlayFlowerEffect();
            _view.Flower.SetActive(false);
            Audio.Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01033.ogg", Token);
            yield return Coro.Wait(0.5f);
            SendNotification("characterlearningjoinpartcmds_character_using_settlement_finish");
        }

        /// <summary>
        /// One earned flower flies straight to its card. Any other count plays a change effect and
        /// splits the flower into copies, one per earning card.
        /// </summary>
        private IEnumerator PlayTermSettlementCor(bool[] isGetFlowers)
        {
            int flowerCount = 0;
            var index = 0;
            var winnerIndices = new List<int>();
            // Example: flags {true, false, true} give flowerCount 2, winnerIndices [0, 2] and
            // index 2, which is the last card that earned a flower.
            for (int i = 0; i < isGetFlowers.Length; i++)
            {
                if (isGetFlowers[i])
                {
                    flowerCount++;
                    index = i;
                    winnerIndices.Add(i);
                }
            }

            _view.Flower_Animator.enabled = true;

            var flowerTrans = _view.Flower.transform;
            var spriteTrans = _view.Sprite.transform;
            flowerTrans.position = spriteTrans.position;
            flowerTrans.localScale = spriteTrans.localScale;
            // Every card is refreshed, and the cards that earned a flower have it hidden until a
            // flying flower arrives.
            for (int i = 0; i < _characterWidgets.Length; i++)
            {
                SetCharacterInfo(i);
                if (isGetFlowers[i])
                {
                    _characterWidgets[i].HideFlower();
                }
            }

            _characterPartTitleLabelWidget.SetState((int)TermState.Learned);
            Show();
            _view.Sprite.SetActive(true);
            if (null == _flowerPoint)
            {
                _flowerPoint = flowerTrans.Find("xiaohonghua01/xiaohonghua02/xiaohonghua03");
            }
            _view.Sprite_Animator.Play("太一_新字通用_侧面待机");
            yield return Coro.Wait(0.5f);
            _view.Flower.SetActive(true);
            if (null == _flowerEffect)
            {
                _flowerEffect = _flowerPoint.Find("小红花抛花特效").GetComponent<EffectHolder>();
            }

            _view.Sprite_Animator.SetTrigger("PlayFlower");
            _view.Flower_Animator.SetTrigger("PlayFlower");
            _flowerEffect.Show();
            Audio.Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01032.ogg", Token);
            yield return Coro.Wait(2.0f / 3);

            PlayGoodDoneVoice();
            // The single-flower path repeats the character settlement timing, targeting the card
            // at index.
            if (flowerCount == 1)
            {
                yield return Coro.Wait(1.5f);

                yield return Coro.Wait(1f / 3);

                var endPos = _characterWidgets[index].Flower.transform.position;
                endPos.z = spriteTrans.position.z;
                _view.Flower_Animator.enabled = false;

                _flowerPoint.gameObject.Move(endPos, Vector3.up, 0.7f, null);
                _flowerPoint.DOScale(0.25f, 0.7f).SetEase(Ease.Linear).SetLink(_view.Flower);
                yield return Coro.Wait(0.7f);

                _characterWidgets[index].ShowFlower();
                _characterWidgets[index].PlayFlowerEffect();
            }
            else
            {
                // Split path: after 5/6 s the main flower is hidden and SplitFlower child i starts
                // at _flowerPoint and moves over 0.5 s to SplitPos child i, so both need at least
                // flowerCount children.
                yield return Coro.Wait(5f / 6);
                _view.Flower_Animator.enabled = false;
                _view.Flower.SetActive(false);
                _view.ChangeEffect.SetActive(true);
                _view.ChangeEffect.GetComponent<EffectHolder>().Show();

                _view.SplitFlower.SetActive(true);
                var newFlowers = new Transform[flowerCount];
                var newFlowerEffects = new EffectHolder[flowerCount];
                for (int i = 0; i < flowerCount; i++)
                {
                    var tempNewFlower = _view.SplitFlower.transform.GetChild(i);
                    var endPos = _view.SplitPos.transform.GetChild(i).position;

                    tempNewFlower.position = _flowerPoint.position;
                    newFlowerEffects[i] = tempNewFlower.GetComponentInChildren<EffectHolder>(true);
                    newFlowerEffects[i].Show();
                    tempNewFlower.gameObject.Move(endPos, Vector3.up, 0.5f, null);
                    newFlowers[i] = tempNewFlower;
                }
                yield return Coro.Wait(1);

                for (int i = 0; i < flowerCount; i++)
                {
                    // Split flowers go, in order, to the widgets whose entry in isGetFlowers is
                    // true.
                    var endPos = _characterWidgets[winnerIndices[i]].Flower.transform.position;
                    endPos.z = spriteTrans.position.z;

                    newFlowers[i].gameObject.Move(endPos, Vector3.up, 0.7f, null);
                    newFlowers[i].DOScale(120f, 0.7f).SetEase(Ease.Linear).SetLink(_view.Flower);
                }

                yield return Coro.Wait(0.7f);

                for (int i = 0; i < flowerCount; i++)
                {
                    // Each split flower's first-child renderer is hidden as the matching card
                    // shows its own flower.
                    newFlowers[i].GetChild(0).GetComponent<Renderer>().enabled = false;
                    _characterWidgets[winnerIndices[i]].ShowFlower();
                    _characterWidgets[winnerIndices[i]].PlayFlowerEffect();
                }

                for (int i = 0; i < newFlowerEffects.Length; i++)
                {
                    newFlowerEffects[i].Stop();
                }
            }

            _view.Flower.SetActive(false);
            Audio.Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01033.ogg", Token);
            yield return Coro.Wait(0.5f);
            SendNotification("characterlearningjoinpartcmds_term_settlement_finish");
        }

        /// <summary>
        /// Random.Range on ints excludes the upper bound, so it returns 0, 1 or 2, and each value
        /// picks one of three praise lines.
        /// </summary>
        private void PlayGoodDoneVoice()
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    Audio.Voice.PlayAsync("characterlearningjoinpart.seg/audio/voice/vxzty014.ogg", Token);
                    break;
                case 1:
                    Audio.Voice.PlayAsync("characterlearningjoinpart.seg/audio/voice/vxzty015.ogg", Token);
                    break;
                default:
                    Audio.Voice.PlayAsync("characterlearningjoinpart.seg/audio/voice/vxzty006.ogg", Token);
                    break;
            }
        }

        private void PlayToCharacterUsing()
        {
            this.StartCor(PlayToCharacterUsingSettlementCor());
        }

        /// <summary>
        /// Moves to the character-using part: title learned, first arrow locked, second arrow
        /// learning, then waits for the duration returned by the widget's light animation before
        /// SetToCharacterUsing runs.
        /// </summary>
        private IEnumerator PlayToCharacterUsingSettlementCor()
        {
            Show();
            _characterPartTitleLabelWidget.SetState((int)TermState.Learned);
            SetArrowColor(_view.Arrow, TermState.Locked);
            if (_view.Sprite.activeSelf)
            {
                _view.Sprite_Animator.SetTrigger("Idel");
            }
            SetArrowColor(_view.Arrow1, TermState.Learning);
            yield return Coro.Wait(_joinCharacterUsingPartWidget.PlayLightCharacterUsing());
            SetToCharacterUsing();
        }

        /// <summary>
        /// Instantiates an effect under the character-using part, plays an optional transition
        /// sound and a voice line, pops the part to scale 1.2, and sends the finish notice after
        /// the voice length. A failed load, destruction or cancellation returns without sending it.
        /// </summary>
        private async void SetToCharacterUsing()
        {
            var resEffect = await AppCore.Res.LoadAsync<GameObject>(
                            _view.ResPath + "prefab/effect/ui_jinjie_01.prefab", Token);
            if (Destroyed || !resEffect.IsLoaded)
            {
                return;
            }

            Object.Instantiate(resEffect.Result, _view.CharacterUsing.transform);
            // A null or empty value means the checkpoint has no transition sound; otherwise the
            // VoiceMp3 suffix is appended before playing.
            var s = AppCore.Facade.GetProxy<GameProxy>("GameProxy").Config.GetCheckpointGame(_lesson).CMDPlayTransitionSoundEffect();
            if(!string.IsNullOrEmpty(s))
            {
                Audio.Sound.PlayAsync(s + XiChameleonSetting.VoiceMp3, Token);
            }

            var audioInfo = await Audio.Voice.PlayAsync(
                                 "characterlearningjoinpart.seg/audio/voice/vxzty017.ogg", Token);
            if (Destroyed)
            {
                return;
            }

            // Uses the configured click curve when ComplexData exists, and a constant curve
            // otherwise.
            var curve = AppCore.ComplexData != null ? AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve) : AnimationCurve.Constant(0f, 1f, 0);
            _view.CharacterUsing.transform.DOScale(1.2f, 0.2f).SetEase(curve).SetLink(_view.CharacterUsing);

            // A null audioInfo skips the wait; a cancelled delay returns true and exits before the
            // notice.
            if (audioInfo != null &&
                (await UniTask.DelaySeconds(audioInfo.Length, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow()))
            {
                return;
            }

            SendNotification("characterlearningjoinpartcmds_play_settlement_to_character_using_finish");
        }

        private void PlayToFinal()
        {
            this.StartCor(PlayFinalSettlementCor());
        }

        /// <summary>
        /// Final settlement: marks the parts as learned. In mode 0 outside a connect course it
        /// shows the sprite and, for lessons below 3, speaks the opening and closing lines. It then
        /// lights the path to the target and calls SetToTarget.
        /// </summary>
        private IEnumerator PlayFinalSettlementCor()
        {
            Show();
            _characterPartTitleLabelWidget?.SetState((int)TermState.Learned);
            _joinCharacterUsingPartWidget?.SetLearnedStateInfo();
            SetArrowColor(_view.Arrow, TermState.Learned);
            if (_mode == 0 && !AppCore.Facade.GetProxy<GameProxy>("GameProxy").isFromConnectCourse)
            {
                _view.Sprite.SetActive(true);
                // Keys are picked and their loading started 0.3 s before the first line is played
                // by key.
                InitFinalSettlementAudioKeys(true);
                LoadFinalSettlementAudio();
                yield return Coro.Wait(0.3f);
                // _lesson is the checkpoint id, and only values below 3 get the spoken lines.
                if (_lesson < 3)
                {
                    _view.Sprite_Animator.SetTrigger("Talk");
                    if (_mode == 0)
                    {
                        yield return Coro.Wait(Audio.Voice.Play(_finalSettlementAudioKeys[0]).Length);
                    }

                    yield return Coro.Wait(0.2f);
                    yield return Coro.Wait(Audio.Voice.Play(_finalSettlementAudioKeys[1]).Length);
                }
            }

            if (_view.Sprite.activeSelf)
            {
                _view.Sprite_Animator.SetTrigger("Idel");
            }

            SetArrowColor(_view.Arrow1, TermState.Locked);
            // Waits for the duration returned by the target widget's light animation.
            yield return Coro.Wait(_joinTargetPartWidget.PlayLightToTarget());
            SetToTarget();
        }

        /// <summary>
        /// Same shape as SetToCharacterUsing, but for the target: the sound plays before the effect
        /// loads, there is no config sound, and it ends with the final settlement notice.
        /// </summary>
        private async void SetToTarget()
        {
            Audio.Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01034.ogg", Token);
            var resEffect = await AppCore.Res.LoadAsync<GameObject>(
                _view.ResPath + "prefab/effect/ui_jinjie_01.prefab", Token);
            if (Destroyed || !resEffect.IsLoaded)
            {
                return;
            }

            Object.Instantiate(resEffect.Result, _view.Target.transform);

            var audioInfo = await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00027.ogg", Token);
            if (Destroyed)
            {
                return;
            }
            var curve = AppCore.ComplexData != null ?  AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve) : AnimationCurve.Constant(0f, 1f, 0);
            _view.Target.transform.DOScale(1.2f, 0.2f).SetEase(curve).SetLink(_view.Target);

            if (audioInfo != null &&
                (await UniTask.DelaySeconds(audioInfo.Length).SuppressCancellationThrow()))
            {
                return;
            }

            SendNotification("characterlearningjoinpartcmds_final_settlement_finish");
        }

        /// <summary>
        /// Preloads both final keys concurrently; the results are not stored here.
        /// </summary>
        private async void LoadFinalSettlementAudio()
        {
            var tasks = new UniTask<IRes<AudioClip>>[2];
            for (int i = 0; i < tasks.Length; i++)
            {
                tasks[i] =
                    AppCore.Res.LoadAsync<AudioClip>(_finalSettlementAudioKeys[i], Token).AsUniTask(true);
            }
            await UniTask.WhenAll(tasks).SuppressCancellationThrow().SuppressCancellationThrow();
        }

        /// <summary>
        /// Element 0 is always the same line. Outside mode 1 a random index from 0 to 2 picks one
        /// of three closing lines, drawn from the gift set or the non-gift set.
        /// </summary>
        private void InitFinalSettlementAudioKeys(bool isFinal = false)
        {
            _finalSettlementAudioKeys = new string[2];
            _finalSettlementAudioKeys[0] = "characterlearningjoinpart.seg/audio/voice/vxzty007.ogg";

            if (_mode == 1)
            {
                PlayCharacterUsingFinishVoice(isFinal);
                return;
            }

            // The gift flag comes from the current checkpoint config through GetRewordType.
            var isGift = GetRewordType();
            switch (Random.Range(0, 3))
            {
                case 0:
                    _finalSettlementAudioKeys[1] = isGift
                        ? "characterlearningjoinpart.seg/audio/voice/vxzty008.ogg"
                        : "characterlearningjoinpart.seg/audio/voice/vxzty011.ogg";
                    break;
                case 1:
                    _finalSettlementAudioKeys[1] = isGift
                        ? "characterlearningjoinpart.seg/audio/voice/vxzty009.ogg"
                        : "characterlearningjoinpart.seg/audio/voice/vxzty012.ogg";
                    break;
                case 2:
                    _finalSettlementAudioKeys[1] = isGift
                        ? "characterlearningjoinpart.seg/audio/voice/vxzty010.ogg"
                        : "characterlearningjoinpart.seg/audio/voice/vxzty013.ogg";
                    break;
            }
        }

        /// <summary>
        /// With a gift, isFinal chooses between two sets of three lines; without one, the same
        /// three lines are used whatever isFinal is.
        /// </summary>
        private void PlayCharacterUsingFinishVoice(bool isFinal)
        {
            if (GetRewordType())
            {
                switch (Random.Range(0, 3))
                {
                    case 0:
                        _finalSettlementAudioKeys[1] = isFinal ? "characterlearningjoinpart.seg/audio/voice/vxzty021.ogg" : "characterlearningjoinpart.seg/audio/voice/vxzty008.ogg";
                        break;
                    case 1:
                        _finalSettlementAudioKeys[1] = isFinal ? "characterlearningjoinpart.seg/audio/voice/vxzty022.ogg" : "characterlearningjoinpart.seg/audio/voice/vxzty009.ogg";
                        break;
                    default:
                        _finalSettlementAudioKeys[1] = isFinal ? "characterlearningjoinpart.seg/audio/voice/vxzty023.ogg" : "characterlearningjoinpart.seg/audio/voice/vxzty010.ogg";
                        break;
                }
            }
            else
            {
                switch (Random.Range(0, 3))
                {
                    case 0:
                        _finalSettlementAudioKeys[1] = "characterlearningjoinpart.seg/audio/voice/vxzty018.ogg";
                        break;
                    case 1:
                        _finalSettlementAudioKeys[1] = "characterlearningjoinpart.seg/audio/voice/vxzty019.ogg";
                        break;
                    case 2:
                        _finalSettlementAudioKeys[1] = "characterlearningjoinpart.seg/audio/voice/vxzty020.ogg";
                        break;
                }
            }
        }

        /// <summary>
        /// Per-character show: waits 0.5 s, plays the character, waits 0.8 s, clears the flower
        /// effects, hides the screen, restores the card's real state and sends the finish notice.
        /// </summary>
        private IEnumerator PlayCharacterCor(int index)
        {
            if (!_isShowing)
            {
                Show();
                // The sprite is hidden only when this call is the one that opened the screen.
                _view.Sprite.SetActive(false);
            }
            yield return Coro.Wait(0.5f);

            PlayCharacter(index);
            yield return Coro.Wait(0.8f);

            for (var i = 0; i < _characterWidgets.Length; i++)
            {
                _characterWidgets[i].HideFlowerEffect();
            }
            Hide();
            // Runs after Hide so the card leaves 正在学 and shows its state from proxy data.
            SetCharacterInfo(index);
            SendNotification("characterlearningjoinpartcmds_show_character_finish");
        }

        /// <summary>
        /// Term show: every card switches to 正在学, the title scales in and the flash effect on the
        /// term card plays while each card's audio plays in turn; it then hides the screen and
        /// restores every card.
        /// </summary>
        private IEnumerator PlayTermCor()
        {
            if (!_isShowing)
            {
                Show();
                _view.Sprite.SetActive(false);
            }
            yield return Coro.Wait(0.5f);

            for (int i = 0; i < _characterWidgets.Length; i++)
            {
                SetCharacterState(i, WordLearnState.正在学);
            }
            _characterPartTitleLabelWidget?.ScaleShow();

            // Child 0 of Characters is the term card, because InitTerm made it the first sibling.
            var termEffectObj = _view.Characters.transform.GetChild(0).Find("词卡闪烁特效").gameObject;
            termEffectObj.SetActive(true);
            termEffectObj.GetComponent<EffectHolder>().Show();
            for (int i = 0; i < _characterWidgets.Length; i++)
            {
                // A missing clip is replaced by a fixed 0.5 s pause instead of the voice length.
                var audioClip = GetCharacterAudioClip(i);
                if (null == audioClip)
                {
                    yield return Coro.Wait(0.5f);
                    continue;
                }
                yield return Coro.Wait(Audio.Voice.Play(_characterWidgets[i].character, audioClip).Length);
            }
            yield return Coro.Wait(0.4f);

            for (var i = 0; i < _characterWidgets.Length; i++)
            {
                _characterWidgets[i].HideFlowerEffect();
            }
            termEffectObj.SetActive(false);
            Hide();
            for (int i = 0; i < _characterWidgets.Length; i++)
            {
                SetCharacterInfo(i);
            }
            SendNotification("characterlearningjoinpartcmds_show_term_finish");
        }

        #region 各种状态
        /// <summary>
        /// The state's int value indexes both the sprites and the colours, so only values 0 to 2
        /// have a sprite.
        /// </summary>
        private void SetCharacterState(int index, WordLearnState state)
        {
            var t = (int)state;
            _characterWidgets[index].SetState(state, _characterSprites[t], _characterColors[t]);
        }

        /// <summary>
        /// The skip mark always uses colour 3.
        /// </summary>
        private void SetCharacterSkip(int index) => _characterWidgets[index].ShowSkip(_characterColors[3]);

        /// <summary>
        /// Priority: a skipped character in mode 1 is shown as completed with the skip mark; on a
        /// repeat play the first calls, one per widget, force the locked state; otherwise the
        /// learned state with a flower or check mark.
        /// </summary>
        private void SetCharacterInfo(int index)
        {
            // The skip check comes first, so in mode 1 a skipped word shows 已完成 with the skip mark
            // even on a repeat play.
            if (_mode == 1 && CheckIsCharacterSkipped(index))
            {
                SetCharacterState(index, WordLearnState.已完成);
                SetCharacterSkip(index);
            }
            else if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").RepeatPlay() &&
                _isInit < _characterWidgets.Length)
            {
                // Example on a repeat play with three cards: the first three calls, whatever index
                // they name, show 未解锁, and later calls use the real state. The loaders call this
                // once per card, so they use up the counter.
                _isInit++;
                SetCharacterState(index, WordLearnState.未解锁);
            }
            else
            {
                // Learned cards show a flower if one was earned and a check otherwise; unlearned
                // cards show 未解锁.
                if (CheckIsCharacterLearned(index))
                {
                    SetCharacterState(index, WordLearnState.已完成);
                    if (!CheckIsCharacterSkipped(index))
                    {
                        if (CheckIsCharacterHasFlower(index))
                        {
                            _characterWidgets[index].ShowFlower();
                        }
                        else
                        {
                            _characterWidgets[index].ShowCheck();
                        }
                    }
                }
                else
                {
                    SetCharacterState(index, WordLearnState.未解锁);
                }
            }
        }

        /// <summary>
        /// When the index changes, the previously shown card is restored from proxy data; for
        /// example, with _curIndex 1 and index 2, card 1 is refreshed and card 2 becomes 正在学. The
        /// very first call only records the index.
        /// </summary>
        private void PlayCharacter(int index)
        {
            if (_curIndex != index)
            {
                //更新上一个字的显示
                if (_curIndex < 0)
                {
                    _curIndex = index;
                }
                else
                {
                    SetCharacterInfo(_curIndex);
                }
                _curIndex = index;
            }
            SetCharacterState(index, WordLearnState.正在学);

            // Without a clip the card still switches state but no voice plays.
            var audioClip = GetCharacterAudioClip(index);
            if (null != audioClip)
            {
                Audio.Voice.Play(_characterWidgets[index].character, audioClip);
            }
        }
        #endregion

        #region
        /// <summary>
        /// Only while hidden does it activate the background and content, re-reveal the cards one
        /// by one on opening, show the first arrow in mode 1 and, unless entered from the word
        /// table, schedule the second arrow and the target. Every call brings the view to the front
        /// and hides the progress bars.
        /// </summary>
        private void Show(bool isOpening = false)
        {
            if (!_isShowing)
            {
                float delay = 0;
                _view.Bg.SetActive(true);
                _view.Content.SetActive(true);
                if (isOpening)
                {
                    for (int i = 0; i < _characterWidgets.Length; i++)
                    {
                        _characterWidgets[i].Hide();
                        // Example with three cards: delays of 0.46, 0.54 and 0.62 s. delay keeps
                        // the last value, so the second arrow appears at 0.62 s and the target at
                        // 0.70 s; when not opening, delay stays 0.
                        delay = 0.46f + i * 0.08f;
                        _characterWidgets[i].Show(delay);
                    }
                }
                if (_mode == 1)
                {
                    SetShowArrow(_view.Arrow);
                    _joinCharacterUsingPartWidget.ShowCharacterUsing();
                }
                if (!GetIsFromWordTable())
                {
                    // Linked to the view's GameObject, so the sequence is killed together with
                    // that object.
                    DOTween.Sequence().SetLink(_view.gameObject).AppendInterval(delay).AppendCallback(() =>
                    {
                        SetShowArrow(_view.Arrow1);
                    }).AppendInterval(0.08f).AppendCallback(() =>
                    {
                        _joinTargetPartWidget?.ShowTarget();
                    });
                }
                _isShowing = true;
            }
            // Runs even when the screen is already showing, so every call sends these notices
            // again.
            _view.transform.SetAsLastSibling();
            SendNotification("characterlearningcmds_hide_step_progress_bar");
            SendNotification("characterlearningpremiumcmds_hide_step_progress_bar");
            SendNotification("characterlearningcmds_hide_character_progress_bar");

            SendNotification("characterlearningjoinpartcmds_join_part_showed");
        }

        private void SetShowArrow(GameObject arrow)
        {
            arrow.SetActive(true);
            SetArrowColor(arrow, TermState.Learning);
        }

        /// <summary>
        /// Only mode 1 recolours the arrow, setting the same fixed colour for every state; other
        /// modes leave the Image colour unchanged.
        /// </summary>
        private void SetArrowColor(GameObject arrow, TermState state = TermState.Locked)
        {
            if (_mode == 1)
            {
                switch (state)
                {
                    case TermState.Locked:
                        arrow.GetComponent<Image>().color = new Color(252f/255f, 221f / 255f, 190f / 255f, 1f);
                        break;
                    case TermState.Learning:
                        arrow.GetComponent<Image>().color = new Color(252f / 255f, 221f / 255f, 190f / 255f, 1f);
                        break;
                    default:
                        arrow.GetComponent<Image>().color = new Color(252f / 255f, 221f / 255f, 190f / 255f, 1f);
                        break;
                }
            }
        }

        /// <summary>
        /// Always deactivates the screen and clears _isShowing. The character progress bar comes
        /// back only in mode 0, and only when the first learning step is not 学.
        /// </summary>
        private void Hide()
        {
            _view.Bg.SetActive(false);
            _view.Content.SetActive(false);
            _isShowing = false;

            SendNotification("characterlearningcmds_show_step_progress_bar");
            if (_characterLearningProxy != null && _characterLearningProxy.LearningSteps[0] != LearningState.学)
            {
                SendNotification("characterlearningcmds_show_character_progress_bar");
            }

            SendNotification("characterlearningjoinpartcmds_join_part_hide");
        }

        /// <summary>
        /// Skips apply only in mode 1 and never when the lesson was entered from the word table.
        /// </summary>
        private bool CheckIsCharacterSkipped(int index)
        {
            if (_mode == 1)
            {
                return !GetIsFromWordTable() && IsSkipCharacter(_characterWidgets[index].character);
            }

            return false;
        }
        public bool IsSkipCharacter(string character)
        {
            return _commonDataProxy.IsSkipWord(character);
        }

        /// <summary>
        /// A non-null studyWord marks entry from the word table; the proxy is fetched again on
        /// every call.
        /// </summary>
        public bool GetIsFromWordTable()
        {
            var wordTableCommonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
            return wordTableCommonProxy.studyWord != null;
        }

        /// <summary>
        /// Mode 1 reads the premium proxy by index when it is present, and otherwise the common
        /// data's learned flag for LessonCharacters[index]; mode 0 reads CharacterLearnInfos.
        /// </summary>
        private bool CheckIsCharacterLearned(int index)
        {
            if (_mode == 1)
            {
                if (null != _characterLearningPremiumProxy)
                {
                    return _characterLearningPremiumProxy.LessonCharacterLearnInfos[index].isLearned;
                }
                else
                {
                    return _commonDataProxy.IsLearnedWord(_characterUsingManagerProxy.LessonCharacters[index]);
                }
            }
            else
            {
                return _characterLearningProxy.CharacterLearnInfos[index].isLearned;
            }
        }

        private bool CheckIsCharacterHasFlower(int index)
        {
            if (_mode == 1)
            {
                if (null != _characterLearningPremiumProxy)
                {
                    return _characterLearningPremiumProxy.LessonCharacterLearnInfos[index].isHasFlower;
                }
                else
                {
                    // Fallback: the card counts as having a flower when its lesson word data
                    // exists and its freq is above 0.
                    var data = _characterUsingManagerProxy.GetLessonWordData(index);
                    return null != data && data.freq > 0;
                }
            }
            else
            {
                return _characterLearningProxy.CharacterLearnInfos[index].isHasFlower;
            }
        }

        private int GetCurrentCharacterIndex()
        {
            if (_mode == 1)
            {
                // Mode 1 always reports index 0, whatever the premium state is.
                return 0;
            }
            return _characterLearningProxy.CurCharacterIndex;
        }

        /// <summary>
        /// Chooses the clip source the same way as the learned check: premium proxy, then the
        /// using-manager proxy in mode 1, and the learning proxy in mode 0.
        /// </summary>
        private AudioClip GetCharacterAudioClip(int index)
        {
            if (_mode == 1)
            {
                if (null != _characterLearningPremiumProxy)
                {
                    return _characterLearningPremiumProxy.GetCharacterAudioClip(index);
                }
                return _characterUsingManagerProxy.GetCharacterAudioClip(index);
            }
            else
            {
                return _characterLearningProxy.GetCharacterAudioClip(index);
            }
        }

        /// <summary>
        /// The current checkpoint's gift flag, which decides the set of closing voice lines.
        /// </summary>
        private bool GetRewordType() =>
            AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetCheckpointGame(_lesson).IsGift();
        #endregion
    }
}
