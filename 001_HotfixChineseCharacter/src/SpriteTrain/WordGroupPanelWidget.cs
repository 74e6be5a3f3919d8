/*
 * Displays a word group with one target character blanked out and its pinyin shown above that
 * slot, then restores the full group once the character is delivered. UpdateWordContent stores the
 * group, places and fills the pinyin label, and hides the target inside the text. It then plays a
 * refresh effect and sound and, 0.2 seconds later, sends a notification to play the group's audio.
 * PlaySuccessFeedback flies a text to the pinyin slot and, when it arrives, undoes those text
 * changes. The listen button replays the stored group, at most once per 1.5 seconds.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class WordGroupPanelWidget : BaseWidget
    {
        public const string AB = "spritetraincommon.seg/prefab/wordgrouppanel.prefab";

        private PlayAudioIconWidget _audioIcon;

        private Button _button;
        private Transform _listenButtonTran;

        private RectTransform _pinyinTran;

        private TMP_Text _moveText;

        private TMP_Text _wordText;
        private TMP_Text _pinyinText;

        private GameObject _refreshedEffect;

        private float _timer;

        /// <summary>
        /// Word group last passed to UpdateWordContent, used both for replay and for restoring the
        /// text.
        /// </summary>
        string _currentTermWords;

        protected override void Initialize()
        {
            _audioIcon = AddWidget<PlayAudioIconWidget>(_button.transform);
            GameObject[] soundWaves = { _button.transform.Find("LaBa1").gameObject, _button.transform.Find("LaBa2").gameObject };
            _audioIcon.SetSoundWaves(soundWaves);

            // The pinyin label stays hidden until a non-empty group is shown.
            _pinyinTran.gameObject.SetActive(false);

            _button.onClick.AddListener(OnPlayAudioButtonDown);
        }

        protected override void OnDispose()
        {
            if (gameObject == null)
            {
                return;
            }
            _button?.onClick.RemoveAllListeners();
        }

        public void PlayAudio(float time)
        {
            _audioIcon.Play(time);
        }


        public void ShowListenButton()
        {
            // The button is shown and hidden by scale only, so its object stays active.
            _listenButtonTran.localScale = Vector3.one;
        }

         public void HideListenButton()
        {
            _listenButtonTran.localScale = Vector3.zero;
        }

        public void UpdateWordContent(string word, string wordGroup)
        {
            _currentTermWords = "";
            _currentTermWords = wordGroup;
            string termWords = _currentTermWords;
            if (!string.IsNullOrEmpty(termWords))
            {
                var chars = termWords.ToCharArray();
                _pinyinTran.gameObject.SetActive(true);
                // Each character is compared on its own, so only a single-character word can
                // match. If nothing matches, the label keeps its previous position.
                for (int i = 0; i < chars.Length; i++)
                {
                    if (chars[i].ToString() == word)
                    {
                        // With three or more characters, x = i*40-40, so index 0, 1, 2 gives -40,
                        // 0, 40. Shorter groups use x = i*60-30, so index 0 or 1 gives -30 or 30.
                        if (termWords.Length >= 3)
                        {
                            _pinyinTran.anchoredPosition3D = new Vector3(i*40-40,0,0);
                        }
                        else
                        {
                            _pinyinTran.anchoredPosition3D = new Vector3(i*60-30,0,0);
                        }
                        break;
                    }
                }
                var Pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(word, termWords);
                var index = termWords.IndexOf(word);
                // Pinyins is indexed by the character's position in the group. For example, the
                // third character picks Pinyins[2].
                _pinyinText.text = Pinyins[index];

                string replacement = "<color=#00000000>0000000</color>";
                // Only the first occurrence is replaced, by a fully transparent run of seven
                // characters that leaves a gap where the character was. The negative spacing
                // tightens the text around it.
                termWords = new Regex(word).Replace(termWords, replacement, 1);
                _wordText.characterSpacing = -15f;
                _wordText.text = termWords;
            }
            Audio.Sound.PlayAsync("_segment/audio/sound/sfxcgszb01003.ogg", Token);
            App.Main.EffectManager.PlayHolders(_refreshedEffect.name, _refreshedEffect);
            // Runs on the current scene's coroutine runner, not on this widget.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayText());
        }
        IEnumerator PlayText()
        {
            yield return Coro.Wait(0.2f);
            AppCore.Facade.SendNotification("spritetraincommoncmds_play_word_audio", _currentTermWords);
        }

        public void PlaySuccessFeedback(string text, Vector3 pos)
        {
            // The original scale is restored on completion, so the next feedback starts from the
            // same size.
            var origin = _moveText.transform.localScale;
            _moveText.text = text;
            _moveText.transform.position = pos;
            _moveText.transform.DOMove(_pinyinTran.position, 0.5f).SetLink(_moveText.gameObject);
            // Both tweens take 0.5 seconds, so the reset below runs as the text reaches the pinyin
            // slot. The spacing returns to 0 and the unmasked group replaces the masked one.
            _moveText.transform.DOScale(Vector3.one, 0.5f).SetLink(_moveText.gameObject).OnComplete(delegate 
            {
                _moveText.text = "";
                _moveText.transform.localScale = origin;
                _wordText.characterSpacing = 0f;
                _wordText.text = _currentTermWords;
                _pinyinTran.gameObject.SetActive(false);
            });
        }

        private void OnPlayAudioButtonDown()
        {
            if (Time.realtimeSinceStartup - _timer < 1.5f)
            {
                return;
            }
            _timer = Time.realtimeSinceStartup;
            if (!string.IsNullOrEmpty(_currentTermWords)&& _currentTermWords.Length>0)
            {
                AppCore.Facade.SendNotification("spritetraincommoncmds_specila_play_word_audio", 
                    _currentTermWords);
            }
        }

        protected WordGroupPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _listenButtonTran = BaseView.FindObject("ListButton", transform).transform;
            _refreshedEffect = BaseView.FindObject("通用变身效果01_UI层", _listenButtonTran);
            _pinyinTran = BaseView.FindObject("ContentText/拼音", _listenButtonTran).GetComponent<RectTransform>();
            _moveText = BaseView.FindObject("Text", transform).GetComponent<TMP_Text>();
            _wordText = BaseView.FindObject("ContentText/Text", _listenButtonTran).GetComponent<TMP_Text>();
            _pinyinText = BaseView.FindObject("ContentText/拼音/拼音", _listenButtonTran).GetComponent<TMP_Text>();
            _button = BaseView.FindObject("LaBaParent", _listenButtonTran).GetComponent<Button>();
        }
    }
}
