/*
 * Runs the car-choice window. Once its option prefab loads, a coroutine on the map area
 * instantiates one option per vehicle id, sets each option's texture and marks the current car as
 * chosen. Change-car notices update which option is chosen and record the id and a change count in
 * ChoseCarProxy. Dragging an option scrolls the list, and holding an option blocks other
 * operations until release. A SimpleEvent passed out at registration closes and unloads the window
 * when it fires. Removal shows the banner ad again and stops any option loading still pending.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Babybus.Evo.Product;
using Babybus.Evo.Product.Ads;
using Babybus.Uno;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Hotfix.VehicleWorld
{
	public class UI_Wnd_ChoseCarMediator : ViewMediator
	{
        public const string NAME = "UI_Wnd_ChoseCarMediator";
        private readonly UI_Wnd_ChoseCarView _view;
        /// <summary>
        /// Handed out through a notification in OnRegistered; firing it closes this window.
        /// </summary>
        private SimpleEvent _carMove;
        private List<ChoseCarOptionWidget> _options;
        private ChoseCarProxy _proxy;
        /// <summary>
        /// Handle of the option-loading coroutine on MapArea, kept so OnRemoved can stop it.
        /// </summary>
        private CoroutineID _loadOptionCor;

        public UI_Wnd_ChoseCarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ChoseCarView;
        }

        protected override void OnRegistered()
        {
            // The proxy may already be fetched; OnInitData repeats the same check.
            if (_proxy == null)
            {
                _proxy = AppCore.Facade.GetProxy<ChoseCarProxy>("ChoseCarProxy");
            }
            _carMove = new SimpleEvent();
            _carMove.AddListener(OnCarMove);
            SendNotification("movecarcmds_add_update_with_car_move", _carMove);
        }

        protected override void OnRemoved()
        {
            SendNotification("mapcmds_chose_car_wnd_closed");
            BannerAD.Show(ADPosition.BottomCenter);
            // Removes the loader from the same area it was added to; this is skipped if loading
            // never started.
            if (_loadOptionCor != null)
            {
                var area = SGlobal.CurrentScene.GetArea("MapArea");
                if (area != null)
                {
                    area.Coroutine.Remove(_loadOptionCor);
                }
            }
        }
        
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("mapcmds_change_car");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "mapcmds_change_car")
            {
                var id = args[0] as string;

                for (var i = 0; i < _options.Count; i++)
                {
                    // Options whose id matches are marked chosen and all others unchosen, so an id
                    // not in the list clears every selection.
                    if (_options[i].id == id)
                    {
                        _options[i].SetChose();
                    }
                    else
                    {
                        _options[i].SetNotChose();
                    }
                }
                //切换当前选择车辆的id
                _proxy.currentChoseCarId = id;
                _proxy.changeCount++;
            }
        }

        public override async void OnInitData()
        {
            var handle = await AppCore.Res.LoadAsync<GameObject>("vehicleworld/prefab/ui/chosecaroption.prefab");
            // Stops if the window was destroyed during the await or the prefab failed to load;
            // then nothing is built and the banner stays as it is.
            if ((!Destroyed) && handle != null && null != handle.Result)
            {
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                var carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
                if (_proxy == null)
                {
                    _proxy = AppCore.Facade.GetProxy<ChoseCarProxy>("ChoseCarProxy");
                }
                // Starts from the vehicle currently in use; LoadOptions applies the same id again.
                _proxy.currentChoseCarId = gameProxy.CurVehicleData.uniId;
                
                _options = new List<ChoseCarOptionWidget>();

                var area = SGlobal.CurrentScene.GetArea("MapArea");
                // Runs on the MapArea coroutine runner, the same one OnRemoved removes it from.
                _loadOptionCor = area.Coroutine.Add(area,LoadOptions(handle.Result, 
                    gameProxy.GetAllVehicleIds(), 
                    carProxy.CarTexSavePath,
                    _proxy.currentChoseCarId));
                BannerAD.Hide();
            }
        }

        public override void OnInitWidget()
        {
            
        }

        private IEnumerator LoadOptions(GameObject optionPre, List<string> list, string path, string cid)
        {
            // Options sit in two columns, so rows = ceil(count / 2). For example, 9 ids give 4 + 1
            // = 5 rows and a content height of 6×216 + 4×10 = 1336. Fewer than 5 rows set the
            // height to 0.
            var row = list.Count / 2 + list.Count % 2;
            if (row >= 5)
            {
                _view.content.sizeDelta = new Vector2(0, (row + 1) * 216 + (row-1) * 10);
            }
            else
            {
                _view.content.sizeDelta = new Vector2(0, 0);
            }
            _proxy.currentChoseCarId = cid;
            for (var i = 0; i < list.Count; i++)
            {
                // Stops adding options once the mediator is destroyed.
                if (Destroyed)
                {
                    break;
                }
                var opGo = Object.Instantiate(optionPre, _view.optionParent);
                var optionWidget = AddWidget<ChoseCarOptionWidget>(opGo.transform);
                optionWidget.id = list[i];
                if (optionWidget.id == cid)
                {
                    optionWidget.SetChose();
                }
                SetOptionTex(optionWidget, list[i], path);
                // Drags that start on an option are passed to the scroll view, so the list still
                // scrolls.
                optionWidget.SetDragBarCallback(BeginDragBar,DragBar, EndDragBar);
                optionWidget.SetDownUpCallback(DownOption,UpOption);
                // Names each instance by its list index.
                optionWidget.gameObject.name = i.ToString();
                _options.Add(optionWidget);
                // Spreads instantiation over frames, adding one option about every 1.5 frames.
                yield return Coro.Wait(Time.deltaTime * 1.5f);
            }
        }

        private void DownOption(ChoseCarOptionWidget op)
        {
            // While an option is held, all other operations are blocked and its image is moved
            // under the window root; UpOption reverses both steps.
            SendNotification("appcmd_shielding_all_operation");
            op.SetImgParent(_view.transform);
        }

        private void UpOption(ChoseCarOptionWidget op)
        {
            op.ReturnImgParent();
            SendNotification("appcmd_cancel_shielding_all_operation");
        }

        private void BeginDragBar(PointerEventData ped)
        {
            _view.scrollRect.OnBeginDrag(ped);
        }
        
        private void DragBar(PointerEventData ped)
        {
            _view.scrollRect.OnDrag(ped);
        }

        private void EndDragBar(PointerEventData ped)
        {
            _view.scrollRect.OnEndDrag(ped);
        }

        private async void SetOptionTex(ChoseCarOptionWidget op, string id, string path)
        {
            // Each texture is read from the car texture save path as a file named by the id
            // followed by .png.
            var tex = TextureSaveTool.LoadTexture(path, id + ".png");
            op.SetTex(tex);

            tex = null;
        }

        private void OnCarMove()
        {
            // Closes this window and unloads its prefab asset.
            AppCore.UI.Close(UIs.WndChoseCar);
            AppCore.Res.Unload(UIs.WndChoseCar.assetName);
        }
	}
}
