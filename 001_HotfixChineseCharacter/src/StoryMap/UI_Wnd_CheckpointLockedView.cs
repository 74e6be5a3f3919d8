/*
 * Caches the nodes of the go-to-learn popup and binds the mediator that drives them. InitFinder
 * looks up each node by its path under the window root and stores it with the component the
 * mediator uses. InitMediator creates UI_Wnd_CheckpointLockedMediator with this view and registers
 * it through PureMVCUtil. The mediator reads these properties, for example to set the picture,
 * label, word slots and button listeners.
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
	public class UI_Wnd_CheckpointLockedView : WindowView
	{
		/// <summary>
		/// Asset path of this popup's prefab, as a literal string.
		/// </summary>
		public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_checkpointlocked.prefab";

#region find object
		///<summary>tip标题</summary>
		public UnityEngine.GameObject TitlePicture
		{
			get;
			private set;
		}
		///<summary>学完就能看到作品</summary>
		public UnityEngine.GameObject TargetImage
		{
			get;
			private set;
		}
		///<summary>学完就能看到作品</summary>
		public UnityEngine.UI.Image TargetImage_Image
		{
			get;
			private set;
		}
		///<summary>知识点物品</summary>
		public UnityEngine.GameObject TitleTip
		{
			get;
			private set;
		}
		///<summary>知识点物品</summary>
		public UnityEngine.UI.Image TitleTip_Image
		{
			get;
			private set;
		}
		///<summary>知识点物品</summary>
		public UnityEngine.GameObject Info
		{
			get;
			private set;
		}
		///<summary>知识点物品</summary>
		public TMPro.TextMeshProUGUI Info_TextMeshProUGUI
		{
			get;
			private set;
		}
		///<summary>目标字父节点，按下标赋值，五个字</summary>
		public UnityEngine.GameObject WordParent
		{
			// Only the GameObject is cached. The mediator fills its children by index, and each
			// child must have a "字/Word" node holding a TextMeshProUGUI.
			get;
			private set;
		}
		public UnityEngine.GameObject CloseButton
		{
			get;
			private set;
		}
		public UnityEngine.UI.Button CloseButton_Button
		{
			get;
			private set;
		}
		///<summary>前往学习</summary>
		public UnityEngine.GameObject GoToLearn
		{
			get;
			private set;
		}
		///<summary>前往学习</summary>
		public UnityEngine.UI.Button GoToLearn_Button
		{
			get;
			private set;
		}
#endregion

		/// <summary>
		/// 绑定逻辑脚本
		/// </summary>
		protected override void InitMediator()
		{
			UI_Wnd_CheckpointLockedMediator _mediator = new UI_Wnd_CheckpointLockedMediator(this);
			PureMVCUtil.InitViewMediator(this, _mediator);
		}

		/// <summary>
		/// 查找对象，对其赋值
		/// </summary>
		protected override void InitFinder()
		{
			TitlePicture = BaseView.FindObject("TitlePicture", transform);
			TargetImage = BaseView.FindObject("TargetImage", transform);
			TargetImage_Image = TargetImage.GetComponent<UnityEngine.UI.Image>();
			TitleTip = BaseView.FindObject("TitleTip", transform);
			TitleTip_Image = TitleTip.GetComponent<UnityEngine.UI.Image>();
			// Info sits under TitleTip, so activating TitleTip also reveals the label text.
			Info = BaseView.FindObject("TitleTip/Info", transform);
			Info_TextMeshProUGUI = Info.GetComponent<TMPro.TextMeshProUGUI>();
			// Found through the Chinese node name "目标字", which must match the prefab for the word
			// slots to be filled.
			WordParent = BaseView.FindObject("目标字", transform);
			CloseButton = BaseView.FindObject("CloseButton", transform);
			CloseButton_Button = CloseButton.GetComponent<UnityEngine.UI.Button>();
			// GoToLearn is also the remote control's default focus on TV, so the node and its
			// Button must both exist.
			GoToLearn = BaseView.FindObject("GoToLearn", transform);
			GoToLearn_Button = GoToLearn.GetComponent<UnityEngine.UI.Button>();
		}
	}
}
