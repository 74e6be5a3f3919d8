/*
 * Places the car back on the map when a map-entry notice arrives, and plays a spawn-point
 * animation around it. Trigger notices keep a count of the check boxes the car is inside, along
 * with the last box entered. On entry, that box picks one of its two end markers by how far along
 * it the car is. Entry from the carport skips the animation and only turns the car collider off
 * and back on. The spawn-point prefab loads in parallel with the point map at registration, and is
 * loaded again on first entry if it is still missing.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class CalculateCarPosBlock : BlockMediator
    {
        public const string NAME = "CalculateCarPosBlock";

		/// <summary>
		/// 资源接口
		/// </summary>
		ResManagerProxy _resProxy = null;
		/// <summary>
		/// 车辆出发点地图
		/// </summary>
		CarInstancePointMapWidget _widget = null;
		/// <summary>
		/// 视图 - 车辆世界
		/// </summary>
		VehicleWorldSceneView _view = null;
		/// <summary>
		/// 车辆出发点
		/// </summary>
		GameObject _carInstancePoint = null;
        /// <summary>
        /// 车当前位置
        /// </summary>
        Vector3 _currentPos = Vector3.zero;

        /// <summary>
        /// 碰撞体框父物体
        /// </summary>
        Transform _currentBoxTrans = null;

        /// <summary>
        /// 进入体积框个数
        /// </summary>
        int _enterCheckBoxNum = 0;

        /// <summary>
        /// 游戏接口
        /// </summary>
        GameProxy _gameProxy = null;

        /// <summary>
        /// 车辆出发点Object
        /// </summary>
        GameObject _carInstancePointRes = null;


		public CalculateCarPosBlock() : base(NAME) { }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var tempList = new List<string>();

            tempList.Add("calculatecarposcmds_enter_check_box");
            tempList.Add("calculatecarposcmds_exit_check_box");
			tempList.Add("calculatecarposcmds_enter_map");
			tempList.Add("mappropinstancecmds_prop_box_show");

            tempList.Add("mappropinstancecmds_prop_trigger_enter");
            tempList.Add("mapcmds_change_car");
            return tempList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
				case "calculatecarposcmds_enter_check_box":

                    // Each entered box increases the nesting count, makes its first child the
                    // default reappearance point, and is kept for CalculateCurrentPos.
                    var tempBox = (GameObject)args[0];

                    _currentBoxTrans = tempBox.transform;
                    _enterCheckBoxNum++;
                    _currentPos = tempBox.transform.GetChild(0).position;

                    break;

				case "calculatecarposcmds_exit_check_box":

                    // Exit only decrements; the last box and position stay stored, but EnterMap
                    // uses them only while the count is above zero.
                    _enterCheckBoxNum--;

                    break;

                case "calculatecarposcmds_enter_map":
                    if (_gameProxy == null)
                    {
                        _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                    }

                    if (!_gameProxy.isEnterFormCarport)
                    {
                        CalculateCurrentPos();
                        EnterMap();
                    }
                    else
                    {
                        EnterMapFormCarport();
                    }
                    break;


                case "mappropinstancecmds_prop_box_show":

                    // Showing a prop box, entering a prop trigger or changing car all zero the
                    // count, so the next map entry leaves the car where it is.
                    _enterCheckBoxNum = 0;

                    break;
                case "mappropinstancecmds_prop_trigger_enter":

                    _enterCheckBoxNum = 0;

                    break;

                case "mapcmds_change_car":
                    _enterCheckBoxNum = 0;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 计算从碰撞体中心点进入当前物品
        /// </summary>
        void CalculateCurrentPos()
        {
            if (null == _currentBoxTrans)
            {
                return;
            }

            var outMin = _currentBoxTrans.GetChild(0).position;
            var outMax = _currentBoxTrans.GetChild(1).position;
            var length = Vector3.Distance(outMin, outMax);
            // Markers under one unit apart always use the first marker, which also keeps the ratio
            // below from dividing by a tiny length.
            if (length < 1)
            {
                _currentPos = outMin;
                return;
            }

            var distance = Vector3.Distance(outMin, _view.Car.transform.position);

            // The second marker wins when distance*3/length/2 exceeds 1, that is, when the car is
            // more than two thirds of the length from the first marker. With length 6, a distance
            // of 5 gives 1.25, so outMax is chosen; a distance of 3 gives 0.75, so outMin is
            // chosen.
            _currentPos = (distance * 3) / length / 2 - 1 > 0 ? outMax : outMin;
        }

        void EnterMapFormCarport()
        {
            // Carport entry keeps the car where it is and turns its collider off, then re-enables
            // it 0.05 seconds later through a DOTween sequence callback.
            AppCore.Facade.SendNotification("movecarcmds_set_car_collider", false);
            DOTween.Sequence().InsertCallback(0.05f, () =>
            {
                AppCore.Facade.SendNotification("movecarcmds_set_car_collider", true);
            });
        }

        /// <summary>
        /// 进入地图
        /// </summary>
        async void EnterMap()
        {
            // The point object is created once and reused; its prefab comes from
            // LoadCarInstancePointMap or, if still null here, from a fresh load. Being async void,
            // callers do not wait for this method.
            if (null == _carInstancePoint)
            {
                if (null == _carInstancePointRes)
                {
                    _carInstancePointRes = await LoadObj("vehicleworld/prefab/mapcarinstancepoint.prefab");
                }
                _carInstancePoint = GameObject.Instantiate(_carInstancePointRes, _view.Map.transform);
                _carInstancePoint.SetActive(false);
            }
			SendNotification("mapcmds_set_show_task", true);
            // Operation shielding started here is lifted only in the jump's OnComplete.
            SendNotification("appcmd_shielding_all_operation");
            SendNotification("movecarcmds_set_car_collider", false);

            _carInstancePoint.SetActive(true);
            var point = _carInstancePoint.transform;
            point.localScale = Vector3.zero;

            // Inside a check box, the car is moved to the chosen marker, detached from its parent
            // and levelled so only its yaw remains.
            if (_enterCheckBoxNum > 0)
            {
                _enterCheckBoxNum = 0;
                _view.Car.transform.position = _currentPos;
                _view.Car.transform.SetParent(null);

                var eulerAngles = _view.Car.transform.localEulerAngles;
                _view.Car.transform.localEulerAngles = new Vector3(0, eulerAngles.y, 0);
            }

            point.position = _view.Car.transform.position - new Vector3(0, 0.8f, 0);
            var pointPos = point.position;

            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902014.ogg");

            var seq = DOTween.Sequence();
            // Appended steps run back to back: rise 0.8 from 0 to 1 s, child 1 squash from 1 to
            // 1.5 s and restore from 1.5 to 2 s, move down from 2 to 2.5 s, shrink from 2.5 to 3
            // s. The inserts squash child 2 in step with child 1 and grow the point in from 0 to
            // 0.5 s.
            seq.Append(point.DOMoveY(pointPos.y + 0.8f, 1)).
                Append(point.GetChild(1).DOScaleX(0, 0.5f)).
                Append(point.GetChild(1).DOScaleX(1, 0.5f)).
                Append(point.DOLocalMoveY(pointPos.y, 0.5f)).
                Append(point.DOScale(0, 0.5f));

            seq.Insert(1, point.GetChild(2).DOScaleX(0, 0.5f));
            seq.Insert(1.5f, point.GetChild(2).DOScaleX(1, 0.5f));

            // Insert returns the sequence, so SetLink applies to the whole sequence and kills it
            // when the point object is destroyed.
            seq.Insert(0, point.DOScale(1, 0.5f)).SetLink(_carInstancePoint);

            _view.Car.SetActive(true);

            var tempCarTrans = _view.CarWidget.transform;

            var scale = tempCarTrans.localScale;
            if (tempCarTrans.lossyScale != Vector3.one)
            {
                XPI.Log.Error(" ???    lossy   scale   no   one  " + tempCarTrans.lossyScale);
            }

            // The car widget is hidden at zero scale. From 1.5 s it grows back to its stored scale
            // over 0.5 s, jumps once in place 2 units high and spins 720 degrees about local Y
            // over 1 s.
            tempCarTrans.localScale = Vector3.zero;

            tempCarTrans.DOScale(scale, 0.5f).SetDelay(1.5f).SetLink(tempCarTrans.gameObject);

            tempCarTrans.DOJump(tempCarTrans.position, 2, 1, 1).SetEase(Ease.Linear).
                SetDelay(1.5f).
                OnComplete(() =>
                {
                    // When the jump ends at 2.5 s, the child scales are reset for the next entry,
                    // the point is hidden, and the completion and unshielding notices are sent.
                    point.GetChild(1).localScale = Vector3.one;
                    point.GetChild(2).localScale = Vector3.one;

                    _carInstancePoint.SetActive(false);
                    SendNotification("calculatecarposcmds_car_jump_out_complete");
                    AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
                }).
                SetLink(tempCarTrans.gameObject);


            tempCarTrans.DOLocalRotate(new Vector3(0, 720, 0), 1, RotateMode.LocalAxisAdd)
            .SetDelay(1.5f).SetLink(tempCarTrans.gameObject);
        }

        async void LoadCarInstancePointMap()
        {
            var tempList = new List<Task<GameObject>>();

            tempList.Add(LoadObj("vehicleworld/prefab/map/carinstancepointmap.prefab"));
            tempList.Add(LoadObj("vehicleworld/prefab/mapcarinstancepoint.prefab"));

            await Task.WhenAll(tempList);

            // The point prefab is stored only if the block still exists and both loads returned
            // objects; otherwise EnterMap loads it on demand.
            if (!Destroyed && tempList.Count == 2 && tempList[0].Result != null && tempList[1].Result != null)
            {
                var tempObj = GameObject.Instantiate(tempList[0].Result, _view.transform);
                _widget = AddWidget<CarInstancePointMapWidget>(tempObj.transform);
                _carInstancePointRes = tempList[1].Result;
            }
        }

        /// <summary>
        /// 加载物体
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        async Task<GameObject> LoadObj(string path)
        {
            // A null handle or a destroyed block yields null instead of the asset.
            var tempRes = await _resProxy.mapResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.Stay);
            if (tempRes == null || Destroyed)
            {
                return null;
            }
            return tempRes.Result;
        }


        protected override void OnRegistered()
        {
			_view = ViewComponent as VehicleWorldSceneView;
			_resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            // Loading starts here without being awaited, so a map entry can arrive before it
            // finishes.
            LoadCarInstancePointMap();

        }

        protected override void OnRemoved()
        {
        }
    }
}
