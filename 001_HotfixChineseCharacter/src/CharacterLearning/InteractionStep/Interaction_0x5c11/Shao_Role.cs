/*
 * Controls an egg that cracks as it is hit and then releases a dragon. Each PlayEffect plays the
 * collision effect and calls AddCount, which asks Shao_GameController.Ins.CheckCount whether the
 * hit total finishes the game. If not, it swaps in a more cracked texture and wobbles the egg. If
 * so, it plays Happy and marks the guide as over. Then, 1.5 s later, it flies the dragon to the
 * landing point, where TouchDown hides it and calls the controller's overFunction.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine;
using DG;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11
{
	public class Shao_Role : BaseWidgetWithSObject
	{
		
		public Animator DragonAni { get; private set; }

		public Transform TargetPos { get; private set; }
		
		public Transform Shadow { get; private set; }

		private Animator _animator;
		
		public GameObject ColliderEffect { get; private set; }
		
		public GameObject OpenEffect { get; private set; }
		
		public GameObject DispareEffect { get; private set; }

		/// <summary>
		/// Hits so far; nothing in this class resets it.
		/// </summary>
		private int _count;

		public List<Texture> textures;
		
		public Material eggMaterial;
		
		public AudioHintManagerWidget audioHintManager;
		
		protected Shao_Role(Transform transform) : base(transform) { }

		protected override void Initialize()
		{
			base.Initialize();
			_animator = gameObject.GetComponent<Animator>();
			textures = new List<Texture>();
			// There are four crack stages. Index 0 is applied at once, and indices 1 to 3 follow
			// hits 2, 3 and 4.
			textures.Add(AppCore.Res.Load<Texture>("z_0x5c11.seg/texture/新汉字-新字教学-第19课角色-蛋-裂纹0.jpg").Result);
			textures.Add(AppCore.Res.Load<Texture>("z_0x5c11.seg/texture/新汉字-新字教学-第19课角色-蛋-裂纹1.jpg").Result);
			textures.Add(AppCore.Res.Load<Texture>("z_0x5c11.seg/texture/新汉字-新字教学-第19课角色-蛋-裂纹2.jpg").Result);
			textures.Add(AppCore.Res.Load<Texture>("z_0x5c11.seg/texture/新汉字-新字教学-第19课角色-蛋-裂纹3.jpg").Result);
			eggMaterial = AppCore.Res.Load<Material>("z_0x5c11.seg/material/新汉字-新字教学-第19课角色-蛋.mat").Result;
			eggMaterial.mainTexture = textures[0];
			// TargetPos is looked up among the parent's children, not under the egg.
			FindOutside(transform.parent);
		}

		void OnEnable()
		{
			// Moves the shadow to the egg's parent, so it no longer follows the egg's own
			// transform; Shadow comes from InitFinder.
			Shadow.SetParent(transform.parent);
		}

		public void Happy()
		{
			_animator.SetTrigger("Happy");
		}

		public void AddCount()
		{
			_count++;
			if (Shao_GameController.Ins.CheckCount(_count))
			{
				Happy();
				audioHintManager.StopHint(false);
				Shao_GameController.Ins.shaoGudie.isGameOver = true;
				ChineseCharacterUtility.Invoke(RefSObject, delegate
				{
					_animator.SetTrigger("FlyOut");
					Audio.Sound.Play("z_0x5c11.seg/audio/sound/sfxcgxzshao09005.ogg");
					OpenEffect.GetComponent<EffectHolder>().Play();
					Jump();
					DragonAni.transform.DOScale(1f, 0.6f).SetLink(DragonAni.gameObject);
					CurveMover.Move(DragonAni.gameObject, TargetPos.position, 0.6f, TouchDown, 0.9f, Ease.Linear,
									false, false);
									
					
				}, 1.5f);
			}
			else
			{
				// Hit 1 keeps texture 0, and hits beyond 4 that CheckCount does not accept keep
				// texture 3.
				if (_count == 2)
					eggMaterial.mainTexture = textures[1];
				else if (_count == 3)
					eggMaterial.mainTexture = textures[2];
				else if (_count == 4)
					eggMaterial.mainTexture = textures[3];
				_animator.SetTrigger("Crack");
				Audio.Sound.Play("z_0x5c11.seg/audio/sound/sfxcgxzshao09001.ogg");
				// Wobble chain on Z goes 10, -10, 10, -10, 0 with Y held at 167, about 0.45 s in
				// all.
				transform.DOLocalRotate(new Vector3(0, 167f, 10), 0.05f).SetLink(transform.gameObject).OnComplete(delegate
				{
					transform.DOLocalRotate(new Vector3(0, 167f, -10), 0.1f).SetLink(transform.gameObject)
						.OnComplete(delegate
						{
							transform.DOLocalRotate(new Vector3(0, 167f, 10), 0.1f).SetLink(transform.gameObject)
								.OnComplete(delegate
								{
									transform.DOLocalRotate(new Vector3(0, 167f, -10), 0.1f)
										.SetLink(transform.gameObject).OnComplete(delegate
										{
											transform.DOLocalRotate(new Vector3(0, 167f, 0), 0.1f)
												.SetLink(transform.gameObject);
										});
								});
						});
				});
				
			}
		}

		public void DispareDragon()
		{
			Idle();
			ChineseCharacterUtility.Invoke(RefSObject, delegate
			{
				DispareEffect?.SetActive(true);
				DragonAni.gameObject.SetActive(false);
			}, 0.5f);
		}

		/// <summary>
		/// Timing after landing: at 1.3 s DispareDragon sets Idle, and 0.5 s after that it hides
		/// the dragon, so the dragon vanishes at 1.8 s. overFunction runs at 2.3 s.
		/// </summary>
		private void TouchDown()
		{
			AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
			DragonAni.SetTrigger("Happy");
			ChineseCharacterUtility.Invoke(RefSObject, delegate
			{
				DispareDragon();
			}, 1.3f);
			ChineseCharacterUtility.Invoke(RefSObject, delegate
			{
				Shao_GameController.Ins.overFunction?.Invoke();
			}, 2.3f);
		}
		
		public void Jump()
		{
			DragonAni.SetTrigger("Jump");
		}

		public void Idle()
		{
			DragonAni.SetTrigger("Idle");
		}

		public void PlayEffect()
		{
			// The effect plays first, then the hit is counted; this is the entry point for a hit.
			ColliderEffect.GetComponent<EffectHolder>().Play();
			AddCount();
		}

		public new void FindOutside(Transform outParent)
		{
			TargetPos = BaseView.FindObject("落脚点", outParent).transform;
		}

		/// <summary>
		/// These are name lookups under the egg. DragonAni, Shadow, ColliderEffect and OpenEffect
		/// are used without null checks, so they must exist before OnEnable or any hit.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			DragonAni = BaseView.FindObject("龙_NOani_0", transform).GetComponent<Animator>();
			Shadow = BaseView.FindObject("影子", transform).transform;
			ColliderEffect = BaseView.FindObject("碰撞彩蛋", transform);
			OpenEffect = BaseView.FindObject("蛋壳打开效果", transform);
		}

	}
}
