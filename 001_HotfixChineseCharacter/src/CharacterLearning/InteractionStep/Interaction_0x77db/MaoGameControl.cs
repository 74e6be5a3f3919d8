/*
 * Coordinates the two game stages of the spear interaction. StartGame stores the character and the
 * holder's parent. ChangeToStepState then loads the character effect into the holder and builds
 * either a MaoCutTreeBranch or a MaoSelectSpearHead on this widget. GameOverMethod shows the lance
 * effect and calls finishAction 0.8 seconds later; it relies on FindOutside having run first,
 * since only FindOutside sets ShowLanceEF. OnDispose unbinds the TV buttons of the cutting items.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class MaoGameControl : BaseWidgetWithSObject
    {
        public MaoCutTreeBranch cutTreeBranch;
        public MaoSelectSpearHead selectSpearHead;
        public EffectHolder ShowLanceEF { get; private set; }
        /// <summary>
        /// Written at the start of ChangeToStepState and read after the load completes.
        /// </summary>
        public MaoSpearStepType curStepState = MaoSpearStepType.None;
        public Action finishAction;
        private string _character;
        private GameObject _characterEffect;
        private Transform _branchsParent;

        protected MaoGameControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        public void StartGame(List<Transform> treeBranch, string character, Transform branchsParent)
        {
            _character = character;
            _branchsParent = branchsParent;
            ChangeToStepState(MaoSpearStepType.CutTreeBranch, treeBranch);
        }


        /// <summary>
        /// Callers cannot await this async void method, and the step widget appears only once the
        /// effect load finishes. Every call, including the switch to PutSpearhead, loads and
        /// instantiates the character effect again.
        /// </summary>
        public async void ChangeToStepState(MaoSpearStepType stepState, List<Transform> list = null)
        {
            curStepState = stepState;
            // Cancelling Token ends the wait without throwing; the disposal check below then stops
            // the step from being built on a disposed widget.
            await LoadCharacterEffect(_character, _branchsParent).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            switch (curStepState)
            {
                case MaoSpearStepType.CutTreeBranch:
                {
                    cutTreeBranch = AddWidget<MaoCutTreeBranch>(transform);
                    cutTreeBranch.Init(list, _characterEffect, transform.Find("矛_小游戏/刀光特效"));
                    cutTreeBranch.EnterChangeCutStep();
                    break;
                }

                case MaoSpearStepType.PutSpearhead:
                {
                    selectSpearHead = AddWidget<MaoSelectSpearHead>(transform);
                    // The list here is whatever the notice supplied; from the block it is the four
                    // spearhead transforms.
                    selectSpearHead.InitDate(list, _characterEffect, _branchsParent);
                    selectSpearHead.EnterStep();
                    break;
                }

                default:
                {
                    Log.Info("步骤为空");
                    break;
                }
            }
        }

        private async UniTask LoadCharacterEffect(string character, Transform branch)
        {
            // The holder is looked up before loading, so _characterEffect is set even when the
            // load returns nothing.
            _characterEffect = branch.Find("字特效").gameObject;
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // A null handle or result skips creating the effect, with no error raised.
            if (res != null && res.Result != null)
            {
                var character1 = UnityEngine.Object.Instantiate(res.Result, _characterEffect.transform);
                // The instance is moved to layer 12, and the holder is hidden afterwards, so the
                // effect stays invisible until something reactivates it.
                character1.transform.ChangeLayer(12);
                CharacterEffectWidget _ = AddWidget<CharacterEffectWidget>(character1.transform);
                _.GetCharacterEffect(character, CharacterEffectType.少位移字);
                _.SetFaceColor(ColorType.粉色);
                _.SetOutLineColor(Color.white);
                _characterEffect.SetActive(false);
            }
        }

        public void GameOverMethod()
        {
            ShowLanceEF.Show();
            // finishAction is read when the timer fires, so if it is null at that point nothing is
            // called.
            ChineseCharacterUtility.Invoke(RefSObject, () => { finishAction?.Invoke(); }, 0.8f);
        }

        protected override void OnDispose()
        {
            if (cutTreeBranch != null && cutTreeBranch.treeBranchs != null)
            {
                // Only items from the cutting stage need unbinding; the null checks cover disposal
                // before that stage is built.
                for (int i = 0; i < cutTreeBranch.treeBranchs.Length; i++)
                {
                    cutTreeBranch.treeBranchs[i].UnbindTVButton();
                }
            }
            base.OnDispose();
        }

        public void FindOutside(Transform outParent)
        {
            ShowLanceEF = BaseView.FindObject("PageItems/木棍/新汉字-新字教学-汉字矛-木棍1/矛头们/展示特效", outParent)
                .GetComponent<EffectHolder>();
        }
    }
}
