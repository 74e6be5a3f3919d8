/*
 * Shows one of six prompt boxes for a story-combat question and plays its voice or speaker
 * animation, driven by notices. HandleNotices routes show, hide, tip, reset and finish notices,
 * and ShowBox picks a per-type method that fills its box from StoryCombatProxy data. That method
 * stores the clip, speaker objects and text in shared fields, then scales the box up and plays its
 * sound. Clicks on a box replay the sound through PlayerCheck, which blocks further clicks until
 * the voice length has passed. Init must run before any notice, since the show and click paths use
 * the components it looks up, and two show paths are async, so a hide can arrive before they
 * finish.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Table;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class UI_Wnd_ImagineBoxMediator : ViewMediator
    {
        public const string NAME = nameof(UI_Wnd_ImagineBoxMediator);
        private readonly UI_Wnd_ImagineBoxView _view;
        private StoryCombatProxy _proxy;

        private Image _imageBox;
        private RawImage _rawImage;

        private Image _termBox;
        /// <summary>
        /// Speaker child objects of the term box; PlaySpeakerAnimation toggles elements 0 and 1, so
        /// the speaker node needs at least two children.
        /// </summary>
        private GameObject[] _termSpeakerObjs;
        private TextMeshProUGUI _termTmp;

        private Image _characterBox;
        private GameObject[] _characterSpeakerObjs;

        /// <summary>
        /// Speaker objects used by PlaySpeakerAnimation; set by the three listening show paths and
        /// left unchanged by the picture paths.
        /// </summary>
        private GameObject[] _currentSpeakerObjs;
        private Sequence _speakerSeq;
        /// <summary>
        /// Clip for the box on screen; it is replayed on click, tip and hide, and
        /// PlayCharacterVoice falls back to 0.5 seconds when it is null.
        /// </summary>
        private AudioClip _currentAudioClip;
        /// <summary>
        /// Click lock: set while a replay runs and cleared by a DOTween callback once the voice
        /// length has passed.
        /// </summary>
        private bool _isPlaySound;
        /// <summary>
        /// Set by HideBox and cleared by ShowBox; the async show paths read it after their loads so
        /// that a box hidden meanwhile is not scaled back up.
        /// </summary>
        private bool _isHide;
        /// <summary>
        /// Box currently shown; ShowBox shrinks it instantly before switching, and HideBox animates
        /// it away.
        /// </summary>
        private Image _showBoxImage;
        /// <summary>
        /// Term chosen for the fill-in types; -1 means pick again. It is kept across shows, so the
        /// same term is reused until the reset notice arrives.
        /// </summary>
        private int _lastTermIndex = -1;
        private string _lastWord;
        private ImagineBoxType _currentImagineBoxType;

        private Image _pictographBox;
        private Image _lookAndFillPharseBox;
        private Image _listenAndFillPharseBox;
        private TextMeshProUGUI _listenAndFillText;
        private TextMeshProUGUI _lookAndFillText;
        private GameObject[] _listenSpeakerObjs;

        private ResourceUtilityProxy _resourceUtilityProxy;
        private Image _lookAndFillImage;
        private TextMeshProUGUI _listenCharacter;
        /// <summary>
        /// Text component and full term that ShowFinishContent uses to replace the pinyin
        /// placeholder with the whole term.
        /// </summary>
        private TextMeshProUGUI _currentText;
        private string _currentContent;

        public UI_Wnd_ImagineBoxMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ImagineBoxView;
        }

        public override List<string> ListenNotices()
        {
            // A new list is returned on each call; every entry must have a matching case in
            // HandleNotices or the notice is ignored.
            return new List<string>()
            {
                "storycombatcmds_show_imagine_box",
                "storycombatcmds_hide_imagine_box",
                "storycombatcmds_tips_imagine_box",
                "storycombatcmds_reset_last_term_index",
                "storycombatcmds_show_finish_content",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "storycombatcmds_show_imagine_box":
                    // The show notice must carry the box type first and the word second; the casts
                    // throw if the types differ.
                    ShowBox((ImagineBoxType)args[0], (string)args[1]);
                    break;
                case "storycombatcmds_hide_imagine_box":
                    // The hide notice may carry a bool that decides whether the voice plays as the
                    // box shrinks; with no arguments it plays.
                    if (args.Length != 0) HideBox((bool)args[0]);
                    else HideBox();
                    break;
                case "storycombatcmds_tips_imagine_box":
                    DoTips();
                    break;
                case "storycombatcmds_reset_last_term_index":
                    // Forces the next fill-in box to pick its term again instead of reusing the
                    // stored index.
                    _lastTermIndex = -1;
                    break;
                case "storycombatcmds_show_finish_content":
                    ShowFinishContent();
                    break;
            }
        }

        public override void OnInitWidget()
        {
            Init();
        }

        private void Init()
        {
            // Both proxies come from the facade once here and are reused for every show.
            _proxy = AppCore.Facade.GetProxy<StoryCombatProxy>("StoryCombatProxy");
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var transform = _view.transform;

            // Each box is found by its child name under the view; a renamed child makes Find
            // return null and GetComponent throw here.
            _imageBox = transform.Find("看图选字").GetComponent<Image>();
            _rawImage = _imageBox.transform.GetChild(0).GetComponent<RawImage>();

            _termBox = transform.Find("听音组词").GetComponent<Image>();
            //获取喇叭对象
            var speakerTrs = _termBox.transform.Find("喇叭1");
            // The speaker array size follows the child count of the speaker node, not a fixed
            // value.
            var speakerCount = speakerTrs.childCount;
            _termSpeakerObjs = new GameObject[speakerCount];
            for (var i = 0; i < speakerCount; i++)
            {
                _termSpeakerObjs[i] = speakerTrs.GetChild(i).gameObject;
            }
            _termTmp = _termBox.transform.Find("词组").GetComponent<TextMeshProUGUI>();

            _characterBox = transform.Find("听音辨字").GetComponent<Image>();
            _listenCharacter = transform.Find("听音辨字/拼音").GetComponent<TextMeshProUGUI>();
            speakerTrs = _characterBox.transform.Find("喇叭1");
            speakerCount = speakerTrs.childCount;
            _characterSpeakerObjs = new GameObject[speakerCount];
            for (var i = 0; i < speakerCount; i++)
            {
                _characterSpeakerObjs[i] = speakerTrs.GetChild(i).gameObject;
            }
            _pictographBox = transform.Find("象形字").GetComponent<Image>();
            _lookAndFillPharseBox = transform.Find("看图填词").GetComponent<Image>();
            _listenAndFillPharseBox = transform.Find("听音填词").GetComponent<Image>();

            // Each box's click handler passes its own type so PlayerCheck knows whether to run the
            // speaker animation or only the voice.
            _characterBox.gameObject.OnClick(() => PlayerCheck(ImagineBoxType.听音辫字));
            _termBox.gameObject.OnClick(() => PlayerCheck(ImagineBoxType.听音组词));
            _imageBox.gameObject.OnClick(() => PlayerCheck(ImagineBoxType.形义匹配));
            _pictographBox.gameObject.OnClick(() => PlayerCheck(ImagineBoxType.象形字));
            _lookAndFillPharseBox.gameObject.OnClick(() => PlayerCheck(ImagineBoxType.看图填词));
            _listenAndFillPharseBox.gameObject.OnClick(() => PlayerCheck(ImagineBoxType.听音填词));
        }

        private void ShowBox(ImagineBoxType type, string word)
        {
            // The previous box is killed and set to zero scale at once, without animation, so only
            // the new box grows in.
            if (_showBoxImage != null)
            {
                var showTransform = _showBoxImage.transform;
                showTransform.DOKill();
                showTransform.localScale = Vector3.zero;
            }
            _isHide = false;
            // Stored so DoTips can replay the right kind of hint later.
            _currentImagineBoxType = type;
            switch (type)
            {
                case ImagineBoxType.听音组词:
                    ShowTermVoiceBox(word);
                    break;
                case ImagineBoxType.听音辫字:
                    ShowCharacterBox(word);
                    break;
                case ImagineBoxType.形义匹配:
                    ShowImageBox(word);
                    break;
                case ImagineBoxType.象形字:
                    ShowPictogramBox(word);
                    break;
                case ImagineBoxType.听音填词:
                    ListenAndFillPharse(word);
                    break;
                case ImagineBoxType.看图填词:
                    LookAndFillPharseBox(word);
                    break;
            }
        }

        private void PlayerCheck(ImagineBoxType type)
        {
            // Ignores clicks while a replay is running, so rapid taps do not stack voices.
            if(_isPlaySound)return;
            _isPlaySound = true;
            switch (type)
            {
                //听音类型
                case ImagineBoxType.听音辫字:
                case ImagineBoxType.听音组词:
                case ImagineBoxType.听音填词:
                    var listenSeq = DOTween.Sequence();
                    // The wait equals the value PlaySpeakerAnimation returns, which is the voice
                    // length rather than the 0.8 second animation; SetLink kills the sequence if
                    // the view is destroyed, and then the lock is not released.
                    listenSeq.AppendInterval(PlaySpeakerAnimation()).AppendCallback(() => _isPlaySound = false).SetLink(_view.gameObject);
                    break;
                //图片类型
                case ImagineBoxType.形义匹配:
                case ImagineBoxType.象形字:
                case ImagineBoxType.看图填词:
                    var imageSeq = DOTween.Sequence();
                    // Picture types have no speaker objects, so only the voice plays and its
                    // length sets the lock time.
                    imageSeq.AppendInterval(PlayCharacterVoice()).AppendCallback(() => _isPlaySound = false).SetLink(_view.gameObject);
                    break;
            }
        }
        
        private void HideBox(bool isPlayVoice = true)
        {
            _isHide = true;
            var showRectTransform = _showBoxImage.transform;
            showRectTransform.DOKill();
            // Clicks are turned off at once so a box that is shrinking cannot start a replay.
            _showBoxImage.raycastTarget = false;
            // SetLink ties the tween to the box object so it stops if that object is destroyed.
            showRectTransform.DOScale(Vector3.zero, 0.5f).SetLink(showRectTransform.gameObject);
            if(isPlayVoice)PlayCharacterVoice();
        }
        
        private void ShowCharacterBox(string word)
        {
            _showBoxImage = _characterBox;
            var showRectTransform = _showBoxImage.transform;
            // The pinyin of the word is shown while the character itself is spoken.
            _listenCharacter.text = _proxy.GetCurrentWordPinYin(word);
            _currentAudioClip = _proxy.GetWordAudioClip(word);
            _currentSpeakerObjs = _characterSpeakerObjs;
            if(_isHide)return;
            
            // Clicks are enabled only after the 0.5 second grow finishes, then the speaker
            // animation and voice play once.
            showRectTransform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                _characterBox.raycastTarget = true;
                PlaySpeakerAnimation();
            }).SetLink(showRectTransform.gameObject);
        }

        private void ShowTermVoiceBox(string word)
        {
            _showBoxImage = _termBox;
            var showRectTransform = _showBoxImage.transform;

            //获取词库数据
            Hotfix.ChineseCharacter.Table.WordLibrary wordLibrary = _proxy.GetWordData(word);
            // The term comes from the proxy here, unlike the fill-in paths, which pick from the
            // word's term list through _lastTermIndex.
            string currentTerm = _proxy.GetTerm(word);
            var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetTermPinyins(wordLibrary, currentTerm);
            // The index of the word inside the term also indexes its pinyin, so pinyins holds one
            // entry per character of the term.
            int nameIndex = currentTerm.IndexOf(word);
            string name = pinyins[nameIndex];
            //拼接
            string textPinyin = "( <color=#FB9532><font=0>" + name + "</font></color> )";
            string termText = currentTerm;
            // The word's character is swapped for its coloured pinyin in brackets; for a term "AB"
            // where the word is "B" and its pinyin is "xyz", Remove gives "A" and Insert gives "A(
            // <color=#FB9532><font=0>xyz</font></color> )".
            termText = termText.Remove(nameIndex, 1);
            termText = termText.Insert(nameIndex, textPinyin);
            _termTmp.text = termText;

            // The plain term is kept so ShowFinishContent can later show it without the
            // placeholder.
            _currentContent = currentTerm;
            _currentText = _termTmp;
            _currentAudioClip = _proxy.GetTermCombineAudioClip(word);
            _currentSpeakerObjs = _termSpeakerObjs;
            // Font size shrinks for longer terms and longer pinyin: a term of three characters
            // with pinyin "zhuang" gives 30, and a two-character term with pinyin "ma" gives 55.
            if (currentTerm.Length > 2)
            {
                if (name.Length > 4)
                {
                    _termTmp.fontSize = 30;
                }
                else
                {
                    _termTmp.fontSize = 45;
                }
            }
            else
            {
                if (name.Length > 4)
                {
                    _termTmp.fontSize = 45;
                }
                else
                {
                    _termTmp.fontSize = 55;
                }
            }
            
            if(_isHide)return;
            showRectTransform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                _termBox.raycastTarget = true;
                PlaySpeakerAnimation();
            }).SetLink(showRectTransform.gameObject);
        }
        
        private void ShowImageBox(string word)
        {
            _showBoxImage = _imageBox;
            var showRectTransform = _showBoxImage.transform;

            // The picture types fill the image from the word's texture and play the character's
            // own voice, not the term's.
            _rawImage.texture = _proxy.GetLoadWordTexture(word);
            _currentAudioClip = _proxy.GetWordAudioClip(word);
            if(_isHide)return;
            
            showRectTransform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                _imageBox.raycastTarget = true;
                //看图类型播放的是文字音效
                PlayCharacterVoice();
            }).SetLink(showRectTransform.gameObject);
        }
        
        private void ShowPictogramBox(string word)
        {
            _showBoxImage = _pictographBox;
            var showRectTransform = _showBoxImage.transform;

            // The pictograph's RawImage is found on every show rather than cached.
            showRectTransform.Find("RawImage").GetComponent<RawImage>().texture = _proxy.GetLoadWordTexture(word);
            _currentAudioClip = _proxy.GetWordAudioClip(word);
            if(_isHide)return;
            
            showRectTransform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                _pictographBox.raycastTarget = true;
                //看图类型播放的是文字音效
                PlayCharacterVoice();
            }).SetLink(showRectTransform.gameObject);
        }

        private async void LookAndFillPharseBox(string word)
        {
            _showBoxImage = _lookAndFillPharseBox;
            var showRectTransform = _showBoxImage.transform;
            
            //获取词库数据
            Hotfix.ChineseCharacter.Table.WordLibrary wordLibrary = _proxy.GetWordData(word);
            // The word's term list must not be empty, because index 0 is used whenever fewer than
            // two terms exist.
            string[] wordTerms = wordLibrary.Terms;
            if (_lastTermIndex == -1)
            {
                //随机选择
                _lastTermIndex = wordTerms.Length >= 2 ? UnityEngine.Random.Range(0, 2) : 0;
            }

            string currentTerm = wordTerms[_lastTermIndex];
            _currentContent = currentTerm;
            //获取拼音
            var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetTermPinyins(word, currentTerm);
            int nameIndex = currentTerm.IndexOf(word);
            string name = pinyins[nameIndex];
            //拼接
            string textPinyin = "( <color=#FB9532><font=0>" + name + "</font></color> )";
            string termText = currentTerm;
            termText = termText.Remove(nameIndex, 1);
            termText = termText.Insert(nameIndex, textPinyin);
            // The text and image are looked up on first use and cached for later shows.
            if (_lookAndFillText == null)
            {
                _lookAndFillText = showRectTransform.Find("题目/词组").GetComponent<TextMeshProUGUI>();
            }
            if (_lookAndFillImage == null)
            {
                _lookAndFillImage = showRectTransform.Find("题目/图").GetComponent<Image>();
            }
            _lookAndFillText.text = termText;
            _currentText = _lookAndFillText;
            // Same size rule as the term box, except a short term with short pinyin gets 50 here
            // instead of 55.
            if (currentTerm.Length > 2)
            {
                if (name.Length > 4)
                {
                    _lookAndFillText.fontSize = 30;
                }
                else
                {
                    _lookAndFillText.fontSize = 45;
                }
            }
            else
            {
                if (name.Length > 4)
                {
                    _lookAndFillText.fontSize = 45;
                }
                else
                {
                    _lookAndFillText.fontSize = 50;
                }
            }
            (bool, AudioClip) audioClip = await _resourceUtilityProxy.LoadWordCombineTermAudio(word, currentTerm).SuppressCancellationThrow();
            _currentAudioClip = audioClip.Item2;
            // The mediator may be destroyed while the load awaits, so nothing that touches the
            // view runs after that.
            if (Destroyed)
            {
                return;
            }
            var sprite = (await _proxy.GetTermSprite(word, currentTerm).SuppressCancellationThrow()).Item2;
            if (Destroyed)
            {
                return;
            }
            // With no sprite the image is made fully transparent, which hides the old picture
            // without disabling the object.
            if (sprite != null)
            {
                _lookAndFillImage.sprite = sprite;
                _lookAndFillImage.color = Color.white;
            }
            else
            {
                _lookAndFillImage.color = Color.clear;
            }
            // The hide check comes after the loads because a hide notice may arrive while they
            // are still running.
            if(_isHide)return;
            // The scale-up runs only after both loads, so the picture and clip are ready when the
            // box appears.
            showRectTransform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                _lookAndFillPharseBox.raycastTarget = true;
                PlayCharacterVoice();
            }).SetLink(showRectTransform.gameObject);
        }

        private async void ListenAndFillPharse(string word)
        {
            _showBoxImage = _listenAndFillPharseBox;
            var showRectTransform = _showBoxImage.transform;
            //获取词库数据
            Hotfix.ChineseCharacter.Table.WordLibrary wordLibrary = _proxy.GetWordData(word);
            string[] wordTerms = wordLibrary.Terms;
            // Shares _lastTermIndex with the look-and-fill box, so both pick the same term until
            // the reset notice.
            if (_lastTermIndex == -1)
            {
                //随机选择
                _lastTermIndex = wordTerms.Length >= 2 ? UnityEngine.Random.Range(0, 2) : 0;
            }

            string currentTerm = wordTerms[_lastTermIndex];
            _currentContent = currentTerm;
            var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetTermPinyins(word, currentTerm);
            int nameIndex = currentTerm.IndexOf(word);
            string name = pinyins[nameIndex];
            //拼接
            string textPinyin = "( <color=#FB9532><font=0>" + name + "</font></color> )";
            string termText = currentTerm;
            termText = termText.Remove(nameIndex, 1);
            termText = termText.Insert(nameIndex, textPinyin);
            //获取喇叭对象
            if (_listenSpeakerObjs == null || _listenSpeakerObjs.Length == 0)
            {
                var speakerTrs = showRectTransform.Find("题目/喇叭");
                _listenSpeakerObjs = new GameObject[2];
                for (var i = 1; i < speakerTrs.childCount; i++)
                {
                    _listenSpeakerObjs[i-1] = speakerTrs.GetChild(i).gameObject;
                }
            }
            //获取Text
            if (_listenAndFillText == null)
            {
                _listenAndFillText = showRectTransform.Find("题目/词组")
                    .GetComponent<TextMeshProUGUI>();
            }
            
            // The pinyin length is read again from the array, but the size rule is the same as the
            // term box: 30, 45 or 55.
            if (currentTerm.Length > 2)
            {
                if (pinyins[nameIndex].Length > 4)
                {
                    _listenAndFillText.fontSize = 30;
                }
                else
                {
                    _listenAndFillText.fontSize = 45;
                }
            }
            else
            {
                if (pinyins[nameIndex].Length > 4)
                {
                    _listenAndFillText.fontSize = 45;
                }
                else
                {
                    _listenAndFillText.fontSize = 55;
                }
            }
            _listenAndFillText.text = termText;
            _currentText = _listenAndFillText;
            // Set before the await, so a tip during the load already animates this box's speakers.
            _currentSpeakerObjs = _listenSpeakerObjs;

            
            (bool, AudioClip) audioClip = await _resourceUtilityProxy.LoadWordCombineTermAudio(word, currentTerm).SuppressCancellationThrow();
            _currentAudioClip = audioClip.Item2;
            // Item1 is true when the load was cancelled; the box then stays hidden.
            if (audioClip.Item1 || Destroyed)
            {
                return;
            }
            if(_isHide)return;
            show();
            return;
            
            // The local function keeps the tween setup after the early returns; it captures the
            // transform found at the start of the method.
            void show()
            {
                showRectTransform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
                {
                    _listenAndFillPharseBox.raycastTarget = true;
                    PlaySpeakerAnimation();
                }).SetLink(showRectTransform.gameObject);
            }
        }

        private float PlayCharacterVoice()
        {
            if (_currentAudioClip != null)
            {
                // The returned length is the play time that PlayerCheck uses as its click lock.
                return Audio.CharacterVoice.Play(_currentAudioClip.name, _currentAudioClip).Length;
            }

            // Fallback duration when there is no clip, so the click lock still releases after a
            // short wait.
            return 0.5f;
        }

        private void DoTips()
        {
            // Uses the type stored by ShowBox, so a tip replays the hint of the last box shown,
            // even after it has been hidden.
            switch (_currentImagineBoxType)
            {
                case ImagineBoxType.听音辫字:
                case ImagineBoxType.听音组词:
                case ImagineBoxType.听音填词:

                    PlaySpeakerAnimation();
                    break;
                //图片类型
                default:
                    PlayCharacterVoice();
                    break;
            }
        }

        private float PlaySpeakerAnimation()
        {
            // Any running speaker sequence is killed first, so repeated taps restart the blinking
            // instead of overlapping it.
            _speakerSeq?.Kill();
            // Over 0.8 seconds the two speaker parts turn off, on one by one, off, then both on,
            // which leaves them visible at the end.
            _speakerSeq = DOTween.Sequence()
                .SetLink(_view.gameObject)
                .AppendCallback(() =>
                {
                    _currentSpeakerObjs[0].SetActive(false);
                    _currentSpeakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() => _currentSpeakerObjs[0].SetActive(true))
                .AppendInterval(0.2f)
                .AppendCallback(() => _currentSpeakerObjs[1].SetActive(true))
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _currentSpeakerObjs[0].SetActive(false);
                    _currentSpeakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _currentSpeakerObjs[0].SetActive(true);
                    _currentSpeakerObjs[1].SetActive(true);
                });
            // The voice starts at the same moment as the animation, and its length is what callers
            // wait on.
            return PlayCharacterVoice();
        }

        private void ShowFinishContent()
        {
            // Only the three text types set these fields, and the check leaves the placeholder
            // text unchanged when no term was stored.
            if (_currentText != null && !string.IsNullOrEmpty(_currentContent))
            {
                _currentText.text = _currentContent;
            }
        }
    }
}
