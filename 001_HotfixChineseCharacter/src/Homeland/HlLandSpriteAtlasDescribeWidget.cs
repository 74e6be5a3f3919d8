/*
 * Shows a sprite's description text and reads it aloud, coloring the characters already spoken.
 * UpdateDescribe stops any reading in progress, caches the description per sprite id, puts it in
 * the text box and loads the voice clip when none is held. StartRead then runs PlayDescribe as a
 * scene coroutine bound to _refObj. PlayDescribe plays the clip and moves the highlight forward
 * one character per step. PlayDescribe reads the length of the clip that UpdateDescribe stores, so
 * UpdateDescribe is awaited first. HideDescribe and RemoveDescribeClip stop the coroutine, and
 * closing also drops the clip.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandSpriteAtlasDescribeWidget : BaseWidget
    {
        /// <summary>
        /// Description text by sprite id. Entries are added once and never removed, so a repeated
        /// sprite skips the table lookup.
        /// </summary>
        private Dictionary<string, string> _describeDic = new Dictionary<string, string>();

        private string _currentSpriteId;
        private AudioClip _currentAudioClip;
        private AudioSource _audioSource;

        /// <summary>
        /// Index of the last character drawn in the highlight color. UpdateDescribe resets it to 0
        /// and each PlayDescribe step moves it forward by one.
        /// </summary>
        private int _readIndex;
        private string _tempStr;

        private RectTransform _itemRect;
        private TMP_Text _text;
        private CoroutineID _playDescribeCor;

        protected ISObject _refObj;

        protected HlLandSpriteAtlasDescribeWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _audioSource = transform.GetComponent<AudioSource>();
            _itemRect = transform.GetComponent<RectTransform>();
            _text = FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();

            // Auto sizing between 30 and 37 lets long descriptions shrink to fit the text box.
            _text.enableAutoSizing = true;
            _text.fontSizeMin = 30;
            _text.fontSizeMax = 37;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refObj = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _refObj?.Dispose();
        }

        public async UniTask UpdateDescribe(string spriteId)
        {
            // Stops a reading in progress before the text is replaced, so the old coroutine cannot
            // overwrite the new text.
            if (_playDescribeCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_playDescribeCor);
                _playDescribeCor = null;
            }

            // Only a different sprite clears the held clip. The same sprite keeps its clip and
            // skips the load below.
            if (_currentSpriteId != spriteId)
            {
                _currentAudioClip = null;
                _audioSource.clip = null;

                _currentSpriteId = spriteId;
            }
            _readIndex = 0;
            if (!_describeDic.ContainsKey(spriteId))
            {
                // The lookup uses the lowercase id, while the cache keeps the id as given.
                HlSpriteInfo info = Finder.Get<HlSpriteInfo>(spriteId.ToLower());
                string describe = info.SpriteDescribe;
                _describeDic.Add(spriteId, describe);
            }
            _text.text = _describeDic[spriteId];

            if (_currentAudioClip == null)
            {
                // SuppressCancellationThrow turns cancellation into a false flag instead of an
                // exception. The returned clip is stored whatever the flag says.
                var (success, audioClip) = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetSpriteDescribeVoiceAudioClip(_currentSpriteId).SuppressCancellationThrow();
                _currentAudioClip = audioClip;
            }
        }

        public void ShowDescribe()
        {
            gameObject.SetActive(true);
        }

        public void HideDescribe()
        {
            gameObject.SetActive(false);
            if (_playDescribeCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_playDescribeCor);
                _playDescribeCor = null;
            }
        }

        public void RemoveDescribeClip(bool isRemoveFromClose)
        {
            if (_playDescribeCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_playDescribeCor);
                _playDescribeCor = null;
            }
            // Only closing drops the clip. Otherwise the clip stays, so the same sprite can be
            // read again without reloading.
            if (isRemoveFromClose)
            {
                _currentAudioClip = null;
                _audioSource.clip = null;
            }
        }

        public void StartRead()
        {
            // The coroutine is bound to _refObj, which OnDispose disposes.
            _playDescribeCor = SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayDescribe());
        }

        IEnumerator PlayDescribe()
        {
            yield return Coro.Wait(0.5f);
            // The clip length is split evenly over the characters. For example, a 6-second clip
            // and 12 characters give 0.5 s per character.
            float duration = _currentAudioClip.length / _describeDic[_currentSpriteId].Length;
            bool isPlay = true;

            _audioSource.clip = _currentAudioClip;
            _audioSource.Play();
            while (isPlay)
            {
                // Each step rebuilds the whole string. The color tag opens before the first
                // character and closes after character _readIndex, so characters 0 to _readIndex
                // are orange. With "ABC" and _readIndex 1 the text is <color=#FF7E0B>AB</color>C.
                _tempStr = "<color=#FF7E0B>";
                for (int i = 0; i < _describeDic[_currentSpriteId].Length; i++)
                {
                    _tempStr += _describeDic[_currentSpriteId][i];
                    if (_readIndex == i)
                    {
                        _tempStr += "</color>";
                    }
                }
                _text.text = _tempStr;

                yield return Coro.Wait(duration);

                _readIndex++;
                // Ends after the last character is highlighted, so the text stays fully colored.
                if (_readIndex >= _describeDic[_currentSpriteId].Length)
                {
                    isPlay = false;
                }
            }
        }
    }
}
