/*
 * Runs one clothes-making interaction. It loads its prefab and page data, and builds a three-step
 * clothes controller (drawing lines, cutting cloth, decorating) plus a girl character. It also
 * scripts the intro and the outro with timed coroutines. Control runs StartInteraction, then
 * StartTalk, then StartDesignScarf. The controller later calls OnFinish, and EndTalk ends with
 * Finish. InitWidget must create the decorating step before any option or confirm notice arrives,
 * because the notices are forwarded to it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using static Hotfix.AppCore;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Hotfix.ChineseCharacter;

using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
	/// <summary>
	/// Interaction_0x8863 交互流程
	/// 每个交互都会实例化这个类
	/// 重复的交互流程代码，请到Interaction_0x8863_Widget类中添加。
	/// 1.主要负责每个流程的逻辑处理和参数获取
	/// </summary>
	public class Interaction_0x8863_Block : InteractionBaseBlock
	{
		public new const string NAME = "Interaction_0x8863_Block";
		public Interaction_0x8863_Block(string mediatorName) : base(mediatorName) { }
		public Interaction_0x8863_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }
		/// <summary>
		/// Adds the two option-item notices and the confirm-button notice to the base list.
		/// HandleNotices sends exactly these three names to the decorating step.
		/// </summary>
		public override List<string> ListenNotices()
		{
			base.ListenNotices();

			_listenNotices.Add("interactionstepcmds_up_common_option_item");
			_listenNotices.Add("interactionstepcmds_confirm_button_clicked");
			_listenNotices.Add("interactionstepcmds_down_common_option_item");

			return _listenNotices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			base.HandleNotices(name, args);
			switch (name)
			{
				case "interactionstepcmds_down_common_option_item":
					interactionControl.decorateClothes.OnSelect();
					break;
				case "interactionstepcmds_up_common_option_item":
					interactionControl.decorateClothes.OnDrop();
					// args[0] must be a DragEvent2D, or the cast throws. The option index is the
					// position of the dragged object's parent among its siblings. For example, an
					// item under the third child gives index 2. The dragged object is deactivated
					// before OnHitScarf receives that index.
					var obj = ((DragEvent2D)args[0]).gameObject;
					int index = obj.transform.parent.GetSiblingIndex();
					obj.SetActive(false);
					interactionControl.decorateClothes.OnHitScarf(index);
					break;
				case "interactionstepcmds_confirm_button_clicked":
					interactionControl.decorateClothes.OnClickConfirm();
					break;
			}
		}

		protected override void SetInteractionInfo()
		{
			this._interactionPrefabPath = "z_0x8863.seg/prefab/interaction_0x8863.prefab";
			this._bookPageTexturePath = "z_0x8863.seg/texture/bookpage.png";
		}

		protected override void InitWidget()
		{
			base.InitWidget();
			// 这里创建的交互Widget基类永远都是Interaction_0x8863_Widget
			this._interactionWidget = this.AddWidget<Interaction_0x8863_Widget>(this._interactionTrans);
			var pfy = this._interactionWidget as Interaction_0x8863_Widget;

			var isTv = ChineseCharacterUtility.IsTV();

			interactionControl = this.AddWidget<MakeClothesControl>(pfy.MakeClothes.transform);
			// The array slot fixes the step order: slot 0 draws lines, slot 1 cuts cloth and slot
			// 2 decorates. Only the first two steps get FindOutside on the whole interaction
			// widget and Init here. The decorating step is also stored in decorateClothes so that
			// HandleNotices can reach it.
			interactionControl.steps = new BaseWidgetWithSObject[3];
			var drawClothesLines = this.AddWidget<DrawClothesLines>(pfy.DrawLine.transform);
			drawClothesLines.isTv = isTv;
			drawClothesLines.FindOutside(this._interactionWidget.transform);
			drawClothesLines.Init();
			interactionControl.steps[0] = drawClothesLines;
			var cutCloth = this.AddWidget<CutCloth>(pfy.CutClothes.transform);
			cutCloth.isTv = isTv;
			cutCloth.FindOutside(this._interactionWidget.transform);
			cutCloth.Init();
			interactionControl.steps[1] = cutCloth;
			var decorateClothes = this.AddWidget<DecorateClothes>(pfy.Decorate.transform);
			decorateClothes.isTv = isTv;
			interactionControl.decorateClothes = decorateClothes;
			interactionControl.steps[2] = decorateClothes;

			girl = this.AddWidget<SiGirlControl>(pfy.Gril.transform);

			// Cached here so EndTalk can hide the finished garment near the end of the outro.
			finishClothes = pfy.MakeClothes.transform.Find("clothes").gameObject;

			this._interactionCharacterAnchoredPos = new Vector2(-560, 222);
		}

		protected override void InitPageItem()
		{
			base.InitPageItem();
			SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x8863().pageItemInfoDic, this._interactionWidget.PageItems);
		}

		protected override void GetAudioReady()
		{
			// The audio type is assigned before base.GetAudioReady runs, so the base call sees it.
			this._audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8863.z_0x8863_seg.audio);
			base.GetAudioReady();
		}

		protected override void InitInteraction()
		{
			base.InitInteraction();
			// Set after the base call, so this value holds once initialisation returns.
			_isNeedInteractionCharacter = true;
		}

		protected override void StartInteraction()
		{
			base.StartInteraction();

			SendNotification("scenecameracmds_enable_prop_camera");
			// The intro runs as a coroutine on RefSObject, so StartInteraction returns at once.
			ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
		}

		IEnumerator StartTalk()
		{
			// The intro runs as follows: wait 0.6 s, show the girl, wait 0.6 s, then talk for the
			// first voice clip's length. She then goes idle, waits 0.6 s, hides, and waits 0.5 s.
			// The design steps therefore begin 2.3 s plus the clip length after the start.
			yield return Coro.Wait(0.6f);
			girl.ShowGirl();
			yield return Coro.Wait(0.6f);
			girl.PlayTalk();
			yield return Coro.Wait(Voice.Play("z_0x8863.seg/audio/voice/vxzyi001.ogg", false).Length);
			girl.PlayIdle();
			yield return Coro.Wait(0.6f);
			girl.HideGirl();
			yield return Coro.Wait(0.5f);
			StartDesignScarf();
		}

		void StartDesignScarf()
		{
			// Init must run first. It hands over the UI camera and OnFinish as the completion
			// callback before the steps start.
			interactionControl.Init(AppCore.UI.uiCamera, OnFinish);
			interactionControl.StartInteraction();
		}

		void OnFinish()
		{
			ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
		}

		IEnumerator EndTalk()
		{
			// The outro runs as follows. After 0.3 s a sound and the display effect play, and the
			// shadow child is hidden. After the second voice clip plus 0.5 s, the character and
			// the finished clothes are hidden, the finish effect shows and the camera moves back.
			// Finish follows 1.2 s later.
			yield return Coro.Wait(0.3f);
			Sound.Play("z_0x8863.seg/audio/sound/sfxcgxzjin05603.ogg", false);
			_interactionWidget.transform.Find("MakeClothes/clothes/展示特效").GetComponent<EffectHolder>().Play();
			_interactionWidget.transform.Find("MakeClothes/clothes/影子").gameObject.SetActive(false);
			yield return Coro.Wait(Voice.Play("z_0x8863.seg/audio/voice/vxzyi002.ogg", false).Length + 0.5f);
			SendNotification("interactionstepcmds_hide_interaction_character");

			finishClothes.gameObject.SetActive(false);

			AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
			AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");

			yield return Coro.Wait(1.2f);
			Finish();
		}

		/// <summary>
		/// Finish, ForceFinish and CommonFinish only pass through to the base class.
		/// </summary>
		public override void Finish()
		{
			// 其他相关逻辑，
			// 确保交互类资源已经释放完成之后再调用父交互类的Finish方法
			base.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
		}

		protected override void CommonFinish() { base.CommonFinish(); }

		/// <summary>
		/// Assigned in InitWidget. HandleNotices and StartDesignScarf reach the steps through this
		/// field.
		/// </summary>
		public MakeClothesControl interactionControl;
		public SiGirlControl girl;

		public GameObject finishClothes;
	}
}
