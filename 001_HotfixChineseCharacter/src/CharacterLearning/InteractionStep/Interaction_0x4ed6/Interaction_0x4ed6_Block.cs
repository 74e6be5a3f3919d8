/*
 * Builds and runs a hide-and-seek interaction: InitWidget wires a guide boy, three more boys, a
 * found-counter widget and five hiding-spot widgets out of the loaded prefab, each spot with its
 * own character effect. StartInteraction starts the StartTalk coroutine, which plays an intro
 * voice and a disappear effect and then hides the boys. StartInteractionGame then hands control to
 * HaveFoundControl, which calls OnFinishGame when play ends. The progress window opened in
 * InitWidget and the UpUI_Cam camera enabled in InitInteraction are closed and disabled again on
 * finish; ForceFinish also closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.AppCore;
using ILRuntime.Redstone;

using static Hotfix.Audio;

using App.Main;



namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
	public class Interaction_0x4ed6_Block : InteractionBaseBlock
    {
		
		public Interaction_0x4ed6_Block(string mediatorName) : base(mediatorName)
		{ 
						
		}
		public Interaction_0x4ed6_Block(string mediatorName, BaseView view) : base(mediatorName, view)
		{
			
		}

		//共有属性
		public const string NAME = "Interaction_0x4ed6_Block";

		/// <summary>
		/// Its fourBoy and fourBoyAni lists are filled in InitWidget in the same order, so index i
		/// of one matches index i of the other.
		/// </summary>
		public HeFirstBoyControl firstBoy;
		public BoyProgressBar bar;
		public HaveFoundControl foundControl;
		public EffectHolder allBoyDisapperEF;


		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x4ed6.seg/prefab/interaction_0x4ed6.prefab";
			_bookPageTexturePath = "z_0x4ed6.seg/texture/bookpage.png";
		}

		protected override void InitWidget()
		{
			base.InitWidget();
			_interactionWidget = AddWidget<Interaction_0x4ed6_Widget>(_interactionTrans);

			// The cast works only because _interactionWidget was just created as this widget type.
			Interaction_0x4ed6_Widget v = _interactionWidget as Interaction_0x4ed6_Widget;

			// The Find paths and GetChild indices below depend on the prefab hierarchy; a renamed
			// or reordered child gives a null reference or the wrong boy.
			firstBoy = AddWidget<HeFirstBoyControl>(v.Chuang.transform.Find("引导男孩"));
			firstBoy.fourBoy = new List<Transform>();
			firstBoy.fourBoyAni = new List<Animator>();
			firstBoy.fourBoy.Add(firstBoy.transform.GetChild(0));
			firstBoy.fourBoy.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(0));
			firstBoy.fourBoy.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(1));
			firstBoy.fourBoy.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(2));

			firstBoy.fourBoyAni.Add(firstBoy.transform.GetChild(0).GetComponent<Animator>());
			firstBoy.fourBoyAni.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(0).GetComponentInChildren<Animator>());
			firstBoy.fourBoyAni.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(1).GetComponentInChildren<Animator>());
			firstBoy.fourBoyAni.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(2).GetComponentInChildren<Animator>());

			foundControl = AddWidget<HaveFoundControl>(v.Zhao_nan_hai.transform);

			List<GameObject> tmpBoyGaos = new List<GameObject>();
			tmpBoyGaos.Add(v.Chuang.transform.Find("引导男孩").gameObject);
			tmpBoyGaos.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(0).gameObject);
			tmpBoyGaos.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(1).gameObject);
			tmpBoyGaos.Add(v.Zhao_nan_hai.transform.Find("男孩模型").GetChild(2).gameObject);
			foundControl.boys = tmpBoyGaos;

			//提示男孩的集合
			var boyCopys = new List<GameObject>(tmpBoyGaos);
			// Drops the guide boy at index 0, so the hiding spots only see the three boys under
			// "男孩模型".
			boyCopys.RemoveAt(0);
			BoyHIdeBase boy;
			var guide = v.Chuang.transform.Find("引导男孩").GetChild(0);
			var effects = v.Zhao_nan_hai.transform.Find("ChieseEF");

			// Each of the five spots below gets the same setup; the one difference is that only
			// this BedHide is also stored as foundControl.extraHide.
			boy = AddWidget<BedHide>(v.Chuang.transform);
			boy.haveFoundControl = foundControl;
			boy.boy = guide;
			boy._firstboy = firstBoy;
			// Effect children are taken by index 0 to 4 in the same order the spots are added to
			// boyHideList, so "ChieseEF" needs at least five children in that order.
			boy.chieseEF = effects.GetChild(0).gameObject;
			LoadCharacterEffect(_character, boy.chieseEF.transform);
			ChineseCharacterUtility.ChangeLayer(boy.chieseEF.transform, 13);
			// Every spot gets the same list instance, not a copy, so a change made through one
			// spot is seen by all of them.
			boy.boys = boyCopys;
			foundControl.extraHide = boy;
			foundControl.boyHideList.Add(boy);

			boy = AddWidget<NightTableHide>(v.Chuang_tou_gui.transform);
			boy.haveFoundControl = foundControl;
			boy.boy = guide;
			boy.chieseEF = effects.GetChild(1).gameObject;
			LoadCharacterEffect(_character, boy.chieseEF.transform);
			ChineseCharacterUtility.ChangeLayer(boy.chieseEF.transform, 13);
			boy._firstboy = firstBoy;
			boy.boys = boyCopys;
			foundControl.boyHideList.Add(boy);

			boy = AddWidget<ClosetHide>(v.Yi_gui.transform);
			boy.haveFoundControl = foundControl;
			boy.boy = guide;
			boy.chieseEF = effects.GetChild(2).gameObject;
			LoadCharacterEffect(_character, boy.chieseEF.transform);
			ChineseCharacterUtility.ChangeLayer(boy.chieseEF.transform, 13);
			boy._firstboy = firstBoy;
			boy.boys = boyCopys;
			foundControl.boyHideList.Add(boy);

			boy = AddWidget<BoxHide>(v.Xiang_zi.transform);
			boy.haveFoundControl = foundControl;
			boy.boy = guide;
			boy.chieseEF = effects.GetChild(3).gameObject;
			LoadCharacterEffect(_character, boy.chieseEF.transform);
			ChineseCharacterUtility.ChangeLayer(boy.chieseEF.transform, 13);
			boy._firstboy = firstBoy;
			boy.boys = boyCopys;
			foundControl.boyHideList.Add(boy);

			boy = AddWidget<BasketHide>(v.Xi_yi_lou.transform);
			boy.haveFoundControl = foundControl;
			boy.boy = guide;
			boy.chieseEF = effects.GetChild(4).gameObject;
			LoadCharacterEffect(_character, boy.chieseEF.transform);
			ChineseCharacterUtility.ChangeLayer(boy.chieseEF.transform, 13);
			boy._firstboy = firstBoy;
			boy.boys = boyCopys;
			foundControl.boyHideList.Add(boy);

			allBoyDisapperEF = v.Zhao_nan_hai.transform.Find("开场男生消失特效").GetComponent<EffectHolder>();
			UI.Show(UIs.Wnd0x4ed6Progress);
		}


		//初始化课件
		protected override void InitPageItem()
		{
			base.InitPageItem();

			// Passes the fixed per-item layout from PageItemInfo_0x4ed6 along with the widget's
			// page items for configuration.
			SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4ed6().pageItemInfoDic, _interactionWidget.PageItems);
		}

		void LoadCharacterEffect(string character, Transform pos)
		{
			// Creates an effect under pos, shows the given character in red with a white outline,
			// then deactivates pos so the effect stays hidden until something turns it back on.
			var go = GameObject.Instantiate<GameObject>(Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, pos.transform);
			var cw = AddWidget<CharacterEffectWidget>(go.transform);
			cw.GetCharacterEffect(character, CharacterEffectType.少位移字);
			cw.SetFaceColor(ColorType.红色);
			cw.SetOutLineColor(Color.white);
			pos.gameObject.SetActive(false);
		}

		protected override void GetAudioReady()
		{
			// Set before the base call so that base.GetAudioReady already sees this interaction's
			// audio type.
			_audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4ed6.z_0x4ed6_seg.audio);
			base.GetAudioReady();
		}

		protected override void InitInteraction()
		{
			base.InitInteraction();
			// Set after base.InitInteraction so that any value the base assigns is overwritten.
			_isNeedInteractionCharacter = false;
			firstBoy.InitFirstBoy();
			Facade.SendNotification("interactionstepcmds_hide_progress_bar");

			var mainCameraProxy = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

			// Enabled for the whole interaction; OnFinishGame turns it off again.
			mainCameraProxy.mainCameraWidget.UpUI_Cam_Camera.enabled = true;
		}


		protected override void StartInteraction()
		{
			base.StartInteraction();

			SendNotification("scenecameracmds_enable_prop_camera");
			ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
		}

		//开始交互所需
		IEnumerator StartTalk()
		{
			firstBoy.ShowBoys();
			Facade.SendNotification("interactionstepcmds_show_progress_bar");

			// Waits for the voice clip's length plus 0.3 seconds before the boys disappear.
			yield return Coro.Wait(Voice.Play("z_0x4ed6.seg/audio/voice/vxzta001.ogg").Length + 0.3f);
			allBoyDisapperEF.Play();
			Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13513.ogg");

			// A 0.2 second gap lets the disappear effect start before the boys are actually
			// hidden.
			yield return Coro.Wait(0.2f);
			firstBoy.HideBoys();
			firstBoy.LetBoyCrouchIdle();
			StartInteractionGame();
		}

		void OnFinishGame()
		{
			Facade.SendNotification("interactionstepcmds_hide_progress_bar");
			if (UI.IsShowing(UIs.Wnd0x4ed6Progress))
			{
				UI.Close(UIs.Wnd0x4ed6Progress);
			}
			Finish();
			var mainCameraProxy = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

			mainCameraProxy.mainCameraWidget.UpUI_Cam_Camera.enabled = false;
		}

		void StartInteractionGame()
		{
			// Init registers OnFinishGame as the end callback; play itself starts 1.5 seconds
			// later.
			foundControl.Init(firstBoy, OnFinishGame);
			ChineseCharacterUtility.Invoke(RefSObject, () =>
			{
				foundControl.StartInteraction();
			}, 1.5f);
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			// The IsShowing check keeps the close from running if OnFinishGame has already closed
			// the window.
			if (UI.IsShowing(UIs.Wnd0x4ed6Progress))
			{
				UI.Close(UIs.Wnd0x4ed6Progress);
			}
		}

		protected override void CommonFinish()
		{
			base.CommonFinish();
		}
	}
}
