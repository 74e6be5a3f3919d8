/*
 * Runs a two-stage scarf design choice. In stage 0 the player picks one of three scarf colours,
 * and in stage 1 adds decorations. SetOptions loads the three option prefabs for a stage, shows
 * them in the common option bar, plays a voice prompt and repeats a hint every few seconds.
 * OnHitScarf cancels the hint, applies the chosen option and, through OnClickConfirm, schedules
 * either the decoration stage or the callback given to Init. Init must run before
 * StartInteraction, since it builds the scarf and decoration arrays, and scarfScale must be
 * assigned before the first hit.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;
using Task = System.Threading.Tasks.Task;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5dfe
{
    public class DesignScarfControl : BaseWidgetWithSObject
    {
        public GameObject OriScarf { get; private set; }
        public Transform CameraPoint { get; private set; }

        public OptionSwitch switcher;
        public GameObject[] scarfObjs;
        public GameObject[] decorations;
        public GameObject[] decorationShowEffectObjs;

        /// <summary>
        /// 0 while choosing a scarf colour, 1 once StartDecoration has switched to decorations.
        /// </summary>
        public int state = 0;
        public PlaceScaleWidget scarfScale;
        /// <summary>
        /// In stage 0, -1 means no colour has been picked and OriScarf is still the visible scarf.
        /// In stage 1 it counts decoration hits from 0.
        /// </summary>
        private int _currentSelectIndex = -1;
        /// <summary>
        /// Gates the repeating hint; SetOptions sets it to true each time a stage's options are
        /// shown.
        /// </summary>
        public bool canHint = true;

        private Camera _uiCam;
        private System.Action _finish;
        private Optionitem_Widget[] _optionWidgets;
        private List<ITimeHandler> _timer;

        protected DesignScarfControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OriScarf = BaseView.FindObject("scarf/新字教学-第6课道具-桔色围巾", transform);
            CameraPoint = BaseView.FindObject("cp", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void Init(Camera uiCam, System.Action callback)
        {
            _uiCam = uiCam;
            _finish = callback;

            // The index order here (pink, purple, blue; bear, flower, rabbit) matches the load
            // order in SetOptions, so an option index maps to the same object in both arrays.
            scarfObjs = new GameObject[3];
            scarfObjs[0] = transform.Find("scarf/新字教学-第6课道具-粉色围巾").gameObject;
            scarfObjs[1] = transform.Find("scarf/新字教学-第6课道具-紫色围巾").gameObject;
            scarfObjs[2] = transform.Find("scarf/新字教学-第6课道具-蓝色围巾").gameObject;

            decorations = new GameObject[3];
            decorations[0] = transform.Find("scarf/装饰/小熊").gameObject;
            decorations[1] = transform.Find("scarf/装饰/小花").gameObject;
            decorations[2] = transform.Find("scarf/装饰/小兔").gameObject;

            _optionWidgets = new Optionitem_Widget[3];
        }

        public void StartInteraction()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraPoint, 0.5f);
          
            // The short delay lets the 0.5 second camera move get under way before the option bar
            // is prepared.
            WaitToFireAciton(0.2f, () =>
            {    
                SetOptions(0);
            });
        }

        public async void SetOptions(int index)
        {
            var loads = new[]
            {
                AppCore.Res
                    .LoadAsync<GameObject>(index == 0
                        ? "z_0x5dfe.seg/prefab/pinkscarf.prefab"
                        : "z_0x5dfe.seg/prefab/bear.prefab",
                        Token, XPI.Res.ReleasePolicy.Discard).AsUniTask(true),
                AppCore.Res
                    .LoadAsync<GameObject>(index == 0
                        ? "z_0x5dfe.seg/prefab/purplescarf.prefab"
                        : "z_0x5dfe.seg/prefab/flower.prefab",
                        Token, XPI.Res.ReleasePolicy.Discard).AsUniTask(true),
                AppCore.Res
                    .LoadAsync<GameObject>(index == 0
                        ? "z_0x5dfe.seg/prefab/bluescarf.prefab"
                        : "z_0x5dfe.seg/prefab/rabbit.prefab",
                        Token, XPI.Res.ReleasePolicy.Discard).AsUniTask(true)
            };
            // Cancellation is suppressed rather than thrown; Item2 holds the loaded results in the
            // same order as loads.
            var result = await UniTask.WhenAll(loads).SuppressCancellationThrow();

            var resources = result.Item2;
            // Disposal during the load ends the method before any prefab is instantiated.
            if (IsDisposed)
            {
                return;
            }

            for (int i = 0; i < 3; i++)
            {
                var scarf = Object.Instantiate<GameObject>(resources[i].Result, transform);
                var widget = AddWidget<Optionitem_Widget>(scarf.transform);
                _optionWidgets[i] = widget;
            }

            var items = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < 3; i++)
            {
                items[i] = _optionWidgets[i];
            }

            // Any option bar already open, such as the stage 0 one, is closed before the new items
            // are shown.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.1f), cancellationToken: Token).SuppressCancellationThrow();

            if (IsDisposed)
            {
                return;
            }

            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, items, 1.6f);
            if (IsDisposed)
            {
                return;
            }

            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_COMMON_OPTION_BAR);
            AppCore.Facade.SendNotification(InteractionStepCmds.START_HINT_COMMON_OPTION);
            canHint = true;
            if (index == 0)
            {
                Voice.Play("z_0x5dfe.seg/audio/voice/vxzbu003.ogg");
            }
            else
            {
                Voice.Play("z_0x5dfe.seg/audio/voice/vxzyi005.ogg");
            }

            // Captures index, so the repeated voice prompt always matches the stage that set it
            // up.
            void Hint()
            {
                if (canHint)
                {
                    if (index == 0)
                    {
                        Voice.Play("z_0x5dfe.seg/audio/voice/vxzbu003.ogg");
                    }
                    else
                    {
                        Voice.Play("z_0x5dfe.seg/audio/voice/vxzyi005.ogg");
                    }

                    AppCore.Facade.SendNotification(InteractionStepCmds.HINT_COMMON_OPTION_ONCE);
                }
            }

            // The returned handles are kept so the next OnHitScarf can stop this hint.
            _timer = ChineseCharacterUtility.InvokeRepeating(RefSObject, Hint, 5f, 5f);
        }

        public void OnHitScarf(int index)
        {
            // Every hit stops the hint, in either stage.
            ChineseCharacterUtility.CancelInvokeRepeating(_timer);

            if (state == 0)
            {
                AppCore.Facade.SendNotification(InteractionStepCmds.PLAY_INTERACTION_CHARACTER);
                // The first pick hides OriScarf; a later pick in stage 0 hides the previously
                // chosen colour.
                if (_currentSelectIndex >= 0)
                    scarfObjs[_currentSelectIndex].SetActive(false);
                else
                {
                    OriScarf.SetActive(false);
                }

                _currentSelectIndex = index;
                scarfObjs[_currentSelectIndex].SetActive(true);
                OnClickConfirm();
                scarfScale.Scale();
                Audio.Sound.Play("z_0x5dfe.seg/audio/sound/sfxcgxzjin05601.ogg");
            }
            else
            {
                Audio.Sound.Play("z_0x5dfe.seg/audio/sound/sfxcgxzjin05602.ogg");
                decorations[index].SetActive(true);
                // Two blendable tweens give a hop. The first goes up 0.75 over 0.1 seconds, and
                // after a 0.1 second delay the second goes down 0.75 over 0.22 seconds, so the
                // decoration lands where it started. SetLink ties both tweens to this widget's
                // GameObject.
                decorations[index].transform.DOBlendableMoveBy(Vector3.up * 0.75f, 0.1f).SetEase(Ease.Linear)
                    .SetLink(gameObject);
                decorations[index].transform
                    .DOBlendableMoveBy(Vector3.up * -0.75f, 0.22f).SetEase(Ease.OutFlash)
                    .SetDelay(0.1f)
                    .SetLink(gameObject).OnComplete(() =>
                    {
                        scarfScale.Scale();
                        AppCore.Facade.SendNotification(InteractionStepCmds.PLAY_INTERACTION_CHARACTER);
                    });
                OnClickConfirm();
                // Counts decoration hits; after the third hit, the count reaches 3.
                _currentSelectIndex++;
                if (_currentSelectIndex >= 3)
                {
                    OnClickConfirm();
                }
            }
        }

        /// <summary>
        /// Both stages hide the option bar. Stage 0 moves on to decorations after 0.3 seconds, and
        /// stage 1 calls Finish after 1.2 seconds.
        /// </summary>
        private void OnClickConfirm()
        {
            if (state == 0)
            {
                AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
                WaitToFireAciton(0.3f, StartDecoration);
            }
            else
            {
                AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
                WaitToFireAciton(1.2f, Finish);
            }
        }

        private void StartDecoration()
        {
            // SetOptions returns at its first pending await, and its options only appear after its
            // delays. So state and _currentSelectIndex are updated before any decoration can be
            // hit.
            SetOptions(1);
            state = 1;
            _currentSelectIndex = 0;
        }

        private void Finish()
        {
            _finish?.Invoke();
        }

        /// <summary>
        /// Runs ac once after d seconds on a coroutine owned by RefSObject, and returns the
        /// coroutine's id.
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, System.Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, System.Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Closes the shared option bar so it does not stay on screen after this control is
            // torn down.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
                AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
    }
}
