/*
 * Reports the gift-opening game's enter, review, finish and exit events through SharjahEventProxy.
 * The game name comes from the proxy's game type. The _isConnectingCourse flag, fixed at
 * construction, changes the behaviour: the enter and review events are skipped, and finish and
 * exit send one course-over event keyed by GameProxy.curEntryCourseId instead of the level and
 * game events.
 */
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftSharjah
    {
        private SharjahEventProxy _sharjahEventProxy;
        private OpenGiftProxy _proxy;
        private bool _isConnectingCourse;

        /// <summary>
        /// Looks up SharjahEventProxy once by name. GameProxy is looked up on each finish or exit
        /// call instead.
        /// </summary>
        public OpenGiftSharjah(OpenGiftProxy proxy,bool isConnectingCourse)
        {
            _sharjahEventProxy = Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _proxy = proxy;
            _isConnectingCourse = isConnectingCourse;
        }

        /// <summary>
        /// Sends nothing when connected to a course.
        /// </summary>
        public void SendEnterCommonGame()
        {
            if (_isConnectingCourse)
                return;
            
            _sharjahEventProxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.巩固开礼物,
                GetSharjiaGameName(_proxy.GetGameType()));
        }
        
        /// <summary>
        /// SendFinish and SendExit follow the same paths. They differ only in passing FinishInfo.完成
        /// or FinishInfo.退出.
        /// </summary>
        public void SendFinish()
        {
            if (_isConnectingCourse)
            {
                GameProxy gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
                _sharjahEventProxy.SendSchoolChineseOver(gameProxy.curEntryCourseId, SharjahEventProxy.SchoolChineseModule.新字巩固, SharjahEventProxy.FinishInfo.完成);
                return;
            }
            // In normal play this sends two events, first the lesson's level result and then the
            // game result under the module 巩固开礼物.
            _sharjahEventProxy.SendFinishLevel(_proxy.GetLessonID(), SharjahEventProxy.LevelType.课程,
                SharjahEventProxy.FinishInfo.完成);
            _sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.巩固开礼物,
                GetSharjiaGameName(_proxy.GetGameType()), SharjahEventProxy.FinishInfo.完成);
        }

        public void SendExit()
        {
            if (_isConnectingCourse)
            {
                GameProxy gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
                _sharjahEventProxy.SendSchoolChineseOver(gameProxy.curEntryCourseId, SharjahEventProxy.SchoolChineseModule.新字巩固, SharjahEventProxy.FinishInfo.退出);
                return;
            }
            _sharjahEventProxy.SendFinishLevel(_proxy.GetLessonID(), SharjahEventProxy.LevelType.课程,
                SharjahEventProxy.FinishInfo.退出);
            _sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.巩固开礼物,
                GetSharjiaGameName(_proxy.GetGameType()), SharjahEventProxy.FinishInfo.退出);
        }

        /// <summary>
        /// Maps a game type to the name sent with events. Any type without a case, including types
        /// with no game here, gets string.Empty.
        /// </summary>
        private string GetSharjiaGameName(CheckpointGameType gameType)
        {
            string name = string.Empty;
            switch (gameType)
            {
                case CheckpointGameType.开礼物1:
                    name = "泡泡拼字";
                    break;
                case CheckpointGameType.开礼物2:
                    name = "翻卡片";
                    break;
                case CheckpointGameType.开礼物3:
                    name = "过桥";
                    break;
                case CheckpointGameType.开礼物4:
                    name = "推积木";
                    break;
                case CheckpointGameType.开礼物5:
                    name = "射水球";
                    break;
                case CheckpointGameType.开礼物6:
                    name = "走地图";
                    break;
                case CheckpointGameType.开礼物9:
                    name = "跳方块";
                    break;
            }
            return name;
        }

        /// <summary>
        /// The question type is sent as its enum member name through ToString. The event is skipped
        /// when connected to a course.
        /// </summary>
        public void SendMainreviewEnter(int lessonID, AnswerQuestionType answerQuestionType)
        {
            if (_isConnectingCourse)
                return;
            _sharjahEventProxy.SendMainreviewEnter(lessonID, SharjahEventProxy.LevelType.课程,
                answerQuestionType.ToString());
        }
        
        /// <summary>
        /// isFirst goes straight through to the proxy. As with the enter event, nothing is sent
        /// when connected to a course.
        /// </summary>
        public void SendMainreviewOver(int lessonID,bool isFirst, AnswerQuestionType answerQuestionType)
        {
            if (_isConnectingCourse)
                return;
            _sharjahEventProxy.SendMainreviewOver(lessonID, SharjahEventProxy.LevelType.课程, isFirst,
                answerQuestionType.ToString());
        }
    }
}
