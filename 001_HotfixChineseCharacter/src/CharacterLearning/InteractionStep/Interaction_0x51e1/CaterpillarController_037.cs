/*
 * Drives one pop-up caterpillar target in the slingshot game: it rises on a timer, accepts a hit,
 * takes on the shot candy's texture and sinks again. The block sets caterpillarNum and calls
 * FindOutside, Init supplies the shot record and hit callback, TickAnim raises it and schedules
 * CaterpillarDown, and Hit, HasHit or Stop end or cancel that wait. _state is 1 while up and 0
 * otherwise, and it is what the TV click handler reports. ShowSomeEffectByScript and StopEffect
 * make the guide egg blink.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1
{
	public class CaterpillarController_037 : BaseWidgetWithSObject
	{
		/// <summary>
		/// 毛毛虫的皮肤
		/// </summary>
		public SkinnedMeshRenderer[] skmrs;
		/// <summary>
		/// 贴图资源包
		/// </summary>
		public Texture[] texs;
		/// <summary>
		/// 序号
		/// </summary>
		public int caterpillarNum;
		/// <summary>
		/// 当前蛋糖控制器
		/// </summary>
		public Dictionary<string, SugarController_033> _sugarDic;
			
		/// <summary>
		/// ShotData is a struct, but its dictionary is a reference, so SetShotData here writes into
		/// the same dictionary the caller holds.
		/// </summary>
		private GameTickBase.ShotData _data;
		/// <summary>
		/// 当前父物体信息
		/// </summary>
		private Transform _thisTrans;
		/// <summary>
		/// Handle of the pending CaterpillarDown scheduled by TickAnim, kept so Stop and HasHit can
		/// cancel it.
		/// </summary>
		private ITimeHandler _waitCor; 

		/// <summary>
		/// 毛毛虫状态，0：未破壳  1：破壳
		/// </summary>
		private int _state;
		public int State
		{
			get { return _state; }
			
			private set { _state = value; }
		}
		
		System.Action _hitCallBack;

		Tween _effectT;

		public SugarController_033 guidEgg;
		private App.Main.EffectHolder _effect;

		public GameObject DisEffect { get; private set; }
		public GameObject ChangeColorEffect { get; private set; }
		public GameObject ChracterEffect { get; private set; }
		public Animator Anim { get; private set; }
		public BoxCollider Box { get; private set; }

		protected CaterpillarController_037(Transform transform) : base(transform) {}

		protected override void InitFinder()
		{
			base.InitFinder();
			Anim = BaseView.FindObject("新字教学@毛线团毛毛虫_NOani_0", transform).GetComponent<Animator>();
			Box = gameObject.GetComponent<BoxCollider>();
		}

		public void FindOutside(Transform outParent)
		{
			DisEffect = BaseView.FindObject("Fan_interaction/毛毛虫/牛消失特效", outParent);
			ChracterEffect = BaseView.FindObject("字特效", outParent);
		}

		protected override void Initialize()
		{
			base.Initialize();
			
			// Hit retextures all eight body parts, so each of these child paths must exist under
			// the model.
			skmrs = new SkinnedMeshRenderer[8];
			skmrs[0] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫").GetComponent<SkinnedMeshRenderer>();
			skmrs[1] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫001").GetComponent<SkinnedMeshRenderer>();
			skmrs[2] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫002").GetComponent<SkinnedMeshRenderer>();
			skmrs[3] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫003").GetComponent<SkinnedMeshRenderer>();
			skmrs[4] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫004").GetComponent<SkinnedMeshRenderer>();
			skmrs[5] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫005").GetComponent<SkinnedMeshRenderer>();
			skmrs[6] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫006").GetComponent<SkinnedMeshRenderer>();
			skmrs[7] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫007").GetComponent<SkinnedMeshRenderer>();
			// Four candy textures are loaded synchronously through Result; the index passed to Hit
			// picks one, so it must be 0 to 3.
			texs = new Texture[4];
			texs[0] = AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫06.jpg").Result;
			texs[1] = AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫02.jpg").Result;
			texs[2] = AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫04.jpg").Result;
			texs[3] = AppCore.Res.Load<Texture>("z_0x51e1.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫08.jpg").Result;
			_effect = transform.GetComponentInChildren<App.Main.EffectHolder>();
		}

		public void Init(GameTickBase.ShotData data,System.Action hitCallBack)
		{
			_data = data;
			_thisTrans = transform;
			_thisTrans.DOScale(0.8f, 0.3f).SetLink(gameObject);
			_hitCallBack = hitCallBack;
		}
		

		public void Stop()
		{
			if (_waitCor != null)
			{
				ChineseCharacterUtility.CancelInvoke(_waitCor);
			}
		}

		/// <summary>
		/// Raises the caterpillar, marks it up, and makes it hittable by enabling the collider;
		/// CaterpillarDown runs after upTime seconds unless it is cancelled first.
		/// </summary>
		public void TickAnim(float upTime)
		{
			Anim.SetTrigger("Up");
			Audio.Sound.Play("z_0x51e1.seg/audio/sound/sfxcgxzji13802.ogg",false);
			_state = 1;
			Box.enabled = true;
			_waitCor = ChineseCharacterUtility.Invoke(RefSObject,upTime,CaterpillarDown);
		}

		/// <summary>
		/// Clears the up state at once and cancels the timed descent, because Hit lowers the
		/// caterpillar itself 0.7 s after the bullet lands.
		/// </summary>
		public void HasHit()
		{
			_state = 0;
			if (_waitCor != null)
			{
				ChineseCharacterUtility.CancelInvoke(_waitCor);
			}
		}
		
		
		/// <summary>
		/// Stores randomNum for this caterpillar in the shared shot record, then flies the bullet
		/// onto its back with a 0.3 s jump, rotation and scale running together. _hitCallBack fires
		/// immediately, not when the jump ends.
		/// </summary>
		public void Hit(Transform bulletTrans,int randomNum)
		{
			_data.SetShotData(caterpillarNum,randomNum);
			bulletTrans.SetParent(_thisTrans);
			bulletTrans.DOLocalJump(new Vector3(-1.24f,0.68f,0.0f),0.8f,1,0.3f).SetEase(Ease.Linear)
				.OnComplete((() =>
				{
					AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
					ChracterEffect.SetActive(false);
					// Turning the effect off, moving it, then on again makes it replay at (1.1,
					// 1.8) from the caterpillar even if it was already active.
					ChracterEffect.transform.position = _thisTrans.position + new Vector3(1.1f, 1.8f, 0.0f);
					ChracterEffect.SetActive(true);
					for(int i = 0; i < skmrs.Length; i++)
					{
						skmrs[i].material.SetTexture("_MainTex",texs[randomNum]);
					}
					_effect.Hide();
					_effect.Show();
					Audio.Sound.Play("z_0x51e1.seg/audio/sound/sfxcgxzfan13901.ogg",false);
					ChineseCharacterUtility.Invoke(RefSObject, 0.7f, () =>
					    {
						    bulletTrans.gameObject.SetActive(false);
						    CaterpillarDown();
					    }
					   );
				})).SetLink(bulletTrans.gameObject);

			bulletTrans.DOLocalRotate(new Vector3(-15.542f, -63.333f, 8.162f), 0.3f).SetLink(bulletTrans.gameObject);
			bulletTrans.DOScale(1.3125f, 0.3f).SetEase(Ease.Linear).SetLink(bulletTrans.gameObject);
			_hitCallBack?.Invoke();
		}

		/// <summary>
		/// The collider is disabled together with the Down trigger, so a sinking caterpillar can no
		/// longer be hit.
		/// </summary>
		void CaterpillarDown()
		{
			Box.enabled = false; 
			Anim.SetTrigger("Down");
			_state = 0;
		}

		public void Dis()
		{
			DisEffect.SetActive(true);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 脚本激活毛毛虫动画,显示特效,软糖闪烁
		/// </summary>
		public void ShowSomeEffectByScript()
		{
			Anim.SetTrigger("Up");
			// Child index 1 is the effect; StopEffect hides the same index, so the sibling order
			// matters.
			_thisTrans.GetChild(1).gameObject.SetActive(true);
			if (guidEgg != null)
			{
				var eggMat = guidEgg.MR.materials[0];
				Sequence sequence = DOTween.Sequence().SetLink(gameObject);
				// Fades the egg's first material to 0 and back over 1 s each, looping until
				// StopEffect kills _effectT.
				sequence.Append(eggMat.DOFade(0,1f).SetLink(gameObject)).Append(eggMat.DOFade(1,1f).SetLink(gameObject)).SetLoops(-1);
				_effectT = sequence;
			}
			else
			{
				XPI.Log.Info("没找到糖果");
			}
		}
		
		public void StopEffect()
		{
			_effectT.Kill();
			_thisTrans.GetChild(1).gameObject.SetActive(false);
			Anim.SetTrigger("Down");
		}

		public void SetTvOnClick(int num,Action<bool,int> callBack)
		{
			gameObject.OnClick(() =>
			{
				callBack?.Invoke(_state == 1,num);
			});
		}
	}
}
