/*
 * Each answer item holds a scissor and a brush clone, only one of which is the current tool.
 * ToolMove flies that tool to a drop point and then hides it and resets it. SetItem places both
 * clones and makes the scissor current, and SetCurrentTool later switches to the brush.
 */
using PureMVC.Patterns.Facade;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 嫘祖关卡4Item
    /// </summary>
    public class HsLeiZu0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Scissor { get; private set; }
        public Transform Brush { get; private set; }
        public Transform CurrentTool { get; private set; }

        protected HsLeiZu0404ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The position, rotation and scale values fit the tools to the item's local space.
        /// </summary>
        public void SetItem(Transform scissor, Transform brush)
        {
            this.Scissor = scissor;
            scissor.localPosition = new Vector3(33f, -37f, 0);
            scissor.localEulerAngles = new Vector3(0, 180, 0);
            scissor.localScale = Vector3.one * 189;

            this.Brush = brush;
            brush.localPosition = new Vector3(-74.2f, -121.8f, 0);
            brush.localEulerAngles = new Vector3(15f, 140f, 0);
            brush.localScale = Vector3.one * 420;
            SetCurrentTool(scissor);
        }

        public override void ShowItem()
        {
            // Shows the current tool again, since ToolMove hides it at the end of every move.
            this.CurrentTool?.gameObject.SetActive(true);
            base.ShowItem();
        }

        /// <summary>
        /// Also points the inherited shake fields at this tool, with shake strength 30 and vibrato
        /// 15.
        /// </summary>
        public void SetCurrentTool(Transform tool)
        {
            this.CurrentTool = tool;
            this._shakeTran = tool;
            this._shakeVec3 = Vector3.one * 30;
            this._shakeVibrato = 15;
        }

        /// <summary>
        /// Over 0.5 s the tool tweens to the target's world rotation and position and to the
        /// target's local scale. Its original local transform is kept so it can be restored.
        /// </summary>
        public void ToolMove(Transform target, System.Action callback)
        {
            if (this.CurrentTool == null)
            {
                callback?.Invoke();
                return;
            }
            var scle = this.CurrentTool.localScale;
            var pos = this.CurrentTool.localPosition;
            var qua = this.CurrentTool.localRotation;
            this.CurrentTool.DORotate(target.eulerAngles, 0.5f).SetLink(CurrentTool.gameObject);
            this.CurrentTool.DOScale(target.localScale, 0.5f).SetLink(CurrentTool.gameObject);
            this.CurrentTool.DOMove(target.position, 0.5f).SetLink(CurrentTool.gameObject).OnComplete(() =>
            {
                // The tool is hidden and reset before the callback runs, so the next ShowItem
                // finds it at its starting spot.
                CurrentTool.gameObject.SetActive(false);
                this.CurrentTool.localScale = scle;
                this.CurrentTool.localPosition = pos;
                this.CurrentTool.localRotation = qua;
                callback?.Invoke();
            });
        }
    }
}
