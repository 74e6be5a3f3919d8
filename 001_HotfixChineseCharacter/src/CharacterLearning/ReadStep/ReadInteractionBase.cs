/*
 * Base widget for one read-along interaction. Init caches the ReadStepProxy, starts loading the
 * keys in _audioClips in the background, attaches a shadow widget, hides the end effect objects
 * and creates the sound list. Subclasses set fields such as _audioClips, _endVoiceKey and
 * _tailEffectLastPointOffset, and fill the empty virtual hooks. _audioClips is read as Init runs,
 * so it must be set before Init. _cardShowId is a counter that Stop and Skip raise; a card show
 * keeps the value it took and checks IsCardShowOver after each await.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.ReadStep
{
    public class ReadInteractionBase : BaseWidgetWithSObject
    {
        /// <summary>
        /// 互动类型
        /// </summary>
        public ReadInteractionType type;

        /// <summary>
        /// 摄像机点
        /// </summary>
        public Transform cameraPoint;

        /// <summary>
        /// 摄像机点（远距离的情况）
        /// </summary>
        public Transform farCameraPoint;

        /// <summary>
        /// 是否需要拖尾特效反馈
        /// </summary>
        public bool isNeedTailFeedBack = true;

        /// <summary>
        /// 拖尾移动时间
        /// </summary>
        protected float _tailMoveTime = 1;

        /// <summary>
        /// 结束时点亮的气球的所有物体
        /// </summary>
        public GameObject[] gotoShowSpriteEffectObjs;

        /// <summary>
        /// 每个拖尾最后一个点（相对画布图的位置在ipad1：3Battery气球弹出，不在目标相对位置）
        /// </summary>
        public Transform[] tailMoveLastPoint;

        /// <summary>
        /// Added to the world position of every path point, shifting it 1300 units along negative
        /// x; the computed last point does not get this offset.
        /// </summary>
        private readonly Vector3 _pathOffset = new Vector3(-1300, 0, 0);

        /// <summary>
        /// 拖尾路径
        /// </summary>
        public Transform[] tailEffectMovePath;

        /// <summary>
        /// Rebuilt on each GetTailEffectMovePath call, and the caller receives this same list.
        /// </summary>
        private List<Vector3> _tailEffectMovePathV3;

        /// <summary>
        /// 拖尾动画的最后一个点的偏移
        /// </summary>
        protected Vector3 _tailEffectLastPointOffset;

        /// <summary>
        /// 结束的时候播放声音的key
        /// </summary>
        protected string _endVoiceKey;

        /// <summary>
        /// 汉字item引用
        /// </summary>
        public GameObject pageItem;

        /// <summary>
        /// 根据播放顺序(大小写)来保存音频的信息
        /// </summary>
        public Dictionary<int, PageItemInfo> infoDic = null;

        /// <summary>
        /// Start indices into tailEffectMovePath, one per tail. Tail num runs from splitPoint[num]
        /// up to the next entry, or to the end of the array for the last tail. Example: {0,4,7}
        /// with 10 points gives tail 1 points 4..6 and tail 2 points 7..9.
        /// </summary>
        public int[] splitPoint;
        protected int _level;
        protected int _score;
        private bool _isPageControlInit;

        /// <summary>
        /// 是否显示特效
        /// </summary>
        public bool showCommonTailEffect;

        /// <summary>
        /// 是否只显示一个特效
        /// </summary>
        public bool singleCommonTailEffect;

        /// <summary>
        /// 音频key
        /// </summary>
        protected string[] _audioClips;

        /// <summary>
        /// 书本阴影
        /// </summary>
        protected UnityEngine.Transform _shadow;

        /// <summary>
        /// 是否休息
        /// </summary>
        protected bool _isRest;

        /// <summary>
        /// 是不是最后一关
        /// </summary>
        protected bool _isSpecialLesson;

        /// <summary>
        /// Set in Init; PlayStart relies on it.
        /// </summary>
        private ReadStepProxy _readStepProxy;
        
        /// <summary>
        /// 当前识字是否需要加载r通道关联内容
        /// </summary>
        public bool isFillFeedbackProp;

        /// <summary>
        /// 音频控制器列表
        /// 用来释放
        /// </summary>
        protected List<IAudioPlaybackInfo> _soundList;

        /// <summary>
        /// Raised by Stop and Skip, so a card show started before then ends at its next await.
        /// </summary>
        protected int _cardShowId;

        public virtual void Init(GameObject[] gotoShowSpriteEffectObjs = null)
        {
            _readStepProxy = Facade.GetProxy<ReadStepProxy>("ReadStepProxy");

            // Async void, so Init goes on without waiting for the clips to load.
            LoadAllAudioClip();
            // A failed find leaves _shadow null, which the check below skips.
            _shadow = FindObject("书本通用投影", transform)?.transform;

            if (null != _shadow)
                AddWidget<CameraShadowWidget>(_shadow);

            this.gotoShowSpriteEffectObjs = gotoShowSpriteEffectObjs;
            // Hidden here so that ShowEffectFromFlower can reveal them one by one later.
            if (this.gotoShowSpriteEffectObjs != null && this.gotoShowSpriteEffectObjs.Length != 0)
            {
                foreach (GameObject t in this.gotoShowSpriteEffectObjs)
                {
                    t.SetActive(false);
                }
            }

            isFillFeedbackProp = _readStepProxy.CheckCurrentCharacterHasRterm();

            _soundList = new List<IAudioPlaybackInfo>();
        }

        /// <summary>
        /// Loads the clips in batches of up to three and waits for each batch before starting the
        /// next. Seven keys, for example, load as 3, 3 and 1. It stops early once the widget is
        /// disposed.
        /// </summary>
        private async void LoadAllAudioClip()
        {
            if (_audioClips != null && _audioClips.Length != 0)
            {
                List<string> audioKeyList = new List<string>();
                audioKeyList.AddRange(_audioClips);
                var tasks = new List<UniTask<IRes<AudioClip>>>();
                int index = 0;
                while (index < audioKeyList.Count)
                {
                    tasks.Clear();
                    for (int i = 0; i < 3; i++)
                    {
                        tasks.Add(AppCore.Res.LoadAsync<AudioClip>(audioKeyList[index], Token).AsUniTask());
                        index++;
                        // Breaking here lets the last batch hold fewer than three tasks when the
                        // count is not a multiple of three.
                        if (index >= audioKeyList.Count)
                        {
                            break;
                        }
                    }

                    // Cancelling Token ends the wait without throwing; the IsDisposed check below
                    // then ends the loop.
                    await UniTask.WhenAll(tasks).SuppressCancellationThrow();

                    if (IsDisposed)
                    {
                        break;
                    }
                }
            }
        }

        public float GetTailMoveTime()
        {
            return _tailMoveTime;
        }
        /// <summary>
        /// Returns how many common tail effects to show: 1 when the single flag is set, even if
        /// showCommonTailEffect is false, otherwise 3 or 0.
        /// </summary>
        public int GetTail()
        {
            if (singleCommonTailEffect)
            {
                return 1;
            }

            return showCommonTailEffect ? 3 : 0;
        }

        public List<Vector3> GetTailEffectMovePath(Camera uiCam, Camera sceneCam, int num)
        {
            int startIndex = splitPoint[num];
            // The tail's segment must hold at least one point, because the last point is removed
            // below.
            int endIndex = (num < splitPoint.Length - 1) ? splitPoint[num + 1] : tailEffectMovePath.Length;
            _tailEffectMovePathV3 = new List<Vector3>();
            for (int i = startIndex; i < endIndex; i++)
            {
                _tailEffectMovePathV3.Add(tailEffectMovePath[i].position + _pathOffset);
            }

            // With no last-point array, the path keeps its offset last point and only a log line
            // is written.
            if (tailMoveLastPoint == null)
            {
                Debug.Log("跟读互动存在参数为null");
            }
            else
            {
                // 最后一个点用下面实时算出来的点代替
                _tailEffectMovePathV3.RemoveAt(_tailEffectMovePathV3.Count - 1);
                // Maps the target from the scene camera into the UI camera's world: world to
                // screen through sceneCam, then screen to world through uiCam.
                _tailEffectMovePathV3.Add(uiCam.ScreenToWorldPoint(
                    sceneCam.WorldToScreenPoint(
                        tailMoveLastPoint[num].position + _tailEffectLastPointOffset)));
            }

            return _tailEffectMovePathV3;
        }


        public virtual void SetTailEffectMovePathLastPoint(int num)
        {
        }

        public virtual void ShowPageItem(Action cb)
        {
        }

        /// <summary>
        /// The base does not invoke cb; it only clears the rest flag and advances the proxy's
        /// character index.
        /// </summary>
        public virtual void PlayStart(Action cb)
        {
            _isRest = false;
            _readStepProxy.ReadCharacterIndex++;
        }

        public virtual void ShowEffectFromFlower(int index)
        {
            // Activates objects 0 through index inclusive and skips nulls and indices past the
            // end. With index 1 and three objects, the first two are shown.
            for (int i = 0; i < index + 1; i++)
            {
                if (i <= gotoShowSpriteEffectObjs.Length - 1 && null != gotoShowSpriteEffectObjs[i])
                {
                    // gotoShowSpriteEffectObjs显示的时候会播放配置的动画
                    gotoShowSpriteEffectObjs[i].SetActive(true);
                }
            }
        }

        public virtual void SetLevel(int level, int score)
        {
            _level = level;
            _score = score;
        }

        /// <summary>
        /// Default durations the caller waits for; subclasses override them.
        /// </summary>
        public virtual float AfterHidePanel()
        {
            return 2;
        }

        public virtual float PlayBadFeedback()
        {
            return 1.7f;
        }

        /// <summary>
        /// Returns the length of the end voice playback, or 0 when no key was set.
        /// </summary>
        public virtual float PlayEndVoice()
        {
            if (_endVoiceKey != null)
            {
                 return Audio.Voice.Play(_endVoiceKey).Length;
            }

            return 0;
        }

        /// <summary>
        /// True once the widget is disposed or its object is gone, or a Stop or Skip since showId
        /// was taken has ended that card show.
        /// </summary>
        protected bool IsCardShowOver(int showId) => IsDisposed || null == gameObject || showId != _cardShowId;

        public virtual void Stop()
        {
            // Only invalidates running card shows; unlike Skip, it leaves tracked sounds playing.
            _cardShowId++;
        }

        public virtual void Skip()
        {
            _cardShowId++;
            // Stops every tracked sound, then clears the list so the same handles are not stopped
            // again.
            if (_soundList != null && _soundList.Count > 0)
            {
                for (int i = 0; i < _soundList.Count; i++)
                {
                    _soundList[i]?.Stop(false, true);
                }
            }
            
            _soundList?.Clear();
        }

        public virtual void Flip(Action callback)
        {
        }

        protected virtual void OnFlip()
        {
        }

        /// <summary>
        /// 检测摄像机是否在近景状态
        /// </summary>
        public Transform CheckCameraAspect()
        {
            if (null == farCameraPoint) return cameraPoint;

            // Long side over short side, so portrait and landscape give the same ratio.
            float _aspect = Screen.width > Screen.height
                ? Screen.width / (float)Screen.height
                : Screen.height / (float)Screen.width;
            // Only ratios in the open range around 4:3 pick the far point: 2048x1536 gives 1.333
            // and the far point, while 1920x1080 gives 1.778 and the near point.
            if (_aspect > 1.2833334f && _aspect < 1.3833333f) return farCameraPoint;


            return cameraPoint;
        }

        /// <summary>
        /// Marks the rest state and removes all coroutines and pending invokes on RefSObject.
        /// </summary>
        public virtual void Reset()
        {
            _isRest = true;
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }
        
        protected ReadInteractionBase(Transform trans) : base(trans)
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            
            // Stops the tracked sounds on dispose but leaves the list as it is.
            if (_soundList != null && _soundList.Count > 0)
            {
                for (int i = 0; i < _soundList.Count; i++)
                {
                    _soundList[i]?.Stop(false, true);
                }
            }
        }
    }
}
