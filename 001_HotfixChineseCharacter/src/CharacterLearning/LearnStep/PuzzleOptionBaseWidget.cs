/*
 * Base class for puzzle option widgets. Initialize looks up the puzzle proxy. The string-term Init
 * overload runs InitWidget, reparents the widget through SetElementToOutSideParent, stores the
 * completion callback and leaves the widget hidden at zero scale. Hide shrinks it back and
 * releases the remote buttons. Most other members are empty hooks that subclasses fill in.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleOptionBaseWidget : BaseWidget
    {
        protected Action _complete;
        protected LearnStepPuzzleProxy _puzzleProxy;
        
        protected override void Initialize()
        {
            // The proxy is looked up by name, so it must already be registered. The puzzle
            // mediator registers it while loading.
            _puzzleProxy = AppCore.Facade.GetProxy<LearnStepPuzzleProxy>("LearnStepPuzzleProxy");
        }
        
        public virtual void Init(string term, Transform parent, Action complete)
        {
            // InitWidget runs before reparenting, and the scale is zeroed last, so the widget
            // starts invisible whatever its prefab scale is.
            InitWidget();
            SetElementToOutSideParent(parent);
            this._complete = complete;
            transform.localScale = Vector3.zero;
        }

        public virtual async void Init(OptionBgType bgType, string term, Transform parent, int index, Action<int> complete)
        {
            
        }

        protected virtual void InitWidget()
        {
            
        }

        /// <summary>
        /// 设置拉拽的位置
        /// </summary>
        public virtual void SetPos(Vector3 targetPos)
        {
            transform.position = targetPos;
        }

        public virtual void Show(bool isDefaultButton, float delay = 0.5f)
        {
            
        }

        public virtual void Hide()
        {
            // The widget shrinks over 0.5 s with an InBack ease. SetLink ties the tween to this
            // gameObject's lifetime.
            transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetLink(gameObject);
            // The buttons are released at once rather than when the shrink finishes.
            UnbindTVButton();
        }
        
        protected virtual void DoShowPuzzle(int index)
        {
            
        }
        
        public virtual void SetElementToOutSideParent(Transform parent)
        {
            
        }

        public virtual void PlayAnimation()
        {
            
        }

        public virtual void CloseLabelClick()
        {
        }

        /// <summary>
        /// 获取引导的点
        /// </summary>
        public virtual Vector3[] GetGuidePoints()
        {
            // The base returns null, so callers must handle options that provide no guide points.
            return null;
        }

        /// <summary>
        /// 解除遥控器绑定
        /// </summary>
        protected virtual void UnbindTVButton()
        {
        }

        protected PuzzleOptionBaseWidget(Transform transform) : base(transform) { }
    }
}
