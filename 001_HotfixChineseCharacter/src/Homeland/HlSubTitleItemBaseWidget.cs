/*
 * Base class for pooled subtitle items. isUsed marks an item as taken, and toolName and
 * toolShowName hold what it currently shows. StartAutoHide schedules SetHideState after _waitTime.
 * SetHideState returns the item to the free pool by renaming it, hiding it, clearing its fields,
 * and undoing any vertical flip. Subclasses must assign _tmpText in Init before the hide tween or
 * the flip restore uses it.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSubTitleItemBaseWidget : BaseWidget
    {
        public bool isUsed;
        //存储显示名字和名字
        public string toolShowName;
        public string toolName;

        //等待时间
        protected float _waitTime = 1;
        protected TMP_Text _tmpText;

        //持有的动画
        protected Tween _autoHideTween;

        protected HlSubTitleItemBaseWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Initialize only forwards to the overridable Init hook.
        /// </summary>
        protected override void Initialize()
        {
            Init();
        }
        protected virtual void Init()
        {
        }

        //虚函数
        public virtual void SettAutoHideTime(float waitTime)
        {
            _waitTime = waitTime;
        }

        //开始延迟隐藏
        protected virtual void StartAutoHide()
        {
            // _waitTime is read when the sequence is built, so SettAutoHideTime affects only later
            // StartAutoHide calls.
            _autoHideTween = DOTween.Sequence()
                .AppendInterval(_waitTime)
                .AppendCallback(SetHideState)
                .SetLink(gameObject)
                .SetLink(_tmpText.gameObject);
        }

        //虚函数
        public virtual void SetHideState()
        {
            // This stops a pending delayed hide when the item is hidden directly, so the callback
            // cannot fire again later.
            _autoHideTween?.Kill();
            gameObject.name = "可用浮想框";
            gameObject.SetActive(false);
            isUsed = false;
            toolName = string.Empty;
            toolShowName = string.Empty;

            //还原y轴翻转的框和tmp
            if (transform.localScale.y < 0)
            {
                Vector3 newScale = transform.localScale;
                newScale.y *= -1;
                transform.localScale = newScale;
                newScale = _tmpText.transform.localScale;
                if (newScale.y < 0)
                {
                    newScale.y *= -1;
                }
                _tmpText.transform.localScale = newScale;
            }
        }
    }
}
