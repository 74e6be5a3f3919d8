/*
 * Holds the tool item info list for the DIY UI. SetItemsInfo replaces the contents of the same
 * list instance and then notifies "diyworkshopcmds_set_tool_item_info", so listeners can re-read
 * itemInfoList. The list is created in OnRegistered, so SetItemsInfo must not run before
 * registration.
 */
using System.Collections.Generic;

namespace Hotfix.VehicleWorld
{
    public class ToolItemUIInfoProxy : BaseProxy
    {
        public new const string NAME = "ToolItemUIInfoProxy";
        public List<DIYWorkshopProxy.ToolItemInfo> itemInfoList;
        public ToolItemUIInfoProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            itemInfoList = new List<DIYWorkshopProxy.ToolItemInfo>();
        }

        protected override void OnRemoved()
        {
        }

        public void SetItemsInfo(List<DIYWorkshopProxy.ToolItemInfo> list)
        {
            itemInfoList.Clear();
            itemInfoList.AddRange(list);

            SendNotification("diyworkshopcmds_set_tool_item_info");
        }
    }
}
