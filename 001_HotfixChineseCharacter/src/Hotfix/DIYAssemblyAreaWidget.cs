/*
 * Specialises the area widget for the assembly station. It starts on a far reference camera and
 * can switch to the near one after a delay, so the camera brain blends between them. It also plays
 * a lift platform Timeline with a caller-supplied stop handler and hides the assembly UI through a
 * notification. On exit it runs the shared departure, then rehangs the wheels and drops its hit
 * and drag state.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

namespace Hotfix.VehicleWorld
{
	public class DIYAssemblyAreaWidget : DIYAreaBaseWidget
	{
		public const string AB = "vehicleworld/prefab/diyworkshop/assembly/diyassemblyarea.prefab";

        DIYVehicleEntityWidget _vehicleEntityWidget;
        Tween _changeCameraT;

        public GameObject ReferenceCamera_Far { get; private set; }
        public GameObject AssemblyLiftPlatform { get; private set; }
        public PlayableDirector AssemblyLiftPlatform_PlayableDirector { get; private set; }

        protected DIYAssemblyAreaWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            AssemblyLiftPlatform = BaseView.FindObject("AssemblyLiftPlatform", transform);
            AssemblyLiftPlatform_PlayableDirector = AssemblyLiftPlatform.GetComponent<PlayableDirector>();
            ReferenceCamera_Far = BaseView.FindObject("ReferenceCamera_Far", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            // Both reference cameras start inactive, and the far one gets the same GameProxy field
            // of view as the near one; SetInitCamera later activates the far one.
            ReferenceCamera.SetActive(false);
            ReferenceCamera_Far.GetComponent<Cinemachine.CinemachineVirtualCamera>().m_Lens.FieldOfView = AppCore.Facade.GetProxy<GameProxy>("GameProxy").FieldOfView;
            ReferenceCamera_Far.SetActive(false);
        }

        public override void SetInitCamera()
        {
            ReferenceCamera.SetActive(false);
            ReferenceCamera_Far.SetActive(true);
        }

        public void ChageCamera(Action action = null)
        {
            // The blend time is set to 0.6 s on the shared brain, and the empty tween lasts that
            // long after a 2.35 s delay. OnStart swaps to the near camera at 2.35 s, and action
            // runs at about 2.95 s, once the blend has had its full time.
            MainCameraBrain.m_DefaultBlend.m_Time = 0.6f;
            _changeCameraT = DOTween.To(() => 0, x => { }, MainCameraBrain.m_DefaultBlend.m_Time, MainCameraBrain.m_DefaultBlend.m_Time)
                .OnStart(() =>
                {
                    ReferenceCamera.SetActive(true);
                    ReferenceCamera_Far.SetActive(false);
                }).SetDelay(2.35f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    action?.Invoke();
                });
        }

        public override void SetShowInteractionPart(bool isShow)
        {
            AppCore.Facade.SendNotification("diyassemblycmds_set_show_assembly_ui", isShow);
        }

        public void RiseVehicle(Action<PlayableDirector> callback)
        {
            // Each call adds another handler to stopped, so callers pair it with
            // RemoveStopCallback to keep the callback from running on later plays.
            AssemblyLiftPlatform_PlayableDirector.stopped += callback;
            AssemblyLiftPlatform_PlayableDirector.Play();
        }

        public void RemoveStopCallback(Action<PlayableDirector> callback)
        {
            AssemblyLiftPlatform_PlayableDirector.stopped -= callback;
        }

        public override void ExitThisArea(DIYVehicleEntityWidget vehicleEntityWidget, DIYAreaBaseWidget targetWidget,
            Action callback, int index, bool isNext)
        {
                base.ExitThisArea(vehicleEntityWidget, targetWidget, callback, index, isNext);
                // Runs right after the base method has only scheduled its tweens, so the wheels
                // and the cleared hit state change before the vehicle moves.
                vehicleEntityWidget.ChangeWheelParent(true);

                RemoveCheckTargetName();
        }

        public void InitCheckTargetName(DIYVehicleEntityWidget vehicleEntityWidget)
        {
            _vehicleEntityWidget = vehicleEntityWidget;
        }

        public void RemoveCheckTargetName()
        {
            _checkHitStrList.Clear();
            dragTf.Clear();
            hitTf = null;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Also kills the delayed camera switch so its OnStart and action never run after
            // disposal.
            _changeCameraT?.Kill();
        }
	}
}
