/*
 * Runs a guide in which a gold pickup flies along a path in two stages as a car reaches trigger
 * boxes. InitFinder calls WhichGuide, which picks a guide area from the widget's name. InitGuide
 * looks up the path points, boxes and the FlyGold object, then asynchronously spawns a gold widget
 * under it. InitIdleStatus subscribes EnterBox1, EnterBox2 and GetGold to those triggers, and
 * DisposeHandleEvnet removes them. Box 1 flies the gold from P1 to P2 through Path1's children;
 * box 2 flies it from P2 to P3 through Path2; touching it plays a sound, sends a coin notification
 * and hides the guide.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;
using static Hotfix.VehicleWorld.MapItemProxy;

namespace Hotfix.VehicleWorld
{
    public class CtpFlyGoldWidget : ContraptionWidget
    {
        enum FlyGoldArea
        {
            B,
            C,
            D
        }

        /// <summary>
        /// Gets the flyPointEnter_1.
        /// </summary>
        /// <value> The flyPointEnter_1.</value>
        public GameObject FlyPointEnter_1 { get; private set; }

        /// <summary>
        /// Gets the flyPointEnter_2.
        /// </summary>
        /// <value> The flyPointEnter_2.</value>
        public GameObject FlyPointEnter_2 { get; private set; }

        /// <summary>
        /// Gets the path1.
        /// </summary>
        /// <value> The path1.</value>
        public GameObject Path1 { get; private set; }

        /// <summary>
        /// Gets the path2.
        /// </summary>
        /// <value> The path2.</value>
        public GameObject Path2 { get; private set; }

        /// <summary>
        /// Gets the flyGoldGo.
        /// </summary>
        /// <value> The flyGoldGo.</value>
        public GameObject FlyGoldGo { get; private set; }

        public const string AB = "vehicleworld/prefab/contraptions/ctpflygold.prefab";

        /// <summary>
        /// World positions of P1, P2 and P3, captured once in InitGuide.
        /// </summary>
        public List<Vector3> flyPointList;
        /// <summary>
        /// Five-point path rebuilt before each stage: start, the three Path children, end.
        /// </summary>
        Vector3[] _flyPath = new Vector3[5];

        FlyGoldArea _curGoldArea;
        /// <summary>
        /// The highest stage flown so far, 0 before any flight; Fly uses it to run each stage once
        /// and in order.
        /// </summary>
        int _curJumpCount;
        IRes<GameObject> _goldIns;

        Transform _guideArea;
        Transform _flyEffect;
        Transform _flyEffect2;

        public override void InitIdleStatus()
        {
            FlyPointEnter_1.HandleOnTriggerEnterEvent(EnterBox1);
            FlyPointEnter_2.HandleOnTriggerEnterEvent(EnterBox2);
            FlyGoldGo.HandleOnTriggerEnterEvent(GetGold);
        }

        public override void DisposeHandleEvnet()
        {
            FlyPointEnter_1.UnHandleOnTriggerEnterEvent(EnterBox1);
            FlyPointEnter_2.UnHandleOnTriggerEnterEvent(EnterBox2);
            FlyGoldGo.UnHandleOnTriggerEnterEvent(GetGold);
        }

        void GetGold(object obj)
        {
            var c = (Collider)obj;
            if (!c.transform.name.Contains("Car"))
            {
                return;
            }
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900001.ogg", new PlayOptions());
            AppCore.Facade.SendNotification("appcmd_get_coin", 2, false);

            Finish();
        }

        void Finish()
        {
            // The effects are still null if the gold never flew.
            if (_flyEffect != null)
            {
                _flyEffect.gameObject.SetActive(false);
            }
            if (_flyEffect2 != null)
            {
                _flyEffect2.gameObject.SetActive(false);
            }
            _guideArea.gameObject.SetActive(false);
        }

        void EnterBox1(object obj)
        {
            var c = (Collider)obj;
            if (!c.transform.name.Contains("Car"))
            {
                return;
            }
            _flyPath[0] = flyPointList[0];
            _flyPath[1] = Path1.transform.GetChild(0).position;
            _flyPath[2] = Path1.transform.GetChild(1).position;
            _flyPath[3] = Path1.transform.GetChild(2).position;
            _flyPath[4] = flyPointList[1];
            Fly(1);
        }

        void EnterBox2(object obj)
        {
            // Box 2 is ignored until stage 1 has flown.
            if (_curJumpCount <= 0)
            {
                return;
            }
            var c = (Collider)obj;
            if (!c.transform.name.Contains("Car"))
            {
                return;
            }
            // In area B, stage 2 also requires the saved data to contain "AreaB".
            if (_curGoldArea == FlyGoldArea.B)
            {
                if (!SaveDataProxy.ContainAreas("AreaB"))
                {
                    return;
                }
            }
            _flyPath[0] = flyPointList[1];
            _flyPath[1] = Path2.transform.GetChild(0).position;
            _flyPath[2] = Path2.transform.GetChild(1).position;
            _flyPath[3] = Path2.transform.GetChild(2).position;
            _flyPath[4] = flyPointList[2];
            Fly(2);
        }

        void Fly(int flyCount)
        {
            // Example: entering box 1 twice sets the count to 1 and then returns; box 2 afterwards
            // passes because 1 < 2.
            if (_curJumpCount >= flyCount)
            {
                return;
            }

            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6900031.ogg", false);

            // Effects are loaded on the first flight only, parented under FlyGold's child and
            // grandchild, so they travel with it.
            if (_flyEffect == null)
            {
                _flyEffect = App.Main.EffectManager.Load("vehicleworld/effect/飞行特效/飞行特效.prefab", FlyGoldGo.transform.GetChild(0));
                _flyEffect2 = App.Main.EffectManager.Load("vehicleworld/effect/飞行特效/飞行特效_02.prefab", FlyGoldGo.transform.GetChild(0).GetChild(0));
            }

            _curJumpCount = flyCount;
            // 1.5 s only for stage 1 in area D; every other flight takes 2.5 s.
            float t = _curGoldArea == FlyGoldArea.D && flyCount == 1 ? 1.5f : 2.5f;
            // Stops any running tween on the transform so the new path starts cleanly from the
            // current position.
            FlyGoldGo.transform.DOKill();
            FlyGoldGo.transform.DOPath(_flyPath, t, PathType.Linear, PathMode.Full3D);
        }

        void WhichGuide()
        {
            // A name containing "A0" selects B; any other name selects D.
            if (transform.name.Contains("A0"))
            {
                _curGoldArea = FlyGoldArea.B;
                InitGuide("GuideAreaB");
            }
            else
            {
                _curGoldArea = FlyGoldArea.D;
                InitGuide("GuideAreaD");
            }
        }

        void InitGuide(string areaName)
        {
            // InitIdleStatus and the box handlers use the objects found here, so they depend on
            // InitGuide having run.
            _guideArea = FindObject(areaName, transform).transform;
            FlyGoldGo = FindObject("FlyGold", _guideArea);
            _guideArea.gameObject.SetActive(true);
            Path1 = FindObject("Path1", _guideArea);
            Path2 = FindObject("Path2", _guideArea);
            flyPointList = new List<Vector3>
            {
                _guideArea.Find("P1").position,
                _guideArea.Find("P2").position,
                _guideArea.Find("P3").position
            };
            FlyPointEnter_1 = _guideArea.Find("F1").gameObject;
            FlyPointEnter_2 = _guideArea.Find("F2").gameObject;

            InitGold();
        }

        async void InitGold()
        {
            // Loads only once; because the method is async void, InitGuide returns before loading
            // ends and the gold appears later.
            if (_goldIns == null)
            {
                _goldIns = await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/prefab/gold/gold.prefab", releasePolicy: ReleasePolicy.Chemical);
                // A failed load spawns no gold.
                if (_goldIns != null)
                {
                    var go = Object.Instantiate(_goldIns.Result, FlyGoldGo.transform);
                    var gold = AddWidget<GoldWidget>(go.transform);
                    // Scales the gold to 1.3 times its prefab size.
                    gold.transform.localScale = Vector3.one * 1.3f;
                    gold.SetInfo(transform.name);
                    gold.SetDisType(GoldDisType.原地消失);
                    gold.Show(GoldShowType.固定);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CtpFlyGoldWidget"/> class.
        /// </summary>
        protected CtpFlyGoldWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Inits the finder. Usually in the form "Transform XXXXX; void InitFinder(){ this.XXXXX = this.transform.Find("%XXXXX"); }".
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            WhichGuide();
        }
    }
}
