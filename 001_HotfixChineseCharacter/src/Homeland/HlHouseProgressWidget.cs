/*
 * A progress bar drawn by a mesh whose shader float "_length" runs from 0.41 when empty down to
 * -0.41 when full, on a per-instance copy of the material made in InitFinder. There are three ways
 * to start it. StartProgress tweens the float over a fixed time. StartProgressWithIdle only sets a
 * rate for external UpdateProgress calls. StartProgressWithSlow runs a slow coroutine that
 * external UpdateProgress calls can speed up. Every path ends in ProgressEndCallback or
 * ForceEndProgress, which pass _tempIndex to the stored callback once, clear it, and shrink the
 * bar. PauseHide and ContinueShow freeze and resume it with _isPause.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Ease = DG.Tweening.Ease;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 房间进度条widget
    /// </summary>
    public class HlHouseProgressWidget : BaseWidget
    {
        /// <summary>
        /// 进度条材质
        /// </summary>
        private Material _progressMat;
        /// <summary>
        /// 当前长度
        /// </summary>
        private float _currentValue;
        /// <summary>
        /// 空进度条
        /// </summary>
        private float _emptyValue = 0.41f;
        /// <summary>
        /// 满进度条
        /// </summary>
        private float _fullValue = -0.41f;
        /// <summary>
        /// 变化量
        /// </summary>
        private float _updateDelta;
        /// <summary>
        /// 慢速变化
        /// </summary>
        private float _slowDelta = 0.1f;
        /// <summary>
        /// 快速变化
        /// </summary>
        private float _fastDelta = 1f;
        /// <summary>
        /// 临时索引
        /// </summary>
        private int _tempIndex;
        /// <summary>
        /// 进度回调
        /// </summary>
        private System.Action<int> _progressEndCallback;
        /// <summary>
        /// 自动进度条协程
        /// </summary>
        private CoroutineID _autoProgressCor;
        /// <summary>
        /// 是否暂停
        /// </summary>
        private bool _isPause;

        /// <summary>
        /// 进度mesh
        /// </summary>
        private MeshRenderer _progressMeshrender;

        /// <summary>
        /// 设置回调
        /// </summary>
        /// <param name="action"></param>
        /// <param name="progressTime"></param>
        /// <param name="tempIndex"></param>
        public void StartProgress(System.Action<int> action, float progressTime, int tempIndex = 0)
        {
            _tempIndex = tempIndex;
            _progressEndCallback = action;

            _currentValue = _emptyValue;
            // The bar resets to empty before the scale-in, so a previous run's length is not
            // shown.
            _progressMat.SetFloat("_length", _currentValue);

            //进入时的展示动画
            transform.DOScale(1f, 0.2f).OnComplete(() =>
            {
                // The fill tween starts only after the 0.2 second scale-in, so the callback fires
                // about 0.2 plus progressTime seconds after the call.
                _progressMat.DOFloat(_fullValue, "_length", progressTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    ProgressEndCallback();
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            transform.DOScale(Vector3.one, 0.125f).SetLink(gameObject);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            // Hide only scales the bar to zero and leaves the object active.
            transform.DOScale(Vector3.zero, 0.125f).SetLink(gameObject);
        }

        /// <summary>
        /// 更新进度
        /// </summary>
        /// <param name="value"></param>
        public void UpdateProgress(float value)
        {
            // The 0 to 1 value is mapped linearly between the two ends. For example, 0.5 gives
            // 0.41 + 0.5 × -0.82, which is 0.
            var deltaValue = _fullValue - _emptyValue;
            _progressMat.SetFloat("_length", _emptyValue + value * deltaValue);
        }

        /// <summary>
        /// 开始进度条 并无动画
        /// </summary>
        /// <param name="progressTime"></param>
        public void StartProgressWithIdle(System.Action<int> action, float progressTime)
        {
            _progressEndCallback = action;

            _currentValue = _emptyValue;
            _progressMat.SetFloat("_length", _currentValue);
            // The rate per second is negative because full is below empty. For example, a
            // progressTime of 2 gives -0.41 per second.
            _updateDelta = (_fullValue - _emptyValue) / progressTime;

            //进入时的展示动画
            transform.DOScale(1f, 0.125f).OnComplete(() =>
            {
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 进度变化
        /// </summary>
        /// <param name="action"></param>
        public void StartProgressWithSlow(System.Action<int> action, float progressTime, int tempIndex = 0, float slowDelta = 0.1f, float fastDelta = 1f)
        {
            // While paused, a new start resumes the current progress instead of resetting it, and
            // the new arguments are ignored.
            if (_isPause)
            {
                ContinueShow();
                return;
            }

            _tempIndex = tempIndex;
            _progressEndCallback = action;
            _slowDelta = slowDelta;
            _fastDelta = fastDelta;

            _currentValue = _emptyValue;
            _progressMat.SetFloat("_length", _currentValue);
            // This is the base rate that both the slow coroutine and the fast UpdateProgress
            // scale.
            _updateDelta = (_fullValue - _emptyValue) / progressTime;

            //进入时的展示动画
            transform.DOScale(1f, 0.125f).SetLink(gameObject);
            if (_autoProgressCor != null)
            {
                // Any earlier coroutine is removed, so only one loop advances the bar.
                SGlobal.CurrentScene.Coroutine.Remove(_autoProgressCor);
            }
            _autoProgressCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AutoProgress());
        }
        
        /// <summary>
        /// 继续显示
        /// </summary>
        public void ContinueShow()
        {
            if (!_isPause) return;
            _isPause = false;
            
            //进入时的展示动画
            transform.DOScale(1f, 0.125f).SetLink(gameObject);
            // This resumes material tweens paused by PauseHide; the coroutine resumes on its own
            // once _isPause is false.
            _progressMat.DOPlayForward();
        }

        /// <summary>
        /// 重置暂停状态
        /// </summary>
        public void ResetProgressPauseState()
        {
            // This clears the flag without rescaling the bar or resuming paused tweens.
            _isPause = false;
        }

        /// <summary>
        /// 暂停隐藏
        /// </summary>
        public void PauseHide()
        {
            if (_isPause) return;
            _isPause = true;
            transform.DOScale(0f, 0.125f).SetLink(gameObject);
            // The coroutine keeps looping while paused but skips advancing, so the bar holds its
            // length.
            _progressMat.DOPause();
        }

        /// <summary>
        /// 自动增加进度条
        /// </summary>
        private IEnumerator AutoProgress()
        {
            // The loop runs until the length reaches the full end, whether moved here or by
            // UpdateProgress.
            while (_currentValue > _fullValue)
            {
                if (!_isPause)
                {
                    // For example, a progressTime of 2 with slow 0.1 advances -0.041 per second,
                    // so filling alone would take about 20 seconds.
                    _currentValue += _updateDelta * Time.deltaTime * _slowDelta;
                    _progressMat.SetFloat("_length", _currentValue);
                }

                yield return Coro.Wait(Time.deltaTime);
            }

            // If UpdateProgress already ended the run, the callback field is null by now and
            // nothing fires again.
            ProgressEndCallback();
        }

        /// <summary>
        /// 更新进度
        /// </summary>
        public void UpdateProgress()
        {
            // A null callback means no run is active, so calls made after the end do nothing.
            if (_progressEndCallback == null)
            {
                return;
            }

            // Each call adds one frame's worth at the fast rate. With fast 1, calling every frame
            // fills the bar in progressTime seconds.
            _currentValue += _updateDelta * Time.deltaTime * _fastDelta;
            _progressMat.SetFloat("_length", _currentValue);

            if (_currentValue <= _fullValue)
            {
                ProgressEndCallback();
            }
        }

        /// <summary>
        /// 进度结束回调
        /// </summary>
        public void ProgressEndCallback()
        {
            _progressEndCallback?.Invoke(_tempIndex);
            // Clearing the callback makes every end path fire at most once per run.
            _progressEndCallback = null;
            transform.DOScale(0f, 0.125f).SetLink(gameObject);
        }

        /// <summary>
        /// 强制结束
        /// </summary>
        public void ForceEndProgress()
        {
            // Tweens and the coroutine are stopped first, so nothing can end the run a second
            // time.
            transform.DOKill();
            _progressMat.DOKill();
            if (_autoProgressCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_autoProgressCor);
                _autoProgressCor = null;
            }

            // The callback still receives _tempIndex even though the bar did not fill.
            _progressEndCallback?.Invoke(_tempIndex);
            _progressEndCallback = null;
            transform.DOScale(0f, 0.125f).SetLink(gameObject);
        }

        /// <summary>
        /// 释放
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_autoProgressCor != null)
            {
                // The null-conditional calls allow disposal after the current scene or its
                // scheduler is gone.
                SGlobal.CurrentScene?.Coroutine?.Remove(_autoProgressCor);
            }
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="transform"></param>
        protected HlHouseProgressWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The first child must carry the MeshRenderer that draws the bar.
            _progressMeshrender = this.transform.GetChild(0).GetComponent<MeshRenderer>();
            // Copying the material means writes to "_length" affect only this bar and not others
            // sharing the source material.
            _progressMat = new Material(_progressMeshrender.material);
            _progressMeshrender.material = _progressMat;
        }
    }
}
