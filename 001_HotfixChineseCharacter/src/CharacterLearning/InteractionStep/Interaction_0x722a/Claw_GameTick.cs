/*
 * Runs the claw step: the camera moves in, the player cures the chicken's foot through
 * CureFeetWoundController, then the chicken celebrates and the step finishes. Initialize wraps the
 * chicken and foot objects that InitFinder found in widgets and collects the thorn children. Init
 * chains timed RefSObject.Invoke callbacks. After 0.5s it hands the foot controller the ending
 * callback, then plays the intro voice. When that voice ends, the interaction starts and the
 * chicken is frozen. The ending callback turns the chicken around, plays the happy animation,
 * effect and voice, and then calls GameFinish.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    public class Claw_GameTick : GameTickBase
    {
        public CureFeetWoundController feetCtrl;

        public ChickenController chickenCtrl;

        public Camera UICam { get; private set; }
        public Transform CameraPoint_se { get; private set; }
        public Transform PlayCameraPoint { get; private set; }
        public GameObject HappyEffect { get; private set; }
        public GameObject ChickenObj { get; private set; }
        public GameObject FeetCtrlObj { get; private set; }
        /// <summary>
        /// Parent node whose children are the thorn objects hidden once the interaction starts.
        /// </summary>
        public GameObject ThornsList { get; private set; }

        public string character;
        public GameObject[] thorns;

        protected override void Initialize()
        {
            base.Initialize();
            UICam = AppCore.UI.uiCamera;
            chickenCtrl = AddWidget<ChickenController>(ChickenObj.transform);
            feetCtrl = AddWidget<CureFeetWoundController>(FeetCtrlObj.transform);
            // The foot controller is handed this step's parent transform.
            feetCtrl.FindOutside(transform.parent);
            // Sized from the child count, so any number of thorns is handled, zero included.
            thorns = new GameObject[ThornsList.transform.childCount];
            for (int i = 0; i < ThornsList.transform.childCount; i++)
            {
                thorns[i] = ThornsList.transform.GetChild(i).gameObject;
            }
        }

        public override void Init(System.Action finishCallBack)
        {
            base.Init(finishCallBack);
            chickenCtrl.Init();
            // Moves the scene camera to the secondary point before the cure begins.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint_se);
            var sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // The 0.5s delay gives the camera move a head start before the controller is set up
            // and the voice plays.
            RefSObject.Invoke(0.5f, () =>
            {
                feetCtrl.character = character;
                // The callback passed to feetCtrl.Init holds the ending: camera to PlayCameraPoint
                // over 1s, chicken turned 180 degrees in 0.3s, then after 1s the sound, the happy
                // animation and the effect.
                feetCtrl.Init(UICam, sceneCamera, chickenCtrl, "z_0x722a.seg/audio/voice/vxzzhua002.ogg",(() =>
                {
                    AppCore.Facade.SendNotification("scenecameracmds_move_to_point", PlayCameraPoint,1f);
                    chickenCtrl.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f).SetEase(Ease.Linear)
                        .SetLink(this.gameObject);
                    RefSObject.Invoke(1f, () =>
                    {
                        Audio.Sound.Play("z_0x722a.seg/audio/sound/sfxcgxzzhua16101.ogg");
                        chickenCtrl.StartAnim();
                        App.Main.EffectManager.PlayHolders("角色开心", HappyEffect);
                        // Waits for the voice clip's length plus 0.3s before hiding the chicken
                        // and calling GameFinish, so the finish comes about 1.3s plus the clip
                        // length after the callback fires.
                        RefSObject.Invoke(Audio.Voice.Play("z_0x722a.seg/audio/voice/vxzzhua003.ogg").Length,
                            () =>
                            {
                                RefSObject.Invoke(0.3f, () =>
                                {
                                    chickenCtrl.SetDis();
                                    GameFinish();
                                });
                            });
                    });
                }));
                // Set up in the same callback right after feetCtrl.Init, so the interaction starts
                // only when the intro voice ends.
                RefSObject.Invoke(Audio.Voice.Play("z_0x722a.seg/audio/voice/vxzzhua001.ogg").Length, () =>
                {
                    feetCtrl.StartInteraction();
                    RefSObject.Invoke(2f, () =>
                    {
                        // Every thorn is hidden 2s after the interaction starts.
                        for (int i = 0; i < thorns.Length; i++)
                        {
                            thorns[i].SetActive(false);
                        }
                    });

                    // Runs right away, before the 2s thorn callback, so the chicken stays frozen
                    // during the cure until StartAnim in the ending resumes it.
                    chickenCtrl.StopAnim();
                });
            });
        }

        protected Claw_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            HappyEffect = BaseView.FindObject("公鸡/角色开心", transform);
            ChickenObj = BaseView.FindObject("公鸡", transform);
            FeetCtrlObj = BaseView.FindObject("[治疗脚掌]", transform);
            ThornsList = BaseView.FindObject("公鸡/汉字新字教学@公鸡_NOani_0/公鸡_1/公鸡_82/公鸡_83/公鸡_84/公鸡_85/刺", transform);
            // Both camera points are searched under the parent, not under this step's own root.
            CameraPoint_se = BaseView.FindObject("二级镜头", transform.parent).transform;
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform.parent).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
