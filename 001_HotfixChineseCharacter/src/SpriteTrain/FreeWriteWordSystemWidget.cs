/*
 * Guides the learner through writing a character one stroke at a time. PreLoadWord must finish
 * before CreatWord, which needs its prefab, stroke data and free-write data. CreatWord
 * instantiates the character, wraps it in a WritingWordWidget and keeps one paper widget per
 * stroke. For each stroke, InitNextStroke converts the stroke points to world space, loops a guide
 * finger along that path and arms the stroke's paper with a completion callback. A completed
 * stroke moves on to the next one, and a failed stroke is retried without resetting its error
 * count. After four errors the stroke is passed anyway. The writing state is mirrored to every
 * paper and broadcast as a notification.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.Data;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class FreeWriteWordSystemWidget : BaseWidget
    {
        /// <summary>
        /// 展示手指拖动顺度(画布长度/展示手指长度(s))
        /// </summary>
        private readonly float _guideFingerDragSpeed = 80f;

        private WritingWordWidget _wordWritingWidget;
        private WordStroke _wordStrokeData;
        private FreeWriteWordData _freeWriteWordData;
        private WordLibrary _wordLibrary;
        private GameObject _wordPreObj;
        private List<FreeWriteWordPaperWidget> _createdPapers;
        private SpriteTrainCommonProxy _spriteTrainCommonProxy;
        private ResourceUtilityProxy _resourceUtility;
        private int _currentStroke = 0;
        private bool _isWriting;
        public bool IsWriting
        {
            get { return _isWriting; }
            // Acts only when the value changes. It then pushes the new value to every paper and
            // sends it as a notification.
            set
            {
                if (_isWriting != value)
                {
                    _isWriting = value;
                    if (_createdPapers != null)
                    {
                        for (int i = 0; i < _createdPapers.Count; i++)
                        {
                            _createdPapers[i].IsSystemWriting = value;
                        }
                    }

                    AppCore.Facade.SendNotification("spritetraincommoncmds_set_is_writing", _isWriting);
                }
            }
        }
        private bool _isWritingComplete;
        public bool IsWritingComplete
        {
            get { return _isWritingComplete; }
            // Unlike IsWriting, this setter forwards the value to the papers even when it has not
            // changed.
            set 
            { 
                if (_createdPapers != null)
                {
                    for (int i = 0; i < _createdPapers.Count; i++)
                    {
                        _createdPapers[i].IsWritingComplete = value;
                    }
                }

                _isWritingComplete = value;
            }
        }

        #region widgets
        /// <summary>
        /// 生成文字的父节点
        /// </summary>
        public Transform wordParent;
        /// <summary>
        /// 文字生成画布的预制体
        /// </summary>
        public GameObject paperPrefab;
        /// <summary>
        /// 引导手指
        /// </summary>
        public Transform guideFinger;
        /// <summary>
        /// 笔顺音频
        /// </summary>
        public AudioSource strokesAudioSource;
        #endregion


        private TrainingLinkType CurLink
        {
            // The proxy is fetched once and then cached for every later read.
            get 
            {
                if (_spriteTrainCommonProxy == null)
                {
                    _spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
                }

                return _spriteTrainCommonProxy.curLink;
            }
        }

        /// <summary>
        /// 删除写字部件
        /// </summary>
        public void DeleteWord()
        {
            // Only the writing widget is destroyed. The paper widgets stay in _createdPapers so
            // the next word can reuse them.
            if (_wordWritingWidget != null && _wordWritingWidget.gameObject != null)
            {
                UnityEngine.Object.Destroy(_wordWritingWidget.gameObject);
                RemoveWidget(_wordWritingWidget);
                wordParent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 预加载文字资源
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public async UniTask PreLoadWord(string word)
        {
            // _wordLibrary is set at once. The other three fields are assigned only after all
            // three loads finish and the widget is still alive. A null load keeps the previous
            // value.
            _wordLibrary = Finder.Get<WordLibrary>(word);
            var resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var wordobj = await resourceUtility.LoadWritingWordPrefab(word);
            if (IsDisposed)
                return;
            var wordstrokeData = await resourceUtility.LoadWordStrokeData(word);
            if (IsDisposed)
                return;
            var freeWriteWordData = await resourceUtility.LoadFreeWriteWordUseData(word);

            if (IsDisposed)
                return;

            if (wordstrokeData != null)
            {
                _wordStrokeData = wordstrokeData;
            }

            if (wordobj != null)
            {
                _wordPreObj = wordobj;
            }

            if (freeWriteWordData != null)
            {
                _freeWriteWordData = freeWriteWordData;
            }
        }

        /// <summary>
        /// 创建文字
        /// </summary>
        /// <param name="pendata"></param>
        public void CreatWord(PenData pendata)
        {
            wordParent.gameObject.SetActive(true);
            var wordgo = GameObject.Instantiate(_wordPreObj, wordParent);
            ChineseCharacterUtility.ChangeLayer(wordgo.transform, 5);
            _wordWritingWidget = AddWidget<WritingWordWidget>(wordgo.transform);
            _wordWritingWidget.Init(_wordStrokeData);
            // Restores the finger scale before the first guide path is shown.
            guideFinger.localScale = Vector3.one;
            Init(pendata);
        }

        private void Init(PenData pendata)
        {
            IsWriting = false;
            if (_createdPapers == null)
            {
                _createdPapers = new List<FreeWriteWordPaperWidget>();
            }
            else
            {
                // Surplus papers are removed from the front, and each one is destroyed and
                // unregistered. For example, 5 cached papers and a 3-stroke word leave 3 papers.
                while (_createdPapers.Count > _wordStrokeData.strokes.Length)
                {
                    Object.Destroy(_createdPapers[0].gameObject);
                    RemoveWidget(_createdPapers[0]);
                    _createdPapers.RemoveAt(0);
                }
            }

            // Only the shortfall is created. For example, 3 cached papers and 6 strokes create 3
            // new ones.
            int count = _wordStrokeData.strokes.Length - _createdPapers.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    GameObject paperobj = GameObject.Instantiate(paperPrefab, wordParent);
                    paperobj.transform.localEulerAngles = new Vector3(0, 180, 0);
                    paperobj.SetActive(false);
                    var paperwidget = AddWidget<FreeWriteWordPaperWidget>(paperobj.transform);
                    _createdPapers.Add(paperwidget);
                    // When drawing starts on any paper, the guide finger is hidden and the audio
                    // for the current stroke is played.
                    paperwidget.SetStartDrawCallback(() =>
                    {
                        HideTipFinger();
                        if (strokesAudioSource != null && _wordStrokeData != null)
                        {
                            PlayStrokesAudioClip();
                        }
                    });
                }
            }
            //初始化
            for (int i = 0; i < _createdPapers.Count; i++)
            {
                _createdPapers[i].gameObject.SetActive(false);
                // Each paper gets its own depth, z = index + 1, so stroke 0 sits at 1 and stroke 1
                // at 2.
                _createdPapers[i].transform.localPosition = new Vector3(0, 0, i + 1);
                _createdPapers[i].SetPenData(pendata);
            }

            _currentStroke = 0;
            InitNextStroke();
        }

        private void InitNextStroke(bool isResetErrorCount = true)
        {
            // Assumes _freeWriteWordData.wordStrokeDatas has an entry at the same index as each
            // stroke.
            var stroke = _wordStrokeData.strokes[_currentStroke];
            var points = new Vector3[stroke.points.Length];
            var length = 0f;
            for (int i = 0; i < points.Length; i++)
            {
                // Stroke points are local to the writing widget and flattened to z 0. Length is
                // the sum of segment distances. For example, (0,0), (3,4), (3,10) gives 5 + 6 =
                // 11.
                points[i] = _wordWritingWidget.transform.TransformPoint(stroke.points[i]);
                points[i].z = 0;
                if (i > 0)
                {
                    length += Vector3.Distance(points[i], points[i - 1]);
                }
            }

            ShowTipFinger(points, length);
            _createdPapers[_currentStroke].Init(points, length, _freeWriteWordData.wordStrokeDatas[_currentStroke], isResetErrorCount);
            // Each call replaces the callback on this paper, so a retry never stacks handlers. The
            // tip audio loop timer is reset on both success and failure.
            _createdPapers[_currentStroke].SetCompleteCallback((complete, errorCount) =>
            {
                AppCore.Facade.SendNotification("spritetraincommoncmds_reset_play_tip_audio_loop_time");
                if (complete)
                {
                    AppCore.Facade.SendNotification("spritetraincommoncmds_write_end");
                    IsWriting = false;
                    PlaySuccessFeedback();
                }
                else
                {
                    PlayErrorFeedback(errorCount);
                }
            });
        }

        private void PlaySuccessFeedback()
        {
            // Moving past the last stroke sends the finish notification instead of arming another
            // paper.
            _currentStroke++;
            if (_currentStroke < _wordStrokeData.strokes.Length)
            {
                InitNextStroke();
            }
            else
            {
                AppCore.Facade.SendNotification("spritetraincommoncmds_finish_write_process");
            }
        }

        private void PlayErrorFeedback(int count)
        {
            AppCore.Facade.SendNotification("spritetraincommoncmds_write_end");
            IsWriting = false;
            // The paper supplies the error count. Retrying with false keeps that count, so the
            // fourth failure forces the stroke to succeed.
            if (count >= 4)//强行写对
            {
                PlaySuccessFeedback();
            }
            else
            {
                InitNextStroke(false);
            }
        }

        #region TipFinger
        /// <summary>
        /// Places the finger at the path start and kills any running tween before tweening along
        /// the path. The finger becomes visible at the tween start only if the current paper and
        /// this widget are not writing, the link is StartTraining and writing is not complete. On
        /// completion it hides the finger and restarts with a 1 s delay. The loop stops only when
        /// the tween is killed or the linked finger object is destroyed.
        /// </summary>
        private void ShowTipFinger(Vector3[] pathPoints, float pathLength, float delay = 0)
        {
            guideFinger.position = pathPoints[0];
            guideFinger.DOKill();
            guideFinger.DOPath(pathPoints, pathLength / _guideFingerDragSpeed * 0.7f, PathType.Linear).SetEase(Ease.Linear)
            .SetLink(guideFinger.gameObject)
                .SetDelay(delay)
                .OnStart(() =>
                {
                    if (_currentStroke < _createdPapers.Count
                    && !_createdPapers[_currentStroke].IsWriting
                    && !IsWriting
                    && CurLink == TrainingLinkType.StartTraining && !IsWritingComplete)
                    {
                        guideFinger.gameObject.SetActive(true);
                    }
                })
                .OnComplete(() =>
                {
                    HideTipFinger();
                    ShowTipFinger(pathPoints, pathLength, 1);
                });
        }

        public void HideTipFinger()
        {
            guideFinger.gameObject.SetActive(false);
        }
        #endregion

        #region PlayAudio
        public async void PlayStrokesAudioClip()
        {
            // Does nothing if a clip is already playing or if the current stroke index falls
            // outside the library's stroke count.
            if (strokesAudioSource.isPlaying) return;
            if (_currentStroke < 0 || _currentStroke >= _wordLibrary.StrokesCount) return;
            if (_resourceUtility == null)
            {
                _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            }
            // The clip for this word and stroke index is loaded, and it is played at full volume
            // only if the widget is still alive.
            var clip = await _resourceUtility.LoadStrokeAudio(_wordLibrary.WORD, _currentStroke);

            if (IsDisposed) return;

            if (clip != null)
            {
                strokesAudioSource.volume = 1;
                strokesAudioSource.clip = clip;
                strokesAudioSource.Play();
            }
        }
        #endregion

        protected FreeWriteWordSystemWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            // The paper prefab is found under the word parent, so it is a child of the same node
            // where the papers are cloned.
            wordParent = BaseView.FindObject("字", transform).transform;
            paperPrefab = BaseView.FindObject("画布", wordParent);
            guideFinger = BaseView.FindObject("引导手指", transform).transform;
            strokesAudioSource = BaseView.FindObject("笔画音频", transform).GetComponent<AudioSource>();
        }
    }
}
