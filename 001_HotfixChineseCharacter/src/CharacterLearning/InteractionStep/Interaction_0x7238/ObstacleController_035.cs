/*
 * Controls one obstacle. Each fixed update it grows the obstacle as it enters the play area and
 * hides it once it passes x 3. Dis removes the obstacle, either by playing its own effect or by
 * playing a bubble burst on RefGo.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238
{
	public class ObstacleController_035: BaseWidgetWithSObject
	{
		public int obstacleType;
		public GameObject DisEffect { get; private set; }
		
		public GameObject RefGo { get; set; }
		
		private Transform _thisTrans;
		protected override void Initialize()
		{
			base.Initialize();
			_thisTrans = transform;
			gameObject.HandleFixedUpdateEvent(FixedUpdate);
			//如果是炸弹
			if (gameObject.name.Contains("炸弹"))
			{
				DisEffect=transform.Find("通用炸弹爆炸").gameObject;
				// Child index 1 is moved to layer 12 only if it has children of its own.
				if (transform.GetChild(1).childCount > 0)
				{
					transform.GetChild(1).ChangeLayer(12);
				}
			}
			else
			{
				DisEffect=transform.Find("通用泡泡破裂").gameObject;
			}
		}

		private void FixedUpdate()
		{
			if (_thisTrans.position.x>-4)
			{
				if (_thisTrans.position.x<-3.5f)
				{
					// The scale rises from 0 at x -4 to 1 at x -3.5. For example, x -3.75 gives
					// (0.25)/0.5 = 0.5.
					_thisTrans.localScale=Calculate();
				}

				if (_thisTrans.position.x>3)
				{
					gameObject.SetActive(false);
					// After the obstacle is deactivated, the handler unregisters itself so it
					// stops running.
					gameObject.UnHandleFixedUpdateEvent(FixedUpdate);
				}
			}
		}


		public void Dis(bool isDisEffect)
		{
			if (isDisEffect)
			{
				if (null!=DisEffect)
				{
					App.Main.EffectManager.PlayHolders(DisEffect.name, DisEffect);
					DisEffect.transform.ChangeLayer(12);
				}
				// The loop stops at childCount-1, so the last child stays active while the others
				// are hidden.
				for (int count = transform.childCount-1, i = 0; i < count; i++)
				{
					transform.GetChild(i).gameObject.SetActive(false);
				}
				if (null!=RefGo)
				{
					RefGo.SetActive(false);
				}
			}
			else
			{
				// Without the effect, the whole obstacle is hidden, and RefGo's children except
				// its last are hidden before the bubble burst plays on RefGo.
				gameObject.SetActive(false);
				if (null!=RefGo)
				{
					for (int count = RefGo.transform.childCount-1, i = 0; i < count; i++)
					{
						RefGo.transform.GetChild(i).gameObject.SetActive(false);
					}
					App.Main.EffectManager.PlayHolders("通用泡泡破裂", RefGo);
				}
			}
		}

		private Vector3 Calculate()
		{
			var scale=Mathf.Clamp((_thisTrans.position.x+4) / 0.5f,0,1);
			return new Vector3(scale,scale,scale);
		}
		protected ObstacleController_035(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}

		public void FindOutside(Transform outParent)
		{
		}
	}
}
