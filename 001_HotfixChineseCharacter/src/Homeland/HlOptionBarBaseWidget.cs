/*
 * Drives a bar of options that slides up into view and back down, while subclasses supply the
 * items and what each item does. ShowTool awaits InitItems, stops if the widget was disposed
 * meanwhile, refreshes CheckIsFlowerEnough and plays a sound. It then shows the scroll area and
 * tweens the bar's anchored Y to 120, and ShowToolInScroll runs only after that tween completes,
 * enabling dragging through its callback. HideTool disables dragging first and tweens Y to -250,
 * hiding the scroll area at the end. Both share _currenTween and kill any active tween before
 * starting, and OnDispose kills it too; the virtual hooks do nothing here.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Graphic = UnityEngine.UI.Graphic;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlOptionBarBaseWidget : BaseWidget
    {
        protected bool _hasInit;
        /// <summary>
        /// Holds the latest show or hide tween, so the next call or disposal can stop it before it
        /// finishes.
        /// </summary>
        protected Tween _currenTween;
        public const string AB = "_segment#homeland/prefab/hloptionbarbase.prefab";

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_currenTween != null)
            {
                _currenTween.Kill();
            }
        }

        /// <summary>
        /// 初始化物品的显示逻辑
        /// </summary>
        public virtual async UniTask InitItems()
        {
            await UniTask.CompletedTask;
        }

        /// <summary>
        /// 显示tool,之后使用这里的逻辑用来显示，不然会出问题
        /// </summary>
        public async void ShowTool()
        {
            // Items are prepared before anything is shown, and the widget can be disposed during
            // this await, so the check below keeps the rest from running on it.
            await InitItems();
            if (IsDisposed)
            {
                return;
            }

            CheckIsFlowerEnough();
            Audio.Sound.Play("_com/audio/sound/sfxcgty01011.ogg");
            ScrollRect_ScrollRect.gameObject.SetActive(true);
            //这里使用弹出的动效
            if (_currenTween != null && _currenTween.IsActive())
            {
                _currenTween.Kill();
            }

            // SetLink ties the tween to the game object so DOTween kills it if that object is
            // destroyed; the bounce ease lasts 0.6 seconds.
            _currenTween = Self_RectTransform.DOAnchorPosY(120, 0.6f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                //使用动效来显示结束后，使用这个回调
                ShowToolInScroll(() => { SetAllIsCanDrag(true); });
            }).SetLink(Self_RectTransform.gameObject);
        }

        //这里是再次弹出所有的选项其他的弹出方式可以在这里扩展
        private void ShowToolAgain()
        {
            ShowToolInScroll(() => { SetAllIsCanDrag(true); });
        }

        public void HideTool()
        {
            CheckIsFlowerEnough();
            // Dragging is switched off before the bar moves down, while ShowTool enables it only
            // after the items have been shown.
            SetAllIsCanDrag(false);
            if (_currenTween != null && _currenTween.IsActive())
            {
                _currenTween.Kill();
            }

            _currenTween = Self_RectTransform.DOAnchorPosY(-250, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // The scroll area is hidden only when the 0.4 second slide completes, so its
                // contents stay visible while moving.
                ScrollRect_ScrollRect.gameObject.SetActive(false);
                //使用这里的动效用来收回
            }).SetLink(Self_RectTransform.gameObject);
        }

        /// <summary>
        /// Overrides must invoke action when done, because the callbacks passed in are what enable
        /// dragging; this base version never calls it.
        /// </summary>
        public virtual void ShowToolInScroll(System.Action action)
        {
            //根据宽度来显示刚显示顺序(可以有弹的动画)
        }

        protected virtual void SetAllIsCanDrag(bool isCanDrag)
        {
        }

        protected virtual void CheckIsFlowerEnough()
        {
        }

        #region 属性

        public Image Self_Image { get; private set; }
        public RectTransform Self_RectTransform { get; private set; }
        public GameObject ScrollRect { get; private set; }
        public ScrollRect ScrollRect_ScrollRect { get; private set; }
        public GameObject Container { get; private set; }
        public RectTransform Container_RectTransform { get; private set; }

        #endregion

        protected HlOptionBarBaseWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// ShowTool and HideTool use Self_RectTransform and ScrollRect_ScrollRect, which are only
        /// assigned here.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Image = transform.GetComponent<Image>();
            Self_RectTransform = transform.GetComponent<RectTransform>();
            ScrollRect = FindObject("ScrollRect", transform);
            ScrollRect_ScrollRect = ScrollRect.GetComponent<ScrollRect>();
            Container = FindObject("ScrollRect/遮罩/Container", transform);
            Container_RectTransform = Container.GetComponent<RectTransform>();
        }
    }
}
