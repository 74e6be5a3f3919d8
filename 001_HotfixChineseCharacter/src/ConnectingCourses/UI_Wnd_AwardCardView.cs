/*
 * Holds the award-card window's references to its prefab's child objects and their components. It
 * finds them by path under the window's transform and creates its mediator. Most components are
 * fetched right after their object is found, so each path and component type must match the
 * prefab.
 */
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using Hotfix.ChineseCharacter.ConnectingCourses;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
	public class UI_Wnd_AwardCardView : WindowView
	{
		/// <summary>
		/// Prefab asset path for this window, kept as a constant next to the view that binds to it.
		/// </summary>
		public const string AB = "connectingcourses.seg/prefab/ui_wnd_awardcard.prefab";
		/// <summary>
		/// Every property below has a private setter and is assigned only in InitFinder, so the
		/// properties are empty until the view has run its finder.
		/// </summary>
		public GameObject Bg { get; private set; }
		public SpriteRenderer Bg_SpriteRenderer { get; private set; }
		public GameObject Card { get; private set; }
		public GameObject Zheng_mian { get; private set; }
		public UnityEngine.UI.Image Zheng_mian_Image { get; private set; }
		public GameObject PropImage { get; private set; }
		public UnityEngine.UI.Image PropImage_Image { get; private set; }
		public GameObject Questionmark { get; private set; }
		public UnityEngine.UI.Image Questionmark_Image { get; private set; }
		public GameObject Wordcard { get; private set; }
		public GameObject Bei_mian { get; private set; }
		public UnityEngine.UI.Image Bei_mian_Image { get; private set; }
		public GameObject DiDa { get; private set; }
		public GameObject DuoBaoBody { get; private set; }
		public GameObject RewardBroadcast { get; private set; }
		public GameObject Name { get; private set; }
		public TMPro.TextMeshProUGUI Name_TextMeshProUGUI { get; private set; }
		public GameObject SpriteLightEF { get; private set; }
		public RectTransform SpriteLightEF_RectTransform { get; private set; }
		public GameObject Guang_quan_ti_shi { get; private set; }
		/// <summary>
		/// The mediator receives this view, which lets it reach the objects found in InitFinder.
		/// </summary>
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_AwardCardMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		/// <summary>
		/// Paths are relative to this window's transform. The card front, back and their children
		/// all sit under "Drawcard", so renaming that node in the prefab breaks every path that
		/// starts with it.
		/// </summary>
		protected override void InitFinder()
		{
			Bg = BaseView.FindObject("_Bg", transform);
			// The background is read as a SpriteRenderer, not a UI Image like the card faces, so
			// code that fades it has to use that type.
			Bg_SpriteRenderer =  Bg.GetComponent<SpriteRenderer>();
			Card = BaseView.FindObject("Drawcard", transform);
			Zheng_mian = BaseView.FindObject("Drawcard/正面", transform);
			Zheng_mian_Image =  Zheng_mian.GetComponent<UnityEngine.UI.Image>();
			PropImage = BaseView.FindObject("Drawcard/正面/图", transform);
			PropImage_Image =  PropImage.GetComponent<UnityEngine.UI.Image>();
			Questionmark = BaseView.FindObject("Drawcard/正面/问号", transform);
			Questionmark_Image =  Questionmark.GetComponent<UnityEngine.UI.Image>();
			Wordcard = BaseView.FindObject("Drawcard/正面/词卡", transform);
			Bei_mian = BaseView.FindObject("Drawcard/背面", transform);
			Bei_mian_Image =  Bei_mian.GetComponent<UnityEngine.UI.Image>();
			// DiDa and DuoBaoBody are two siblings under one parent node and expose only their
			// GameObjects.
			DiDa = BaseView.FindObject("角色/太一_NOani_0", transform);
			DuoBaoBody = BaseView.FindObject("角色/汉字@新多宝_日常服_NOani_0", transform);
			RewardBroadcast = BaseView.FindObject("RewardBroadcast", transform);
			Name = BaseView.FindObject("RewardBroadcast/_name", transform);
			Name_TextMeshProUGUI =  Name.GetComponent<TMPro.TextMeshProUGUI>();
			SpriteLightEF = BaseView.FindObject("精灵飞出效果_反馈", transform);
			SpriteLightEF_RectTransform =  SpriteLightEF.GetComponent<RectTransform>();
			Guang_quan_ti_shi = BaseView.FindObject("汉字训练光圈提示", transform);
		}
	}
}
