/*
 * Takes a picture of a DIY vehicle. args[0] is the entity widget, args[1] a string passed to
 * TakePicture with CarTexSavePath, and args[2] a bool for GetCarPoseCopy. It clears
 * isBackToLastScene, waits 100 ms, and stops if the widget is gone. It then instantiates a capture
 * prefab under the widget, awaits the picture, disposes the capture widget and sends the
 * completion notice.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System.Threading.Tasks;
using UnityEngine;
using System;

namespace Hotfix.VehicleWorld
{
    public class SaveCarTextureCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            var w = args[0] as DIYVehicleEntityWidget;
            var workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
            workshopProxy.isBackToLastScene = false;
            // The 100 ms delay gives the widget time to be disposed; the check below catches that
            // case.
            await Task.Delay(100);
            if (w == null || w.IsDisposed)
            {
                XPI.Log.Info("在等待保存的过程中出错");
                return;
            }

            Transform car = w.GetCarPoseCopy((bool)args[2]);
            //开始资源加载
            var res = await AppCore.Res.LoadAsync<GameObject>("vehicleworld/prefab/takecartexture.prefab");
            try
            {
                if (res != null && null != res.Result)
                {
                    var go = GameObject.Instantiate(res.Result);
                    TakeCarTextureWidget tw = w.AddWidget<TakeCarTextureWidget>(go.transform);
                    var carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
                    // Failures inside TakePicture are logged, and then neither the disposal nor
                    // the completion notice runs.
                    try
                    {
                        await tw.TakePicture(car, carProxy.CarTexSavePath, (string)args[1]);
                        tw.Dispose();
                        SendNotification("diyworkshopcmds_save_car_texture_complete"); //发出保存完毕通知
                    }
                    catch (Exception)
                    {
                        XPI.Log.Info("保存车图片出错1");
                    }
                }
            }
            catch (Exception)
            {
                XPI.Log.Info("保存车图片出错0");
            }
        }
    }
}
