/*
 * Runs a door-building step in which options dragged from a shared option bar fill two nail slots.
 * Init binds the slots and sets the required options to 0 and 2. GetReady loads three option
 * prefabs. StartStep shows the bar, and a coroutine waits until the bar is visible before sending
 * the bar and hint notifications. OnHit checks a dropped option against the targets still open and
 * animates the matching nail in. That nail's AutoNail completion reaches OnNailedANail, which
 * counts finished nails and ends the step after both are done.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    /// <summary>
    /// 将钉子钉入
    /// </summary>
    public class NailStep : MakeDoorStepBaseWidget
    {
        /// <summary>
        /// Created in Init with two slots, taken from the first two children of the door's nail
        /// node in order.
        /// </summary>
        public NailControl[] nails;

        //正确路线
        public List<int> targetIndexes;

        private Transform _currentNail;

        private ILRSCoroutine.CoroutineID _hintCor;

        private int _currentRightCount;
        private OptionItemObjBaseWidget[] _options;
        
        public float downSize = 1.3f;
        public Vector3 scaleRate = new Vector3(1.08f, 0.95f, 0.95f);
        public Vector3 scaleRate2 = new Vector3(1.03f, 1f, 1f);
        public float hintInterval = 3f;

        protected NailStep(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("钉子镜头", transform).transform;
        }
        
        public override void Init(Transform door, Camera uicam, Action finish)
        {
            base.Init(door, uicam, finish);
            doorRotation.x = 0;
            doorRotation.y = 20;
            doorRotation.z = 0f;
            nails = new NailControl[2];
            var parent = BaseView.FindObject("门缩放/汉字新字教学@门_NOani_0/men/men_pt/menban_pt/menban_kz/menban_bn/钉子",
                door).transform;
            for (int i = 0; i < nails.Length; i++)
            {
                nails[i] = AddWidget<NailControl>(parent.GetChild(i));
                nails[i].InitNail(OnNailedANail);
            }

            scale.scaleRate = scaleRate;
            scale.scaleRate2 = scaleRate2;
            // Overwrites any earlier list. Option 1 is never a target, so dropping it always takes
            // the wrong-answer branch.
            targetIndexes = new List<int>() { 0, 2 };
        }
        
        public override void GetReady()
        {
            base.GetReady();
            LoadOptions();
        }
        
        public async void LoadOptions()
        {
            // The step's token is passed to every load, so the loads stop when the step is
            // cancelled.
            var token = Token;
            var tasks = new[]
            {
                AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/nail0.prefab", token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/nail1.prefab", token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/nail2.prefab", token).AsUniTask(true)
            };
            // A cancellation comes back in the discarded flag instead of being thrown. The
            // IsDisposed check stops the loop if the step was torn down while waiting.
            var (_, resArray) = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            if (IsDisposed) return;
            _options = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < _options.Length; i++)
            {
                // The array position fixes each option's index, so nail0, nail1 and nail2 become
                // options 0, 1 and 2.
                var obj = UnityEngine.Object.Instantiate(resArray[i].Result, transform);
                // Kept hidden until the option bar presents it.
                obj.SetActive(false);
                _options[i] = AddWidget<OptionItemObjBaseWidget>(obj.transform);
                _options[i].Init();
            }
        }

        /// <summary>
        /// Set by ShowOptionBar after the bar window finishes showing; WaitToShowBar polls this
        /// flag.
        /// </summary>
        private bool _isBarShowed;
        public override void StartStep()
        {
            base.StartStep();
            ShowOptionBar();
            // Starts alongside the async ShowOptionBar. The flag makes the notifications below
            // wait for the window.
            ChineseCharacterUtility.StartCor(RefSObject, WaitToShowBar());
        }

        private async void ShowOptionBar()
        {
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.5f, OptionUsedType.不自动控制);
            if (IsDisposed) return;
            _isBarShowed = true;
        }
        
        private IEnumerator WaitToShowBar()
        {
            // Checks every 0.1s and waits for as long as the bar has not shown.
            while (!_isBarShowed)
            {
                yield return Coro.Wait(0.1f);
            }
            
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            // The first hint points at targetIndexes[0], which starts as option 0.
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option",GetHintIndex());
            Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen006.ogg", false);

        }
        
        public override void OnSelect()
        {
            // Hints stop while an option is being dragged and restart on drop.
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        public override void OnDrop()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", GetHintIndex());
        }

        public override void OnHit(int index)
        {
            var isOnTarget = false;
            for (int i = 0; i < targetIndexes.Count; i++)
            {
                if (index == targetIndexes[i])
                {
                    // For example, index 2 maps to nails[1].
                    var nail = index == 0 ? nails[0] : nails[1];
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option", index);
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                    // The nail first jumps 0.2 forward in its own space and then eases a further
                    // 0.2 with InBack. After that, AutoNail carries it to its fixed final depth.
                    nail.Nail.Translate(Vector3.forward * 0.2f, Space.Self);
                    nail.Nail.gameObject.SetActive(true);
                    //旋转动画
                    nail.isSetRight = true;
                    nail.Nail.DOBlendableLocalMoveBy(Vector3.forward * 0.2f, 0.2f).SetDelay(0.1f).SetEase(Ease.InBack)
                        .SetLink(nail.gameObject).OnComplete(() =>
                        {
                            // The scale and nailing only happen while the step is still active in
                            // the hierarchy.
                            if (gameObject.activeInHierarchy)
                            {
                                scale.Scale();
                                nail.AutoNail(null);
                                Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01309.ogg", false);
                            }
                        });
                    _currentNail = nail.Nail;
                    if (_hintCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_hintCor);
                    }

                    isOnTarget = true;
                    // Removing the index stops the same option from counting twice. After a hit on
                    // 0 the list becomes {2}, and the hint moves to 2.
                    targetIndexes.Remove(index);
                    // GetHintIndex reads element 0, so it is only called while entries remain.
                    if (targetIndexes.Count>0)
                    {
                        AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
                        AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option",GetHintIndex());
                    }

                    Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen009.ogg", false);
                    AppCore.Facade.SendNotification("interactionstepcmds_interaction_character_feedback");
                    
                    break;
                }
            }

            if (!isOnTarget)
            {
                Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen003.ogg", false);
                // A wrong option shakes and returns to the bar.
                AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", index,OptionUsedType.摇晃并移回选项栏);
            }
        }

        private int GetHintIndex()
        {
            return targetIndexes[0];
        }

        private void OnNailedANail(NailControl nail)
        {
            Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01304.ogg", false);
            nail.SetInteractable(false);
            _currentRightCount++;
            // With two nails, the second completion schedules Finish after 0.5s. Otherwise the bar
            // is shown again for the next nail.
            if (_currentRightCount>=nails.Length)
            {
                WaitToFireAciton(0.5f,Finish);
                AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
                return;
            }
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
        }
        
        public override void Finish()
        {
            base.Finish();
            // Closes the option bar window that StartStep opened.
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
    }
}
