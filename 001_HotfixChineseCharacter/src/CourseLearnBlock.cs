/*
 * Mediator block for the writing course's learning step. On registration it shows the learn form
 * and, once shown, announces readiness and starts learning. A skip notice is turned into a
 * step-over notice with argument 1. Step-over records the write step as the current study step,
 * saves the course strokes with a direction taken from the argument, then closes the form.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using EUI = Hotfix.ChineseCharacter.Main.UIs;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// 课程-练习
	/// </summary>
	public class CourseLearnBlock : BlockMediator
	{
		public const string NAME = "CourseLearnBlock";

		public CourseLearnBlock() : base(NAME) { }

		public override List<PureMVC.Interfaces.IProxy> RegisterProxies() {
			return null;
		}

		public override Dictionary<string, Type> RegisterCommandTypes() {
			return null;
		}

		public override List<string> ListenNotices() {
			return new List<string>() {
				ConnectingCoursesWriteCmds.LEARN_STEP_OVER,
				ConnectingCoursesWriteCmds.SKIP_LEARN_STEP,
			};
		}

		public override void HandleNotices(string name, object[] args)
        {
	        switch (name) {
		        case ConnectingCoursesWriteCmds.LEARN_STEP_OVER:
		        {
	                var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
	                var storageProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
	                // An argument of 1, as sent on skip, gives direction 0; any other value gives
	                // 1. args[0] must be a boxed int or the cast throws.
	                int direction = (int)args[0] == 1 ? 0 : 1;
	                storageProxy.SetStudyCourseData(new StudyCourse(gameProxy.curEntryCourseId
		                , new CStepInfo((int)CCOURSE_STEP_ID.WRITE, false)));
	                storageProxy.SetWordData(AppCore.Facade
		                .GetProxy<ConnectingCoursesWriteProxy>(ConnectingCoursesWriteProxy.NAME).GetCourseData().Strokes,
		                direction, false);
	                AppCore.UI.Close(EUI.FrmWriteLearn);
	                break;
                }
		        case ConnectingCoursesWriteCmds.SKIP_LEARN_STEP:
			        OverSkip(1);
			        break;
	        }
        }
		
		/// <summary>
		/// With the default type 0, the step-over handler uses direction 1.
		/// </summary>
		void OverSkip(int type = 0) {
			SendNotification(ConnectingCoursesWriteCmds.LEARN_STEP_OVER, type);
		}

        protected override void OnRegistered() {
	        // Forget lets registration return before the form is shown.
	        Init().Forget();
        }

        async UniTask Init() {
	        // Readiness and START_LEARNING are sent only after the form has finished showing.
	        await AppCore.UI.ShowAsync(EUI.FrmWriteLearn);
	        
	        AppCore.Caster.Send("ConnectingCoursesWriteScene.Ready", null);
	        SendNotification(ConnectingCoursesWriteCmds.START_LEARNING);
        }

		protected override void OnRemoved() {
		}
	}
}
