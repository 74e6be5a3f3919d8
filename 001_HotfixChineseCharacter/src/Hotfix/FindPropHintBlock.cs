/*
 * Shows a one-off hint toward a prop when the block is registered on a VehicleWorldSceneView. It
 * asks FindPropHintProxy to pick a prop based on the car's position. If one is found, it stores
 * the car's screen position in the proxy, opens WndFindPropHint and runs a timed coroutine;
 * otherwise it reports completion at once. Removal stops the coroutine and closes and unloads the
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using static Hotfix.AppCore;
using static Hotfix.Audio;

namespace Hotfix.VehicleWorld
{
    public class FindPropHintBlock : BlockMediator
    {
        public new const string NAME = "FindPropHintBlock";

        FindPropHintProxy _proxy;

        Transform _carTrans;

        Camera _cam;

        CoroutineID _hintCor;

        /// <summary>
        /// World-space offset added to the car position before it is projected to the screen.
        /// </summary>
        Vector3 _carPosOffset;

        Vector3 _carPos;

        GameObject _updateObj;
        public FindPropHintBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(new FindPropHintProxy());
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {

        }

        protected override void OnRegistered()
        {
            VehicleWorldSceneView viewCom = ViewComponent as VehicleWorldSceneView;
            if (viewCom != null)
            {
                _updateObj = viewCom.Map;
                _carTrans = viewCom.CarWidget.transform;
                _cam = viewCom.MainCamera_Camera;
                _carPosOffset = new Vector3(0, 1.5f, 0.5f);
                _proxy = AppCore.Facade.GetProxy<FindPropHintProxy>(FindPropHintProxy.NAME);
                if (_proxy.FindProp(_carTrans.position))
                {
                    Start();
                }
                else
                {
                    SendNotification("findprophintcmds_find_prop_hint_complete");
                }
            }
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            if(_hintCor != null && SGlobal.CurrentScene != null)
            {
                SGlobal.CurrentScene.GetArea("MapArea").Coroutine.Remove(_hintCor);
                _hintCor = null;
            }
            if (SGlobal.CurrentScene != null && !SGlobal.CurrentScene.Destroyed)
            {
                AppCore.UI.Close(UIs.WndFindPropHint);
                AppCore.Res.Unload(UIs.WndFindPropHint.assetName);
            }
        }

        /// <summary>
        /// The screen position is computed once and written to the proxy before the window is
        /// shown, and it is not refreshed while the hint runs.
        /// </summary>
        public void Start()
        {
            UpdateCarPos();
            AppCore.UI.Show(UIs.WndFindPropHint);
            var scene = SGlobal.CurrentScene.GetArea("MapArea");
            _hintCor = scene.Coroutine.Add(scene, PlayHint());
        }

        IEnumerator PlayHint()
        {
            // Waits for the voice clip's length plus 0.1 s, hides the bubble, then waits 0.5 s
            // more before reporting completion. A 3 s clip gives completion after about 3.6 s.
            yield return Coro.Wait(Voice.Play("$voice/vs6901036.ogg", false).Length + 0.1f);
            SendNotification("findprophintcmds_hide_bubble");
            yield return Coro.Wait(0.5f);
            SendNotification("findprophintcmds_find_prop_hint_complete");
        }

        void UpdateCarPos()
        {
            // For example, a car at (10, 0, 5) gives (10, 1.5, 5.5), which the main camera then
            // projects to screen space.
            _carPos = _carTrans.position + _carPosOffset;
            _proxy.carScreenPos = _cam.WorldToScreenPoint(_carPos);
        }
    }
}
