/*
 * Stores the widget's named scene objects as auto-properties with private setters, and InitFinder
 * fills each one by looking up a fixed path under this widget's transform with
 * BaseView.FindObject. InitializeWord reads many of them to build its arrays and controller
 * widgets, so the lookups must be done first. Many paths are nested under others, which makes
 * those objects children in the hierarchy: hiding or scaling a parent also affects them. The path
 * strings must match the scene's object names exactly, so renaming an object in the scene means
 * changing its string here.
 */
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.SceneManagement;
using XPI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535
{
    public partial class Interaction_0x7535_Widget : InteractionBaseWidget
	{
		#region GetName

		/// <summary>
		/// EleRowFourth_P40 to _P46 form one row of water cubes. waterFourP4 takes P40 to P45 in
		/// order and waterThreeP4 takes P46 back to P41, while waterLeftP3 reuses P40 to P43 and
		/// waterRightP3 reuses P46 down to P44.
		/// </summary>
		public GameObject EleRowFourth_P40
		{
			get;
			private set;
		}

		public GameObject EleRowFourth_P41
		{
			get;
			private set;
		}

		/// <summary>
		/// Shui_jie_mian_te_xiao1 to 10 fill waterFlowEffects in numeric order, so list index i
		/// holds number i + 1. This one is index 9, which WaterP4 case 2 hides. Its path sits under
		/// EleRowFourth_P41's path, so it is a child of that cube.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao10
		{
			get;
			private set;
		}

		public GameObject EleRowFourth_P42
		{
			get;
			private set;
		}

		public GameObject EleRowFourth_P46
		{
			get;
			private set;
		}

		public GameObject EleRowFourth_P45
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 8 in waterFlowEffects, a child of EleRowFourth_P45; WaterP4 case 1 hides it.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao9
		{
			get;
			private set;
		}

		public GameObject EleRowFourth_P44
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 7, a child of EleRowFourth_P44. It is shown after stone 1's flow in WaterP3 and
		/// hidden by WaitForGrowLotusLeaf.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao8
		{
			get;
			private set;
		}

		public GameObject EleRowFourth_P43
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 6, a child of EleRowFourth_P43. It is shown after stone 0's flow and hidden by
		/// WaitForGrowLotusLeaf.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao7
		{
			get;
			private set;
		}

		/// <summary>
		/// EleWaterOne_P416 and _P417 each belong to one stage-one array and also to waterOneP4.
		/// </summary>
		public GameObject EleWaterOne_P416
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 2, a child of EleWaterOne_P416. It is shown after the stage-two middle flow unless
		/// the left side is already open.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao3
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P417
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 3, a child of EleWaterOne_P417. It is shown after the middle flow unless the right
		/// side is already open.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao4
		{
			get;
			private set;
		}

		/// <summary>
		/// EleRowSixth_P40 to _P46 all belong to waterOneP4, and P40 and P46 also start waterLeftP3
		/// and waterRightP3. Their positions in those arrays, not their suffixes, set the flow
		/// order.
		/// </summary>
		public GameObject EleRowSixth_P40
		{
			get;
			private set;
		}

		public GameObject EleRowSixth_P46
		{
			get;
			private set;
		}

		public GameObject EleRowSixth_P42
		{
			get;
			private set;
		}

		public GameObject EleRowSixth_P44
		{
			get;
			private set;
		}

		public GameObject EleRowSixth_P41
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 4, a child of EleRowSixth_P41. It is shown when stage one starts and hidden when
		/// stone 0 reports to WaterP3.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao5
		{
			get;
			private set;
		}

		public GameObject EleRowSixth_P45
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 5, a child of EleRowSixth_P45. It is shown when stage one starts and hidden when
		/// stone 1 reports.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao6
		{
			get;
			private set;
		}

		public GameObject EleRowSixth_P43
		{
			get;
			private set;
		}

		/// <summary>
		/// EleWaterOne_P40 to _P412 make up the rest of waterOneP4, mixed with the EleRowSixth
		/// cubes in the order listed there.
		/// </summary>
		public GameObject EleWaterOne_P43
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 0, a child of EleWaterOne_P43, hidden when stone 0 reports.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao1
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P412
		{
			get;
			private set;
		}

		/// <summary>
		/// Index 1, a child of EleWaterOne_P412, hidden when stone 1 reports.
		/// </summary>
		public GameObject Shui_jie_mian_te_xiao2
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P41
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P410
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P42
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P46
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P40
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P48
		{
			get;
			private set;
		}

		public GameObject EleWaterOne_P44
		{
			get;
			private set;
		}

		/// <summary>
		/// CallBack deactivates this object at the start of stage zero.
		/// </summary>
		public GameObject Part_needs_to_be_deleted
		{
			get;
			private set;
		}

		public GameObject EleNeedChangeLayers0
		{
			get;
			private set;
		}

		public GameObject EleNeedChangeLayers1
		{
			get;
			private set;
		}

		public GameObject EleNeedChangeLayers2
		{
			get;
			private set;
		}

		public GameObject EleNeedChangeLayers3
		{
			get;
			private set;
		}

		public GameObject EleNeedChangeLayers4
		{
			get;
			private set;
		}

		public GameObject EleNeedChangeLayers5
		{
			get;
			private set;
		}

		public GameObject EleNeedChangeLayers6
		{
			get;
			private set;
		}

		public GameObject PlayCameraPoint
		{
			get;
			private set;
		}

		/// <summary>
		/// EleBridgeCtrls0 to 2 become bridgeCtrls[0] to [2]. Index 2 is the bridge kept hidden
		/// until each stage's water is done.
		/// </summary>
		public GameObject EleBridgeCtrls0
		{
			get;
			private set;
		}

		public GameObject EleBridgeCtrls1
		{
			get;
			private set;
		}

		public GameObject EleBridgeCtrls2
		{
			get;
			private set;
		}

		/// <summary>
		/// Wrapped as the Electricity_SpriteController held in spriteCtrl.
		/// </summary>
		public GameObject SpriteCtrl
		{
			get;
			private set;
		}

		/// <summary>
		/// EleTargetPoses0 to 2 become targetPoses in that order. CallBack tweens each one's scale
		/// to 1, which also scales the EleLeaf, EleFishShadow and EleHitTargetEffects objects whose
		/// paths sit under it.
		/// </summary>
		public GameObject EleTargetPoses2
		{
			get;
			private set;
		}

		public GameObject EleLeaf2
		{
			get;
			private set;
		}

		public GameObject EleFishShadow2
		{
			get;
			private set;
		}

		public GameObject EleHitTargetEffects2
		{
			get;
			private set;
		}

		public GameObject EleTargetPoses1
		{
			get;
			private set;
		}

		public GameObject EleLeaf1
		{
			get;
			private set;
		}

		public GameObject EleFishShadow1
		{
			get;
			private set;
		}

		public GameObject EleHitTargetEffects1
		{
			get;
			private set;
		}

		public GameObject EleTargetPoses0
		{
			get;
			private set;
		}

		public GameObject EleLeaf0
		{
			get;
			private set;
		}

		public GameObject EleFishShadow0
		{
			get;
			private set;
		}

		public GameObject EleHitTargetEffects0
		{
			get;
			private set;
		}

		/// <summary>
		/// EleRoads0 to 5 fill roads in order. Entries 3 to 5 are the parents of EleRoadEffects0 to
		/// 2, so hiding them in stage one also deactivates those effects in the hierarchy.
		/// </summary>
		public GameObject EleRoads0
		{
			get;
			private set;
		}

		public GameObject EleRoads1
		{
			get;
			private set;
		}

		public GameObject EleRoads2
		{
			get;
			private set;
		}

		public GameObject EleRoads3
		{
			get;
			private set;
		}

		/// <summary>
		/// EleRoadEffects0 to 5 fill roadEffects in order, and SetRoadEffect toggles all six
		/// together.
		/// </summary>
		public GameObject EleRoadEffects0
		{
			get;
			private set;
		}

		public GameObject EleRoads4
		{
			get;
			private set;
		}

		public GameObject EleRoadEffects1
		{
			get;
			private set;
		}

		public GameObject EleRoads5
		{
			get;
			private set;
		}

		public GameObject EleRoadEffects2
		{
			get;
			private set;
		}

		public GameObject EleRoads6
		{
			get;
			private set;
		}

		public GameObject EleRoads7
		{
			get;
			private set;
		}

		public GameObject EleRoads8
		{
			get;
			private set;
		}

		public GameObject EleRoadCovers0
		{
			get;
			private set;
		}

		public GameObject EleRoadCovers1
		{
			get;
			private set;
		}

		public GameObject EleRoadCovers2
		{
			get;
			private set;
		}

		public GameObject EleRollRoadParts0
		{
			get;
			private set;
		}

		public GameObject EleScrollHints1
		{
			get;
			private set;
		}

		public GameObject EleRollRoadParts1
		{
			get;
			private set;
		}

		public GameObject EleScrollHints2
		{
			get;
			private set;
		}

		public GameObject EleRollRoadParts2
		{
			get;
			private set;
		}

		public GameObject EleScrollHints3
		{
			get;
			private set;
		}

		public GameObject EleRoadEffects3
		{
			get;
			private set;
		}

		public GameObject EleRoadEffects4
		{
			get;
			private set;
		}

		public GameObject EleRoadEffects5
		{
			get;
			private set;
		}

		/// <summary>
		/// Wrapped as stopCockCtrl, which stage two gives WaterP4 as its callback.
		/// </summary>
		public GameObject StopCockCtrl
		{
			get;
			private set;
		}

		/// <summary>
		/// EleStoneCtrls_P30 and _P31 become stoneCtrlsP3 with stone numbers 0 and 1.
		/// EleStoneCtrls_P40 and _P41 become stoneCtrlsP4 with numbers 1 and 2.
		/// </summary>
		public GameObject EleStoneCtrls_P30
		{
			get;
			private set;
		}

		public GameObject EleStoneCtrls_P31
		{
			get;
			private set;
		}

		public GameObject EleStoneCtrls_P40
		{
			get;
			private set;
		}

		public GameObject EleStoneCtrls_P41
		{
			get;
			private set;
		}

		public GameObject ProgressEffect
		{
			get;
			private set;
		}

		/// <summary>
		/// CallBack activates this object at the start of stage zero.
		/// </summary>
		public GameObject RippleEffect
		{
			get;
			private set;
		}

		public GameObject SunEffects1
		{
			get;
			private set;
		}

		public GameObject CharacterEffect
		{
			get;
			private set;
		}
		#endregion

		// InitFinder
		protected Interaction_0x7535_Widget(Transform transform) : base(transform)
		{
		}

		/// <summary>
		/// Runs the base finder first, then assigns every property from a path relative to this
		/// widget's transform. A child's path repeats its parent's full path, so renaming a parent
		/// in the scene means updating every path below it.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			EleRowFourth_P40 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)", transform);
			EleRowFourth_P41 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)", transform);
			Shui_jie_mian_te_xiao10 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)/水截面特效", transform);
			EleRowFourth_P42 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)", transform);
			EleRowFourth_P46 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)", transform);
			EleRowFourth_P45 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)", transform);
			Shui_jie_mian_te_xiao9 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)/水截面特效", transform);
			EleRowFourth_P44 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)", transform);
			Shui_jie_mian_te_xiao8 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)/水截面特效", transform);
			EleRowFourth_P43 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)", transform);
			Shui_jie_mian_te_xiao7 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)/水截面特效", transform);
			EleWaterOne_P416 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)", transform);
			Shui_jie_mian_te_xiao3 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)/水截面特效", transform);
			EleWaterOne_P417 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)", transform);
			Shui_jie_mian_te_xiao4 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)/水截面特效", transform);
			EleRowSixth_P40 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)", transform);
			EleRowSixth_P46 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)", transform);
			EleRowSixth_P42 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)", transform);
			EleRowSixth_P44 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)", transform);
			EleRowSixth_P41 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)", transform);
			Shui_jie_mian_te_xiao5 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)/水截面特效", transform);
			EleRowSixth_P45 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)", transform);
			Shui_jie_mian_te_xiao6 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)/水截面特效", transform);
			EleRowSixth_P43 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)", transform);
			EleWaterOne_P43 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)", transform);
			Shui_jie_mian_te_xiao1 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)/水截面特效", transform);
			EleWaterOne_P412 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)", transform);
			Shui_jie_mian_te_xiao2 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)/水截面特效", transform);
			EleWaterOne_P41 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)", transform);
			EleWaterOne_P410 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)", transform);
			EleWaterOne_P42 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)", transform);
			EleWaterOne_P46 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)", transform);
			EleWaterOne_P40 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)", transform);
			EleWaterOne_P48 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)", transform);
			EleWaterOne_P44 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)", transform);
			Part_needs_to_be_deleted = BaseView.FindObject("PageItems/需要删除部分 (2)", transform);
			EleNeedChangeLayers0 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景栅栏 (4)", transform);
			EleNeedChangeLayers1 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景花L (4)", transform);
			EleNeedChangeLayers2 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物R (4)", transform);
			EleNeedChangeLayers3 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物L (4)", transform);
			EleNeedChangeLayers4 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景石头L (4)", transform);
			EleNeedChangeLayers5 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物R (4)", transform);
			EleNeedChangeLayers6 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物L (4)", transform);
			PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
			EleBridgeCtrls0 = BaseView.FindObject("BridgePart/桥1", transform);
			EleBridgeCtrls1 = BaseView.FindObject("BridgePart/桥2", transform);
			EleBridgeCtrls2 = BaseView.FindObject("BridgePart/桥", transform);
			SpriteCtrl = BaseView.FindObject("WalkPart/狐狸", transform);
			EleTargetPoses2 = BaseView.FindObject("WalkPart/终点", transform);
			EleLeaf2 = BaseView.FindObject("WalkPart/终点/鱼/新字教学-第14课道具-鱼", transform);
			EleFishShadow2 = BaseView.FindObject("WalkPart/终点/鱼/新字教学-第14课道具-鱼影子", transform);
			EleHitTargetEffects2 = BaseView.FindObject("WalkPart/终点/终点成功特效_3", transform);
			EleTargetPoses1 = BaseView.FindObject("WalkPart/点2", transform);
			EleLeaf1 = BaseView.FindObject("WalkPart/点2/鱼/新字教学-第14课道具-鱼", transform);
			EleFishShadow1 = BaseView.FindObject("WalkPart/点2/鱼/新字教学-第14课道具-鱼影子", transform);
			EleHitTargetEffects1 = BaseView.FindObject("WalkPart/点2/终点成功特效_2", transform);
			EleTargetPoses0 = BaseView.FindObject("WalkPart/点1", transform);
			EleLeaf0 = BaseView.FindObject("WalkPart/点1/鱼/新字教学-第14课道具-鱼", transform);
			EleFishShadow0 = BaseView.FindObject("WalkPart/点1/鱼/新字教学-第14课道具-鱼影子", transform);
			EleHitTargetEffects0 = BaseView.FindObject("WalkPart/点1/终点成功特效_1", transform);
			EleRoads0 = BaseView.FindObject("WalkPart/Road (平1)", transform);
			EleRoads1 = BaseView.FindObject("WalkPart/Road (平2)", transform);
			EleRoads2 = BaseView.FindObject("WalkPart/Road (平3)", transform);
			EleRoads3 = BaseView.FindObject("WalkPart/Road (拱1)", transform);
			EleRoadEffects0 = BaseView.FindObject("WalkPart/Road (拱1)/路面特效竖_拱", transform);
			EleRoads4 = BaseView.FindObject("WalkPart/Road (拱2)", transform);
			EleRoadEffects1 = BaseView.FindObject("WalkPart/Road (拱2)/路面特效竖_拱", transform);
			EleRoads5 = BaseView.FindObject("WalkPart/Road (拱3)", transform);
			EleRoadEffects2 = BaseView.FindObject("WalkPart/Road (拱3)/路面特效竖_拱", transform);
			EleRoads6 = BaseView.FindObject("WalkPart/Road (平3) (1)", transform);
			EleRoads7 = BaseView.FindObject("WalkPart/Road (平3) (2)", transform);
			EleRoads8 = BaseView.FindObject("WalkPart/Road (平3) (3)", transform);
			EleRoadCovers0 = BaseView.FindObject("WalkPart/道路遮挡", transform);
			EleRoadCovers1 = BaseView.FindObject("WalkPart/道路遮挡 (1)", transform);
			EleRoadCovers2 = BaseView.FindObject("WalkPart/道路遮挡 (2)", transform);
			EleRollRoadParts0 = BaseView.FindObject("WalkPart/卷路 (1)", transform);
			EleScrollHints1 = BaseView.FindObject("WalkPart/卷路 (1)/新汉字-新字教学-第14课道具-卷路/卷轴提示1", transform);
			EleRollRoadParts1 = BaseView.FindObject("WalkPart/卷路 (2)", transform);
			EleScrollHints2 = BaseView.FindObject("WalkPart/卷路 (2)/新汉字-新字教学-第14课道具-卷路/卷轴提示1", transform);
			EleRollRoadParts2 = BaseView.FindObject("WalkPart/卷路 (3)", transform);
			EleScrollHints3 = BaseView.FindObject("WalkPart/卷路 (3)/新汉字-新字教学-第14课道具-卷路/卷轴提示1", transform);
			EleRoadEffects3 = BaseView.FindObject("WalkPart/路面特效横_电", transform);
			EleRoadEffects4 = BaseView.FindObject("WalkPart/路面特效竖_电", transform);
			EleRoadEffects5 = BaseView.FindObject("WalkPart/路面特效竖2_电", transform);
			StopCockCtrl = BaseView.FindObject("StopCockPart/StopCock", transform);
			EleStoneCtrls_P30 = BaseView.FindObject("StonePart/Stone1", transform);
			EleStoneCtrls_P31 = BaseView.FindObject("StonePart/Stone", transform);
			EleStoneCtrls_P40 = BaseView.FindObject("StonePart/Stone (1)", transform);
			EleStoneCtrls_P41 = BaseView.FindObject("StonePart/Stone (2)", transform);
			ProgressEffect = BaseView.FindObject("地图过度特效", transform);
			RippleEffect = BaseView.FindObject("水面默认效果 (3)", transform);
			SunEffects1 = BaseView.FindObject("日精灵变身下", transform);
			CharacterEffect = BaseView.FindObject("由甲申电字", transform);
		}
	}
}
