/*
 * Shows one answer bubble in a row, placing it by index and filling it by the current question
 * type on the base proxy. For one judgment type the bubble shows a wrong or correct mark; for
 * other types it shows the option word. OnHide shrinks the first child to zero and then
 * deactivates the bubble and all its marks, and OnShow restores that scale so the widget can be
 * reused.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class WayBubbleWidget : BaseWidget
    {
        public GameObject Bubble { get; private set; }
        public GameObject Text { get; private set; }
        public GameObject Correct { get; private set; }
        public GameObject Wrong { get; private set; }
        public const string AB = "unittestingdriving.seg/prefab/waybubble.prefab";

        protected override void Initialize()
        {
        }

        public void OnShow(int index)
        {
            var proxy = AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy");
            // With no question type the widget is left as it is, active state included.
            if (proxy.AnswerQuestionType == AnswerQuestionType.NULL) return;
            gameObject.SetActive(true);
            // OnHide leaves this child at zero scale, so each show has to restore it.
            transform.GetChild(0).localScale = Vector3.one;
            if (proxy.AnswerQuestionType == AnswerQuestionType.听音辫字判断)
            {
                // Index 0 shows the wrong mark and index 1 the correct mark; any other index turns
                // the bubble off at once.
                if (index == 0)
                {
                    Wrong.SetActive(true);
                }
                else if (index == 1)
                {
                    Correct.SetActive(true);
                }
                else
                {
                    SetActiveFalse();
                }

                // Two slots 10 units apart and centered on zero: index 0 at x = -5, index 1 at x =
                // 5.
                transform.localPosition = new Vector3(-5 + (10 * index), 0, 0);
            }
            else
            {
                Text.SetActive(true);
                // Word bubbles start at -15 with a spacing of 10: indexes 0, 1, 2 and 3 land at
                // -15, -5, 5 and 15.
                transform.localPosition = new Vector3(-15 + (10 * index), 0, 0);
                transform.localEulerAngles = Vector3.zero;
                // index must be within CurrentOptionWords.
                Text.GetComponent<TextMeshPro>().text = proxy.CurrentOptionWords[index];
            }
        }

        public async UniTaskVoid OnHide(CancellationToken token)
        {
            // Deactivation waits for the 0.2-second shrink to finish.
            await transform.GetChild(0).DOScale(Vector3.zero, 0.2f).SetToken(token);
            SetActiveFalse();
        }

        /// <summary>
        /// Turning off every child of Bubble clears the text and both marks, so the next OnShow
        /// only turns on the one it needs.
        /// </summary>
        private void SetActiveFalse()
        {
            for (var i = 0; i < Bubble.transform.childCount; i++)
            {
                Bubble.transform.GetChild(i).gameObject.SetActive(false);
            }

            gameObject.SetActive(false);
        }

        #region BaseWidget

        public WayBubbleWidget(Transform transform) : base(transform)
        {
        }

        protected WayBubbleWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bubble = BaseView.FindObject("BubbleParent/_Bubble", transform);
            Text = BaseView.FindObject("BubbleParent/_Bubble/_Text", transform);
            Correct = BaseView.FindObject("BubbleParent/_Bubble/_Correct", transform);
            Wrong = BaseView.FindObject("BubbleParent/_Bubble/_Wrong", transform);
        }

        #endregion
    }
}
