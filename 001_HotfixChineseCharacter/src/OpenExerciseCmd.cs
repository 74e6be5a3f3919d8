/*
 * Starts exercise learning for the lesson in args[0]: the lesson is recorded with GameProxy before
 * entering, and success and failure callbacks are handed over. On success one of two analytics
 * events is sent, chosen by whether entry came from the connect course; on failure it logs and
 * returns to the map.
 */
using Babybus.Evo.ScriptEngine;
using Hotfix.ChineseCharacter.Main;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class OpenExerciseCmd : BaseCommand
    {
        /// <summary>
        /// Kept so LoadSuccess can look up task data for the same lesson once loading ends.
        /// </summary>
        private int _lesson;
        public override void OnExecute(string name, object[] args)
        {
            _lesson = (int)args[0];
            
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            gameProxy.RecordBeforeEnterLearning(_lesson);
            gameProxy.EnterExerciseLearning(_lesson, LoadSuccess, LoadFail);
        }

        private void LoadSuccess()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            var sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>();
            if (gameProxy.isFromConnectCourse)
            {
                sharjahEventProxy.SendSchoolChineseEnter(gameProxy.curEntryCourseId, 
                    SharjahEventProxy.SchoolChineseModule.新字巩固, "");
            }
            else
            {
                // For a normal entry, the event carries whether the stored task data for this
                // lesson is already finished.
                var isOnlineFinish = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>().GetTaskData(_lesson)
                    .IsFinish();
                sharjahEventProxy.SendConsolidateEnter(_lesson, isOnlineFinish);
            }
        }
        
        private void LoadFail()
        {
            Log.Error("--=新字巩固加载失败, 直接跳转地图---");
            SendNotification(AppCmd.OPEN_MAP);
        }
    }
}
