/*
 * Window view for the 0x5916 image box: AB holds the prefab path, InitFinder locates the ImageBox
 * node, and InitMediator creates the mediator with this view and registers it through PureMVCUtil.
 */
using Babybus.CodingTools;
using Babybus.Evo.InformationSave;
using XPI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
	    public class UI_Wnd_ImageBox0x5916View : WindowView
		{
	        #region 枚举

	        #endregion

	        #region 常量
	        public const string AB = "z_0x5916.seg/prefab/ui_wnd_imagebox0x5916.prefab";

	        #endregion
	        
	        #region 字段
	        #endregion

	        #region 属性
	        #endregion

	        #region 方法

	        protected override void InitMediator()
	        {
	            var mediator = new UI_Wnd_ImageBox0x5916Mediator(this);
	            PureMVCUtil.InitViewMediator(this, mediator);
	        }

			#region Widget

			public Transform imageBox;

			#endregion
			
			#region IBBUIWindow Implementation
			protected override void InitFinder()
			{
				// The mediator's OnInitData builds its FantasyFrame on this transform.
				imageBox = BaseView.FindObject("ImageBox",transform).transform;
			}

			#endregion

	        #endregion
		}
}
