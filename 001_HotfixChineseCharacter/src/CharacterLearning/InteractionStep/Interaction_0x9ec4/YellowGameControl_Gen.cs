/*
 * Binds the scene objects that the game logic uses. InitFinder looks up the camera point, cannon,
 * swim points, demon and its paths under the widget's own transform. FindOutside binds effect
 * objects under a parent the caller supplies.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
	using XPI;
	using static XPI.Res;
	public partial class YellowGameControl
	{
		protected override void InitFinder()
		{
			base.InitFinder();
			CameraTF = BaseView.FindObject("CameraPos", transform).transform;
			ShotMachine = BaseView.FindObject("大炮", transform);
			SwimPosParent = BaseView.FindObject("SwimPos", transform).transform;
			AttackFlyEffectParent = BaseView.FindObject("[开场表演]/小恶魔/[攻击特效]", transform).transform;
			DemonGameObject = BaseView.FindObject("[开场表演]/小恶魔", transform);
			DemonInPathParent = BaseView.FindObject("[开场表演]/恶魔入画路径", transform).transform;
			DemonOutPathParent = BaseView.FindObject("[开场表演]/恶魔出画路径", transform).transform;
		}

		/// <summary>
		/// Must be called separately with the page root, since these effects are looked up under
		/// outParent rather than the widget's transform.
		/// </summary>
		public void FindOutside(Transform outParent)
		{
			ButterflyEF = BaseView.FindObject("书页内容/新字教学-第11课场景-汉字黄-草丛L/蝴蝶飞舞特效", outParent);
			WaterWaveEF = BaseView.FindObject("书页内容/新汉字-新字教学-第11课场景-汉字黄岸边/水面 (1)/水波纹特效", outParent);
			NearLandWaveEF = BaseView.FindObject("书页内容/新汉字-新字教学-第11课场景-汉字黄岸边/岸边缘水波纹特效", outParent);
		}
	}
}
