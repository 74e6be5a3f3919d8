/*
 * Scrolls a poem's verse lines in step with playback time. PlayPoem places one LrcRollLineWidget
 * per verse, 100 units apart, cloning lines when there are not enough. UpdateLyrics is then fed
 * the current time. Each time a lyric's start time is reached, it runs ChangeSentence, which
 * highlights that lyric's verse, dims the previous verse, moves every line up one row and wraps
 * the previous line to the bottom. LocateLyrics handles seeking: it resets the layout and computes
 * the next lyric index and the line offsets directly. _isPlaying gates updates and is cleared by
 * StopChange, which also stops the coroutine and all tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 滚动歌词窗口
    /// </summary>
    public class LrcRollWidget : BaseWidget
    {
        //行高
        private readonly float _lineH = 100f;

        //放大参数
        private readonly float _playingScale = 1.2f;
        /// <summary>
        /// Holds the timed lyric entries, each carrying a verseIndex, and the verses with their
        /// words.
        /// </summary>
        private ArPoemPlayData _currentPoem; //当前播放诗歌
        private readonly Color _noPlayWordColor = new Color32(169, 181, 189, 255); //没有播放文字的颜色
        private readonly Color _playWordColor = new Color32(255, 93, 65, 255); //播放中文字的颜色
        private readonly Color _noPlayPinyinColor = new Color32(209, 217, 231, 255); //没有播放文字拼音的颜色
        private readonly Color _playPinyinColor = new Color32(252, 186, 182, 255); //播放中文字拼音的颜色
        //恢复参数
        private readonly float _noPlayWordSize = 50f; //字体大小
        private readonly float _noPlayPinyinSize = 20f; //拼音字体大小
        /// <summary>
        /// The playing sizes equal the not-playing ones, so a highlight shows only through color
        /// and the 1.2 scale.
        /// </summary>
        private readonly float _playingWordSize = 50f; //字体大小
        private readonly float _playingyPinyinSize = 20f; //拼音字体大小
        //参数组
        private List<LrcRollLineWidget> _lyrics = new List<LrcRollLineWidget>();
        /// <summary>
        /// Active lines in verse order, so an index here equals a verse index.
        /// </summary>
        private List<LrcRollLineWidget> _currentLyrics = new List<LrcRollLineWidget>(); //当前播放的文本组
        /// <summary>
        /// Only the most recently started ChangeSentence is kept for removal.
        /// </summary>
        private ILRSCoroutine.CoroutineID _changeSentenceCoroutine;
        /// <summary>
        /// The lyric whose start time UpdateLyrics waits for; null until a poem is set.
        /// </summary>
        private ArPoemLyric _nextLineData;
        /// <summary>
        /// Index into the lyrics list; equal to its Count once every lyric has started.
        /// </summary>
        private int _willIndex; //将要播放的句子
        private bool _isLocating; //是否在定位
        private bool _isPlaying; //是否正在播放
        protected override void Initialize()
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                _lyrics.Add(AddWidget<LrcRollLineWidget>(transform.GetChild(i)));
            }
        }

        protected override void OnDispose()
        {
            // Skips cleanup when the GameObject is already gone.
            if (gameObject == null)
            {
                return;
            }
            if (_changeSentenceCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_changeSentenceCoroutine);
            }
        }

        /// <summary>
        /// 设置歌词默认样式
        /// </summary>
        /// <param name="isLocate">是否定位使用 需要使用定位色</param>
        public void SetLyricsDefaultState(bool isLocate = false, bool isClear = true)
        {
            // Stops animations first so running tweens do not overwrite the reset positions and
            // scales.
            StopChange();
            for (var i = 0; i < _lyrics.Count; i++)
            {
                if (isLocate)
                {
                    _lyrics[i].SetWordColor(_noPlayWordColor, _noPlayPinyinColor);
                    _lyrics[i].SetWordSize(_noPlayWordSize, _noPlayPinyinSize);
                }
                else
                {
                    _lyrics[i].SetWordDefaultState(_noPlayWordSize, _noPlayPinyinSize,
                        _noPlayWordColor, _noPlayPinyinColor, isClear);
                }

                _lyrics[i].lineTran.anchoredPosition3D = new Vector3(0, -_lineH * i, 0);
                _lyrics[i].lineTran.localScale = Vector3.one;
            }

            _willIndex = 0;
            if (_currentPoem == null)
            {
                _nextLineData = null;
                return;
            }

            // With a poem set, waiting restarts from its first lyric; needs at least one lyric.
            _nextLineData = _currentPoem.lyrics[0];
        }

        /// <summary>
        /// 设置播放歌词
        /// </summary>
        /// <param name="data"></param>
        public void PlayPoem(ArPoemPlayData data)
        {
            _isPlaying = true;
            _currentPoem = data;
            _willIndex = 0;
            // Assumes the poem has at least one lyric.
            _nextLineData = _currentPoem.lyrics[0];
            //一部分诗歌文本最大数不够 需要拖出新行
            if (_lyrics.Count < data.verses.Count)
            {
                var num = data.verses.Count - _lyrics.Count;
                for (int i = 0; i < num; i++)
                {
                    var newText = GameObject.Instantiate(_lyrics[0].gameObject, _lyrics[0].transform.parent);
                    _lyrics.Add(AddWidget<LrcRollLineWidget>(newText.transform));
                }
            }

            _currentLyrics.Clear();
            // Every line is repositioned, but only the first verses.Count lines are shown and
            // collected, so _currentLyrics[i] shows verse i.
            for (int i = 0; i < _lyrics.Count; i++)
            {
                _lyrics[i].lineTran.anchoredPosition3D = new Vector3(0, -_lineH * i, 0);
                if (i < data.verses.Count)
                {
                    _lyrics[i].gameObject.SetActive(true);
                    _lyrics[i].SetWord(data.verses[i].versePoemWords);
                    _currentLyrics.Add(_lyrics[i]);
                }
                else
                {
                    _lyrics[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 停止变更
        /// </summary>
        public void StopChange()
        {
            _isPlaying = false;
            if (_changeSentenceCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_changeSentenceCoroutine);
            }
            for (var i = 0; i < _lyrics.Count; i++)
            {
                _lyrics[i].lineTran.DOKill();
                _lyrics[i].DoLineKill();
            }
        }

        /// <summary>
        /// 更新歌词
        /// </summary>
        /// <param name="time"></param>
        public void UpdateLyrics(float time)
        {
            if (!_isPlaying)
            {
                return;
            }
            if (_isLocating)
            {
                return;
            }

            // At most one lyric starts per call, even if the time has jumped past several. After
            // the last lyric, _nextLineData stays on it while _willIndex equals Count, which stops
            // further triggers.
            if (time >= _nextLineData.time && _willIndex < _currentPoem.lyrics.Count)
            {
                // isBegin is true only for lyric 0, so there is no previous line to dim or scroll.
                _changeSentenceCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ChangeSentence(_willIndex, _willIndex == 0));
                _willIndex++;
                if (_willIndex < _currentPoem.lyrics.Count)
                {
                    _nextLineData = _currentPoem.lyrics[_willIndex];
                }
            }
        }

        /// <summary>
        /// 歌词定位
        /// </summary>
        /// <param name="time"></param>
        public void LocateLyrics(float time)
        {
            if (!_isPlaying)
            {
                return;
            }

            // Blocks UpdateLyrics while the index and offsets are recomputed.
            _isLocating = true;
            SetLyricsDefaultState(true, true);
            //定位下一句
            for (var i = 0; i < _currentPoem.lyrics.Count; i++)
            {
                if (i == 0)
                {
                    if (time < _currentPoem.lyrics[i].time)
                    {
                        _willIndex = i;
                        _nextLineData = _currentPoem.lyrics[i];
                        break;
                    }
                    continue;
                }
                //当前行高亮
                if (time < _currentPoem.lyrics[i].time && time >= _currentPoem.lyrics[i - 1].time)
                {
                    _willIndex = i;
                    _nextLineData = _currentPoem.lyrics[i];
                    break;
                }
                if (i == _currentPoem.lyrics.Count - 1 && time >= _currentPoem.lyrics[i].time)
                {
                    _willIndex = i + 1;
                    _nextLineData = _currentPoem.lyrics[i];
                }
            }
            //0就是没有到
            if (_willIndex != 0)
            {
                //拿到字的 对应行index 要排除 首尾两个行 设置完偏移值 及当前行动画
                var num = _currentPoem.lyrics[_willIndex - 1].verseIndex;
                if (num != 0)
                {
                    for (int i = 0; i < _lyrics.Count; i++)
                    {
                        if (i < num)
                        {
                            _lyrics[i].lineTran.anchoredPosition3D += new Vector3(0, _lineH * (num - _currentPoem.verses.Count), 0);
                        }
                        else
                        {
                            _lyrics[i].lineTran.anchoredPosition3D += new Vector3(0, _lineH * (num), 0);
                        }
                    }
                }
                // Located lines are highlighted at once, without a tween.
                _currentLyrics[num].lineTran.localScale = Vector3.one * _playingScale;
                _currentLyrics[num].SetWordSize(_playingWordSize, _playingyPinyinSize);
                _currentLyrics[num].SetWordColor(_playWordColor, _playPinyinColor);
            }

            _isLocating = false;
            _isPlaying = true;
        }

        /// <summary>
        /// 切行
        /// </summary>
        /// <param name="nextIndex">下一个播放字的索引</param>
        /// <param name="isBegin">是开始</param>
        /// <returns></returns>
        IEnumerator ChangeSentence(int nextIndex, bool isBegin)
        {
            //当前段落 忽略尾部
            var num = _currentPoem.lyrics[nextIndex].verseIndex;
            //如果当前是第一句 上一句是最后一句
            var lastIndex = num - 1;
            if (lastIndex < 0)
            {
                lastIndex = _currentPoem.verses.Count - 1;
            }
            if (!isBegin)
            {
                // Over 0.3 s the previous line shrinks back to scale 1 and fades to the
                // not-playing colors.
                _currentLyrics[lastIndex].lineTran.DOScale(1, 0.3f).SetLink(_currentLyrics[lastIndex].lineTran.gameObject);
                _currentLyrics[lastIndex].DoLineTextColor(_noPlayWordColor, _noPlayPinyinColor, 0.3f, null);
            }
            _currentLyrics[num].lineTran.DOScale(_playingScale, 0.3f).SetLink(_currentLyrics[num].lineTran.gameObject);
            //文本变单行颜色
            _currentLyrics[num].DoLineTextColor(_playWordColor, _playPinyinColor, 0.3f, null);
            if (!isBegin)
            {
                for (int i = 0; i < _currentLyrics.Count; i++)
                {
                    // Every active line moves up one row, relative to its current position.
                    _currentLyrics[i].lineTran.DOAnchorPos3DY(_lineH, 0.3f).SetLink(_currentLyrics[i].lineTran.gameObject).SetRelative(true);
                }
            }
            // Waits for the 0.3 s tweens before wrapping the previous line.
            yield return Coro.Wait(0.3f);
            if (!isBegin)
            {
                _currentLyrics[lastIndex].lineTran.DOKill();
                _currentLyrics[lastIndex].lineTran.localScale = Vector3.one;
                // The previous line is now one row above the top; dropping it by verses.Count rows
                // puts it at the bottom. With 5 verses, 100 becomes -400.
                _currentLyrics[lastIndex].lineTran.anchoredPosition3D -= new Vector3(0, _lineH * _currentPoem.verses.Count, 0);
            }
        }
        
        protected LrcRollWidget(Transform transform) : base(transform)
        {
        }
    }
}
