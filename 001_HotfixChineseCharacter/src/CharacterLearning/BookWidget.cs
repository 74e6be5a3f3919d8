/*
 * Drives a page-turning book model. It finds the four page meshes and the animator, and shares two
 * cloned page materials among the meshes so page textures can be swapped. It also plays the open,
 * close and flip animations. Each play method stores its callbacks and sets _isPlaying, and the
 * per-frame Update registered in Init watches layer 0 of the animator to fire the remaining reset
 * and end callbacks. InitFinder must fill pageRenderers before Init runs, and SetOpen, which calls
 * ShowShadow, must run before Close, which uses the shadow animator.
 */
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class BookWidget : BaseWidget
    {
        protected Material[] _pageMats;
        /// <summary>
        /// Owner passed to ChineseCharacterUtility.AddUpdate; it is created in Initialize and
        /// disposed in OnDispose after the update is cancelled.
        /// </summary>
        ISObject _refObj;
        public Animator bookAnim;
        public SkinnedMeshRenderer[] pageRenderers;
        /// <summary> 0：左下，1：左上，2：右上，3：右下 </summary>
        public Transform[] pagePoints;
        public Transform centerPoint;
        System.Action _startCallback;
        System.Action _resetCallback;
        System.Action _endCallback;
        Animator _shadowAnim;
        ITimeHandler _updateTimer;

        /// <summary>
        /// Playback tracking read by Update: _playStateName is the state being watched, and
        /// _isAnimStateReset turns true once that state is seen at normalized time about 0 (SetOpen
        /// forces it true); after that, reaching 1 ends playback.
        /// </summary>
        bool _isPlaying;
        string _playStateName;
        private AnimatorStateInfo _animatorStateInfo;
        private float _normalizedTime;
        private bool _isAnimStateReset;

        public const string AB = "_segment#characterlearningmanager/prefab/book.prefab";

        protected BookWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refObj = new SObjectInternal();
        }

        public virtual void Init()
        {
            InitMaterial();
            _updateTimer = ChineseCharacterUtility.AddUpdate(_refObj, Update);
        }

        protected virtual void InitMaterial()
        {
            // Clones the first material of the bottom-left page twice. Renderer 1 gets [clone 0,
            // original], renderer 2 gets [clone 0, clone 1] and renderer 3 gets [clone 1,
            // original], so a texture set on clone 0 shows on renderers 1 and 2, and one set on
            // clone 1 shows on renderers 2 and 3.
            _pageMats = new Material[2];
            Material material = pageRenderers[0].materials[0];
            for (int i = 0; i < _pageMats.Length; i++)
            {
                _pageMats[i] = new Material(material);
            }
            var temp = new Material[2];
            temp[0] = _pageMats[0];
            temp[1] = material;
            pageRenderers[1].materials = temp;
            temp[0] = _pageMats[0];
            temp[1] = _pageMats[1];
            pageRenderers[2].materials = temp;
            temp[0] = _pageMats[1];
            temp[1] = material;
            pageRenderers[3].materials = temp;
        }

        public Texture GetCurrentPageTex()
        {
            // Reads clone 0, the material shared by renderers 1 and 2, so InitMaterial must have
            // run first.
            return _pageMats[0].GetTexture("_MainTex");
        }


        public void ShowShadow()
        {
            var temp = FindObject("书投影", transform);
            temp.SetActive(true);
            // Kept so that Close can later trigger the shadow's close animation.
            _shadowAnim = temp.transform.GetChild(0).GetComponent<Animator>();
            _shadowAnim.SetTrigger("Open");
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Transform bookTrans = transform.GetChild(0);
            bookAnim = bookTrans.GetComponent<Animator>();
            pageRenderers = new SkinnedMeshRenderer[4];
            pageRenderers[0] = FindObject("书页_左下", bookTrans).GetComponent<SkinnedMeshRenderer>();
            pageRenderers[1] = FindObject("书页_左", bookTrans).GetComponent<SkinnedMeshRenderer>();
            pageRenderers[2] = FindObject("书页_右", bookTrans).GetComponent<SkinnedMeshRenderer>();
            pageRenderers[3] = FindObject("书页_右下", bookTrans).GetComponent<SkinnedMeshRenderer>();
            pagePoints = new Transform[4];
            for (int i = 0; i < pagePoints.Length; i++)
            {
                // Each page point is the root bone of the matching renderer, so items parented
                // there move with the skinned page.
                pagePoints[i] = pageRenderers[i].rootBone;
            }
            centerPoint = bookTrans;
        }

        private void Update(float deltaTime)
        {
            // Only frames where layer 0 is in _playStateName count; frames in any other state are
            // ignored.
            if (_isPlaying)
            {
                _animatorStateInfo = bookAnim.GetCurrentAnimatorStateInfo(0);
                if (_animatorStateInfo.IsName(_playStateName))
                {
                    _normalizedTime = _animatorStateInfo.normalizedTime;
                    if (_isAnimStateReset)
                    {
                        // Approximately lets a value just under 1 end playback. Clearing the end
                        // callback makes it fire once per play.
                        if (_normalizedTime >= 1f || Mathf.Approximately(_normalizedTime, 1f))
                        {
                            _endCallback?.Invoke();
                            _endCallback = null;
                            _isPlaying = false;
                            _playStateName = null;
                        }
                    }
                    else
                    {
                        // Any normalizedTime seen in the target state is at least 0, so a pending
                        // start callback fires on the first matching frame; the play methods shown
                        // already invoke and clear it themselves.
                        if (_normalizedTime >= 0f)
                        {
                            _startCallback?.Invoke();
                            _startCallback = null;
                        }
                        // The reset is recognised only on a frame that sees normalizedTime about
                        // 0, such as the first frame after Play(state, 0, 0); until then the end
                        // check is not reached.
                        if (Mathf.Approximately(_normalizedTime, 0f))
                        {
                            _isAnimStateReset = true;
                            _resetCallback?.Invoke();
                            _resetCallback = null;
                        }
                    }
                }
            }
        }

        async void WaitToSendReset()
        {
            // Waits one Update frame and swallows cancellation; IsDisposed is checked because the
            // widget may be disposed by then.
            await UniTask.DelayFrame(1, PlayerLoopTiming.Update).SuppressCancellationThrow();
            if (!IsDisposed)
            {
                _resetCallback?.Invoke();
                _resetCallback = null;
            }
        }

        public virtual void SetOpen(System.Action startCallback = null, System.Action resetCallback = null, System.Action endCallback = null)
        {
            // Jumps straight to normalized time 1 of the open state, runs the start and reset
            // callbacks synchronously and marks the state as reset, so the next Update that sees
            // this state fires endCallback.
            _playStateName = "翻开状态";
            _isPlaying = true;
            _endCallback = endCallback;
            startCallback?.Invoke();
            resetCallback?.Invoke();
            _startCallback = null;
            _resetCallback = null;
            _isAnimStateReset = true;
            bookAnim.Play(_playStateName, 0, 1);
            ShowShadow();
        }

        public virtual void Close(System.Action startCallback = null, System.Action endCallback = null)
        {
            // Uses a trigger rather than Play and keeps the _playStateName set by the previous
            // play call, so Update's end check watches that state name.
            _isPlaying = true;
            bookAnim.SetTrigger("Close");
            _startCallback = startCallback;
            _endCallback = endCallback;
            _startCallback?.Invoke();
            _startCallback = null;
            Audio.Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgxzty018.ogg", Token);
            _shadowAnim.SetTrigger("Close");
        }

        public virtual void FlipForward(System.Action startCallback = null, System.Action resetCallback = null, System.Action endCallback = null)
        {
            _playStateName = "往前翻";
            _isPlaying = true;
            // Starts the flip from normalized time 0 so Update can see the 0 frame, fire
            // resetCallback, then wait for 1 to fire endCallback.
            bookAnim.Play(_playStateName, 0, 0);
            _startCallback = startCallback;
            _resetCallback = resetCallback;
            _endCallback = endCallback;
            _startCallback?.Invoke();
            _startCallback = null;
            _isAnimStateReset = false;
            Audio.Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgxzty018.ogg", Token);
        }

        public virtual void FlipBackward(System.Action startCallback = null, System.Action resetCallback = null, System.Action endCallback = null)
        {
            _playStateName = "往回翻";
            _isPlaying = true;
            bookAnim.Play(_playStateName, 0, 0);
            _startCallback = startCallback;
            _resetCallback = resetCallback;
            _endCallback = endCallback;
            _startCallback?.Invoke();
            _startCallback = null;
            _isAnimStateReset = false;
            Audio.Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgxzty018.ogg", Token);
        }

        public virtual void UpdatePageTex()
        {
            BookProxy proxy = AppCore.Facade.GetProxy<BookProxy>(BookProxy.NAME);
            // Copies BookProxy.pageTextrues[0] and [1] onto clones 0 and 1, so the proxy array
            // needs at least two entries.
            for (int i = 0; i < _pageMats.Length; i++)
            {
                _pageMats[i].SetTexture("_MainTex", proxy.pageTextrues[i]);
            }
        }

        public void ResetForwardLeftPagePoint(PageItemWidget item)
        {
            // Forward flips use points 1 (left) and 2 (right); backward flips use points 2 (left)
            // and 3 (right).
            item.SetParent(pagePoints[1]);
        }

        public void ResetForwardRightPagePoint(PageItemWidget item)
        {
            item?.SetParent(pagePoints[2]);
        }

        public void ResetBackwardLeftPagePoint(PageItemWidget item)
        {
            item?.SetParent(pagePoints[2]);
        }

        public void ResetBackwardRightPagePoint(PageItemWidget item)
        {
            item.SetParent(pagePoints[3]);
        }

        protected override void OnDispose()
        {
            // The update handle is cancelled before its owner _refObj is disposed.
            base.OnDispose();
            if (_updateTimer != null)
            {
                ChineseCharacterUtility.CancelUpdate(_updateTimer);
            }
            _refObj.Dispose();
        }
    }
}
