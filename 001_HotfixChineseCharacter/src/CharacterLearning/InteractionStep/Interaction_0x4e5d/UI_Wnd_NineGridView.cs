using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static Hotfix.AppCore;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
	/// <summary>
	/// Window view for the nine-grid candy puzzle; InitFinder resolves every scene part by its path
	/// under this window's transform, so renaming a node in the prefab breaks the lookup here.
	/// </summary>
	public class UI_Wnd_NineGridView : WindowView
	{
		/// <summary>
		/// AB
		///     @Name: 九宫格视图
		///     @Type: Prefab
		///     @Path: z_0x4e5d.seg/prefab/ui_wnd_ninegrid.prefab
		///     @Depend: 
	    ///        - z_0x4e5d.seg/prefab/candy_model_interaction.prefab
	    ///        - z_0x4e5d.seg/prefab/ui_game_placement_candyedit.prefab
	    ///        - interaction_0x4e5d/animation/ui/uiguidemanage.anim
	    ///        - z_0x4e5d.seg/prefab/game_placement_candy_effcet.prefab
	    ///        - animation/stroke_history.anim
	    ///        - animation/space_dreamsland_luck/spine_0914/spine_0914.prefab
		/// </summary>
		public const string AB = "z_0x4e5d.seg/prefab/ui_wnd_ninegrid.prefab";
	

		/// <summary>
		///  @Path: _bg
		/// </summary>
		public GameObject Bg { get; private set; }
	

		/// <summary>
		///  @Path: _bg/maskobj
		/// </summary>
		public GameObject MaskObj { get; private set; }
	

		/// <summary>
		///  @Path: _bg/maskobj
		/// </summary>
		public UnityEngine.UI.Image MaskObj_Image { get; private set; }
	

		/// <summary>
		///  @Path: _bg/PointParent
		/// </summary>
		public GameObject PointParent { get; private set; }
	

		/// <summary>
		///  @Path: _bg/PointParent/12
		/// </summary>
		public GameObject GuidePos12 { get; private set; }
	

		/// <summary>
		///  @Path: _bg/PointParent/22
		/// </summary>
		public GameObject GuidePos22 { get; private set; }
	

		/// <summary>
		///  @Path: _bg/UICandyPrefab/刷子Tool
		/// </summary>
		public GameObject Brush_UITool { get; private set; }
	

		/// <summary>
		///  @Path: _bg/UICandyPrefab/炸弹
		/// </summary>
		public GameObject Boomb_UI { get; private set; }
	

		/// <summary>
		///  @Path: _bg/UICandyPrefab/绿色
		/// </summary>
		public GameObject Green_UI { get; private set; }
	

		/// <summary>
		///  @Path: _bg/UICandyPrefab/橙色
		/// </summary>
		public GameObject Orange_UI { get; private set; }
	

		/// <summary>
		///  @Path: _bg/UICandyPrefab/蓝色
		/// </summary>
		public GameObject Blue_UI { get; private set; }
	

		/// <summary>
		///  @Path: _bg/UICandyPrefab/刷子 
		/// </summary>
		public GameObject Brush_UI { get; private set; }
	

		/// <summary>
		///  @Path: _bg/UICandyPrefab/红色
		/// </summary>
		public GameObject Red_UI { get; private set; }
	

		/// <summary>
		///  @Path: _bg/CollectCandyPos
		/// </summary>
		public GameObject CollectCandyPos { get; private set; }
	

		/// <summary>
		///  @Path: _bg/糖果区过渡
		/// </summary>
		public GameObject RefreshAeraEF { get; private set; }
	

		/// <summary>
		///  @Path: _bg/通用变身效果
		/// </summary>
		public GameObject CandyChange { get; private set; }
	

		/// <summary>
		///  @Path: LinesEffects
		/// </summary>
		public GameObject LinesEffects { get; private set; }
	
		/// <summary>
		/// The mediator is built with this view and registered through PureMVCUtil, so
		/// notifications reach the window only after this runs.
		/// </summary>
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_NineGridMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
	
		protected override void InitFinder()
		{
			Bg = BaseView.FindObject("_bg", this.transform);
			// The Image is read straight from the found object, so a missing "_bg/maskobj" node
			// fails here rather than later.
			MaskObj = BaseView.FindObject("_bg/maskobj", this.transform); MaskObj_Image = MaskObj.GetComponent<UnityEngine.UI.Image>();
			PointParent = BaseView.FindObject("_bg/PointParent", this.transform);
			GuidePos12 = BaseView.FindObject("_bg/PointParent/12", this.transform);
			GuidePos22 = BaseView.FindObject("_bg/PointParent/22", this.transform);
			// Two nodes share the brush name: this one ends in "Tool", the other ends in a
			// trailing space.
			Brush_UITool = BaseView.FindObject("_bg/UICandyPrefab/刷子Tool", this.transform);
			Boomb_UI = BaseView.FindObject("_bg/UICandyPrefab/炸弹", this.transform);
			Green_UI = BaseView.FindObject("_bg/UICandyPrefab/绿色", this.transform);
			Orange_UI = BaseView.FindObject("_bg/UICandyPrefab/橙色", this.transform);
			Blue_UI = BaseView.FindObject("_bg/UICandyPrefab/蓝色", this.transform);
			// The trailing space in "刷子 " is part of the node name; trimming it stops this lookup
			// from matching the prefab node.
			Brush_UI = BaseView.FindObject("_bg/UICandyPrefab/刷子 ", this.transform);
			Red_UI = BaseView.FindObject("_bg/UICandyPrefab/红色", this.transform);
			CollectCandyPos = BaseView.FindObject("_bg/CollectCandyPos", this.transform);
			RefreshAeraEF = BaseView.FindObject("_bg/糖果区过渡", this.transform);
			CandyChange = BaseView.FindObject("_bg/通用变身效果", this.transform);
			// LinesEffects is looked up from the window root, not under "_bg" like every other
			// part.
			LinesEffects = BaseView.FindObject("LinesEffects", this.transform);
		}
	}
}
