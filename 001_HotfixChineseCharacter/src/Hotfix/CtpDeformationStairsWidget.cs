/*
 * Stairs contraption that unfolds through an animator trigger. Once unfolded, it shows Quad and
 * makes its off-mesh link bidirectional. Unfolding starts when the car enters the main trigger
 * from above the trigger's height. It also starts when a collider whose name contains "Car"
 * touches TransferTriggerObj while the car proxy reports it is transferring. Folding back starts
 * on exit under the same height check. Each run is a coroutine on the map area: slot 0 holds the
 * unfold run and slot 1 the fold run. Starting either run first removes both stored runs, so an
 * unfold and a fold never overlap.
 */
using System.Collections;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.VehicleWorld
{
    public class CtpDeformationStairsWidget : ContraptionWidget
    {
        public GameObject DeformationSteps { get; private set; }
        public Animator DeformationSteps_Animator { get; private set; }
        public GameObject TransferTriggerObj { get; private set; }
        public GameObject Quad { get; private set; }

        public const string AB = "vehicleworld/prefab/contraptions/ctpdeformationstairs.prefab";

        private Transform _carTrans;
        /// <summary>
        /// Clip name used only to look up its length. It must match a clip on the steps animator.
        /// </summary>
        private string _animClipName = "楼梯_探索_出现";
        private Vector3 _contraptionToward;
        private float _animClipTime;
        private CarProxy _cp;
        private ILRSCoroutine.CoroutineID[] _coroutineID;
        private SArea _area;

        public override void InitIdleStatus()
        {
            // Horizontal-only vector from child 3 to child 1 of the steps object, with y and z set
            // to zero.
            _contraptionToward = new Vector3(DeformationSteps.transform.GetChild(1).position.x
                                             - DeformationSteps.transform.GetChild(3).position.x, 0, 0);

            _animClipTime = Utility.GetClipLengthByName(DeformationSteps_Animator, _animClipName);

            // Two slots, index 0 for the unfold coroutine and 1 for the fold coroutine.
            _coroutineID = new ILRSCoroutine.CoroutineID[2];

            // Cached map area. The coroutine calls and RemoveCoroutine depend on it, so
            // InitIdleStatus must run before any trigger event arrives.
            _area = SGlobal.CurrentScene.GetArea("MapArea");
            TransferTriggerObj.HandleOnTriggerEnterEvent(TransferingOnTriggerEnter);
        }

        public override void DisposeHandleEvnet()
        {
            TransferTriggerObj.UnHandleOnTriggerEnterEvent(TransferingOnTriggerEnter);
            RemoveCoroutine();
        }

        private void TransferingOnTriggerEnter(object obj)
        {
            // Substring match on the collider's object name, looser than an exact-name check.
            if (!((Collider) obj).transform.name.Contains("Car"))
            {
                return;
            }

            // The car proxy is fetched once and reused afterwards.
            if (null == _cp)
            {
                _cp = Facade.GetProxy<CarProxy>("CarProxy");
            }

            if (!_cp.isTransfering)
            {
                return;
            }

            RemoveCoroutine();
            _coroutineID[0] = _area.Coroutine.Add(_area, PlayForwardMethod());
        }

        /// <summary>
        /// Removes whatever IDs are stored in both slots, last slot first. Runs before every new
        /// start and on dispose.
        /// </summary>
        private void RemoveCoroutine()
        {
            if (_coroutineID != null)
            {
                for (int i = _coroutineID.Length - 1; i >= 0; i--)
                {
                    _area.Coroutine.Remove(_coroutineID[i]);
                }
            }
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            _carTrans = enterTrans;
            // The car's stored position is compared with the trigger's height, so an approach from
            // below does nothing.
            if (_carTrans.position.y > _triggerObj.transform.position.y)
            {
                RemoveCoroutine();
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902011.ogg", false);
                _coroutineID[0] = _area.Coroutine.Add(_area, PlayForwardMethod());
            }
        }

        IEnumerator PlayForwardMethod()
        {
            DeformationSteps_Animator.SetTrigger("PlayForward");
            // Quad and the link turn on 0.7 s before the clip ends. With a 2 s clip, that is after
            // 1.3 s.
            yield return Coro.Wait(_animClipTime - 0.7f);
            Quad.SetActive(true);
            _offMeshLink.biDirectional = true;
            // Recomputes the link endpoints after the direction flag changes.
            _offMeshLink.UpdatePositions();
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            // The exit path sends the exit notification from the base class.
            base.TriggerExitPerform(exitTrans);
            // Uses the car transform stored at enter, not exitTrans.
            if (_carTrans.position.y > _triggerObj.transform.position.y)
            {
                RemoveCoroutine();
                _coroutineID[1] = _area.Coroutine.Add(_area, PlayBackForwardMethod());
            }
        }

        IEnumerator PlayBackForwardMethod()
        {
            DeformationSteps_Animator.SetTrigger("PlayBackForward");
            // Waits for the full clip, so Quad and the link stay usable until the steps have
            // folded.
            yield return Coro.Wait(_animClipTime);
            Quad.SetActive(false);
            _offMeshLink.biDirectional = false;
            _offMeshLink.UpdatePositions();
        }

        protected CtpDeformationStairsWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The steps object is found by its exact prefab name, and its Animator is read from it
            // just below.
            DeformationSteps = BaseView.FindObject("宝莎拉蒂@楼梯_NOani_0", transform);
            Quad = BaseView.FindObject("Quad", transform);

            DeformationSteps_Animator = DeformationSteps.GetComponent<Animator>();
            TransferTriggerObj = BaseView.FindObject("TransferTriggerObj", transform);
        }
    }
}
