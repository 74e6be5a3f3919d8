/*
 * Runs the choose-a-vase-pattern step. InitThings collects four pattern models under the vase. It
 * also loads four option items asynchronously and shows them in the common option bar. EnterStep
 * resets the options and schedules a voice hint 0.3 s later. OnDropMed shows the chosen pattern;
 * the first drop hides the bar and, 0.3 s later, asks for the PutFlower step. EnterStep reads
 * _optionWidgets, so InitOption's loading must have finished first.
 */
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public partial class SelectPatternControl : BaseWidgetWithSObject
    {
        private OptionItemObjBase_Pattern82b1Widget[] _optionWidgets;
        public Camera UICamera { get; private set; }
        public Transform VaseTF { get; private set; }
        public GameObject ChangePatternEF { get; private set; }
        public Transform[] vasePatternModles;
        private AudioHintManagerWidget _audioHintManager;
        private ITimeHandler _delayHandler;
        /// <summary>
        /// Makes sure the step advances only on the first drop.
        /// </summary>
        private bool _isShowSure;

        protected override void Initialize()
        {
            base.Initialize();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
        }

        public void InitThings()
        {
            // InitOption is async void and returns at its first await, so callers cannot wait for
            // the options to finish loading.
            InitPatterns();
            InitOption();
        }

        public void EnterStep()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            for (int i = 0; i < 4; i++)
            {
                _optionWidgets[i].transform.localScale = Vector3.one;
                // Layer 5 is Unity's built-in UI layer; it is applied to each option's first
                // grandchild.
                ChineseCharacterUtility.ChangeLayer(_optionWidgets[i].transform.GetChild(0).GetChild(0), 5);
            }
            _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", 0);
                    _audioHintManager.HintOnce("z_0x82b1.seg/audio/voice/vxzhua005.ogg");
                    // The hint repeats with the Length returned by playing the same voice clip.
                    _audioHintManager.StartHint("z_0x82b1.seg/audio/voice/vxzhua005.ogg",
                        Audio.Voice.Play("z_0x82b1.seg/audio/voice/vxzhua005.ogg").Length);
                }
                , 0.3f);
        }


        private async void InitOption()
        {
            var textures = R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x82b1
                .z_0x82b1_seg.texture.all;
            var itemPrefI = await AppCore.Res.LoadAsync<GameObject>(
                                       $"z_0x82b1.seg/prefab/optionitemobjbase_pattern82b1.prefab", Token);
            // The step can be disposed during the load, and returning here keeps it from building
            // on a dead widget.
            if (IsDisposed)
                return;
            if (itemPrefI == null)
            {
                return;
            }
            _optionWidgets = new OptionItemObjBase_Pattern82b1Widget[4];
            for (int i = 0; i < 4; i++)
            {
                var itemImg = Object.Instantiate(itemPrefI.Result, transform);
                // Takes entries 5 to 8 of the texture list for the four options. A failed load or
                // disposal mid-loop stops here, leaving the array partly filled and the bar
                // unshown.
                var spriteI = await AppCore.Res.LoadAsync<Sprite>(textures[5 + i], Token);
                if (IsDisposed)
                    return;
                if (spriteI == null)
                    return;
                _optionWidgets[i] = AddWidget<OptionItemObjBase_Pattern82b1Widget>(itemImg.transform);
                _optionWidgets[i].Init(i, spriteI.Result);
            }
            // Copies the options into a base-type array, as the option bar is handed
            // OptionItemObjBaseWidget items.
            OptionItemObjBaseWidget[] optionItemObjBaseWidgets = new OptionItemObjBaseWidget[4];
            for (int i = 0; i < 4; i++)
            {
                optionItemObjBaseWidgets[i] = _optionWidgets[i];
            }

            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, optionItemObjBaseWidgets, 1.2f,
                OptionUsedType.直接回选项栏);
        }

        private void InitPatterns()
        {
            vasePatternModles = new Transform[4];
            // The vase's first child must hold the four pattern models in order; option index i
            // maps to child i.
            var parent = VaseTF.transform.GetChild(0);
            for (int i = 0; i < 4; i++)
            {
                vasePatternModles[i] = parent.GetChild(i);
            }
        }
        
        public void StopHint()
        {
            _audioHintManager.StopHint();
        }
        
        public void OnDropMed(int index)
        {
            SetPatternModel(index);
            // Later drops still swap the model and play the effect but do not advance the step
            // again.
            if (!_isShowSure)
            {
                _isShowSure = true;
                _audioHintManager.StopHint();
                ClickSureBtn();
            }
        }
        
        private void SetPatternModel(int index)
        {
            PlayPatternEF();
            for (int i = 0; i < vasePatternModles.Length; i++)
            {
                // Only the chosen model stays active; an index outside 0 to 3 hides all four.
                if (index == i)
                {
                    vasePatternModles[i].gameObject.SetActive(true);
                }
                else
                {
                    vasePatternModles[i].gameObject.SetActive(false);
                }
            }
        }
        
        private void ClickSureBtn()
        {
            _audioHintManager.StopHint();
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            // This replaces EnterStep's handler in _delayHandler, so OnDispose cancels this one.
            _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        AppCore.Facade.SendNotification("interaction_0x82b1cmds_go_to_next_step",
                            StepType.PutFlower);
                    }
                , 0.3f);
        }
        
        public void PlayPatternEF()
        {
            App.Main.EffectManager.PlayHolders("花边完成反馈", ChangePatternEF);
            Audio.Sound.Play("z_0x82b1.seg/audio/sound/sfxcgxzhua07305.ogg");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancelling the pending call keeps a hint or step change from firing after disposal.
            if (_delayHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
            }
        }
    }
}
