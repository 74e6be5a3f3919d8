/*
 * Drives one area of a vehicle workshop scene. It finds the area's car anchor and reference
 * camera, and turns pointer input on an interactive object into either turntable rotation or
 * dragging of chosen transforms. It can also move a vehicle and the virtual camera on to another
 * area. InitFinder fills the found objects and Initialize records the reference camera pose and
 * field of view. InitInteraction must then be called with the object to rotate before any input
 * arrives. A pointer down decides through a raycast whether the gesture drags hit parts or
 * rotates, and pointer up resets that state. Every tween started here is kept so OnDispose can
 * kill it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cinemachine;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Aud;
using Task = System.Threading.Tasks.Task;

namespace Hotfix.VehicleWorld
{
    public class DIYAreaBaseWidget : BaseWidget
    {
        /// <summary>
        /// Raised with the screen position on pointer down and begin drag, before this class does
        /// its own hit test or offset capture; up is raised on pointer up before the drag lists are
        /// cleared.
        /// </summary>
        public Action<Vector2> down;
        public Action<Vector2> beginDrag;
        public Action<Vector2> up;

        /// <summary>
        /// Name fragments a collider must contain to count as a hit in CheckIsHitTarget; while it
        /// is empty, every press rotates instead of dragging. It is cleared whenever the area is
        /// exited.
        /// </summary>
        protected List<string> _checkHitStrList;

        public const string AB = "vehicleworld/prefab/diyworkshop/diyareabase.prefab";
        /// <summary>
        /// Set by each pointer down from the raycast and reset on pointer up; while true, drags
        /// move dragTf instead of rotating.
        /// </summary>
        public bool isHit = false;
        public Transform hitTf;
        /// <summary>
        /// Event bindings built once by InitEventData and kept so OnDispose can unregister the same
        /// instances.
        /// </summary>
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData[] _dates;
        private Transform _rotateTrans;
        private CinemachineVirtualCamera _virtualCamera;

        /// <summary>
        /// Pose of ReferenceCamera captured in Initialize; another area reads it as the target when
        /// the virtual camera flies here.
        /// </summary>
        public Vector3 virtualCamPos;
        public Vector3 virtualCamRot;

        public GameObject interactiveArea;
        /// <summary>
        /// Degrees of yaw per pixel of horizontal drag, set in Initialize from the screen width.
        /// </summary>
        private float _rotateFactor;

        /// <summary>
        /// Every tween this widget starts, killed together in OnDispose; entries are never removed,
        /// so finished tweens stay listed.
        /// </summary>
        private List<Tween> _tweens;

        public GameObject CarParentTrans { get; private set; }
        public GameObject ReferenceCamera { get; private set; }
        public CinemachineVirtualCamera ReferenceCamera_CinemachineVirtualCamera { get; private set; }

        protected DIYAreaBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // _checkHitStrList is created here, so every method that reads or clears it depends on
            // InitFinder having run.
            _checkHitStrList = new List<string>();
            CarParentTrans = BaseView.FindObject("CarParentTrans", transform);
            ReferenceCamera = BaseView.FindObject("ReferenceCamera", transform);
            ReferenceCamera_CinemachineVirtualCamera = ReferenceCamera.GetComponent<CinemachineVirtualCamera>();
        }

        public void InitInteraction(Transform rotateTrans, bool isAddEvent = false)
        {
            // The input object is looked up here rather than in InitFinder, so InitEventData and
            // the unregistering in OnDispose depend on this call; rotateTrans is what a non-hit
            // drag spins.
            interactiveArea = BaseView.FindObject("InteractiveArea", transform);
            _rotateTrans = rotateTrans;
            InitEventData(isAddEvent);
        }

        protected override void Initialize()
        {
            _tweens = new List<Tween>();
            // The reference camera starts inactive and only its transform is kept as the fly-to
            // target; SetInitCamera or a finished SetVirtualCamPos turns it on.
            ReferenceCamera.SetActive(false);
            virtualCamPos = ReferenceCamera.transform.position;
            virtualCamRot = ReferenceCamera.transform.eulerAngles;
            _virtualCamera = ReferenceCamera.GetComponent<CinemachineVirtualCamera>();
            // _virtualCamera starts as this area's own reference camera, with its field of view
            // taken from GameProxy; SetVirtualCam can later point it at another camera.
            _virtualCamera.m_Lens.FieldOfView = AppCore.Facade.GetProxy<GameProxy>("GameProxy").FieldOfView;
            

            // Scaling by screen width makes a full-width drag turn the object 400 degrees on any
            // resolution, e.g. 0.2 degrees per pixel at 2000 pixels wide.
            _rotateFactor = 400f / Screen.width;
        }

        public virtual void SetInitCamera()
        {
            ReferenceCamera.SetActive(true);
        }

        /// <summary>
        /// Does nothing here; overrides show or hide area-specific UI, and ExitThisArea calls it
        /// with false.
        /// </summary>
        public virtual void SetShowInteractionPart(bool isShow)
        {
        }

        public async Task Enter()
        {
            // Awaits the overridable OnEnter, which by default completes at once.
            await OnEnter();
        }

        protected virtual Task OnEnter()
        {
            return Task.CompletedTask;
        }

        public void InitEventData(bool isAddEvent)
        {
            // The bindings are built only on the first call, so isAddEvent matters only then;
            // later calls register the same array again.
            if (_dates == null)
            {
                // With isAddEvent, down, begin drag, drag and up are all bound, which enables hit
                // testing and part dragging. Otherwise only drag is bound, so isHit keeps its
                // value (false unless set from outside) and drags rotate.
                if (isAddEvent)
                {
                    _dates = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData[]
                    {
                        new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.PointerDown,DownArea),
                        new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.BeginDrag,BeginDragArea),
                        new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.Drag,DragArea),
                        new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.PointerUp,UpArea)
                    };
                }
                else
                {
                    _dates = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData[]
                    {
                        new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.Drag,DragArea),
                    };
                }
            }

            interactiveArea.HandleUGUIEvents(_dates);
        }

        private void SetVirtualCamAim(Transform carTran)
        {
            _virtualCamera.m_LookAt = carTran;
        }

        public void SetVirtualCam(GameObject camObj)
        {
            _virtualCamera = camObj.GetComponent<CinemachineVirtualCamera>();
        }

        private void SetVirtualCamPos(DIYAreaBaseWidget targetWidget, float time)
        {
            // Moves and rotates the current virtual camera to the target area's recorded pose over
            // the given time; only when the rotation finishes does the target's reference camera
            // become active and this one inactive.
            var moveTween = _virtualCamera.transform.DOMove(targetWidget.virtualCamPos, time);
            var rotateTween = _virtualCamera.transform.DORotate(targetWidget.virtualCamRot, time)
                .OnComplete(() =>
                {
                    // Unity's bool check skips the deactivation if this area's camera object has
                    // been destroyed meanwhile.
                    if (ReferenceCamera)
                    {
                        ReferenceCamera.SetActive(false);
                    }
                    targetWidget.ReferenceCamera.SetActive(true);
                });
            _tweens.Add(moveTween);
            _tweens.Add(rotateTween);
        }

        public virtual void ExitThisArea(DIYVehicleEntityWidget vehicleEntityWidget, DIYAreaBaseWidget targetWidget,
            Action callback, int index, bool isNext)
        {
            XPI.Aud.IAudioPlaybackInfo carMoveSoundInfo = null;
            // Dropping the hit names first makes any press during the transition rotate rather
            // than pick a part.
            _checkHitStrList.Clear();

            SetShowInteractionPart(false);

            var diyVehicle = vehicleEntityWidget.transform;
            var targetCarParent = targetWidget.CarParentTrans.transform;
            // disVec points from the target anchor to this area; its length is also the distance
            // fed to the wheel animation.
            var disVec = transform.position - targetCarParent.position;
            SetVirtualCamAim(diyVehicle);
            var angle = Vector3.Angle(diyVehicle.forward, disVec);

            // Facing time grows 0.01 s per degree and is capped at 0.5 s: 30 degrees takes 0.3 s,
            // while 90 degrees would take 0.9 s and is cut to 0.5 s.
            var lookAtTime = angle * 0.01f;
            lookAtTime = lookAtTime > 0.5f ? 0.5f : lookAtTime;

            // Turns the vehicle toward the target anchor at the vehicle's own height, so it yaws
            // without pitching; the rest of the exit is chained from this tween's completion.
            var lookAtTween = diyVehicle.DOLookAt(new Vector3(targetCarParent.position.x, diyVehicle.position.y, targetCarParent.position.z), lookAtTime)
                .OnComplete(() =>
                {
                    // Reparenting before the move puts the vehicle under the target anchor, so the
                    // later local-axis turn is relative to that anchor.
                    diyVehicle.SetParent(targetCarParent);
                    SetVirtualCamPos(targetWidget, 2.5f);
                    vehicleEntityWidget.SetWheelRotate(disVec.magnitude, 2.5f);
                    // Camera flight, wheel spin and the drive all last 2.5 s, so they start and
                    // end together.
                    var moveTween = diyVehicle.DOMove(new Vector3(targetCarParent.position.x, diyVehicle.position.y, targetCarParent.position.z), 2.5f)
                        .OnComplete(() =>
                        {
                            // Reuses angle to time the final turn at 0.01 s per degree, measured
                            // against the direction from the target's reference camera to its
                            // anchor.
                            angle = Vector3.Angle(diyVehicle.forward, targetCarParent.position - targetWidget.ReferenceCamera.transform.position);
                            // Turns a fixed 180 degrees when isNext is true and -90 otherwise,
                            // added on the local Y axis; callback fires only when this turn ends.
                            var turnAngle = isNext ? 180 : -90;
                            var turnTween = diyVehicle.DOBlendableLocalRotateBy(new Vector3(0, turnAngle, 0), angle * 0.01f, RotateMode.LocalAxisAdd).OnComplete(() =>
                            {
                                callback?.Invoke();
                            });

                            _tweens.Add(turnTween);
                            // The closure captures the variable, so it sees the sound assigned
                            // below after the move tween was created; it stays null for vehicle
                            // types without a clip.
                            if (carMoveSoundInfo != null)
                            {
                                carMoveSoundInfo.Stop(false, true);
                            }
                        });
                    _tweens.Add(moveTween);

                    // Only the 小汽车 and 卡车 types get a drive sound, started as the move begins and
                    // stopped when it ends.
                    switch (vehicleEntityWidget.vehicleType)
                    {
                        case LoadAssetsDataProxy.VehicleType.小汽车:
                            carMoveSoundInfo = Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903035.ogg", new PlayOptions() { FadeOptions = new FadeOptions(0f, 0.5f, 1f) });
                            break;
                        case LoadAssetsDataProxy.VehicleType.卡车:
                            carMoveSoundInfo = Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903055.ogg", new PlayOptions() { FadeOptions = new FadeOptions(0f, 0.5f, 1f) });
                            break;
                    }
                });

            _tweens.Add(lookAtTween);
        }

        public Camera MainCamera { get; private set; }
        public CinemachineBrain MainCameraBrain { get; private set; }
        public Camera CamLayerEight { get; private set; }

        public void SetMainCamera(Camera camera, CinemachineBrain cameraBrain)
        {
            MainCamera = camera;
            MainCameraBrain = cameraBrain;
            // CamLayerEight is the Camera on the main camera's first child, so the main camera
            // needs at least one child or GetChild throws.
            CamLayerEight = MainCamera.transform.GetChild(0).GetComponent<Camera>();
        }

        private bool CheckIsHitTarget(Vector2 screenPos)
        {
            // With no names registered nothing can count as a hit, so the raycast is skipped.
            if (_checkHitStrList.Count == 0) return false;

            // Casts up to 100 units and takes the first hit, in the order RaycastAll returns (not
            // sorted by distance), whose collider name contains any registered fragment and not
            // "Unselect". That collider's transform becomes hitTf.
            RaycastHit[] hitAll = Physics.RaycastAll(MainCamera.ScreenPointToRay(screenPos), 100);
            for (int i = 0; i < hitAll.Length; i++)
            {
                for (int j = 0; j < _checkHitStrList.Count; j++)
                {
                    if (hitAll[i].collider.name.Contains(_checkHitStrList[j]) &&
                        !hitAll[i].collider.name.Contains("Unselect"))
                    {
                        hitTf = hitAll[i].collider.transform;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// These three lists are indexed together: dragTf holds the transforms to move,
        /// dragOriPosList holds a reference point per transform for the screen-to-world conversion,
        /// and _distanceDragPosList holds the offset captured at drag start. All three are cleared
        /// on pointer up.
        /// </summary>
        public List<Transform> dragTf = new List<Transform>();
        public List<Vector3> dragOriPosList = new List<Vector3>();
        public List<Vector3> _distanceDragPosList = new List<Vector3>();

        private void DownArea(PointerEventData ed)
        {
            down?.Invoke(ed.position);
            // The hit test runs after listeners see the press, so a down listener can fill
            // _checkHitStrList or the drag lists first.
            isHit = CheckIsHitTarget(ed.position);
        }

        private void BeginDragArea(PointerEventData ed)
        {
            beginDrag?.Invoke(ed.position);
            // Records each dragged transform's offset from the pointer's world point, so the
            // transform keeps that offset instead of snapping to the pointer.
            if (isHit && dragTf.Count > 0)
            {
                for (int i = 0; i < dragTf.Count; i++)
                {
                    var posV3 = Utility.ScreenPos2WorldPos(dragOriPosList[i],ed.position,MainCamera);
                    _distanceDragPosList.Add(dragTf[i].position - posV3);
                }
            }
        }

        private void DragArea(PointerEventData ed)
        {
            // A drag that did not start on a hit spins rotateTrans about world up; moving right
            // gives a negative angle.
            if (!isHit)
            {
                _rotateTrans.Rotate(Vector3.up, -ed.delta.x * _rotateFactor);
            }
            else
            {
                // Each transform is placed at the pointer's current world point plus the offset
                // saved in BeginDragArea; hitTf only gates the move and is itself moved only if it
                // is in dragTf.
                if (hitTf && dragTf.Count != 0)
                {
                    for (int i = 0; i < dragTf.Count; i++)
                    {
                        var posV3 = Utility.ScreenPos2WorldPos(dragOriPosList[i],ed.position,MainCamera);
                        dragTf[i].position = posV3 + _distanceDragPosList[i];
                    }
                }
            }
        }

        private void UpArea(PointerEventData ed)
        {
            up?.Invoke(ed.position);
            // Clearing all three lists here keeps the offsets aligned with dragTf for the next
            // gesture.
            isHit = false;

            dragTf.Clear();
            dragOriPosList.Clear();
            _distanceDragPosList.Clear();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_dates != null)
            {
                // Unregisters the same binding array that InitEventData registered on
                // interactiveArea.
                interactiveArea.UnHandleUGUIEvents(_dates);
            }

            if (_tweens != null && _tweens.Count > 0)
            {
                for (int i = 0; i < _tweens.Count; i++)
                {
                    // Killing each kept tween also stops any OnComplete chain of ExitThisArea that
                    // has not run yet.
                    _tweens[i]?.Kill();
                }
            }
        }
    }
}
