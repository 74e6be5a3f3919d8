/*
 * Runs a multiple-choice answer widget whose option bubbles are built from the children of
 * "_Options". Initialize wraps each child in an OptionBubble and wires its button to report its
 * index, so it depends on Options having been found in InitFinder. A click compares that index
 * with the proxy's correctIndex and sends a correct or wrong notification. Show fills the bubbles
 * from the proxy's current words; the two effect methods then color or shake them by index.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class FourOptionsWidget : BaseWidget, IOptions
    {
        private List<OptionBubble> _allOptions;

        public const string AB = "unittestingdriving.seg/prefab/ui/options/fouroptions.prefab";

        public GameObject Options { get; private set; }

        public FourOptionsWidget(Transform transform) : base(transform)
        {
        }

        protected FourOptionsWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Options = BaseView.FindObject("_Options", transform);
        }

        protected override void Initialize()
        {
            _allOptions = new List<OptionBubble>();
            for (int i = 0; i < Options.transform.childCount; i++)
            {
                _allOptions.Add(new OptionBubble(Options.transform.GetChild(i).gameObject));
            }

            for (int i = 0; i < _allOptions.Count; i++)
            {
                // Copies the loop variable because a C# for loop shares one i across iterations;
                // without the copy every listener would capture the final count and report an
                // out-of-range index.
                var index = i;
                _allOptions[index].Bubble.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    OnClickOption(index);
                });
            }
        }

        private void OnClickOption(int optionIndex)
        {
            var correctIndex = AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").correctIndex;
            if (optionIndex == correctIndex)
            {
                AppCore.Facade.SendNotification("unittestingdrivingbasecmds_answer_correct", optionIndex);
            }
            else
            {
                AppCore.Facade.SendNotification("unittestingdrivingbasecmds_answer_wrong", optionIndex);
            }
        }




        public async UniTask Show()
        {
            //一轮开始之前重置Bubble
            for (var i = 0; i < _allOptions.Count; i++)
            {
                // Resets every bubble first so colors and hidden states from the previous round do
                // not carry over.
                _allOptions[i].Reset();
            }

            var currentOptionWords = AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").CurrentOptionWords;
            for (var i = 0; i < _allOptions.Count; i++)
            {
                // Assumes the proxy supplies at least as many words as there are bubbles; fewer
                // would throw.
                _allOptions[i].Bubble.GetComponentInChildren<TextMeshProUGUI>().text = currentOptionWords[i];
            }
            gameObject.SetActive(true);

            await UniTask.CompletedTask;
        }


        public List<OptionBubble> GetAllOptionBubbles()
        {
            return _allOptions;
        }


        public async UniTask PlayWordErrorEffect(int clickOptionIndex, CancellationToken token)
        {
            var correctIndex = AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").correctIndex;
            _allOptions[clickOptionIndex].ToErrorColor();

            // The pause lets the clicked bubble's error color show before the shakes; cancelling
            // the token stops the rest of the sequence.
            await UniTask.DelaySeconds(0.3f, cancellationToken: token);

            // All shakes start together and are awaited afterwards, so they run at once. For
            // example, a click on 2 with correctIndex 0 shakes bubbles 1, 2 and 3, then colors
            // bubble 0 as correct.
            List<UniTask> tasks = new List<UniTask>();
            for (int i = 0; i < _allOptions.Count; i++)
            {
                if (i != correctIndex)
                {
                    tasks.Add(_allOptions[i].ShakeHide(token));
                }
            }

            for (int i = 0; i < tasks.Count; i++)
            {
                await tasks[i];
            }

            _allOptions[correctIndex].ToCorrectColor();
        }


        public void PlayWordCorrectEffect(int clickOptionIndex)
        {
            _allOptions[clickOptionIndex].ToCorrectColor();
        }


        public async UniTask Hide()
        {
            // Completes at once without deactivating the widget.
            await UniTask.CompletedTask;
        }
    }
}
