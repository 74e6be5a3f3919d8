/*
 * Gives the 0x4eba interaction widget typed access to the objects in its prefab. After the base
 * lookup, InitFinder resolves each property by a path relative to transform, under either
 * PageItems or 人_小游戏. The properties have private setters, so they are set only there. AB holds
 * the asset path of the prefab.
 */
using UnityEngine;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class Interaction_0x4ebaWidget : InteractionBaseWidget
    {
		public const string AB = "z_0x4eba.seg/prefab/interaction_0x4eba.prefab";
		
		public GameObject Shu { get; private set; }
		public GameObject Lun_tai { get; private set; }
		public GameObject Hua_hua_ti { get; private set; }
		public GameObject Guan_mu_cong { get; private set; }
		public GameObject Yi_zi { get; private set; }
		public GameObject Diao_xiang { get; private set; }
		public GameObject Jiao_se { get; private set; }
		public GameObject Dj { get; private set; }
		public GameObject Dj2 { get; private set; }
		public GameObject Te_xiao { get; private set; }
		public GameObject Gu_ding_dian { get; private set; }
		public GameObject Tu_zi { get; private set; }

		protected Interaction_0x4ebaWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			// The base lookup runs first, and then this class adds its own objects.
			base.InitFinder();
			Shu = BaseView.FindObject("PageItems/树", transform);
			Lun_tai = BaseView.FindObject("PageItems/轮胎", transform);
			Hua_hua_ti = BaseView.FindObject("PageItems/滑滑梯", transform);
			Guan_mu_cong = BaseView.FindObject("PageItems/灌木丛", transform);
			Yi_zi = BaseView.FindObject("PageItems/椅子", transform);
			Diao_xiang = BaseView.FindObject("PageItems/雕像", transform);
			Jiao_se = BaseView.FindObject("人_小游戏/角色", transform);
			Dj = BaseView.FindObject("人_小游戏/角色/爸爸上班状态1_NOani_0/_dj", transform);
			// Dj2 sits under the Dj path, so both resolve from the same branch of the hierarchy.
			Dj2 = BaseView.FindObject("人_小游戏/角色/爸爸上班状态1_NOani_0/_dj/_dj2", transform);
			Te_xiao = BaseView.FindObject("人_小游戏/特效", transform);
			Gu_ding_dian = BaseView.FindObject("人_小游戏/固定点", transform);
			Tu_zi = BaseView.FindObject("人_小游戏/汉字新字教学@兔子_NOani_0", transform);
		}
    }
}
