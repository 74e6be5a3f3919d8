/*
 * Drives the vase-choosing step of the 0x82b1 interaction. InitOption loads four option objects,
 * each with its own vase texture, and shows them in the common option bar. EnterStep then shows
 * the bar and, after 0.3 s, starts a repeating voice hint. Each drop calls OnDropMed, which puts
 * the chosen texture on the vase renderer. The first drop also stops the hint and, through
 * NextStep, closes the bar and asks for the PutFlower step; a pending delay or coroutine is
 * cancelled on dispose.
 */
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x82b1;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class SelectVaseControl : BaseWidgetWithSObject
    {
        public Camera UICamera { get; private set; }
        public Transform VaseTF { get; private set; }
        /// <summary>
        /// Indexed like the options: vaseTex[i] holds the texture loaded for option i, and
        /// ChangeVase reads it by the dropped index.
        /// </summary>
        public Texture[] vaseTex;
        private Renderer _vaseRender;
        private AudioHintManagerWidget _audioHintManager;
        private OptionItemObjBase_Vase82b1Widget[] _optionWidgets;
        private Vector2 _lastPos;
        /// <summary>
        /// Set on the first drop, so the hint stop and ClickSureBtn happen only once.
        /// </summary>
        private bool _isShowSure;
        /// <summary>
        /// Created on first use in ChangeVase and reused for every later texture swap on the vase
        /// renderer.
        /// </summary>
        private MaterialPropertyBlock _block;
        /// <summary>
        /// Kept so OnDispose can stop NextStep, and cancel the delayed hint below, if either is
        /// still pending.
        /// </summary>
        private ILRSCoroutine.CoroutineID _clickButtonCor;
        private ITimeHandler _delayHandler;

        protected SelectVaseControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            VaseTF = BaseView.FindObject("花瓶", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }

        /// <summary>
        /// The renderer comes from the vase's first child. The vase stays hidden until ChangeVase
        /// shows it on the first drop.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            _vaseRender = VaseTF.GetChild(0).GetComponent<Renderer>();
            VaseTF.gameObject.SetActive(false);
        }

        public void ShowCommonBar()
        {
        }

        /// <summary>
        /// Indexes all four option widgets, so InitOption must have completed first. Each option's
        /// first child is activated and its scale reset to one. The hint starts 0.3 s later, and
        /// its handle is kept for disposal.
        /// </summary>
        public void EnterStep()
        {
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_COMMON_OPTION_BAR);
            for (int i = 0; i < 4; i++)
            {
                _optionWidgets[i].transform.GetChild(0).gameObject.SetActive(true);
                _optionWidgets[i].transform.localScale = Vector3.one;
            }
            _delayHandler = RefSObject.Invoke(() =>
            {
                AppCore.Facade.SendNotification(InteractionStepCmds.HINT_COMMON_OPTION_ONCE, 0);
                _audioHintManager.HintOnce("z_0x82b1.seg/audio/voice/vxzhua006.ogg");
                // StartHint receives the length of the clip that Audio.Voice.Play starts on this
                // same line.
                _audioHintManager.StartHint("z_0x82b1.seg/audio/voice/vxzhua006.ogg", Audio.Voice.Play("z_0x82b1.seg/audio/voice/vxzhua006.ogg").Length);
            }, 0.3f);
        }
        /// <summary>
        /// Callers cannot await this async void. Each await is followed by an IsDisposed check, so
        /// nothing continues once the control is disposed.
        /// </summary>
        public async void InitOption()
        {
            vaseTex = new Texture[4];
            var res = await AppCore.Res.LoadAsync<GameObject>("z_0x82b1.seg/prefab/optionitemobjbase_vase82b1.prefab", Token);
            if (IsDisposed || res == null)
            {
                return;
            }
            var textures = R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x82b1.z_0x82b1_seg.texture.all;
            _optionWidgets = new OptionItemObjBase_Vase82b1Widget[4];
            for (int i = 0; i < 4; i++)
            {
                var obj = UnityEngine.Object.Instantiate(res.Result, transform);
                // textures[i + 1] skips the first entry of the texture list: option 0 gets
                // textures[1] and option 3 gets textures[4].
                var texRes = await AppCore.Res.LoadAsync<Texture>(textures[i + 1], Token);
                if (IsDisposed || texRes == null)
                {
                    return;
                }
                // Each instance gets its own property block, so four copies of one prefab can show
                // different textures.
                var block = new MaterialPropertyBlock();
                block.SetTexture("_MainTex", texRes.Result);
                vaseTex[i] = texRes.Result;
                obj.transform.GetChild(0).GetComponent<MeshRenderer>().SetPropertyBlock(block);
                _optionWidgets[i] = AddWidget<OptionItemObjBase_Vase82b1Widget>(obj.transform);
                _optionWidgets[i].Init(i);
            }
            // The option bar takes the base widget type, so the widgets are copied into a
            // base-typed array.
            var optionArr = new OptionItemObjBaseWidget[4];
            for (int i = 0; i < 4; i++)
            {
                optionArr[i] = _optionWidgets[i];
            }
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, optionArr, 1.2f, OptionUsedType.直接回选项栏);
            // If the control was disposed while the bar was opening, the cursor is shown again on
            // TV.
            if (this.IsDisposed)
            {
                if (ChineseCharacterUtility.IsTV())
                {
                    RemoteControlManager.IsShowCursor = true;
                }
            }
        }

        public void StopHint()
        {
            _audioHintManager.StopHint();
        }
        /// <summary>
        /// Every drop swaps the vase texture; only the first stops the hint and starts the move to
        /// the next step.
        /// </summary>
        public void OnDropMed(int index)
        {
            ChangeVase(index);
            if (!_isShowSure)
            {
                _isShowSure = true;
                _audioHintManager.StopHint();
                ClickSureBtn();
            }
        }
        private void ChangeVase(int index)
        {
            // Indices past the four textures are ignored; index 4, for example, returns without
            // showing the vase or playing the sound.
            if (index >= vaseTex.Length)
            {
                return;
            }
            VaseTF.gameObject.SetActive(true);
            if (_block == null)
            {
                _block = new MaterialPropertyBlock();
            }
            _block.SetTexture("_MainTex", vaseTex[index]);
            _vaseRender.SetPropertyBlock(_block);
            Audio.Sound.Play("z_0x82b1.seg/audio/sound/sfxcgxzhua07302.ogg");
        }
        private void ClickSureBtn()
        {
            _audioHintManager.StopHint();
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
            _clickButtonCor = RefSObject.StartCor(NextStep());
        }
        /// <summary>
        /// Closes the bar 0.5 s after it was hidden, waits 0.1 s more, then requests the PutFlower
        /// step.
        /// </summary>
        private IEnumerator NextStep()
        {
            yield return Coro.Wait(0.5f);
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            yield return Coro.Wait(0.1f);
            AppCore.Facade.SendNotification(Interaction_0x82b1Cmds.GO_TO_NEXT_STEP, StepType.PutFlower);
        }

        /// <summary>
        /// Stops the NextStep coroutine and the delayed hint if either was started, so neither
        /// fires after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_clickButtonCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_clickButtonCor);
            }
            if (_delayHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
            }
        }
    }
}
