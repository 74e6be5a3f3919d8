/*
 * Loads a Chinese character's word prefab and stroke data, shows two copies of it, and prepares
 * stroke-by-stroke writing, with virtual hooks for subclasses. UpdateWord drives the loading:
 * PreLoadCharacter picks a loader, then LoadOtherData and LoadAudioClip run, old copies are
 * destroyed, new ones are instantiated under Character, and InitReadyForWriting starts at stroke
 * 0. During writing, OnDragStart plays the current stroke's audio, WriteFail and WriteSuccess
 * track failures and send notifications, and WriteWordFinish records the write guide as done and
 * calls the finish callback. UpdateWord relies on InitFinder having found Character first.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Data;
using Hotfix.ChineseCharacter.StudyWindow;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    public class WritingBaseWidget : BaseWidget
    {
        protected string _character;
        /// <summary>
        /// The copy placed at _wordPos and initialised without the extra flag; InitReadyForWriting
        /// also requires it to be non-null.
        /// </summary>
        protected WritingWordWidget _word;
        /// <summary>
        /// The copy placed at the local origin of Character and initialised with Init(data, true).
        /// </summary>
        protected WritingWordWidget _wordModel;
        protected ResourceUtilityProxy _resourceUtility;
        protected StorageGuideDataProxy _storageGuideDataProxy;

        /// <summary>
        /// 当前汉字的笔画数据
        /// </summary>
        protected WordStroke _wordStrokeData;
        protected Hotfix.ChineseCharacter.Table.WordLibrary _wordLibrary;
        protected GameObject _wordPreObj;
        /// <summary>
        /// Local offset for the _word copy, read only when UpdateWord instantiates it.
        /// </summary>
        protected Vector3 _wordPos = new Vector3(0, 0, 1);
        /// <summary>
        /// Instantiated copies tracked so DestroyWordObj can remove them before the next word is
        /// built.
        /// </summary>
        protected List<GameObject> _wordObj = new List<GameObject>();
        /// <summary>
        /// Stays -1 until InitReadyForWriting sets it to 0; PlayStrokeAudio uses it to choose the
        /// clip.
        /// </summary>
        protected int _currentStroke = -1;

        private Action _finishCallback;
        private Action _dragStartCallback;

        public bool isCanWriting = false;

        /// <summary>
        /// Refreshed from storage on every UpdateWord and cleared once by WriteWordFinish.
        /// </summary>
        protected bool _isNeedGuide;

        /// <summary>
        /// 是否禁止写作（可根据场景处理）
        /// </summary>
        protected bool _isDisable;
        /// <summary>
        /// Reset to false by UpdateWord and set to true by WriteWordFinish.
        /// </summary>
        protected bool _isWriteAllStrokes;
        /// <summary>
        /// Counts consecutive failures: two WriteFail calls give 1 then 2, and a WriteSuccess
        /// resets it to 0.
        /// </summary>
        protected int _currentMoveOnCount;
        protected AudioClip _curPlayAudioClip;
        protected GameProxy _gameProxy;
        public ISObject RefSObject { get; private set; }
        /// <summary>
        /// Killed in DestroyWordObj so its tweens stop before the objects they drive are destroyed.
        /// </summary>
        protected Sequence _strokeSequence;

        /// <summary>
        /// 第一次书写
        /// </summary>
        protected bool _isNeedShine;
        public GameObject Character { get; private set; }
        public GameObject Pen { get; private set; }
        public GameObject GuideParent { get; private set; }

        
        protected WritingBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Created here and disposed in OnDispose when it implements IDisposable.
            RefSObject = new SObjectInternal();
        }

        /// <summary>
        /// 加载相关数据并更新 Widget
        /// </summary>
        /// <param name="character">汉字</param>
        /// <param name="studyWindowProxy">该参数专为拆部件课程服务。"""汉字""_School_writing.ui"预制的生成 参数肯定为空</param>
        /// <returns></returns>
        public async UniTask UpdateWord(string character,StudyWindowProxy studyWindowProxy = null)
        {
            _isWriteAllStrokes = false;
            // Reset here so that an OnDisableWriting call made while the loads are awaited stops
            // the build at the check below.
            _isDisable = false;
            if (_storageGuideDataProxy == null) _storageGuideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
            _isNeedGuide = !_storageGuideDataProxy.IsFinishGuideWrite;
            // The cancelled flag is not read here; a failed or cancelled load shows up as a null
            // _wordPreObj instead.
            var tuple = await PreLoadCharacter(character,studyWindowProxy).SuppressCancellationThrow();
            if (IsDisposed) return;
            // Preloads two sound effects in batches before any copy is built.
            await LoadAudioClip(new List<string>()
            {
                "_segment#writing/audio/sfxhzjq05090_1.ogg",
                "_segment#writing/audio/sfxhzjq05090.ogg"
            });
            if (IsDisposed) return;
            // Removes the previous word's copies and widgets before building new ones, so repeated
            // calls do not stack copies.
            DestroyWordObj();
            if (_isDisable || null == _wordPreObj) return;
            var obj = Object.Instantiate(_wordPreObj, Character.transform);
            ChineseCharacterUtility.ChangeLayer(obj.transform, 5);
            // Restores the prefab name, because Unity appends "(Clone)" to instantiated objects;
            // only this copy is renamed.
            obj.name = _wordPreObj.name;
            obj.transform.localPosition = Vector3.zero;
            _wordModel = AddWidget<WritingWordWidget>(obj.transform);
            _wordObj.Add(obj);
            var pinyinObj = Object.Instantiate(_wordPreObj, Character.transform);
            pinyinObj.transform.localPosition = _wordPos;
            ChineseCharacterUtility.ChangeLayer(pinyinObj.transform, 5);
            _word = AddWidget<WritingWordWidget>(pinyinObj.transform);
            _wordObj.Add(pinyinObj);
            InitReadyForWriting();
        }

        /// <summary>
        /// Takes effect only on the next UpdateWord, because the position is applied when the copy
        /// is instantiated.
        /// </summary>
        public void SetWordPos(Vector3 pos)
        {
            _wordPos = pos;
        }

        /// <summary>
        /// 初始化地址、音频等
        /// </summary>
        /// <param name="character"></param>
        /// <param name="studyWindowProxy"></param>
        /// <returns></returns>
        private async UniTask PreLoadCharacter(string character,StudyWindowProxy studyWindowProxy = null)
        {
            // Set before loading, so _character names the new word even when the load fails.
            _character = character;
            _wordLibrary = Finder.Get<WordLibrary>(character);
            if (_resourceUtility == null) _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            if(_gameProxy == null) _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            bool isCanceled = false;
            GameObject wordPreObj;
            WordStroke wordStrokeData;
            // Stroke courses use their own loaders; otherwise a supplied studyWindowProxy replaces
            // the shared resource utility for both the prefab and the stroke data.
            if (_gameProxy.isStrokeCourse)
            {
                var tuple = await _resourceUtility.LoadCcourseWordPrefab(character).SuppressCancellationThrow();
                isCanceled = tuple.Item1;
                wordPreObj = tuple.Item2;
                var tuple1=await _resourceUtility.LoadCcourseWordStrokeData(character).SuppressCancellationThrow();
                isCanceled = tuple1.Item1;
                wordStrokeData = tuple1.Item2;
            }
            else
            {
                var tuple = studyWindowProxy != null ? await studyWindowProxy.LoadWritingWordPrefab(character).SuppressCancellationThrow() : await _resourceUtility.LoadWritingWordPrefab(character).SuppressCancellationThrow();
                isCanceled = tuple.Item1;
                wordPreObj = tuple.Item2;
                var tuple1 = studyWindowProxy != null ? await studyWindowProxy.LoadWordStrokeData(character).SuppressCancellationThrow():await _resourceUtility.LoadWordStrokeData(character).SuppressCancellationThrow();
                isCanceled = tuple1.Item1;
                wordStrokeData = tuple1.Item2;
            }

            // Item1 of SuppressCancellationThrow is the cancelled flag. Since isCanceled is reassigned,
            // only the stroke-data load decides whether the results are kept. A failed or cancelled
            // load clears the fields, so the previous word's data is not reused.
            if (!isCanceled)
            {
                // While this hook runs, _wordStrokeData and _wordPreObj still hold the previous
                // word's values, and a cancellation inside the hook is ignored.
                await LoadOtherData().SuppressCancellationThrow();
                if (IsDisposed) return;
                _wordStrokeData = wordStrokeData;
                _wordPreObj = wordPreObj;
            }
            else
            {
                _wordStrokeData = null;
                _wordPreObj = null;
            }
        }

        protected virtual void InitReadyForWriting()
        {
            // Guards against a failed load, since the lines below read _wordStrokeData.strokes[0].
            if (_wordStrokeData == null || _word == null)
            {
                Log.Error("===笔画信息为空或 WritingWordWidget 未赋值======");
                return;
            }

            _word.Init(_wordStrokeData);
            _wordModel.Init(_wordStrokeData, true);
            // In stroke courses, example characters have the strokes returned by StrokesColorIndex
            // tinted the same colour on both copies.
            if (_gameProxy.isStrokeCourse && _gameProxy.IsExamplecharacter(_character))
            {
                _word.ChangeStrokesColor(_gameProxy.StrokesColorIndex(), new Color(.98f, 0.7f, 0.7f));
                _wordModel.ChangeStrokesColor(_gameProxy.StrokesColorIndex(), new Color(.98f, 0.7f, 0.7f));
            }
            _currentStroke = 0;
            Log.Info($"InitReadyForWriting--------------写字准备完成----{_character}--");
            // Announces the first stroke's points, so the stroke data must contain at least one
            // stroke.
            AppCore.Facade.SendNotification("writingcharactercmds_character_stroken_start" ,_word.transform,_wordStrokeData.strokes[0].points);
        }

        protected virtual async UniTask LoadOtherData()
        {
            
        }

        /// <summary>
        /// 加载音频
        /// </summary>
        protected async UniTask LoadAudioClip(List<string> allClips)
        {
            var lists = new List<UniTask<IRes<AudioClip>>>();
            int startIndex = 0;
            // Batch size is the list count capped at 3. For example, 5 clips load as a batch of 3
            // and then a batch of 2, because the inner loop breaks when startIndex reaches 5. An
            // empty list skips the loop.
            int count = allClips.Count >= 3 ? 3 : allClips.Count;
            while (startIndex < allClips.Count)
            {
                lists.Clear();
                for (int i = 0; i < count; i++)
                {
                    lists.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[startIndex],Token).AsUniTask(true));
                    if (++startIndex >= allClips.Count) break;
                }
                // Waits for the whole batch before starting the next one; the loaded handles are
                // not stored here.
                await UniTask.WhenAll(lists).SuppressCancellationThrow();
                
                // Stops issuing further batches once the widget is disposed.
                if (IsDisposed) break;
            }
        }

        /// <summary>
        /// 笔画播放语音
        /// </summary>
        public async void PlayStrokeAudio()
        {
            if (_resourceUtility == null) _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");

            if (_gameProxy == null)
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            
            AudioClip audioClip;

            if (_gameProxy.isStrokeCourse)
            {
                // Item2 is taken whether or not the load was cancelled.
                audioClip = (await _resourceUtility.LoadCcourseStrokeAudio(_character, _currentStroke).SuppressCancellationThrow()).Item2;
            }
            else
            {
                audioClip = (await _resourceUtility.LoadStrokeAudio(_character, _currentStroke).SuppressCancellationThrow()).Item2;
            }

            if (IsDisposed) return;
            _curPlayAudioClip = audioClip;
            Audio.CharacterVoice.Play(_curPlayAudioClip.name, _curPlayAudioClip);

            // Only the first stroke also stops the opening prologue.
            if (_currentStroke == 0)
            {
                AppCore.Facade.SendNotification("writingcharactercmds_stop_open_prologue");
            }

            // Lets subclasses stop guide animations once stroke audio has started.
            StopInteractionVoiceTip();
        }

        /// <summary>
        /// 获取笔画动画进度
        /// </summary>
        /// <param name="points"></param>
        /// <param name="pathLength"></param>
        /// <returns></returns>
        protected float[] GetStrokePrograss(Vector3[] points, out float pathLength)
        {
            // Returns cumulative fractions of the polyline length at each point. For example,
            // points (0,0,0), (3,0,0) and (3,4,0) give segments of 3 and 4, pathLength 7 and
            // divisions [0, 0.4286, 1]. A single point yields just [0] with pathLength 0.
            float rad = 0;
            List<Vector3[]> allPoints = new List<Vector3[]>();
            for (int i = 0; i < points.Length - 1; i++)
            {
                allPoints.Add(new[] { points[i], points[i + 1] });
                rad += Vector3.Distance(points[i], points[i + 1]);
            }

            pathLength = rad;
            var divisions = new float[allPoints.Count + 1];
            float lastVarchScale = 0;
            divisions[0] = 0;
            for (int i = 0; i < allPoints.Count; i++)
            {
                lastVarchScale += Vector3.Distance(allPoints[i][0], allPoints[i][1]) / rad;
                divisions[i + 1] = lastVarchScale;
            }

            return divisions;
        }

        /// <summary>
        /// 实例化书写下一个笔画的说明预制
        /// 仅在EasyWrite中调用
        /// </summary>
        public virtual void InitNextStroke()
        {
        }

        /// <summary>
        /// 笔画完成
        /// </summary>
        public virtual void CompleteAStroke()
        {
            
        }

        /// <summary>
        /// 书写失败
        /// </summary>
        protected virtual void WriteFail()
        {
            // Only counts failures here; subclasses decide what the count triggers.
            _currentMoveOnCount++;
        }

        /// <summary>
        /// 当书写正确后的回调
        /// </summary>
        protected virtual void WriteSuccess()
        {
            // A success clears the failure count. Connect-course words report a completed radical;
            // all others send the generic success notification.
            _currentMoveOnCount = 0;
            if (_gameProxy.isFromConnectCourse)
            {
                AppCore.Facade.SendNotification("writingcharactercmds_write_complete_radical");
            }
            else
            {
                AppCore.Facade.SendNotification("writingcharactercmds_writing_true_call_back");
            }
        }

        /// <summary>
        /// 停止相关引导动画播放。和销毁笔画音频等事件  全局缓存的代替较好 不更改
        /// </summary>
        public virtual void StopInteractionVoiceTip()
        {
        }

        /// <summary>
        /// 开始书写
        /// </summary>
        /// <param name="strokeIndex"></param>
        public virtual void OnDragStart(int strokeIndex)
        {
            // The base class ignores strokeIndex; the audio uses _currentStroke. Audio loading is
            // started but not awaited before the drag callback runs.
            PlayStrokeAudio();
            _dragStartCallback?.Invoke();
        }

        public void SetFinishCallback(Action callback)
        {
            _finishCallback = callback;
        }
        
        public void SetDragStartCallback(Action callback)
        {
            _dragStartCallback = callback;
        }

        public void WriteWordFinish()
        {
            _isWriteAllStrokes = true;
            // The guide flag is written to storage only the first time, and Save is skipped if
            // another path already marked it.
            if (_isNeedGuide)
            {
                _isNeedGuide = false;
                if (!_storageGuideDataProxy.IsFinishGuideWrite)
                {
                    _storageGuideDataProxy.IsFinishGuideWrite = true;
                    _storageGuideDataProxy.Save();
                }
            }

            // Runs whether or not the guide was shown.
            _finishCallback?.Invoke();
        }

        private void DestroyWordObj()
        {
            if (_wordObj.Count > 0)
            {
                // Destroys the copies in reverse order of creation.
                for (int i = _wordObj.Count - 1; i >= 0; i--)
                {
                    Object.Destroy(_wordObj[i]);
                }
            }

            // The fields are not nulled here; UpdateWord reassigns them right after.
            if (_wordModel != null)
                RemoveWidget(_wordModel);
            if (_word != null)
                RemoveWidget(_word);
            _strokeSequence?.Kill();
        }

        public virtual void OnDisableWriting()
        {
            // Stops an UpdateWord that is still loading before it instantiates anything; no copies
            // are built while this is set.
            _isDisable = true;
        }

        public virtual void RemoveWordWidget()
        {
            RemoveWidget(_wordModel);
            RemoveWidget(_word);
            // Nulling the fields lets InitReadyForWriting's guard catch later use of removed
            // widgets.
            _wordModel = null;
            _word = null;
        }

        protected override void OnDispose()
        {
            // Word widgets are removed before base disposal runs, and RefSObject is disposed last.
            _isNeedShine = false;
            RemoveWordWidget();
            
            base.OnDispose();
            (RefSObject as IDisposable)?.Dispose();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Resolves the Character, Pen and GuideParent children that UpdateWord and subclasses
            // use.
            Character = BaseView.FindObject("Character", transform);
            Pen = BaseView.FindObject("Pen", transform);
            GuideParent = BaseView.FindObject("GuideParent", transform);
        }
    }
}
