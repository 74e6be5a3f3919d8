/*
 * The fourth door-making step has the player pick one of three decoration options; the chosen
 * decoration pops on the door and is then swapped for its animated counterpart. Init collects
 * three static decorations, three animated decorations and two frame roots under the door.
 * GetReady loads the three option prefabs into _options. StartStep opens the option bar with them,
 * moves the camera, turns the door and waits for the bar before prompting. OnHit plays the pop,
 * hides the bar and schedules Finish, which also closes the option window.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    /// <summary>
    /// 装饰步骤
    /// </summary>
    public class DecorationStep : MakeDoorStepBaseWidget
    {
        /// <summary>
        /// -1 means nothing has been picked yet; OnHit sets it to the hit index and
        /// ShowOriDecoration reads it.
        /// </summary>
        private int _currentSelectIndex = -1;
        public GameObject[] decorations;
        public GameObject[] animDecorations;
        public Transform[] frameRoots;
        protected DecorationStep(Transform transform) : base(transform) { }

        /// <summary>
        /// Holds the delayed shrink tween from the last OnHit so that a repeated hit can kill it
        /// before its OnComplete swaps decorations.
        /// </summary>
        Tween _delayTween;

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("装饰镜头", transform).transform;
        }

        public override void FindOutside(Transform outParent)
        {
        }

        public override void Init(Transform door, Camera uicam, System.Action finish)
        {
            base.Init(door, uicam, finish);
            // The door faces y = 180 for this step, and StartStep turns it there over 0.8 seconds.
            doorRotation.x = 0;
            doorRotation.y = 180;
            doorRotation.z = 0;

            // There is a fixed count of three: the first three children of the decoration node,
            // index-aligned with the prefabs d0 to d2 and with the animated decorations.
            decorations = new GameObject[3];
            Transform decorationTrans = BaseView.FindObject("门缩放/装饰", door).transform;
            for (int i = 0; i < decorations.Length; i++)
            {
                decorations[i] = decorationTrans.GetChild(i).gameObject;
            }
            decorationTrans = BaseView.FindObject("门缩放/汉字新字教学@门_NOani_0", door).transform;
            animDecorations = new GameObject[3];
            for (int i = 0; i < animDecorations.Length; i++)
            {
                // Child 0 of the animated door model is skipped, so option index i maps to child
                // i+1 (indexes 0, 1, 2 take children 1, 2, 3).
                animDecorations[i] = decorationTrans.GetChild(i + 1).gameObject;
            }
            // The search now runs beneath the animated door model found just above, because
            // decorationTrans was reassigned.
            decorationTrans = BaseView.FindObject("men/men_pt", decorationTrans).transform;
            frameRoots = new Transform[2];
            for (int i = 0; i < frameRoots.Length; i++)
            {
                // Children 2 and 3 of that node become the frame roots that StartStep scales to 1.
                frameRoots[i] = decorationTrans.GetChild(i + 2);
            }

        }

        public override void GetReady()
        {
            base.GetReady();
            LoadOptions();
        }

        public async void LoadOptions()
        {
            // Loads the three prefabs in parallel under the step's Token;
            // SuppressCancellationThrow yields a cancel flag instead of throwing.
            var (isCanceled, assets) = await UniTask.WhenAll(new[]
                {
                    AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/d0.prefab", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/d1.prefab", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/d2.prefab", Token).AsUniTask()
                }).SuppressCancellationThrow();

            // Stops if the widget was disposed during the load, so nothing is instantiated for a
            // dead widget.
            if (IsDisposed) return;
            _options = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < _options.Length; i++)
            {
                // Each prefab copy sits under this step, inactive, and is wrapped as an option
                // widget for the bar.
                var go = GameObject.Instantiate(assets[i].Result, this.transform);
                go.SetActive(false);
                _options[i] = AddWidget<OptionItemObjBaseWidget>(go.transform);
                _options[i].Init();
            }
        }

        private OptionItemObjBaseWidget[] _options;
        public override void StartStep()
        {
            // Not awaited, so it runs alongside the camera and door tweens and later sets
            // _isBarShowed when the window has opened.
            ShowOptionBar();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.8f);
            Door.DOLocalRotate(doorRotation, 0.8f).SetLink(Door.gameObject);

            for (int i = 0; i < frameRoots.Length; i++)
            {
                frameRoots[i].DOScale(1, 0.1f).SetLink(frameRoots[i].gameObject);
            }

            // WaitToShowBar polls the flag set by ShowOptionBar, so the show notification and
            // voice wait for the window.
            ChineseCharacterUtility.StartCor(RefSObject, WaitToShowBar());
        }

        bool _isBarShowed;
        private async void ShowOptionBar()
        {
            // _options is filled by LoadOptions, which GetReady starts; it stays null until that
            // load completes.
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.5f, OptionUsedType.不自动控制);
            if (IsDisposed) return;
            _isBarShowed = true;
        }

        IEnumerator WaitToShowBar()
        {
            // Waits at least 0.5 seconds, then checks the flag every 0.1 seconds for as long as
            // the bar has not opened.
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);
            while (!_isBarShowed)
            {
                yield return ILRuntime.Redstone.Coro.Wait(0.1f);
            }
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen007.ogg", false);
        }
        public override void OnHit(int index)
        {
            // Killing the earlier tween also drops its OnComplete, so only the latest selection
            // performs the swap.
            if (_delayTween != null)
            {
                _delayTween.Kill();
            }
            // Clears any animated decoration left from a previous choice before showing the new
            // one.
            for (int i = 0; i < animDecorations.Length; i++)
            {
                animDecorations[i].SetActive(false);
            }
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option", index);
            _currentSelectIndex = index;
            decorations[_currentSelectIndex].SetActive(true);
            // Pop effect: the decoration grows to 1.25 in 0.1 seconds, and the delayed tween below
            // returns it to 1 in 0.08 seconds, about 0.18 seconds in total.
            decorations[index].transform.DOScale(1.25f, 0.1f).SetEase(Ease.Linear).SetLink(decorations[index]);
            // Captured in a local so the callback shows the decoration for this hit.
            var showAnimDecorations = animDecorations[_currentSelectIndex];
            _delayTween = decorations[index].transform.DOScale(1f, 0.08f).SetEase(Ease.OutFlash)
                .SetDelay(0.1f)
                .SetLink(decorations[index])
                .OnComplete(() =>
                {
                    // After the pop, the door scale effect plays, the animated decoration appears
                    // and every static decoration is hidden.
                    scale.Scale(); //门缩放
                    showAnimDecorations.SetActive(true);
                    for (int i = 0; i < decorations.Length; i++)
                    {
                        decorations[i].SetActive(false);
                    }
                });
            // Finish is scheduled 1.48 seconds from now, independently of the tween's completion.
            OnClickConfirm();
            Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01305.ogg", false);
            Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen010.ogg", false);
            AppCore.Facade.SendNotification("interactionstepcmds_interaction_character_feedback");
        }

        private void OnClickConfirm()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            WaitToFireAciton(1.48f, Finish);
        }

        /// <summary>
        /// Reverses the swap made after OnHit for the current selection, showing its static
        /// decoration and hiding the animated one.
        /// </summary>
        public void ShowOriDecoration()
        {
            decorations[_currentSelectIndex].SetActive(true);
            animDecorations[_currentSelectIndex].SetActive(false);
        }

        /// <summary>
        /// Runs the stored completion callback first, then closes the shared option window.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
    }
}
