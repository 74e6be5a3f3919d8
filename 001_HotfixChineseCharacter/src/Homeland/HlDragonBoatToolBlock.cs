/*
 * Places the race's holiday tool widget at a given position on GENERATE_TOOL and hides it on
 * HIDE_TOOL. The widget is created on the first generate and reused after that, so a hide needs an
 * earlier generate.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlDragonBoatToolBlock: BlockMediator
    {
        public const string NAME = "HlDragonBoatToolBlock";
        private HomelandDragonBoatSceneView _view;
        /// <summary>
        /// Created on the first GENERATE_TOOL and reused for every later placement.
        /// </summary>
        private HlHolidayToolWidget _boatTool;
        
        public HlDragonBoatToolBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(HomelandDragonBoatCmds.GENERATE_TOOL);
            notices.Add(HomelandDragonBoatCmds.HIDE_TOOL);
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandDragonBoatCmds.GENERATE_TOOL:
                    GenerateTool((Vector3)args[0]);
                    break;
                case HomelandDragonBoatCmds.HIDE_TOOL:
                    HideTool((bool)args[0]);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandDragonBoatSceneView;
        }

        protected override void OnRemoved()
        {
        }

        private void GenerateTool(Vector3 bornPos)
        {
            if (_boatTool == null)
            {
                // The slash path makes Find look for the nested child under the tool parent node.
                _boatTool = AddWidget<HlHolidayToolWidget>(_view.GameModule.transform.Find("道具生成父节点/道具"));
                _boatTool.SetToolData(HolidayType.端午节);
            }
            
            _boatTool.GenerateTool(bornPos);
        }

        private void HideTool(bool isSuccess)
        {
            // Needs a GENERATE_TOOL to have arrived first, because that is what creates _boatTool.
            _boatTool.HideTool(isSuccess);
        }
    }
}
