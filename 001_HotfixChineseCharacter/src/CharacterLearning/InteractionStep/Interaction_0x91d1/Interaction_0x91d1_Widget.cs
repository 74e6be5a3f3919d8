/*
 * Resolves the objects of the 0x91d1 interaction by path under its root: the camera point, the
 * boy, the gold-mining scene and five word labels. Each label is a child of one gold object in
 * BunningForGold's 材料 group, and its TextMeshPro is fetched so callers can set its text.
 */
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
	public class Interaction_0x91d1_Widget : InteractionBaseWidget
	{
		public GameObject CameraPoint { get; private set; }

		public GameObject Boy { get; private set; }

		public GameObject BunningForGold { get; private set; }

		public GameObject Word1 { get; private set; }

		public TextMeshPro Word1_TextMeshPro { get; private set; }

		public GameObject Word2 { get; private set; }

		public TextMeshPro Word2_TextMeshPro { get; private set; }

		public GameObject Word3 { get; private set; }

		public TextMeshPro Word3_TextMeshPro { get; private set; }

		public GameObject Word4 { get; private set; }

		public TextMeshPro Word4_TextMeshPro { get; private set; }

		public GameObject Word5 { get; private set; }

		public TextMeshPro Word5_TextMeshPro { get; private set; }

		public const string AB = "";

		protected Interaction_0x91d1_Widget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			this.CameraPoint = BaseView.FindObject("CameraPoint", base.transform);
			this.Boy = BaseView.FindObject("Boy", base.transform);
			this.BunningForGold = BaseView.FindObject("BunningForGold", base.transform);
			// Label numbers do not follow the gold object suffixes: Word1 sits under the
			// unnumbered gold, Word2 under (2), Word3 under (4), Word4 under (7) and Word5 under
			// (5).
			this.Word1 = BaseView.FindObject("BunningForGold/材料/金子/Word1", base.transform);
			this.Word1_TextMeshPro = this.Word1.GetComponent<TextMeshPro>();
			this.Word2 = BaseView.FindObject("BunningForGold/材料/金子 (2)/Word2", base.transform);
			this.Word2_TextMeshPro = this.Word2.GetComponent<TextMeshPro>();
			this.Word3 = BaseView.FindObject("BunningForGold/材料/金子 (4)/Word3", base.transform);
			this.Word3_TextMeshPro = this.Word3.GetComponent<TextMeshPro>();
			this.Word4 = BaseView.FindObject("BunningForGold/材料/金子 (7)/Word4", base.transform);
			this.Word4_TextMeshPro = this.Word4.GetComponent<TextMeshPro>();
			this.Word5 = BaseView.FindObject("BunningForGold/材料/金子 (5)/Word5", base.transform);
			this.Word5_TextMeshPro = this.Word5.GetComponent<TextMeshPro>();
		}
	}
}
