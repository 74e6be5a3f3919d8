/*
 * Drives the small suns. A coroutine shoots pooled suns from GeneratePoint, alternating between a
 * left and a right band. It first spawns slowly until enough suns have been released, then in a
 * fast burst that also launches birds, and it repeats this forever. InitGenerator must run first,
 * because it creates the pool, the rules and the coroutine owner. _items holds the live suns and
 * drops each one through its recycle callback.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
	public class LittleSunGeneratorWidget : BaseWidget
	{
		/// <summary>
		/// One spawning phase. GenerateOne reads speed only from the first rule, and Genrate uses
		/// targetCount differently for each phase.
		/// </summary>
		public class GenerateSunRule
		{
			public int targetCount;

			public float interval;

			public float speed;

			public GenerateSunRule(int t, float i, float s)
			{
				targetCount = t;
				interval = i;
				speed = s;
			}
		}

		public ItemPoolWidget sunPool;

		public BirdGeneratorWidget birdGenerator;

		public List<GenerateSunRule> rulse = new List<GenerateSunRule>();

		public Vector2 generateRange = new Vector2(-3.5f, 0.2f);

		public float forbidDis = 1.2f;

		private string _character;

		private List<LittleSunItemWidget> _items = new List<LittleSunItemWidget>();

		private Vector2 _forbidRange;

		public bool _dirFlag;

		public Transform GeneratePoint { get; private set; }

		private Action<LittleSunItemWidget> _downCallback;

		private Action<LittleSunItemWidget> _upCallback;

		private ILRSCoroutine.CoroutineID _generateCor;

		private bool _canChangeToNewRule;

		private int _hitCount;

		private ISObject _refObj;

		protected LittleSunGeneratorWidget(Transform transform)
			: base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			GeneratePoint = transform;
		}

		public void InitGenerator(BirdGeneratorWidget bgw, Action<LittleSunItemWidget> downCallback, Action<LittleSunItemWidget> upCallback, string character)
		{
			InitRules();
			sunPool = AddWidget<ItemPoolWidget>(transform);
			birdGenerator = bgw;
			_downCallback = downCallback;
			_upCallback = upCallback;
			_forbidRange = Vector2.zero;
			_refObj = new SObjectInternal();
			_character = character;
		}

		private void InitRules()
		{
			rulse = new List<GenerateSunRule>();
			rulse.Add(new GenerateSunRule(5, 1f, 1.2f));
			rulse.Add(new GenerateSunRule(10, 0.2f, 3f));
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			((IDisposable)_refObj)?.Dispose();
		}

		public LittleSunItemWidget GenerateOne()
		{
			LittleSunItemWidget littleSunItemWidget = sunPool.GetItemByType<LittleSunItemWidget>();
			littleSunItemWidget.Init(OnDownSun, OnUpSun, _character);
			littleSunItemWidget.isInteractable = true;
			littleSunItemWidget.AddRecycleCallback(RemoveSunItem);
			// On the first call _forbidRange is zero and _dirFlag is false, so x is drawn from [0,
			// 0.2]. With 0.1 the band becomes [-1.1, 0.2] after the upper clamp, and the next pick
			// comes from [-3.5, -1.1].
			float sunDirX = (_dirFlag ? UnityEngine.Random.Range(generateRange.x, _forbidRange.x) : UnityEngine.Random.Range(_forbidRange.y, generateRange.y));
			Vector3 vector = new Vector3(sunDirX, -1f, 0f).normalized;
			littleSunItemWidget.Shoot(GeneratePoint.position, vector * rulse[0].speed);
			_items.Add(littleSunItemWidget);
			// Example: sunDirX = -3 gives a band of [-3.5 (clamped from -4.2), -1.8]. The clamp forces
			// the next side; the flip that follows then reverses that choice.
			float bandMin = sunDirX - forbidDis;
			if (bandMin < generateRange.x)
			{
				bandMin = generateRange.x;
				_dirFlag = true;
			}
			float bandMax = sunDirX + forbidDis;
			if (bandMax > generateRange.y)
			{
				bandMax = generateRange.y;
				_dirFlag = false;
			}
			_forbidRange = new Vector2(bandMin, bandMax);
			_dirFlag = !_dirFlag;
			return littleSunItemWidget;
		}


		public void StopSunMove()
		{
			for (int i = 0; i < _items.Count; i++)
			{
				_items[i].isShot = false;
			}
		}

		public LittleSunItemWidget StopOneSunMove()
		{
			if (_items.Count > 0)
			{
				// With a single sun, sunIndex-- makes sunIndex -1, so null is returned when that sun is not
				// touchable.
				int sunIndex = _items.Count / 2;
				if (_items[sunIndex].isInteractable && _items[sunIndex].isTouchable)
				{
					_items[sunIndex].isShot = false;
					return _items[sunIndex];
				}
				// With more than one sun, the neighbour just before the middle is stopped and
				// returned without checking whether it can be touched.
				sunIndex--;
				if (sunIndex >= 0)
				{
					_items[sunIndex].isShot = false;
					return _items[sunIndex];
				}
			}
			return null;
		}

		public void StartGenerate()
		{
			StopGenerate();
			if (rulse.Count == 0)
			{
				return;
			}
			_generateCor = ChineseCharacterUtility.StartCor(_refObj, Genrate());
		}

		/// <summary>
		/// Rule 0 spawns a sun every second until _hitCount, counted by OnUpSun, reaches 5. Rule 1
		/// resets _hitCount on every spawn and stops once num reaches 10, so it spawns 11 suns 0.2
		/// s apart. Birds launch at num 0 and at num 10, the second just as the phase ends. The
		/// outer loop then starts rule 0 again.
		/// </summary>
		private IEnumerator Genrate()
		{
			bool isShowingBird = false;
			while (true)
			{
				for (int i = 0; i < rulse.Count; i++)
				{
					if (i == 1)
					{
						if (!isShowingBird)
						{
							isShowingBird = true;
						}
					}
					else
					{
						isShowingBird = false;
					}
					_canChangeToNewRule = true;
					for (int num = 0; _canChangeToNewRule; num++)
					{
						GenerateOne();
						yield return Coro.Wait(rulse[i].interval);
						if (i == 0)
						{
							_canChangeToNewRule = _hitCount < rulse[0].targetCount;
						}
						else
						{
							_hitCount = 0;
							_canChangeToNewRule = num < rulse[1].targetCount;
						}
						yield return null;
						if (i == 1 && num % 10 == 0 && birdGenerator != null)
						{
							birdGenerator.GenerateBirds(GeneratePoint.position);
						}
					}
					yield return null;
				}
				yield return null;
			}
		}

		/// <summary>
		/// Stops spawning suns and birds but leaves suns already shot in flight; StopSunMove or
		/// HideAllSuns handles those.
		/// </summary>
		public void StopGenerate()
		{
			if (_generateCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_generateCor);
			}
			if (birdGenerator != null)
			{
				birdGenerator.StopGenerate();
			}
		}

		private void OnDownSun(LittleSunItemWidget sun)
		{
			_downCallback(sun);
		}

		/// <summary>
		/// Each release of a touchable sun raises _hitCount, and that count is what ends rule 0.
		/// </summary>
		private void OnUpSun(LittleSunItemWidget sun)
		{
			_hitCount++;
			_upCallback?.Invoke(sun);
		}

		public void RemoveSunItem(ItemInPoolBaseWidget item)
		{
			// Registered in GenerateOne as each sun's recycle callback, so a sun leaves _items
			// when it goes back to the pool.
			_items.Remove(item as LittleSunItemWidget);
		}

		public void HideAllSuns()
		{
			for (int i = 0; i < _items.Count; i++)
			{
				_items[i].FadeOff();
			}
		}

		/// <summary>
		/// A touchable item is tapped directly by calling OnDown and then OnUp. Otherwise the list
		/// is scanned from its middle, wrapping around, for the first touchable sun. With four suns
		/// the scan checks indexes 2, 3, 0 and 1; if none is touchable, nothing happens.
		/// </summary>
		public void AutoDownSun(LittleSunItemWidget item)
		{
			if (item != null && item.isTouchable)
			{
				item.OnDown(null);
				item.OnUp(null);
				return;
			}
			if (_items.Count > 0)
			{
				int count = _items.Count;
				int sunIndex = count / 2;
				for (int i = 0; i < count; i++)
				{
					sunIndex %= count;
					if (_items[sunIndex].isTouchable)
					{
						_items[sunIndex].OnDown(null);
						_items[sunIndex].OnUp(null);
						break;
					}
					sunIndex++;
				}
			}
		}
	}
}
