/*
 * Base class for world-space word boards on the story map. Show and Hide animate the board's scale
 * with DOTween and call the virtual hooks OnShowEnd and OnHideBegin, which subclasses use to start
 * and stop a looping tween kept in _tweener; Visible and Invisible resume or pause that tween. The
 * layout methods are empty here and filled in by subclasses. ResetLayOut in a subclass reads
 * _wordDatas, so RecordWordData has to run first. ShowRightUp toggles the Vip child, and HasFlower
 * asks the storage proxy whether a lesson has a flower.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using Cysharp.Threading.Tasks;
using ArabicSupport;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardBaseWidget : BaseWidget
    {
        /// <summary>
        /// Subclasses use this as the length of each leg of their looping pulse tween.
        /// </summary>
        protected const float SCALEDURATION = 0.5f;
        /// <summary>
        /// Stays null until a subclass's OnShowEnd creates a tween; Visible and Invisible do
        /// nothing while it is null.
        /// </summary>
        protected Tweener _tweener;

        public const string AB = "_com#storymap/prefab/wordboardbase.prefab";

        public GameObject Vip { get; private set; }

        #region 生命周期

        protected WordBoardBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Vip = BaseView.FindObject("Vip", transform);
        }

        public virtual void InitWord(LessonConfig lessonData)
        {            
        }

        public virtual void ShowRightUp(bool isShowVip)
        {
            Vip.SetActive(isShowVip);
            
        }
        
        
        #endregion

        #region 动画控制

        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="delay">延迟</param>
        /// <param name="needAnim">是否需要动画</param>
        public void Show(float delay = 0f, bool needAnim = true)
        {
            // With animation, the board grows from 0 to 1 over 0.3 s after the delay, and
            // OnShowEnd runs only when that tween completes. Without animation, the scale is set
            // to 1 and OnShowEnd runs at once. DOKill first cancels a pending Hide tween whose
            // OnComplete would otherwise deactivate the board.
            if (needAnim)
            {
                gameObject.SetActive(true);
                transform.DOKill();
                transform.localScale = Vector3.zero;
                // Killing this tween early, for example through Hide, does not complete it, so
                // OnShowEnd is then never called for this Show.
                transform.DOScale(1f, 0.3f)
                    .SetEase(Ease.OutBack)
                    .SetLink(gameObject)
                    .SetDelay(delay)
                    .OnComplete(OnShowEnd);
            }
            else
            {
                gameObject.SetActive(true);
                transform.DOKill();
                transform.localScale = Vector3.one;
                OnShowEnd();
            }
        }

        public void Visible()
        {
            // Resumes only an existing tween that is currently paused.
            if (_tweener == null || _tweener.IsPlaying())
            {
                return;
            }

            _tweener?.Play();
        }

        public void Invisible()
        {
            if (_tweener == null || !_tweener.IsPlaying())
            {
                return;
            }

            _tweener?.Pause();
            // After pausing, the board is set to a fixed 0.92 in x and y, not left at wherever the
            // pulse stopped.
            transform.localScale = new Vector3(0.92f, 0.92f, 1f);
        }

        public void PlayShowAni()
        {
            // Uses activeSelf, so a board whose own object is active restarts its pulse even if a
            // parent is inactive.
            if (!gameObject.activeSelf)
            {
                return;
            }

            OnShowEnd();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        /// <param name="needAnim">是否需要动画</param>
        public void Hide(bool needAnim = true)
        {
            // OnHideBegin runs before DOKill, so subclasses stop their pulse before the shrink
            // tween starts on the same transform.
            if (needAnim)
            {
                OnHideBegin();
                transform.DOKill();
                // Deactivation happens only when the 0.2 s shrink completes; a Show in between
                // kills this tween and the board stays active.
                transform.DOScale(0, 0.2f).SetLink(gameObject).OnComplete(() => { gameObject.SetActive(false); });
            }
            else
            {
                OnHideBegin();
                gameObject.SetActive(false);
            }
        }

        #endregion

        #region 回调方法

        protected virtual bool HasFlower(int lessonID)
        {
            // Looks up the storage proxy on every call.
            return AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy")
                .HasFlower(lessonID);
        }

        public virtual void HideFlower()
        {
        }

        protected virtual void OnShowEnd()
        {
        }

        protected virtual void OnHideBegin()
        {
        }

        #endregion

        #region 编辑器则为王者

        #region 结构体

        /// <summary>
        /// Snapshot of one word's local position and scale, used to restore a layout.
        /// </summary>
        public struct WordStruct
        {
            public Vector3 localpos;

            public Vector3 localscale;
        }

        #endregion

        /// <summary>
        /// Null until RecordWordData runs; entry i belongs to word i + 1 of the subclass.
        /// </summary>
        protected List<WordStruct> _wordDatas;

        public virtual void ChangeLayOut()
        {
        }

        public virtual void ResetLayOut()
        {
        }

        public virtual void ClearLayOut()
        {
        }

        public virtual void RecordWordData()
        {
        }
        
        public virtual void HideSkipButton()
        {
            // Looks the button up by name on every call.
            BaseView.FindObject("跳过按钮", transform).SetActive(false);
        }

        #endregion
    }
}
