/*
 * Widget for the decoration stage. It sets its virtual camera's field of view from the game proxy.
 * Leaving with index 3 runs a chain of tweens: the vehicle turns to face the target area's car
 * parent, is reparented and drives there over 2.5 s, then turns on the spot, while a coroutine
 * fades the background and then runs the callback. Other exits go to the base class. Tweens are
 * gathered in _needKillT and the coroutine ID is kept, so OnDispose can stop both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Cinemachine;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class DIYDecorationAreaWidget : DIYAreaBaseWidget
    {
        public GameObject vCam;
        private List<Tween> _needKillT;
        private CoroutineID _coroutineID;


        public const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationarea.prefab";

        protected DIYDecorationAreaWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _needKillT = new List<Tween>();
            vCam = BaseView.FindObject("vCam", transform);
            vCam.GetComponent<CinemachineVirtualCamera>().m_Lens.FieldOfView = AppCore.Facade.GetProxy<GameProxy>("GameProxy").FieldOfView;
        }

        public override void ExitThisArea(DIYVehicleEntityWidget vehicleEntityWidget, DIYAreaBaseWidget targetWidget, Action callback, int index, bool isNext = false)
        {

            // On this path the callback comes from the background coroutine, about 2 s later, not
            // from the vehicle tweens.
            if (index == 3)
            {
                LoaderUI(callback);
                _checkHitStrList.Clear();
                SetShowInteractionPart(false);
                var diyVehicle = vehicleEntityWidget.transform;
                var targetCarParent = targetWidget.CarParentTrans.transform;
                var disVec = transform.position - targetCarParent.position;
                var angle = Vector3.Angle(diyVehicle.forward, disVec);
                // Turn time scales with the angle, so 90° takes 0.9 s. The look target keeps the
                // vehicle's own height, so the turn stays level.
                var lookAtT = diyVehicle.DOLookAt(new Vector3(targetCarParent.position.x, diyVehicle.position.y, targetCarParent.position.z), angle * 0.01f, AxisConstraint.None).OnComplete(() =>
                {
                    // Reparenting happens after the turn, and the world-space move then carries
                    // the vehicle to the target parent's X and Z.
                    diyVehicle.SetParent(targetCarParent);
                    vehicleEntityWidget.SetWheelRotate(disVec.magnitude, 2.0f);
                    var Move = diyVehicle.DOMove(new Vector3(targetCarParent.position.x, diyVehicle.position.y, targetCarParent.position.z), 2.5f).OnComplete(() =>
                         {

                             angle = Vector3.Angle(diyVehicle.forward, targetCarParent.position - targetWidget.ReferenceCamera.transform.position);

                             // Adds 180° about local Y when going to the next area, otherwise
                             // -90°, over angle × 0.01 seconds.
                             float turnAngle = isNext ? 180 : -90;
                             var rotateT = diyVehicle.DOBlendableLocalRotateBy(new Vector3(0, turnAngle, 0),
                                 angle * 0.01f, RotateMode.LocalAxisAdd);
                             _needKillT.Add(rotateT);
                         });
                    _needKillT.Add(Move);

                    Audio.Bgm.StopAll();
                    // Vehicle types not listed here play no engine sound.
                    switch (vehicleEntityWidget.vehicleType)
                    {
                        case LoadAssetsDataProxy.VehicleType.小汽车:
                            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903036.ogg");
                            break;
                        case LoadAssetsDataProxy.VehicleType.卡车:
                        case LoadAssetsDataProxy.VehicleType.面包车:
                        case LoadAssetsDataProxy.VehicleType.赛车:
                        case LoadAssetsDataProxy.VehicleType.武装车:
                        case LoadAssetsDataProxy.VehicleType.火车头:
                        case LoadAssetsDataProxy.VehicleType.工程车:
                            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903056.ogg");
                            break;
                    }

                });
                // Move and rotateT join _needKillT only once their parent tween reaches its
                // completion callback.
                _needKillT.Add(lookAtT);
                // The flag is true here and false on the base-class path.
                AppCore.Facade.SendNotification("diydecorationcmds_leave_decoration", true);
                Audio.Voice.Play("$voice/vs6902026.ogg");

            }
            else
            {
                base.ExitThisArea(vehicleEntityWidget, targetWidget, callback, index, isNext);
                AppCore.Facade.SendNotification("diydecorationcmds_leave_decoration", false);

            }

        }

        private async void LoaderUI(Action callback)
        {

            if (!IsDisposed)
            {
                //背景渐变
                var area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
                _coroutineID = area.Coroutine.Add(area, WaitBackGroundAlphaChange(callback));

            }
        }

        /// <summary>
        /// Waits 1 s, sends the background-alpha notification with 1, 0 and 1, then waits another 1
        /// s, so the callback fires about 2 s after the exit starts.
        /// </summary>
        private IEnumerator WaitBackGroundAlphaChange(Action callBack)
        {
            yield return Coro.Wait(1.0f);

            AppCore.Facade.SendNotification("diydisplaycmds_change_bg_alpha", 1.0f, 0f, 1.0f);
            yield return Coro.Wait(1.0f);
            if (null != callBack)
            {
                callBack();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Each tween is null-checked because the list can hold tweens created in completion
            // callbacks.
            foreach (var tween in _needKillT)
            {
                tween?.Kill();
            }
            if (null != _coroutineID)
            {
                var area = SGlobal.CurrentScene.GetOrCreateArea("DIYWorkShopArea");
                area.Coroutine.Remove(_coroutineID);
            }
        }

    }
}
