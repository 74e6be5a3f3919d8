/*
 * Wraps the garage scene prefab. InitFinder finds these child objects by name: the drag area, the
 * Cinemachine virtual camera, the platform parent and the opening light. It also caps the camera's
 * field of view at 53. InitCamera, StopPlay, StartPlay and ForceFinishPlay act on the objects
 * InitFinder cached, so InitFinder must have run first.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class GarageBlockWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/garage/garageblock.prefab";
        
        public GameObject DragArea { get; private set; }
        public GameObject GarageCamera { get; private set; }
        public GameObject PlatformParent { get; private set; }

        public GameObject lightObj;
        public Transform dragAreaTrans;

        public void InitCamera(bool isForceNear)
        {
            // Only the forced-near case moves the camera, setting its local z to -12.48. Otherwise
            // the prefab's own placement is kept.
            if (isForceNear)
            {
                var localPos = GarageCamera.transform.localPosition;
                localPos.z = -12.48f;
                GarageCamera.transform.localPosition = localPos;
            }
        }

        public void StopPlay()
        {
            lightObj.SetActive(false);
            GarageCamera.GetComponent<Animator>().enabled = false;
        }
        public void StartPlay()
        {
            lightObj.SetActive(true);
            GarageCamera.GetComponent<Animator>().enabled = true;
        }
        /// <summary>
        /// Shows the light and jumps its Animator to normalized time 1 on layer 0. The camera's
        /// Animator is left as it is.
        /// </summary>
        public void ForceFinishPlay()
        {
            lightObj.SetActive(true);
            lightObj.GetComponent<Animator>().Play(0,0,1f);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            DragArea = FindObject("DragArea", transform);
            dragAreaTrans = DragArea.transform;
            GarageCamera = FindObject("CMvcam", transform);
            var fov = AppCore.Facade.GetProxy<GameProxy>().FieldOfView;
            // The proxy's value is used as is up to 53. For example, 60 becomes 53 and 45 stays
            // 45.
            if (fov > 53)
            {
                fov = 53;
            }
            GarageCamera.GetComponent<CinemachineVirtualCamera>().m_Lens.FieldOfView =fov;

            PlatformParent = FindObject("升降台", transform);
            
            lightObj = FindObject("车库开场灯光",transform);
        }

        protected GarageBlockWidget(Transform transform) : base(transform)
        {
        }
    }
}
