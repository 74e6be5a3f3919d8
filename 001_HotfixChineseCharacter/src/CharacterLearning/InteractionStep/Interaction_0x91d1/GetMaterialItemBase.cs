/*
 * Wraps one catchable item for the claw game. Init stores the claw settings GetGoldControl assigns
 * and hides the item until Show grows it back to its original scale. Gold items also get an
 * outlined text label, which Hit flashes red for one second.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
	public class GetMaterialItemBase : BaseWidgetWithSObject
	{
		/// <summary>
		/// Captures the scale before zeroing it so Show can restore it. A second call would record
		/// a scale of zero.
		/// </summary>
		public void Init(float angle, Vector3 offset, float duration, GetMaterialType type)
		{
			this._oriScale = this.Item.localScale;
			this.Item.localScale = Vector3.zero;
			base.gameObject.SetActive(false);
			this.clampAngle = angle;
			this.clampOffset = offset;
			this.clawDuration = duration;
			this.type = type;
			if (type == GetMaterialType.Gold)
			{
				// Only gold items get characterTmp, read from the first child, so Hit works only
				// on gold.
				this.characterTmp = base.transform.GetChild(0).GetComponent<TextMeshPro>();
				this._fontSetting = this.AddWidget<CharacterSetWidget>(this.characterTmp.transform);
				this._fontSetting.SetOutlineThickness(0.18f);
				this._fontSetting.SetOutLineColor(ColorType.黄色);
			}
		}

		public void Show()
		{
			base.gameObject.SetActive(true);
			this.Item.DOScale(this._oriScale, 0.3f).SetLink(this.Item.gameObject);
		}

		public void Hide()
		{
			this.Item.gameObject.SetActive(false);
		}

		public void Hit()
		{
			this.characterTmp.color = Color.red;
			ChineseCharacterUtility.Invoke(RefSObject, delegate
			{
				this.characterTmp.color = Color.white;
			}, 1f);
		}

		public void HideColl()
		{
			this.Item.GetComponent<Collider>().enabled = false;
		}

		public float clampAngle = 10f;

		public Vector3 clampOffset = new Vector3(0f, 0f, 0f);

		public float clawDuration = 1f;

		public GetMaterialType type;

		public bool isGetClampped;

		public TextMeshPro characterTmp;

		private CharacterSetWidget _fontSetting;

		private Vector3 _oriScale;

		public Transform Item { get; private set; }

		protected GetMaterialItemBase(Transform transform) : base(transform)
		{
		}

		/// <summary>
		/// Item is this widget's own transform, so Hide and HideColl act on the whole item.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			this.Item = base.transform;
		}

		public void FindOutside(Transform outParent)
		{
		}
	}
}
