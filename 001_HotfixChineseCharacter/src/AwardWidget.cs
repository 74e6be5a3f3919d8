/*
 * Renders a certificate-style award: a sprite, one of two text layouts picked by award type, an
 * optional name line, info text and a dated signature. The sprite is either loaded asynchronously
 * from the config entry for the type or passed in by the caller. Both paths end in InitAwardInfo,
 * which fills the layout and sets IsReady. AwardInfo is a class, so RefreshBabyName changes the
 * caller's record in place and redraws only the name line.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using App.Main;
using Babybus.Evo.InformationSave;
using BDebug = XPI.Log;

namespace Hotfix.ChineseCharacter
{
	public class AwardWidget : BaseWidget
	{
		public const string AB = "awardencouragement.seg/prefab/award.prefab";
		public AwardInfo AwardInfo { get; private set; }
		public Sprite AwardSprite { get; private set; }
		
		public bool IsReady { get; private set; }
		public GameObject Shadow { get; private set; }
		public Image Shadow_Image { get; private set; }
		public GameObject Award { get; private set; }
		public Image Award_Image { get; private set; }
		public GameObject Type0 { get; private set; }
		public GameObject Type1 { get; private set; }
		public GameObject Signature { get; private set; }
		public GameObject DateText { get; private set; }
		public TextMeshProUGUI DateText_TextMeshProUGUI { get; private set; }

		protected AwardWidget(Transform transform) : base(transform)
		{
			
		}
		
		public async UniTask InitAward(AwardInfo awardInfo)
		{
			AwardInfo = awardInfo;
			var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
			var config = configProxy.GetAwardSprite(AwardInfo.type);
			var res = await AppCore.Res.LoadAsync<Sprite>(config, Token);
			// If the widget is disposed or the load fails, InitAwardInfo is skipped and IsReady
			// stays false.
			if(IsDisposed) return;
			if (null != res && res.IsLoaded)
			{
				AwardSprite = res.Result;
				InitAwardInfo();
			}
		}

		/// <summary>
		/// The synchronous path, used when the caller already holds the sprite, as AwardItemWidget
		/// does.
		/// </summary>
		public void InitAward(AwardInfo awardInfo, Sprite sprite)
		{
			AwardInfo = awardInfo;
			AwardSprite = sprite;
			InitAwardInfo();
		}

		public void ShowShadow()
		{
			Shadow.SetActive(true);
		}

		public void RefreshBabyName(string newBabyName)
		{
			AwardInfo.babyName = newBabyName;
			SetBabyName(AwardInfo.type == 0 ? Type0.transform : Type1.transform);
		}

		private void InitAwardInfo()
		{
			Award_Image.sprite = AwardSprite;
			Award.SetActive(true);
			Transform typePoint;
			// Type 0 uses the Type0 layout; every other type uses Type1.
			if (AwardInfo.type == 0)
			{
				Type0.SetActive(true);
				Type1.SetActive(false);
				typePoint = Type0.transform;
			}
			else
			{
				Type1.SetActive(true);
				Type0.SetActive(false);
				typePoint = Type1.transform;
			}

			SetBabyName(typePoint);
			
			// With no info, the text the prefab already shows is left unchanged.
			if (!AwardInfo.info.IsNullOrEmpty())
			{
				var infoText = typePoint.Find("InfoText").GetComponent<TextMeshProUGUI>();
				infoText.text = AwardInfo.info;
			}
			
			if (AwardInfo.date.IsNullOrEmpty())
			{
				Signature.SetActive(false);
			}
			else
			{
				Signature.SetActive(true);
				DateText_TextMeshProUGUI.text = AwardInfo.date;
				var signatureRT = Signature.GetComponent<RectTransform>();
				var pos = signatureRT.anchoredPosition;
				// The signature's height depends on the layout: y = -183 for Type0 and -155 for
				// Type1.
				if (AwardInfo.type == 0)
				{
					pos.y = -183;
				}
				else
				{
					pos.y = -155;
				}
				signatureRT.anchoredPosition = pos;
			}

			// OnAwardOnWallWidget click handling waits on this flag.
			IsReady = true;
		}

		private void SetBabyName(Transform typePoint)
		{
			// With no name, the name object is left in the state the prefab gives it.
			if (AwardInfo.babyName.IsNullOrEmpty()) return;
			var nameTextObj = typePoint.Find("nameText").gameObject;
			var nameText = nameTextObj.GetComponent<TextMeshProUGUI>();
			// The name is shown underlined in orange, followed by a fixed suffix.
			nameText.text = $"<color=#FF9817><u>{AwardInfo.babyName}</u></color>小朋友：";
			nameTextObj.SetActive(true);
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			Shadow = FindObject("shadow", transform);
			Shadow_Image = Shadow.GetComponent<Image>();
			Award = FindObject("award", transform);
			Award_Image = Award.GetComponent<Image>();
			Type0 = FindObject("Type0", transform);
			Type1 = FindObject("Type1", transform);
			Signature = FindObject("Signature", transform);
			DateText = FindObject("Signature/DateText", transform);
			DateText_TextMeshProUGUI = DateText.GetComponent<TextMeshProUGUI>();
		}
	}
}
