/*
 * Builds and updates the supermarket's scene wheelbarrows in response to two notices. On the init
 * notice it loads three wheelbarrow prefabs, spawns each at one of the proxy's spawn points and
 * wraps it in a widget. It then hands the widget list to the supermarket proxy, so both share the
 * same list. On the finish-question notice it locks or unlocks the first widget still flagged as a
 * question. The proxy is fetched in OnRegistered, so both notices must arrive after registration.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketWheelBarrowBlock : BlockMediator
    {
        public const string NAME = "HlSuperMarketWheelBarrowBlock";
        /// <summary>
        /// Stays null until OnRegistered runs; InitSceneWheelBarrow dereferences it without a
        /// check.
        /// </summary>
        private HlSuperMarketProxy _superMarketProxy;
        private List<HlSuperMarketSceneWheelBarrowWidget> _wheelBarrowList;
        public HlSuperMarketWheelBarrowBlock() : base(NAME, null)
        {
        }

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
            var notice = new List<string>();
            notice.Add("hlsupermarketwheelbarrowcmds_init_scene_wheel_barrow");
            notice.Add("hlsupermarketwheelbarrowcmds_finish_question_scene_wheel_barrow");
            return notice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "hlsupermarketwheelbarrowcmds_init_scene_wheel_barrow":
                    InitSceneWheelBarrow();
                    break;
                case "hlsupermarketwheelbarrowcmds_finish_question_scene_wheel_barrow":
                    // args[0] must be a boxed bool, or the cast throws.
                    ChangeSceneWheelBarrowState((bool)args[0]);
                    break;
            }
        }

        private void InitSceneWheelBarrow()
        {
            // A new list replaces any earlier one, and the proxy is given this same instance at
            // the end.
            _wheelBarrowList = new List<HlSuperMarketSceneWheelBarrowWidget>();
            var wheelBarrowTwo = AppCore.Res.Load<GameObject>(string.Format("homelandsupermarket.seg/prefab/wheelbarrowtypetwo.prefab"));
            var wheelBarrowThree = AppCore.Res.Load<GameObject>(string.Format("homelandsupermarket.seg/prefab/wheelbarrowtypethree.prefab"));
            var wheelBarrowFour = AppCore.Res.Load<GameObject>(string.Format("homelandsupermarket.seg/prefab/wheelbarrowtypefour.prefab"));
            // Spawn points 0, 1 and 2 map to types 2, 3 and 4, so the proxy must hold at least
            // three points.
            InitType(wheelBarrowTwo,_superMarketProxy.wheelBarrowBornPoints[0],2);
            InitType(wheelBarrowThree,_superMarketProxy.wheelBarrowBornPoints[1],3);
            InitType(wheelBarrowFour,_superMarketProxy.wheelBarrowBornPoints[2],4);
            _superMarketProxy.sceneWheelBarrowWidgets = _wheelBarrowList;
        }

        private void InitType(IRes<GameObject> res,Transform point,int typeNum)
        {
            // Stores the loaded resource under its type number before spawning, so the proxy can
            // look up the prefab by type.
            _superMarketProxy.SetWheelBarrowTypeDic(typeNum,res);
            GameObject wheelBarrow = UnityEngine.Object.Instantiate(res.Result, point);
            // Turns the spawned wheelbarrow 90 degrees about Y relative to its spawn point.
            wheelBarrow.transform.localEulerAngles= new Vector3(0,90,0);
            var wheelBarrowView = AddWidget<HlSuperMarketSceneWheelBarrowWidget>(wheelBarrow.transform);
            wheelBarrowView.Init(typeNum);
            _wheelBarrowList.Add(wheelBarrowView);
        }

        private void ChangeSceneWheelBarrowState(bool isUnlock)
        {
            for (int i = 0; i < _wheelBarrowList.Count; i++)
            {
                // Only the first flagged widget changes, because of the return. For example, with
                // widgets 0 and 2 flagged and isUnlock true, widget 0 gets SetIsLock(false) and
                // widget 2 stays flagged.
                if (_wheelBarrowList[i].isQuestion)
                {
                    _wheelBarrowList[i].isQuestion = false;
                    _wheelBarrowList[i].SetIsLock(!isUnlock);
                    return;
                }
            }
        }

        protected override void OnRegistered()
        {
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
        }

        protected override void OnRemoved()
        {

        }
    }
}
