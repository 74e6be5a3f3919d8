/*
 * Interaction block that loads the 0x51e1 prefab, wires up the slingshot game and runs its start
 * and end sequence. InitWidget builds the Normal_GameTick on Fan_interaction, its slingshot, four
 * sugars and two caterpillars, and shares one name-keyed sugar dictionary and one caterpillar
 * dictionary among them. StartInteraction enables the prop camera. A coroutine chain then waits a
 * frame, moves the camera to its origin point, waits moveCameraTime and starts the game; the
 * game's finish callback waits 1.5 s and calls Finish.
 */
using UnityEngine;
using System.Collections;
using ILRuntime.Redstone;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1
{
	public class Interaction_0x51e1_Block : InteractionBaseBlock
	{
		/// <summary>
		/// 交互模块-常量定义
		/// </summary>
		public const string NAME = "Interaction_0x51e1_Block";
		public bool isShowCharacter;
		public Normal_GameTick gameStepTick;
		
		private System.Collections.Generic.Dictionary<string, SugarController_033> _sugarDic;
		private System.Collections.Generic.Dictionary<string, CaterpillarController_037> _caterpillarDic;
		/// <summary>
		/// Seconds MoveCamera waits after requesting the camera move before the game starts.
		/// </summary>
		public float moveCameraTime = 0.5f;
		public Interaction_0x51e1_Block(string mediatorName) : base(mediatorName)
		{
			
		}

		public Interaction_0x51e1_Block(string mediatorName, BaseView view) : base(mediatorName, view)
		{
			
		}

		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x51e1.seg/prefab/interaction_0x51e1.prefab"; 
			_bookPageTexturePath = "z_0x51e1.seg/texture/bookpage.png";
		}
		protected override void InitWidget()
		{
			base.InitWidget();
			_sugarDic = new System.Collections.Generic.Dictionary<string, SugarController_033>();
			_caterpillarDic = new System.Collections.Generic.Dictionary<string, CaterpillarController_037>();
			_interactionWidget = AddWidget<Interaction_0x51e1_Widget>(_interactionTrans);
			Interaction_0x51e1_Widget pfyTemp = _interactionWidget as Interaction_0x51e1_Widget;
			gameStepTick = AddWidget<Normal_GameTick>(pfyTemp.Fan_interaction.transform);
			//甘蔗加农炮(拉弓射手)
			gameStepTick.slingShotCtrl = AddWidget<SlingShotController_033>(pfyTemp.Dan_gong.transform);
			// Four slots are filled from Ruan_tangs children 0 to 3 in order. Each gets its own
			// texture and is keyed in _sugarDic by transform name, so two children with the same
			// name would make Dictionary.Add throw.
			gameStepTick.slingShotCtrl.sugarInses = new GameObject[4];
			gameStepTick.slingShotCtrl.sugarInses[0] = pfyTemp.Ruan_tangs.transform.GetChild(0).gameObject;
			SugarController_033 sugar = AddWidget<SugarController_033>(
				gameStepTick.slingShotCtrl.sugarInses[0].transform);
			sugar.InitTex(AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋03.jpg").Result);
			_sugarDic.Add(sugar.transform.name, sugar);
			gameStepTick.slingShotCtrl.sugarInses[1] = pfyTemp.Ruan_tangs.transform.GetChild(1).gameObject;
			sugar = AddWidget<SugarController_033>(gameStepTick.slingShotCtrl.sugarInses[1].transform);
			sugar.InitTex(AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋04.jpg").Result);
			_sugarDic.Add(sugar.transform.name, sugar);
			gameStepTick.slingShotCtrl.sugarInses[2] = pfyTemp.Ruan_tangs.transform.GetChild(2).gameObject;
			sugar = AddWidget<SugarController_033>(gameStepTick.slingShotCtrl.sugarInses[2].transform);
			sugar.InitTex(AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋01.jpg").Result);
			_sugarDic.Add(sugar.transform.name, sugar);
			gameStepTick.slingShotCtrl.sugarInses[3] = pfyTemp.Ruan_tangs.transform.GetChild(3).gameObject;
			sugar = AddWidget<SugarController_033>(gameStepTick.slingShotCtrl.sugarInses[3].transform);
			sugar.InitTex(AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋02.jpg").Result);
			_sugarDic.Add(sugar.transform.name, sugar);
			
			// Two caterpillars come from Mao_mao_chong children 0 and 1. caterpillarNum matches
			// the array index and is the key used in the shot record. FindOutside searches the
			// same paths under the interaction widget for both.
			gameStepTick.caterpillarCtrls = new CaterpillarController_037[2];
			gameStepTick.caterpillarCtrls[0] = AddWidget<CaterpillarController_037>(
				pfyTemp.Mao_mao_chong.transform.GetChild(0));
			gameStepTick.caterpillarCtrls[0].caterpillarNum = 0;
			gameStepTick.caterpillarCtrls[0]._sugarDic = _sugarDic;
			_caterpillarDic.Add(gameStepTick.caterpillarCtrls[0].transform.name, gameStepTick.caterpillarCtrls[0]);
			gameStepTick.caterpillarCtrls[0].FindOutside(_interactionWidget.transform);
			
			gameStepTick.caterpillarCtrls[1] = AddWidget<CaterpillarController_037>(
				pfyTemp.Mao_mao_chong.transform.GetChild(1));
			_caterpillarDic.Add(gameStepTick.caterpillarCtrls[1].transform.name, gameStepTick.caterpillarCtrls[1]);
			gameStepTick.caterpillarCtrls[1].caterpillarNum = 1;
			gameStepTick.caterpillarCtrls[1]._sugarDic = _sugarDic;
			gameStepTick.caterpillarCtrls[1].FindOutside(_interactionWidget.transform);
			// The slingshot receives the caterpillar dictionary keyed by transform name.
			gameStepTick.slingShotCtrl.caterpillarDic = _caterpillarDic;
			
			// Only the second caterpillar gets a guide egg; with guidEgg null,
			// ShowSomeEffectByScript logs instead of blinking.
			var eggObj = pfyTemp.Fan_interaction.transform.Find("毛毛虫/毛毛虫 (1)/软糖-粉 (1)").gameObject;
			gameStepTick.caterpillarCtrls[1].guidEgg = AddWidget<SugarController_033>(eggObj.transform);
			gameStepTick.caterpillarCtrls[1].guidEgg.InitTex(AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋03.jpg").Result);
		}
		

		protected override void InitPageItem()
		{
			base.InitPageItem();
			SendNotification("interactionstepcmds_page_items_configuration_complete",new PageItemInfo_0x51e1().pageItemInfoDic,_interactionWidget.PageItems);		
		}

		protected override void GetAudioReady()
		{
			_audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x51e1.z_0x51e1_seg.audio);
			base.GetAudioReady();
		}
		
		protected override void InitInteraction()
		{
			base.InitInteraction();
			// Assigned after the base call, so it replaces whatever base.InitInteraction left
			// there.
			_isNeedInteractionCharacter = false;
		}

		protected override void StartInteraction()
		{
			base.StartInteraction();
			SendNotification("scenecameracmds_enable_prop_camera");
			ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
		}
		IEnumerator StartTalk()
		{
			// Yields one frame, so the camera move starts on the frame after StartInteraction.
			yield return null;
			ChineseCharacterUtility.StartCor(RefSObject,MoveCamera(() =>
			{
				// The callback given to Init is what ends the block: when it is invoked, it starts
				// EndTalk.
				gameStepTick.Init(()=>
				{
					ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
				});
				
			}));
			
		}

		IEnumerator MoveCamera(System.Action callBack)
		{
			AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
			yield return Coro.Wait(moveCameraTime);
			callBack?.Invoke();
		}

		IEnumerator EndTalk()
		{
			// A 1.5 s pause between the game finishing and the block completing.
			yield return Coro.Wait(1.5f);
			Finish();
		}
        
		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
		}

		protected override void CommonFinish()
		{
			base.CommonFinish();
		}
	}
}
