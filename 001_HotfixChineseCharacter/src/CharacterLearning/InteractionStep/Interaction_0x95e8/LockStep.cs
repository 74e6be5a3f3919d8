/*
 * In the lock step, the player must drag option targetIndex (2) of three lock options onto the
 * door. GetReady loads the three lock prefabs and opens the shared option bar with them. StartStep
 * turns the camera and door through the base, plays a prompt, shows the bar, starts hinting at the
 * target and shows a guide line. OnSelect and OnDrop stop and restart the hint while an option is
 * dragged. A correct hit installs the lock and finishes after a delay, and a wrong hit sends the
 * option back, adding a hint after the first mistake.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    /// <summary>
    /// 安装门锁步骤
    /// </summary>
    public class LockStep : MakeDoorStepBaseWidget
    {
        public Transform Lock { get; private set; }

        public GameObject Line { get; private set; }
        /// <summary>
        /// Index of the correct option among the prefabs lock0 to lock2, matching the order in
        /// which LoadOptions builds the options.
        /// </summary>
        public int targetIndex = 2;
        public float downSize = 1.7f;
        /// <summary>
        /// Counts wrong hits, but never past 1; it only decides whether a wrong hit also triggers a
        /// one-off hint.
        /// </summary>
        private int _wrongTime;

        protected LockStep(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("装锁镜头", transform).transform;
        }

        public override void FindOutside(Transform outParent)
        {
            // Lock and Line live under the door outside this step's transform, so they are found
            // from the parent passed in by MakeDoorControl.
            Lock = BaseView.FindObject("门/门缩放/汉字新字教学@门_NOani_0/men/men_pt/menban_pt/menban_kz/menban_bn/锁/新汉字-新字教学-第6课道具-黄锁 (2)", outParent).transform;
            Line = BaseView.FindObject("门/门缩放/虚线", outParent);
        }

        public override void Init(Transform door, Camera uicam, System.Action finish)
        {
            base.Init(door, uicam, finish);
            doorRotation.x = 0;
            // Target door angle for the base StartStep: y = 20 degrees, reached over
            // cameraMoveDuration.
            doorRotation.y = 20;
            doorRotation.z = 0;
        }

        public override void GetReady()
        {
            base.GetReady();
            LoadOptions();
        }

        public async void LoadOptions()
        {
            var (isCanceled, assets) = await UniTask.WhenAll(new[]
                {
                    AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/lock0.prefab", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/lock1.prefab", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<GameObject>("z_0x95e8.seg/prefab/lock2.prefab", Token).AsUniTask()
                }).SuppressCancellationThrow();
            // Dispose guard: no instantiation happens if the widget died during the load.
            if (IsDisposed) return;
            var options = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < options.Length; i++)
            {
                var go = GameObject.Instantiate(assets[i].Result, this.transform);
                go.SetActive(false);
                options[i] = AddWidget<OptionItemObjBaseWidget>(go.transform);
                options[i].Init();
            }
            // The window is opened right after loading and not awaited; StartStep later only sends
            // the show notification.
            AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, options, 1.5f, OptionUsedType.不自动控制);
        }

        public override void StartStep()
        {
            base.StartStep();
            Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen005.ogg", false);
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            // Highlights the target option so the player knows which one to pick.
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", targetIndex);
            Line.SetActive(true);
        }



        public override void OnSelect()
        {
            // The hint stops while an option is being held.
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        public override void OnDrop()
        {
            // Releasing an option without a hit resumes the hint on the target.
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", targetIndex);
        }

        public override void OnHit(int index)
        {
            if (index == targetIndex)
            {
                Line.SetActive(false);
                AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option", index);
                AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                Lock.gameObject.SetActive(true);
                // Two blendable moves add up: -0.5 on local z over 0.1 s, then +0.5 over 0.2 s
                // after a 0.1 s delay, so the lock is back in place after 0.3 s.
                Lock.DOBlendableLocalMoveBy(Vector3.forward * -0.5f, 0.1f).SetEase(Ease.Linear).SetLink(Lock.gameObject);
                Lock.DOBlendableLocalMoveBy(Vector3.forward * 0.5f, 0.2f).SetDelay(0.1f).SetEase(Ease.Flash).SetLink(Lock.gameObject).OnComplete(() =>
                {
                    // Proceeds only if this step's object is still active in the hierarchy, so a
                    // deactivated step neither scales the door nor finishes.
                    if (gameObject.activeInHierarchy)
                    {
                        scale.Scale();//门缩放
                        Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01303.ogg", false);
                        // Finish comes one second after the tween ends, about 1.3 s after the hit.
                        WaitToFireAciton(1f, Finish);
                    }
                });
                Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen009.ogg", false);
                AppCore.Facade.SendNotification("interactionstepcmds_interaction_character_feedback");
            }
            else
            {

                // The first wrong hit only raises the count from 0 to 1; every later wrong hit
                // also sends a one-off hint for the target.
                if (_wrongTime >= 1)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", targetIndex);

                }
                else
                {
                    _wrongTime++;
                }
                Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen003.ogg", false);
                // Returns the wrong option to the bar, using the given option mode.
                AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", index, OptionUsedType.摇晃并移回选项栏);
            }

        }

        /// <summary>
        /// Runs the completion callback, then closes the option window opened in LoadOptions.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }


    }
}
