/*
 * Looks up the mini-game's scene objects by hierarchy path under this widget's transform and
 * exposes them as read-only properties. Father_GameTick reads several of these in its InitLists.
 * Renaming an object in the prefab breaks the matching path.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238
{
	public class Interaction_0x7238_Widget : InteractionBaseWidget
	{
		#region AnimationName
		public const string AB = null;
			#endregion
		public GameObject FatheadHouse0 { get; private set; }
		public GameObject FatheadHouse2 { get; private set; }
		public GameObject FatherGame { get; private set; }
		public GameObject Father { get; private set; }
		public GameObject Fatanims5 { get; private set; }
		public GameObject FatMRs3 { get; private set; }
		public GameObject Fatanims4 { get; private set; }
		public GameObject FatMRs4 { get; private set; }
		public GameObject Fatanims3 { get; private set; }
		public GameObject Obstacles { get; private set; }
		public GameObject FatHouses2 { get; private set; }
		public GameObject FatHouses3 { get; private set; }
		public GameObject FatbrokenEffects2 { get; private set; }
		public GameObject FatbrokenEffects3 { get; private set; }
		public GameObject FatMRs5 { get; private set; }

		protected Interaction_0x7238_Widget(Transform transform) : base(transform)
		{
			
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			// The two head houses sit under PageItems and become the head houses of
			// Father_GameTick.
			FatheadHouse0 = BaseView.FindObject("PageItems/房子", transform);
			FatheadHouse2 = BaseView.FindObject("PageItems/房子1", transform);
			FatherGame = BaseView.FindObject("爸_小游戏", transform);
			// The father's root object; the three child paths below it are the father's posture
			// variants with their shadows.
			Father = BaseView.FindObject("爸_小游戏/爸", transform);
			Fatanims5 = BaseView.FindObject("爸_小游戏/爸/爸爸上班状态1_NOani_0", transform);
			FatMRs3 = BaseView.FindObject("爸_小游戏/爸/爸爸上班状态1_NOani_0/TrainingShadow (2)", transform);
			Fatanims4 = BaseView.FindObject("爸_小游戏/爸/爸爸上班状态2_NOani_0", transform);
			FatMRs4 = BaseView.FindObject("爸_小游戏/爸/爸爸上班状态2_NOani_0/TrainingShadow (1)", transform);
			Fatanims3 = BaseView.FindObject("爸_小游戏/爸/爸爸刚睡醒状态_NOani_0", transform);
			Obstacles = BaseView.FindObject("爸_小游戏/障碍物", transform);
			// These are the two houses that Father_GameTick cycles across the screen.
			FatHouses2 = BaseView.FindObject("爸_小游戏/房子", transform);
			FatHouses3 = BaseView.FindObject("爸_小游戏/房子 (1)", transform);
			FatMRs5 = BaseView.FindObject("爸_小游戏/TrainingShadow", transform);
		}
	}
}
