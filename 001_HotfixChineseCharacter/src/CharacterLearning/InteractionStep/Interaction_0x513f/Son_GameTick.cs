/*
 * Runs the bathing game as a fixed sequence of four parts. After the intro voice, parts 0 to 2
 * each bring in one tool (wash ball, shower, towel) and set the character's animation. Part 3
 * plays the closing voice, hides the character and finishes the game. Each tool gets NextPart as
 * its finish callback, so the tools themselves advance the sequence. On TV, clicking the tool or
 * pressing the remote's Enter makes the current tool complete itself through AutoFinish.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    public class Son_GameTick : GameTickBase
    {
        /// <summary>
        /// Animator trigger for each part, indexed by _currentPartNum from 0 to 3.
        /// </summary>
        public string[] sonAnimState;
        /// <summary>
        /// Hit count handed to the tool with the same index.
        /// </summary>
        public int[] hitNums;
        public DragBase_035[] tools;
        public SonController_035 sonCtrl;
        /// <summary>
        /// Starts at -1 so the first NextPart moves to part 0.
        /// </summary>
        int _currentPartNum = -1;
        private bool _isTv;
        /// <summary>
        /// Blocks a second TV press until the running AutoFinish reports back.
        /// </summary>
        private bool _isCanClick = true;
        private ITimeHandler _invoke;
        private ITimeHandler _waitGuidance;

        /// <summary>
        /// Tool indexes fix the play order, and only the shower needs InitWidget. The character
        /// widget is the grandparent of the shower's first skinned mesh object.
        /// </summary>
        public void InitWidget(Interaction_0x513f_Widget widget)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            tools = new DragBase_035[3];
            tools[0] = AddWidget<WashBallController_035>(widget.SonTools0.transform);
            tools[0].FindOutside(widget.transform);
            tools[1] = AddWidget<ShowerController_035>(widget.SonTools1.transform);
            tools[1].InitWidget(widget);
            tools[1].FindOutside(widget.transform);
            tools[2] = AddWidget<BathTowelController_035>(widget.SonTools2.transform);
            tools[2].FindOutside(widget.transform);
            sonCtrl = AddWidget<SonController_035>(widget.Shoskmrs0.transform.parent.parent);
            sonCtrl.FindOutside(widget.transform);
        }

        public override void Init(System.Action finishCallBack)
        {
            sonAnimState = new string[] {"Idle", "Idle", "Happy", "Dry"};
            hitNums = new int[] {10, 1, 1};
            base.Init(finishCallBack);
            sonCtrl.Init();
            Audio.Sound.Play("z_0x513f.seg/audio/sound/sfxcgxzer12701.ogg", false);
            // NextPart waits for the length of the intro voice, so part 0 starts when the voice
            // ends.
            _invoke = ChineseCharacterUtility.Invoke(RefSObject,
                Audio.Voice.Play("z_0x513f.seg/audio/voice/vxzer001.ogg", false).Length,
                () => { NextPart(); });
        }

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", new System.Action<object>(OnEnterButtonPress));
        }
        
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", new System.Action<object>(OnEnterButtonPress));
        }
        
        /// <summary>
        /// Ignores presses unless the default remote mapping is active, and reacts only to Enter.
        /// </summary>
        private void OnEnterButtonPress(object o)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            if ((RemoteControlButton) o == RemoteControlButton.Enter)
            {
                OnTvClick();
            }
        }

        private void OnTvClick()
        {
            StopGuidance();
            if (_isCanClick)
            {
                _isCanClick = false;
                tools[_currentPartNum].AutoFinish(() => { _isCanClick = true; });
            }
        }

        /// <summary>
        /// Worked sequence: -1 to 0 plays Idle and starts the wash ball with 10 hits. Its finish
        /// calls back here for 1 (Idle, shower, 1 hit), then 2 (Happy plus an extra sound, towel, 1
        /// hit), then 3 (Dry, closing voice). The TV button is unbound at every step and rebound
        /// only after the next tool is ready.
        /// </summary>
        private void NextPart()
        {
            _currentPartNum++;
            if (_isTv)
            {
                UnBindTvButton();
            }

            // Past part 3 nothing more happens.
            if (_currentPartNum > 3)
            {
                return;
            }

            sonCtrl.PlayAnimState(sonAnimState[_currentPartNum]);
            if (_currentPartNum==2)
            {
                Audio.Sound.Play("z_0x513f.seg/audio/sound/sfxcgxzer12704.ogg", false);
            }
            if (_currentPartNum == 3)
            {
                // Final part: a 1 s pause, then the closing voice's length plus 0.5 s before the
                // character is hidden and the game finishes.
                _invoke = ChineseCharacterUtility.Invoke(RefSObject,1f, () =>
                {
                    _invoke = ChineseCharacterUtility.Invoke(RefSObject,
                        Audio.Voice.Play("z_0x513f.seg/audio/voice/vxzer004.ogg", false).Length + 0.5f,
                        () =>
                        {
                            sonCtrl.Hide();
                            GameFinish();
                        });
                });
            }
            else
            {
                _invoke = ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
                {
                    // The previous tool is removed 0.3 s into the next part; part 0 has none to
                    // remove.
                    if (_currentPartNum > 0)
                    {
                        RemoveWidget(tools[_currentPartNum - 1], false);
                    }

                    tools[_currentPartNum].Init(hitNums[_currentPartNum], NextPart);
                    if (_isTv)
                    {
                        // TV click and Enter handling are attached 0.5 s after the tool starts.
                        _waitGuidance = ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                        {
                            tools[_currentPartNum].gameObject.OnClick(OnTvClick);
                            BindTvButton();
                        });
                    }
                });
            }
        }


        /// <summary>
        /// Cancels the pending step and, on TV, removes the remote binding and the delayed input
        /// setup.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_invoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }

            if (_isTv)
            {
                UnBindTvButton();
                if (_waitGuidance!=null)
                {
                    ChineseCharacterUtility.CancelInvoke(_waitGuidance);
                }
            }
        }

        
        #region GenBindTemplate

        protected Son_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion

        public void FindOutside(Transform outParent)
        {
        }
    }
}
