/*
 * Drives a set of clickable answer bubbles under the _Options child: InitFinder locates that
 * object, and Initialize wraps each child in an OptionBubble and hooks up its button. A click is
 * judged against the correct index on the base proxy, and a correct or wrong notification is
 * posted with the clicked index. Show resets every bubble before activating the widget, and the
 * error effect marks the wrong pick, shakes the others away and then highlights the right one.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class TrueOrFalseOptionsWidget : BaseWidget, IOptions
    {
        /// <summary>
        /// One entry per child of Options, in child order, so a list index matches the index that
        /// clicks report.
        /// </summary>
        private List<OptionBubble> _allOptions;
        public const string AB = "unittestingdriving.seg/prefab/ui/options/trueorfalseoptions.prefab";

        protected override void Initialize()
        {
            _allOptions = new List<OptionBubble>();

            for (var i = 0; i < Options.transform.childCount; i++)
            {
                _allOptions.Add(new OptionBubble(Options.transform.GetChild(i).gameObject));
            }

            for (var i = 0; i < _allOptions.Count; i++)
            {
                // Copying the counter gives each listener its own index; a lambda capturing i
                // would share the single loop variable and report the final count.
                var index = i;
                _allOptions[index].Bubble.GetComponentInChildren<Button>().onClick.AddListener(() => { OnClickOption(index); });
            }
        }

        private void OnClickOption(int optionIndex)
        {
            // The correct index is read at click time, so it always matches the question currently
            // on the proxy.
            var rightIndex = AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").correctIndex;
            if (optionIndex == rightIndex)
            {
                AppCore.Facade.SendNotification("unittestingdrivingbasecmds_answer_correct", optionIndex);
            }
            else
            {
                AppCore.Facade.SendNotification("unittestingdrivingbasecmds_answer_wrong", optionIndex);
            }
        }

        #region IOptions.cs

        public async UniTask Show()
        {
            for (var i = 0; i < _allOptions.Count; i++)
            {
                _allOptions[i].Reset();
            }

            gameObject.SetActive(true);
            await UniTask.CompletedTask;
        }

        /// <summary>
        /// Hide does no work, so the widget stays active until something else deactivates it.
        /// </summary>
        public async UniTask Hide()
        {
            await UniTask.CompletedTask;
        }

        public List<OptionBubble> GetAllOptionBubbles()
        {
            return _allOptions;
        }

        /// <summary>
        /// Marks the clicked bubble as wrong, waits 0.3 s, starts ShakeHide on every bubble except
        /// the correct one, waits for them all, then colors the correct one. For example, with two
        /// bubbles, a correct index of 1 and a click on 0, bubble 0 turns red and shakes away, then
        /// bubble 1 turns correct.
        /// </summary>
        public async UniTask PlayWordErrorEffect(int clickOptionIndex, System.Threading.CancellationToken token)
        {
            var rightIndex = AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").correctIndex;
            _allOptions[clickOptionIndex].ToErrorColor();
            await UniTask.DelaySeconds(0.3f, cancellationToken: token);
            var shakeHideTask = new List<UniTask>();
            for (var i = 0; i < _allOptions.Count; i++)
            {
                // When the wrong click is the only other bubble, just that one shakes; the clicked
                // bubble is never skipped.
                if (i == rightIndex) continue;
                shakeHideTask.Add(_allOptions[i].ShakeHide(token));
            }

            // The tasks were all started above and run together, so awaiting them in turn ends
            // when the slowest one finishes.
            for (var i = 0; i < shakeHideTask.Count; i++)
            {
                await shakeHideTask[i];
            }

            _allOptions[rightIndex].ToCorrectColor();
        }

        public void PlayWordCorrectEffect(int clickOptionIndex)
        {
            _allOptions[clickOptionIndex].ToCorrectColor();
        }


        #endregion

        #region BaseWidget

        public GameObject Options { get; private set; }

        public TrueOrFalseOptionsWidget(Transform transform) : base(transform)
        {
        }

        protected TrueOrFalseOptionsWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Initialize reads Options, so this lookup has to succeed before Initialize runs.
            Options = BaseView.FindObject("_Options", transform);
        }

        #endregion
    }
}
