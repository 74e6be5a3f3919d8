/*
 * Starts a test for the lesson id in args[0]. If stored test data exists and the device is not a
 * TV, it shows the learning-testing window between the waiting UI's open and close notifications.
 * Otherwise it enters the unit test directly, with no window.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using System;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 点击故事汉字的命令
    /// </summary>
    public class StoryMapOpenWordTestingUICmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            int lessonId = (int)args[0];
            StorageLessonTaskDataProxy storageLessonTaskDataProxy = Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME);
            var testData = storageLessonTaskDataProxy.GetTestData(lessonId);
            if (testData != null && !ChineseCharacterUtility.IsTV())
            {
                SendNotification(AppCmd.OPEN_WAITING_UI);
                SendNotification(AppCmd.COUNT_WAITING_UI, "展示测试");
                //存在关卡测试数据则打开测试数据
                await AppCore.UI.ShowAsync(UIs.WndLearningTesting, args);
                SendNotification(AppCmd.CLOSE_WAITING_UI);
            }
            else
            {
                //不存在或在电视端直接开始测试
                Facade.GetProxy<GameProxy>(GameProxy.NAME).EnterUnitTest(lessonId, null, null);
            }
        }
    }
}
