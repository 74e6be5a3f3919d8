/*
 * Points the first-lesson guide at checkpoint 1's card. The card's world position is projected to
 * screen through the main camera, its depth is set to 1 and it is converted back through the UI
 * camera. Then the guide window is awaited and the click-guide notification carries that point.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 引导第一关课程卡片
    /// </summary>
    public class GuideClickFirstCheckpointCmd : BaseCommand
    {
        public override async void OnExecute(string name, params object[] args)
        {
            StoryMapPathProxy pathProxy = AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy");
            // The checkpoint must exist: a null result throws a NullReferenceException at the
            // transform access on the next line.
            var item = pathProxy.GetCheckpoint(1, StoryMapProxy.CheckpointType.普通关卡);
            Vector3 position = item.transform.position;
            position = Camera.main.WorldToScreenPoint(position);
            position.z = 1; // 修改 z 参数指定第一关角色出现在摄像机坐标系前面 1 个单位的位置
            position = AppCore.UI.uiCamera.ScreenToWorldPoint(position);
            // The click-guide notification goes out only after the window has finished showing.
            await AppCore.UI.ShowAsync(UIs.WndGuide);
            SendNotification("appcmd_show_click_guide", position);
        }
    }
}
