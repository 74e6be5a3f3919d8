/*
 * Cloud stepping-stone bridge. Its middle clouds appear one or two at a time ahead of the car and
 * are hidden again as it drives back. The children of BigClouds are the steps; at rest only the
 * first and the last play forward. On enter, the end nearer the car sets the direction. That
 * choice fixes the step order, the paired binding step and the show limit, and the per-move update
 * is registered with the car. UpdateMethod compares the car's x against the next step's x with a
 * 2.2-unit margin and calls ShowOneBigCloudStep or HideOneBigCloudStep, which move _curShowIndex.
 * Exit unregisters the update and restores the rest state.
 */
using System.Collections.Generic;
using System.Linq;
using static Hotfix.AppCore;
using Babybus.Uno;
using DG.Tweening;
using UnityEngine;

using Vector3 = UnityEngine.Vector3;


namespace Hotfix.VehicleWorld
{
    public class CtpCloudBridgeWidget : ContraptionWidget
    {
        private Transform _carTrans;
        public GameObject BigClouds { get; private set; }
        public GameObject CtpSpringboard_C0 { get; private set; }
        private Transform _showLeftCloud;
        private Transform _showRightCloud;
        private Animator _showLeftCloudAnim;
        private Animator _showRightCloudAnim;
        private List<Transform> _stepList = new List<Transform>();
        private List<Animator> _stepAnimList = new List<Animator>();
        /// <summary>
        /// Index, in entry order, of the step that is shown together with the one after it. It is
        /// set on each enter.
        /// </summary>
        private int _bindingShowIndex = 1;
        private bool _isTrigger;
        private bool _isLeftEnter = true;
        private Vector3 _constrapForward;
        /// <summary>
        /// Exclusive upper bound of the indices that get animated. It is set on each enter to
        /// Count-2 or Count-1.
        /// </summary>
        private int _showIndex = 3;
        /// <summary>
        /// Number of steps passed so far, from 0 up to the step count. It drives both showing and
        /// hiding.
        /// </summary>
        private int _curShowIndex;
        /// <summary>
        /// Listener added once in InitIdleStatus. The event itself is handed to the car-move update
        /// on enter and withdrawn on exit.
        /// </summary>
        private SimpleEvent _update = new SimpleEvent();

        public const string AB = "vehicleworld/prefab/contraptions/ctpcloudbridge.prefab";

        public override void InitIdleStatus()
        {
            InitCloudBridge();

            // Added only here, so InitIdleStatus must run once per widget or UpdateMethod would be
            // listened to twice.
            _update.AddListener(UpdateMethod);

            // Passes the springboard child's transform to whatever handles binding contraptions.
            Facade.SendNotification("mapcontraptioncmds_add_ctp_binding_ctp", CtpSpringboard_C0.transform);
        }


        private void InitCloudBridge()
        {
            // The first and the last child are the end clouds. Both are set to play forward and
            // are never hidden by the step logic.
            _showLeftCloud = BigClouds.transform.GetChild(0);
            _showLeftCloudAnim = _showLeftCloud.GetChild(0).GetComponent<Animator>();
            _showLeftCloudAnim.SetBool("PlayForward", true);
            _showLeftCloudAnim.SetBool("PlayBack", false);
            _showRightCloud = BigClouds.transform.GetChild(BigClouds.transform.childCount - 1);
            _showRightCloudAnim = _showRightCloud.GetChild(0).GetComponent<Animator>();
            _showRightCloudAnim.SetBool("PlayForward", true);
            _showRightCloudAnim.SetBool("PlayBack", false);
            // Middle clouds have both animator flags cleared, which is the rest state that
            // InitCloudBridge restores on exit too.
            for (int i = 1; i < BigClouds.transform.childCount - 1; i++)
            {
                var anim = BigClouds.transform.GetChild(i).GetChild(0).GetComponent<Animator>();
                anim.SetBool("PlayForward", false);
                anim.SetBool("PlayBack", false);
            }

            _curShowIndex = 0;
            // Cleared here so that the next enter rebuilds the step lists.
            _isTrigger = false;
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            // The base enter notification is still sent first. Repeated enters while the bridge is
            // active do not rebuild the lists or re-register the update.
            if (_isTrigger)
                return;

            _isTrigger = true;
            Facade.SendNotification("movecarcmds_add_update_with_car_move", _update);

            _carTrans = enterTrans;

            _stepList.Clear();
            _stepAnimList.Clear();
            // Squared distances avoid a square root. Only which end is nearer matters.
            if (Vector3.SqrMagnitude(_carTrans.position - _showLeftCloud.position) <
                Vector3.SqrMagnitude(_carTrans.position - _showRightCloud.position))
            {
                // Points back toward the entry end, so a car facing along the bridge gives a
                // negative dot product in UpdateMethod.
                _constrapForward = _showLeftCloud.position - _showRightCloud.position;

                _bindingShowIndex = 2;

                // Left entry keeps child order. For six children, this gives binding 2 and a limit
                // of 4.
                for (int i = 0; i < BigClouds.transform.childCount; i++)
                {
                    _stepList.Add(BigClouds.transform.GetChild(i));
                    _stepAnimList.Add(BigClouds.transform.GetChild(i).GetChild(0).GetComponent<Animator>());
                }
                
                _isLeftEnter = true;

                _showIndex = _stepAnimList.Count - 2;
            }
            else
            {
                _constrapForward = _showRightCloud.position - _showLeftCloud.position;

                _bindingShowIndex = 1;

                // Right entry reverses the child order, so index 1 is the second-to-last child.
                // For six children, this gives binding 1 and a limit of 5.
                for (int i = BigClouds.transform.childCount - 1; i >= 0; i--)
                {
                    _stepList.Add(BigClouds.transform.GetChild(i));
                    _stepAnimList
                        .Add(BigClouds.transform.GetChild(i).GetChild(0).GetComponent<Animator>());
                }
                
                _isLeftEnter = false;

                _showIndex = _stepAnimList.Count - 1;
            }
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            Facade.SendNotification("movecarcmds_remove_update_with_car_move", _update);
            InitCloudBridge();
        }

