/*
 * Makes a star hop across a row-by-row layout of character positions, landing on one character per
 * step and telling the caller each time it lands. Init finds the star transform and records its
 * scale, InitStar stores the landing and finish callbacks and hides the star, and the setters
 * change the axis, row gap, jump height and size. Play builds the positions and starts a scene
 * coroutine. The coroutine calls StartMoveOneStep, which tweens the star along an arc or a
 * straight line with DOTween and spins it. Init must run before the calls that use _star.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 字母动画
    /// </summary>
    public class StarAnimationWidget : BaseWidget
    {
        /// <summary>
        /// Passed as the owner when the playback coroutine is added; disposed in OnDispose.
        /// </summary>
        private ISObject _refObj;

        public Transform _star;

        /// <summary>
        /// Outer list has one entry per row, inner list one position per character; rebuilt by
        /// every Play.
        /// </summary>
        List<List<Vector3>> _positionLists;

        ILRSCoroutine.CoroutineID _playLinesCor;

        /// <summary>
        /// Uniform scale, read from x, that each playback restores before it starts.
        /// </summary>
        float _oriLocalScale;

        bool _isUseLocalPosition;

        /// <summary>
        /// Chooses the axis rows stack along and jumps rise along; only Vector3.up and
        /// Vector3.forward are handled by the branches.
        /// </summary>
        Vector3 _direction;

        // 描红的线间隙
        float _textLine;

        public float oneCharacterDuration = 0.3f;

        Tween _scaleTween;

        /// <summary>
        /// Reused path buffer holding the start, the arc peak and the end of one hop.
        /// </summary>
        Vector3[] _wps = new Vector3[3];

        /// <summary>
        /// 跳的高度
        /// </summary>
        float _jumpHeight = 0.2f;

        /// <summary>
        /// 底层是不是靠近一个字母
        /// </summary>
        System.Action<int> _onNearDownACharacter;

        System.Action _onFinish;

        public const string AB = "learnstep.seg/prefab/staranimation.prefab";

        protected StarAnimationWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _refObj = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            // Stops the playback coroutine before its owner object is released.
            ChineseCharacterUtility.RemoveCor(_playLinesCor);

            _refObj?.Dispose();
        }

        public void Init()
        {
            _direction = Vector3.up;

            _star = this.transform.Find("跟读星星");

            if (_star == null)
            {
                // Falls back to this widget's own transform when the named child is absent.
                _star = this.transform;
            }

            _oriLocalScale = _star.localScale.x;
        }

        public void InitStar(System.Action<int> onNearDownACharacter, System.Action onFinish)
        {
            this._onNearDownACharacter = onNearDownACharacter;

            this._onFinish = onFinish;

            this._star.gameObject.SetActive(false);
        }

        public void SetParent(Transform parent)
        {
            _star.SetParent(parent);
        }

        public void SetDirection(Vector3 direction)
        {
            _direction = direction;
        }

        public void SetUseLocalPosition(bool isUseLocalPosition)
        {
            _isUseLocalPosition = isUseLocalPosition;
        }

        public void SetTextLine(float textLine)
        {
            _textLine = textLine;
        }

        public void SetJumpHeight(float height)
        {
            _jumpHeight = height;
        }

        public void SetStarSize(float size)
        {
            _star.localScale = Vector3.one * size;
            // Kept in step so later playbacks restore this size, not the one read in Init.
            _oriLocalScale = size;
        }

        public void Play(Vector3 startP, string text, int limit, float dis)
        {
            _positionLists = GetPositions(startP, text, limit, dis);

            // Removes any running playback so only one coroutine drives the star.
            if (_playLinesCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine?.Remove(_playLinesCor);
            }

            if (_star == null)
            {
                return;
            }

            _playLinesCor = ILRSTunnel.CurrentScene?.Coroutine?.Add(_refObj, PlayLinesCor());
        }

        /// <summary>
        /// With limit as characters per row and dis as column spacing, "abcde", limit 2, dis 0.5,
        /// start zero, up direction and _textLine 1 give rows [(0,0,-0.1),(0.5,0,-0.1)],
        /// [(0,1,-0.1),(0.5,1,-0.1)], [(0,2,-0.1)]. Empty text yields an empty list; limit must be
        /// above zero for the modulo.
        /// </summary>
        List<List<Vector3>> GetPositions(Vector3 startP, string text, int limit, float dis)
        {
            //获得排列好的坐标
            var positionLists = new List<List<Vector3>>();
            int index = 0;
            int len = text.Length;

            Vector3 oriStartP = startP;
            // 使得字母在指点的前面
            oriStartP += Vector3.forward * -0.1f;
            for (int i = 0; i < len; i++)
            {
                if (i % limit == 0)
                {
                    List<Vector3> l = new List<Vector3>();

                    positionLists.Add(l);

                    index = i / limit;

                    // Each new row after the first shifts by _textLine, so the offsets add up from
                    // row to row.
                    if (i != 0)
                    {
                        if (_direction == Vector3.up)
                        {
                            oriStartP.y += _textLine;
                        }
                        else if (_direction == Vector3.forward)
                        {
                            oriStartP.z += _textLine;
                        }
                    }
                }

                // Columns only ever advance along x, whatever the direction.
                positionLists[index].Add(oriStartP + new Vector3(i % limit * dis, 0, 0));

            }

            return positionLists;
        }

        System.Collections.IEnumerator PlayLinesCor()
        {
            if (_star != null)
            {
                // Killing without completing stops leftover tweens so their OnComplete callbacks
                // do not fire.
                _star.DOKill(false);
                _star.gameObject.SetActive(true);
                _star.localScale = Vector3.one * _oriLocalScale;
                _star.localEulerAngles = Vector3.zero;
            }

            Vector3 go = Vector3.zero;
            //负责前移的
            Vector3 stepAddPosition = Vector3.zero;
            //负责原地跳的
            Vector3 stepLessPosition = Vector3.zero;

            // With _jumpHeight 0.2 and up direction, stepLessPosition is (-0.2,0.2,0), the point a
            // row's entry drops from, and stepAddPosition is (0.2,0.2,0), the point its exit rises
            // to.
            if (_direction == Vector3.up)
            {
                stepLessPosition.x = -0.2f;
                stepLessPosition.y = _jumpHeight;

                stepAddPosition = stepLessPosition;
                stepAddPosition.x = -stepAddPosition.x;
            }
            else if (_direction == Vector3.forward)
            {
                stepLessPosition.x = -0.2f;
                stepLessPosition.z = _jumpHeight;

                stepAddPosition = stepLessPosition;
                stepAddPosition.x = -stepAddPosition.x;
            }

            for (int i = 0; i < _positionLists.Count; i++)
            {
                Vector3 s = Vector3.zero;

                for (int j = 0; j < _positionLists[i].Count; j++)
                {
                    if (j == 0)
                    {
                        s = _positionLists[i][0] + stepLessPosition;
                        go = _positionLists[i][0];

                        // The entry is a straight half-duration drop onto the first character. It
                        // reports the index j + i * first row count, so with limit 3 and "abcde"
                        // the landings report 0,1,2 and then 3,4.
                        StartMoveOneStep(s, go, oneCharacterDuration * 0.5f, j + i * _positionLists[0].Count, false);
                        // The wait equals the tween's duration, so each step starts after the
                        // previous one ends.
                        yield return Coro.Wait(oneCharacterDuration * 0.5f);
                    }
                    else
                    {
                        s = go;
                        go = _positionLists[i][j];

                        StartMoveOneStep(s, go, oneCharacterDuration, j + i * _positionLists[0].Count);
                        yield return Coro.Wait(oneCharacterDuration);
                    }
                }

                s = go;
                go = s + stepAddPosition;



                // The exit after a row's last character reports no landing, so its index is never
                // passed on.
                StartMoveOneStep(s, go, oneCharacterDuration * 0.5f, i * _positionLists[0].Count + _positionLists[i].Count, false, false);
                yield return Coro.Wait(oneCharacterDuration * 0.5f);
            }

            // The finish callback runs before the star is hidden.
            _onFinish?.Invoke();

            if (_star != null)
            {
                _star.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 一个字母动画
        /// </summary>
        /// <param name="index">一共有多少个点，用来标记跳的时候底部是不是在一个点上面，这样好撒花。</param>
        void StartMoveOneStep(Vector3 s, Vector3 e, float d, int index, bool makePath = true, bool isPlayHitEffect = true)
        {

            if (null == _star)
            {
                return;
            }

            // Kills the transform's running tweens so the new move and spin fully control it.
            _star.DOKill(false);

            if (makePath)
            {

                _wps[0] = s;
                _wps[2] = e;

                if (_direction == Vector3.up)
                {
                    // The peak sits halfway along x and is raised by _jumpHeight; from (0,0,0) to
                    // (0.5,0,0) with 0.2 it is (0.25,0.2,0). CatmullRom then curves through the
                    // three points at path resolution 10.
                    _wps[1] = _wps[0] + new Vector3((_wps[2].x - _wps[0].x) * 0.5f, _jumpHeight, 0f);
                }

                else if (_direction == Vector3.forward)
                {
                    _wps[1] = _wps[0] + new Vector3((_wps[2].x - _wps[0].x) * 0.5f, 0f, _jumpHeight);
                }


                if (_isUseLocalPosition)
                {
                    // Snapping to the start first makes the path begin at s even if the previous
                    // tween was cut short.
                    _star.localPosition = _wps[0];

                    // SetLink ties the tween to the star's GameObject, so destroying it kills the
                    // tween.
                    _star.DOLocalPath(_wps, d, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        if (isPlayHitEffect)
                        {
                            // The callback runs with no null check, so InitStar must supply a
                            // handler before any step that plays the hit effect.
                            _onNearDownACharacter(index);
                        }
                    }).SetLink(_star.gameObject);

                }
                else
                {
                    _star.position = _wps[0];

                    _star.DOPath(_wps, d, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        if (isPlayHitEffect)
                        {
                            _onNearDownACharacter(index);
                        }
                    }).SetLink(_star.gameObject);

                }

                // Adds a linear -72° turn about z per step, blended with other rotation tweens, so
                // five steps make a full turn.
                _star.DOBlendableLocalRotateBy(Vector3.forward * -72, d, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(_star.gameObject);


                // Returns so the straight-move code below runs only for entry and exit steps.
                return;
            }

            if (_isUseLocalPosition)
            {
                _star.localPosition = s;

                _star.DOLocalMove(e, d, false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (isPlayHitEffect)
                    {
                        _onNearDownACharacter(index);
                    }
                }).SetLink(_star.gameObject);
            }
            else
            {
                _star.position = s;

                _star.DOMove(e, d, false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (isPlayHitEffect)
                    {
                        _onNearDownACharacter(index);
                    }
                }).SetLink(_star.gameObject);
            }

            _star.DOBlendableLocalRotateBy(Vector3.forward * -72, d, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(_star.gameObject);
        }
    }
}
