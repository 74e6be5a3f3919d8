/*
 * Runs one gift-opening quiz scene: a gift box character that is struck repeatedly, a second
 * character that attacks it, and a floating question panel (ImagineBox) that shows one of five
 * question layouts. InitFinder resolves scene objects by path, then Initialize caches animators,
 * proxies and question widgets, moves the panel under the UI camera's parent and registers
 * LateUpdate. After the first hit, LateUpdate copies the TempLastPos transform onto the head bone
 * every frame, so tweens on TempLastPos drive the visible head over the Animator pose. HitGiftBox
 * compares its hit count with the proxy's target count to choose jump heights and start the finish
 * sequence, and SetKeyWord must be called before the speaker is played so the right audio is
 * requested.
 */
using System;
using TMPro;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using App.Main;
using Babybus.Evo.Gestures;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.OpenGift {
    public class SpriteCtrlWidget : BaseWidget
    {
        public GameObject GiftBox { get; private set; }
        public GameObject GiftBoxBody { get; private set; }
        public GameObject DiDa { get; private set; }
        public GameObject ImagineBox { get; private set; }
        public GameObject ShadowObj { get; private set; }
        public GameObject Lwh_tou { get; private set; }
        public GameObject HitPoint { get; private set; }
        public GameObject LaunchPoint { get; private set; }
        public GameObject DiDaShadowObj { get; private set; }
        /// <summary>
        /// Sits under the head bone path; HitGiftBox tweens this transform and LateUpdate mirrors
        /// it onto the head.
        /// </summary>
        public GameObject TempLastPos { get; private set; }
        public GameObject KickCardEffect { get; private set; }
        public GameObject GiftHitEffect { get; private set; }

        #region Animator

        private Animator _diDaAnim;
        private Animator _giftBoxAnim;

        #endregion

        /// <summary>
        /// Two children (indices 1 and 2) of the panel's 图像 image, toggled on and off to animate
        /// the speaker icon.
        /// </summary>
        private GameObject[] _speakerObjs;
        /// <summary>
        /// Starts at -1 so LateUpdate leaves the head alone until the first HitGiftBox raises it to
        /// 0; the shown code never resets it.
        /// </summary>
        private int _giftBoxHitCount;

        #region Transforms

        private Transform _giftBoxHeadTrans;
        private Transform _tempLastPos;
        private Transform _imagineBoxImageTf;
        /// <summary>
        /// Infinite yoyo scale tween started by ShowImagineBox; StopImagineBoxScale kills it.
        /// </summary>
        private Tween _imagineTween;
        /// <summary>
        /// Passed to the proxy's audio calls in PlaySpeakerAnimation, so it must be set before the
        /// speaker is clicked or auto-played.
        /// </summary>
        private string _keyWord;

        #endregion

        #region 听音组词

        // 组词object
        private GameObject _termObj;

        // 拼音
        private TextMeshProUGUI _pinyinText;

        // 组词
        private TextMeshProUGUI _termText;

        #endregion

        #region Proxy

        private OpenGiftProxy _giftProxy;

        #endregion

        #region 象形字

        private Transform _pictograph;
        private RawImage _pictographImage;

        #endregion

        #region 听音填词

        private Transform _listenAndFillPharse;
        private TextMeshProUGUI _listenAndFillPharseText;

        #endregion

        #region 看图填词

        private Transform _lookAndFillPharse;
        private Image _lookAndFillPharseImage;
        private TextMeshProUGUI _lookAndFillPharseText;
        private ResourceUtilityProxy _resUtiProxy;

        #endregion

        /// <summary>
        /// Picked by ShowFinishPharse from the question type; for 象形字 or 听音辨字 it keeps whatever was
        /// chosen on an earlier call.
        /// </summary>
        private TextMeshProUGUI _pharseText;
        /// <summary>
        /// Written by the 听音组词, 听音填词 and 看图填词 paths only, so other question types leave the
        /// previous term in place.
        /// </summary>
        private string _currentTerm;

        #region 听音辨字

        private Transform _listenCharacter;
        private TextMeshProUGUI _listenText;

        #endregion

        /// <summary>
        /// Killed before a new speaker sequence starts; the sequence's last step sets it back to
        /// null.
        /// </summary>
        private Tween _speakerTween;

        protected SpriteCtrlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to the widget root; GiftBoxBody is searched under GiftBox, so
            // GiftBox has to be found first.
            GiftBox = FindObject("汉字@吞吞怪2.0_NOani_0", transform);
            GiftBoxBody = FindObject("汉字主版本_通用_新吞吞怪", GiftBox.transform);
            ShadowObj = FindObject("汉字@吞吞怪2.0_NOani_0/影子", transform);
            Lwh_tou = FindObject("汉字@吞吞怪2.0_NOani_0/tuntunguai_1/tuntunguai_2/tuntunguai_3/tuntunguai_4", transform);
            TempLastPos = FindObject("汉字@吞吞怪2.0_NOani_0/tuntunguai_1/tuntunguai_2/tuntunguai_3/tuntunguai_4/TempLastPos", transform);
            HitPoint = FindObject("汉字@吞吞怪2.0_NOani_0/HitPoint", transform);
            LaunchPoint = FindObject("太一_NOani_0/LaunchPoint", transform);
            DiDa = FindObject("太一_NOani_0", transform);
            DiDaShadowObj = FindObject("太一_NOani_0/影子", transform);
            ImagineBox = FindObject("ImagineBox", transform);
            KickCardEffect = FindObject("太一_NOani_0/小嘀嗒推卡特效", transform);
            GiftHitEffect = FindObject("汉字@吞吞怪2.0_NOani_0/礼物盒受击特效", transform);
        }

        protected override void Initialize()
        {
            _giftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _resUtiProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // -1 keeps LateUpdate from overriding the head pose before any hit happens.
            _giftBoxHitCount = -1;
            _giftBoxAnim = GiftBox.GetComponent<Animator>();
            _diDaAnim = DiDa.GetComponent<Animator>();
            _giftBoxHeadTrans = Lwh_tou.transform;
            _tempLastPos = TempLastPos.transform;
            // Paired with the unregister call in OnDispose, so the callback stops after disposal.
            gameObject.HandleLateUpdateEvent(LateUpdate);

            // Clicking anywhere on the panel replays the current question's audio.
            ImagineBox.OnClick(PlaySpeakerAnimation);

            _imagineBoxImageTf = FindObject("图像", ImagineBox.transform).transform;
            // Assumes 图像 has at least three children; indices 1 and 2 are the two speaker pieces.
            _speakerObjs = new[]
            {
                _imagineBoxImageTf.GetChild(1).gameObject,
                _imagineBoxImageTf.GetChild(2).gameObject,
            };

            // Reparents the panel next to the UI camera so it is laid out in UI space; the lookups
            // below still go through ImagineBox.transform and are unaffected by the move.
            ImagineBox.transform.SetParent(AppCore.UI.UICamera.transform.parent);


            _termObj = FindObject("听音组词", ImagineBox.transform);
            _termText = FindObject("Term", _termObj.transform).GetComponent<TextMeshProUGUI>();
           
            _pictograph = FindObject("象形字", ImagineBox.transform).transform;
            _pictographImage = _pictograph.Find("题目/示意图").GetComponent<RawImage>();

            _listenAndFillPharse = FindObject("听音填词", ImagineBox.transform).transform;
            _listenAndFillPharseText = _listenAndFillPharse.Find("题目/词组").GetComponent<TextMeshProUGUI>();

            _lookAndFillPharse = FindObject("看图填词", ImagineBox.transform).transform;
            _lookAndFillPharseImage = _lookAndFillPharse.Find("题目/示意图").GetComponent<Image>();
            _lookAndFillPharseText = _lookAndFillPharse.Find("题目/词组").GetComponent<TextMeshProUGUI>();

            _listenCharacter = FindObject("听音辨字", ImagineBox.transform).transform;
            _listenText = _listenCharacter.Find("拼音").GetComponent<TextMeshProUGUI>();
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleLateUpdateEvent(LateUpdate);
        }


        public void SetKeyWord(string keyWord)
        {
            _keyWord = keyWord;
        }

        #region GiftBox

        /// <summary>
        /// Zero-duration tweens move X and Z to the target while DOJump arcs the box to targetPos
        /// with an accelerating ease; the shadow grows to 1.5 and the landing sound fires halfway.
        /// Returns duration so callers can wait for the landing.
        /// </summary>
        public float DoJumpToRock(Vector3 targetPos, float power = 1, int numJump = 1, float duration = 0.5f)
        {
            GiftBox.transform.DOMoveX(targetPos.x, 0).SetLink(GiftBox);
            GiftBox.transform.DOMoveZ(targetPos.z, 0).SetLink(GiftBox);
            ShadowObj.transform.DOScale(1.5f, duration).SetEase(Ease.Linear).SetLink(ShadowObj);

            DOTween.Sequence().AppendInterval(duration / 2).AppendCallback(() =>
            {
                Audio.Sound.Play("opengiftremembercard.seg/audio/sound/sfxcggg01026.ogg");
            }).SetLink(gameObject);

            GiftBox.transform.DOJump(targetPos, power, numJump, duration).SetEase(Ease.InCirc).OnComplete(() =>
            {
            }).SetLink(GiftBox);

            return duration;
        }

        /// <summary>
        /// In Unity, LateUpdate runs after animation, so copying world position, local scale and
        /// Euler angles from TempLastPos here overrides the Animator's head pose for every frame
        /// once hitting has begun.
        /// </summary>
        public void LateUpdate()
        {
            if (_giftBoxHitCount >= 0)
            {
                _giftBoxHeadTrans.position = _tempLastPos.position;
                _giftBoxHeadTrans.localScale = _tempLastPos.localScale;
                _giftBoxHeadTrans.eulerAngles = _tempLastPos.eulerAngles;
            }
        }

        /// <summary>
        /// Jumps in the parent's local space rather than world space, while the shadow shrinks to
        /// zero over the same duration; returns duration for callers to wait on.
        /// </summary>
        public float DoJumpOut(Vector3 targetPos, float power = 1, int numJump = 1, float duration = 0.5f)
        {
            ShadowObj.transform.DOScale(0, duration).SetEase(Ease.Linear).SetLink(ShadowObj);
            GiftBox.transform.DOLocalJump(targetPos, power, numJump, duration).SetLink(GiftBox);

            return duration;
        }

        #endregion

        #region ImagineBox

        /// <summary>
        /// Clears all five layouts so only the one ShowImagineBox activates is visible.
        /// </summary>
        private void HideQueItem()
        {
            _termObj.SetActive(false);
            _lookAndFillPharse.gameObject.SetActive(false);
            _listenAndFillPharse.gameObject.SetActive(false);
            _pictograph.gameObject.SetActive(false);
            _listenCharacter.gameObject.SetActive(false);
        }

        /// <summary>
        /// Kills any running panel tweens, grows the panel to 0.9 over 0.5 s, then after a 0.5 s
        /// delay starts an endless 0.9↔0.85 pulse. The question type comes from the proxy and is
        /// recorded and reported before the matching layout is filled.
        /// </summary>
        public void ShowImagineBox(string word, bool left)
        {
            HideQueItem();
            var trans = ImagineBox.transform;
            trans.DOKill();
            trans.DOScale(Vector3.one * 0.9f, 0.5f).SetLink(ImagineBox);

            AnswerQuestionType answerQuestionType = _giftProxy.GetCurrentQuestionType();
            _giftProxy.SetCurrentQuest(answerQuestionType);
            _giftProxy.OpenGiftMainReviewEnter(answerQuestionType);
            switch (answerQuestionType)
            {
                case AnswerQuestionType.听音组词:
                    var term = _giftProxy.GetTerm(word);
                    var termPinyins = _giftProxy.GetTermPinyins(word, term);
                    // The term must contain the word. Example: term "XY", word "Y", pinyins
                    // ["p1","p2"] gives index 1, so "Y" is removed and replaced with "( p2 )" in
                    // orange markup, giving "X( p2 )"; the pinyin list is indexed per character of
                    // the term.
                    var index = term.IndexOf(word);
                    var temPinyin = $"( <color=#FB9532><font=0>{termPinyins[index]}</font></color> )";
                    var replaceStr = term.Remove(index, 1);
                    replaceStr = replaceStr.Insert(index, temPinyin);
                    _termText.text = replaceStr;
                    // Font size grows as the term and the pinyin get shorter: over 2 characters
                    // gives 35 or 40, otherwise 40 or 50, with the smaller value when the pinyin
                    // is over 4 characters. For example, a two-character term whose pinyin is six
                    // letters gets 40.
                    if (term.Length > 2)
                    {
                        if (termPinyins[index].Length > 4)
                        {
                            _termText.fontSize = 35;
                        }
                        else
                        {
                            _termText.fontSize = 40;
                        }
                    }
                    else
                    {
                        if (termPinyins[index].Length > 4)
                        {
                            _termText.fontSize = 40;
                        }
                        else
                        {
                            _termText.fontSize = 50;
                        }
                    }

                    _currentTerm = term;

                    // Shrinks the speaker image to 0.7 and places it at y=160 so it fits beside
                    // the term text.
                    _imagineBoxImageTf.localScale = Vector3.one * 0.7f;
                    _imagineBoxImageTf.DOLocalMoveY(160, 0).SetLink(_imagineBoxImageTf.gameObject);
                    _termObj.SetActive(true);
                    break;
                case AnswerQuestionType.听音辨字:
                    _listenCharacter.gameObject.SetActive(true);
                    // Shows only the pinyin of the single character; the speaker image stays at
                    // full size at y=164.
                    _listenText.text = _giftProxy.GetCurrentWordPinYin(word);
                    _imagineBoxImageTf.localScale = Vector3.one;
                    _imagineBoxImageTf.DOLocalMoveY(164, 0).SetLink(_imagineBoxImageTf.gameObject);
                    break;
                case AnswerQuestionType.象形字:
                    Pictograph(word);
                    break;
                case AnswerQuestionType.听音填词:
                    ListenAndFillPharse(word);
                    break;
                case AnswerQuestionType.看图填词:
                    LookAndFillPharse(word);
                    break;
            }
            

            // SetDelay(0.5) lets the 0.5 s grow-in finish before the pulse starts.
            _imagineTween =
                trans.DOScale(Vector3.one * 0.85f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f).SetEase(Ease.Linear)
                    .SetLink(ImagineBox);
        }

        /// <summary>
        /// Kills only the pulse tween; HideImagineBox also kills everything else on the panel.
        /// </summary>
        private void StopImagineBoxScale()
        {
            if (_imagineTween != null)
            {
                _imagineTween.Kill();
            }
        }

        /// <summary>
        /// Ignores the request while either of the two intro voice clips is still playing.
        /// Otherwise it plays the character audio with 1 blink loop for 听音辨字 and 象形字, or the term
        /// audio with 2 loops for the phrase types. Each loop hides both pieces, shows them one by
        /// one, hides them again and shows both, in 0.8 s (four 0.2 s intervals), so 2 loops take
        /// 1.6 s.
        /// </summary>
        public void PlaySpeakerAnimation()
        {
            const string duangVoicePath = "opengiftcommon.seg/audio/voice/vgg06003.ogg";
            const string wordStrPath = "opengiftremembercard.seg/audio/voice/vgg06002.ogg";

            // 如果小铃铛还在播放语音 那么屏蔽喇叭的点击
            var duangVoiceInfo = Audio.Voice.GetInfo(duangVoicePath);
            var wordStrInfo = Audio.Voice.GetInfo(wordStrPath);

            if (duangVoiceInfo == null && wordStrInfo == null)
            {
                if (_speakerTween != null)
                {
                    _speakerTween.Kill();
                }

                // 播放对应的语音
                int playLoopTimes = 0;
                switch (_giftProxy.GetCurrentQuestionType())
                {
                    case AnswerQuestionType.听音辨字:
                    case AnswerQuestionType.象形字:
                        playLoopTimes = 1;
                        _giftProxy.PlayWordAudio(_keyWord);
                        break;
                    case AnswerQuestionType.听音组词:
                    case AnswerQuestionType.看图填词:
                    case AnswerQuestionType.听音填词:
                        playLoopTimes = 2;
                        _giftProxy.PlayTermCombineAudio(_keyWord);
                        break;
                }

                // A question type not in the switch plays nothing and starts no animation.
                if (playLoopTimes <= 0)
                {
                    return;
                }

                _speakerTween = DOTween.Sequence().AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                }).AppendInterval(0.2f).AppendCallback(() => { _speakerObjs[0].SetActive(true); })
                    .AppendInterval(0.2f).AppendCallback(() => { _speakerObjs[1].SetActive(true); })
                    .AppendInterval(0.2f).AppendCallback(() =>
                    {
                        _speakerObjs[0].SetActive(false);
                        _speakerObjs[1].SetActive(false);
                    }).AppendInterval(0.2f).AppendCallback(() =>
                    {
                        _speakerObjs[0].SetActive(true);
                        _speakerObjs[1].SetActive(true);
                        _speakerTween = null;
                    }).SetLoops(playLoopTimes).SetLink(_speakerObjs[0]).SetLink(_speakerObjs[1]);
            }
        }
        /// <summary>
        /// The default scale of 0 shrinks the panel out of view; pass a larger scale to shrink it
        /// only partly.
        /// </summary>
        public void HideImagineBox(float scale = 0, float duration = 0.3f)
        {
            StopImagineBoxScale();
            var trans = ImagineBox.transform;
            trans.DOKill();
            trans.DOScale(scale, duration).SetLink(ImagineBox);
        }

        /// <summary>
        /// Replaces the blanked text with the full term once the answer is done; an empty or null
        /// term leaves the text unchanged.
        /// </summary>
        public void ShowFinishPharse()
        {
            switch (_giftProxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.看图填词:
                    _pharseText = _lookAndFillPharseText;
                    break;
                case AnswerQuestionType.听音填词:
                    _pharseText = _listenAndFillPharseText;
                    break;
                case AnswerQuestionType.听音组词:
                    _pharseText = _termText;
                    break;
            }
            

            if (_pharseText != null && _currentTerm != null && _currentTerm != string.Empty)
            {
                _pharseText.text = _currentTerm;
            }
        }

        #endregion

        #region GiftBoxState

        /// <summary>
        /// The first hit makes the count 0. With a target count of 4, hits 0, 1 and 2 give ratios
        /// 0, 0.25 and 0.5, so the head lifts to 0.15, 0.28 and 0.56; hit 3 equals count-1, so it
        /// is the last hit, takes the 1-unit, 0.7 s jump and starts the finish instead of shaking.
        /// </summary>
        public void HitGiftBox()
        {
            Audio.Sound.Play("opengiftremembercard.seg/audio/sound/sfxcggg01028.ogg");
            _giftBoxAnim.SetTrigger("Hit");
            _giftBoxHitCount += 1;
            GiftHitEffect.name.HideHolders(GiftHitEffect);
            GiftHitEffect.name.ShowHolders(GiftHitEffect);

            GameObject lastPosGo = _tempLastPos.gameObject;

            int count = _giftProxy.GetTargetCount();

            bool bLast = _giftBoxHitCount == count - 1;
            bool bjump_out = _giftBoxHitCount == count;

            float dis = 0;
            float height = 0.56f;
            int numJump = 1;
            float duration = 0.3f;
            if (bLast)
            {
                dis = 0;
                height = 1;
                numJump = 2;
                duration = 0.7f;
            }

            // The cast keeps the division in floating point; integer division would give 0 for
            // every hit before the target.
            float curPrecent = (float) _giftBoxHitCount / count;

            if (curPrecent < 0.25f)
            {
                _tempLastPos.DOLocalJump(new Vector3(0, 0.15f, 0), 0.3f, 1, 0.3f).SetEase(Ease.Linear).SetLink(lastPosGo);
            }
            else if (curPrecent < 0.5f)
            {
                _tempLastPos.DOLocalJump(new Vector3(0, 0.28f, 0), 0.5f, 1, 0.3f).SetEase(Ease.Linear).SetLink(lastPosGo);
            }
            else if (curPrecent < 0.75f)
            {
                _tempLastPos.DOLocalJump(new Vector3(0, 0.56f, 0), 0.8f, 1, 0.3f).SetEase(Ease.Linear).SetLink(lastPosGo);
            }
            else if (bLast)
            {
                _tempLastPos.DOLocalJump(new Vector3(0, height, dis), numJump, 1, duration).SetLink(lastPosGo);
            }
            else
            {
                _tempLastPos.DOLocalJump(new Vector3(0, 1.1f, 0), 1.2f, 1, 0.3f).SetLink(lastPosGo);
            }

            // For the last hit, or one past it, a second jump to the final height is started on
            // the same transform; with small target counts the last hit can also fall into an
            // earlier height band above.
            if (bLast || bjump_out)
            {
                _tempLastPos.DOLocalJump(new Vector3(0, height, dis), numJump, 1, duration).SetLink(lastPosGo);
                if (bLast)
                {
                    CheckFinish();
                    return;
                }
            }

            // Every hit that does not start the finish ends with the tilt shake.
            HitGiftBoxShake();
        }

        /// <summary>
        /// Five 0.05 s steps tilt the head ±8° on X twice and then return it to 0, 0.25 s in total.
        /// </summary>
        public void HitGiftBoxShake()
        {
            GameObject lastPosGo = _tempLastPos.gameObject;
            DOTween.Sequence()
                .Append(_tempLastPos.DOLocalRotate(new Vector3(-8, 0, 0), 0.05f)
                    .SetLink(lastPosGo))
                .Append(_tempLastPos.DOLocalRotate(new Vector3(8, 0, 0), 0.05f)
                    .SetLink(lastPosGo))
                .Append(_tempLastPos.DOLocalRotate(new Vector3(-8, 0, 0), 0.05f).SetLink(lastPosGo))
                .Append(_tempLastPos.DOLocalRotate(new Vector3(8, 0, 0), 0.05f).SetLink(lastPosGo))
                .Append(_tempLastPos.DOLocalRotate(new Vector3(0, 0f, 0), 0.05f).SetLink(lastPosGo))
                .SetLink(lastPosGo);
        }

        /// <summary>
        /// Spins the head 180° on Z and shrinks it to 0.8 over 0.7 s; the Die trigger fires after
        /// 0.3 s while the spin is still running.
        /// </summary>
        private void CheckFinish()
        {
            _tempLastPos.DOLocalRotate(new Vector3(0, 0, -180), 0.7f).SetLink(_tempLastPos.gameObject);
            _tempLastPos.DOScale(Vector3.one * 0.8f, 0.7f).SetLink(_tempLastPos.gameObject);

            DOTween.Sequence().AppendInterval(0.3f).AppendCallback(GiftBoxDie).SetLink(_tempLastPos.gameObject);
        }

        public void ShowDiDaEffect()
        {
            KickCardEffect.name.HideHolders(KickCardEffect);
            KickCardEffect.name.ShowHolders(KickCardEffect);
        }

        public void GiftBoxActing()
        {
            _giftBoxAnim.SetTrigger("Acting");
        }

        public void GiftBoxDie()
        {
            _giftBoxAnim.SetTrigger("Die");
        }

        public void GiftBoxJump_In()
        {
            _giftBoxAnim.SetTrigger("Jump_In");
        }

        public void GiftBoxIdle()
        {
            _giftBoxAnim.SetTrigger("Idle");
        }
        #endregion

        #region DiDaState

        /// <summary>
        /// Plays the push effect and the attack sound together with the attack trigger.
        /// </summary>
        public void DiDaAttack()
        {
            ShowDiDaEffect();
            _diDaAnim.SetTrigger("Attack");
            Audio.Sound.Play("opengiftremembercard.seg/audio/sound/sfxcggg01134.ogg");
        }

        /// <summary>
        /// Defaults to the Talk trigger, but any trigger name on the same Animator can be passed
        /// in.
        /// </summary>
        public void DiDaTalk(string name = "Talk")
        {
            _diDaAnim.SetTrigger(name);
        }

        public void DiDaIdle()
        {
            _diDaAnim.SetTrigger("Idle");
        }

        /// <summary>
        /// Uses a bool instead of a trigger, so the happy state stays until it is set to false.
        /// </summary>
        public void DiDaHappy(bool enable)
        {
            _diDaAnim.SetBool("Happy", enable);
        }

        public void HideDiDa()
        {
            DiDa.SetActive(false);
            DiDaShadowObj.SetActive(false);
        }
        #endregion

        /// <summary>
        ///  听音填词
        /// </summary>
        /// <param name="word"></param>
        private void ListenAndFillPharse(string word)
        {
            // Builds the same pinyin blank as 听音组词, with a slightly larger font table
            // (40/45/45/50) and the speaker image at 0.8 scale at y=150, then plays the audio at
            // once.
            _imagineBoxImageTf.localScale = Vector3.one * 0.8f;
            _imagineBoxImageTf.DOLocalMoveY(150, 0).SetLink(_imagineBoxImageTf.gameObject);
            var term = _giftProxy.GetTerm(word);
            _currentTerm = term;
            var termPinyins = _giftProxy.GetTermPinyins(word, term);
            var index = term.IndexOf(word);
            var temPinyin = $"( <color=#FB9532><font=0>{termPinyins[index]}</font></color> )";
            var replaceStr = term.Remove(index, 1);
            replaceStr = replaceStr.Insert(index, temPinyin);
            _listenAndFillPharseText.text = replaceStr;
            if (term.Length > 2)
            {
                if (termPinyins[index].Length > 4)
                {
                    _listenAndFillPharseText.fontSize = 40;
                }
                else
                {
                    _listenAndFillPharseText.fontSize = 45;
                }
            }
            else
            {
                if (termPinyins[index].Length > 4)
                {
                    _listenAndFillPharseText.fontSize = 45;
                }
                else
                {
                    _listenAndFillPharseText.fontSize = 50;
                }
            }

            _listenAndFillPharse.gameObject.SetActive(true);
            PlaySpeakerAnimation();
        }

       /// <summary>
       /// Sets the blanked text before awaiting the sprite, so the text is filled even if loading
       /// is cancelled. After the await it stops if the widget was disposed meanwhile. The speaker
       /// image is hidden by scaling it to zero, and no audio is started here.
       /// </summary>
       private async void LookAndFillPharse(string word)
        {
            var term = _giftProxy.GetTerm(word);
            _currentTerm = term;
            var termPinyins = _giftProxy.GetTermPinyins(word,term);
            var index = term.IndexOf(word);
            var temPinyin = $"( <color=#FB9532><font=0>{termPinyins[index]}</font></color> )";
            var replaceStr = term.Remove(index, 1);
            replaceStr = replaceStr.Insert(index, temPinyin);
            _lookAndFillPharseText.text = replaceStr;
            // SuppressCancellationThrow turns cancellation into a (cancelled, value) tuple instead
            // of an exception, so a cancelled load gives a null sprite.
            var (result, sprite) = await _giftProxy.GetTermSprite(word,term).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            // A null sprite leaves the image showing whatever sprite it had before.
            if (sprite != null)
            {
                 _lookAndFillPharseImage.sprite = sprite;
            }

            if (term.Length > 2)
            {
                if (termPinyins[index].Length > 4)
                {
                    _lookAndFillPharseText.fontSize = 40;
                }
                else
                {
                    _lookAndFillPharseText.fontSize = 45;
                }
            }
            else
            {
                if (termPinyins[index].Length > 4)
                {
                    _lookAndFillPharseText.fontSize = 45;
                }
                else
                {
                    _lookAndFillPharseText.fontSize = 50;
                }
            }
            
            _lookAndFillPharse.gameObject.SetActive(true);
            _imagineBoxImageTf.localScale = Vector3.zero;
        }

        /// <summary>
        /// If the widget was disposed or no texture loaded, the layout stays hidden from
        /// HideQueItem and no audio plays; otherwise the hint texture is shown, the speaker image
        /// is hidden and the audio starts.
        /// </summary>
        private async void Pictograph(string word)
        {
            var (result, texture2D) = await _resUtiProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
            if (IsDisposed || texture2D == null)
            {
                return;
            }

            _pictographImage.texture = texture2D;
            _pictograph.gameObject.SetActive(true);
            _imagineBoxImageTf.localScale = Vector3.zero;
            PlaySpeakerAnimation();
        }
        
    }
}