        public void UpdateMethod()
        {
            if (_isTrigger)
            {
                // A negative dot product means the car faces into the bridge, so steps are shown.
                // Otherwise steps are hidden.
                if (Vector3.Dot(_carTrans.forward, _constrapForward) < 0)
                {
                    if (_curShowIndex < _stepList.Count)
                    {
                        if (_isLeftEnter)
                        {
                            // Progress is measured on world x only. A left-entry step is passed
                            // once the car's x is within 2.2 below the step's x, and a right-entry
                            // step once it is within 2.2 above.
                            if (_carTrans.position.x >
                                _stepList[_curShowIndex].transform.position.x - 2.2f)
                            {
                                ShowOneBigCloudStep();
                            }
                        }
                        else
                        {
                            if (_carTrans.position.x <
                                _stepList[_curShowIndex].transform.position.x + 2.2f)
                            {
                                ShowOneBigCloudStep();
                            }
                        }
                    }
                }
                else
                {
                    if (_curShowIndex > 0 && _curShowIndex <= _stepList.Count)
                    {
                        // _curShowIndex can equal Count after the last step, so it is clamped to
                        // keep the lookup inside the list.
                        int hideCheckIndex = Mathf.Min(_curShowIndex, _stepList.Count - 1);
                        if (_isLeftEnter)
                        {
                            if (_carTrans.position.x <
                                _stepList[hideCheckIndex].transform.position.x - 2.2f)
                            {
                                HideOneBigCloudStep();
                            }
                        }
                        else
                        {
                            if (_carTrans.position.x >
                                _stepList[hideCheckIndex].transform.position.x + 2.2f)
                            {
                                HideOneBigCloudStep();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The index moves first, so step 0, the entry cloud, is never re-animated. Indices at or
        /// above _showIndex only advance the count. Example, six children entered from the left:
        /// the first call shows step 1, the second shows steps 2 and 3 together, and later calls
        /// only count up to 6.
        /// </summary>
        private void ShowOneBigCloudStep()
        {
            _curShowIndex++;
            if (_curShowIndex < _showIndex )
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902003.ogg", false);
                _stepAnimList[_curShowIndex].SetBool("PlayForward", true);
                _stepAnimList[_curShowIndex].SetBool("PlayBack", false);
                if (_curShowIndex == _bindingShowIndex)
                {
                    // Reaching the binding step also shows the next one and skips past it, so the
                    // pair always appears together.
                    _curShowIndex++;
                    _stepAnimList[_curShowIndex].SetBool("PlayForward", true);
                    _stepAnimList[_curShowIndex].SetBool("PlayBack", false);
                }

                ILRuntime.Redstone.SArea area = ILRuntime.Redstone.SGlobal.CurrentScene.GetArea("MapArea");
                if (null != area)
                {
                    // After 0.5 s, a nav mesh rebuild is requested through the map area's timer.
                    // Only showing schedules this; hiding does not.
                    area.Time.AddTimeout(area, () =>
                    {
                        Facade.SendNotification("mapcmds_update_nav_mesh");
                    }, 0.5f, true);
                }
            }
        }

        /// <summary>
        /// Works in the reverse order from showing. At binding+1 nothing is animated, and at the
        /// binding index both steps of the pair fade back together. Example, left entry with the
        /// index at 3: the first call only drops the index to 2, the next hides steps 2 and 3, and
        /// the next hides step 1.
        /// </summary>
        private void HideOneBigCloudStep()
        {
            if (_curShowIndex < _showIndex)
            {
                if (_curShowIndex == _bindingShowIndex)
                {
                     _stepAnimList[_bindingShowIndex].SetBool("PlayForward", false);
                     _stepAnimList[_bindingShowIndex].SetBool("PlayBack", true);
                     _stepAnimList[_bindingShowIndex + 1].SetBool("PlayForward", false);
                     _stepAnimList[_bindingShowIndex + 1].SetBool("PlayBack", true); 
                }
                else if(_curShowIndex != (_bindingShowIndex + 1))
                {
                    _stepAnimList[_curShowIndex].SetBool("PlayForward", false);
                    _stepAnimList[_curShowIndex].SetBool("PlayBack", true); 
                }
            }
            // Decrements even when no animation ran, mirroring the unconditional increment in
            // ShowOneBigCloudStep.
            _curShowIndex--;
        }

        protected CtpCloudBridgeWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BigClouds = BaseView.FindObject("BigClouds", transform);
            CtpSpringboard_C0 = BaseView.FindObject("CtpSpringboard_C0", transform);
        }
    }
}
