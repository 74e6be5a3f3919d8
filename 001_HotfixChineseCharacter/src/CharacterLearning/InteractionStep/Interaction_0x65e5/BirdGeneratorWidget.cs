/*
 * Spawns pooled birds at a given point and flies each one along the children of pathPoints. A bird
 * is recycled when its flight ends, or shortly after it is tapped. FindObjectOutside must set
 * pathPoints before GenerateBirds runs. _birdList tracks the birds still in flight so StopGenerate
 * can turn off their taps; those birds keep flying until their path completion recycles them.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
	public class BirdGeneratorWidget : BaseWidget
	{
		public ItemPoolWidget birdPool;

		private ILRSCoroutine.CoroutineID _generateCor;

		private ISObject _refObj;

		private List<BirdFromSunItemWidget> _birdList = new List<BirdFromSunItemWidget>();

		public Transform pathPoints;

		protected BirdGeneratorWidget(Transform transform)
			: base(transform)
		{
		}

		public void FindObjectOutside(Transform topTrans)
		{
			pathPoints = BaseView.FindObject("小鸟路径", topTrans).transform;
		}

		protected override void Initialize()
		{
			base.Initialize();
			_refObj = new SObjectInternal();
			birdPool = AddWidget<ItemPoolWidget>(transform);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			((IDisposable)_refObj)?.Dispose();
		}

		public void GenerateBirds(Vector3 pos)
		{
			StopGenerate();
			// StopGenerate runs first, so birds already in flight become untappable and spawning
			// restarts from pos.
			_generateCor = ChineseCharacterUtility.StartCor(_refObj, GenerateBirdsCor(pos));
		}

		private IEnumerator GenerateBirdsCor(Vector3 pos)
		{
			int _count = 1;
			int _i = 0;
			while (_i < _count)
			{
				BirdFromSunItemWidget birdItem = birdPool.GetItemByType<BirdFromSunItemWidget>();
				_birdList.Add(birdItem);
				birdItem.InitBird(OnDownBird);
				Transform birdTrans = birdItem.transform;
				birdTrans.position = pos;
				// The path is the spawn point followed by each child of pathPoints in sibling
				// order; with three children the array holds four points.
				Vector3[] path = new Vector3[pathPoints.childCount + 1];
				path[0] = pos;
				for (int i = 1; i <= pathPoints.childCount; i++)
				{
					path[i] = pathPoints.GetChild(i - 1).position;
				}
				birdTrans.DOPath(path, 3.5f, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(delegate
				{
					if (null != birdTrans)
					{
						_birdList.Remove(birdItem);
						birdItem.Recycle();
					}
				})
					.SetLink(birdTrans.gameObject);
				birdItem.Show();
				yield return Coro.Wait(UnityEngine.Random.Range(0.3f, 0.7f));
				int num = _i;
				_i = num + 1;
			}
		}

		private void OnDownBird(BirdFromSunItemWidget birdItem)
		{
			_birdList.Remove(birdItem);
			// The tapped bird shows its hit effect for 1.5 s before it returns to the pool.
			ChineseCharacterUtility.Invoke(_refObj, birdItem.Recycle, 1.5f);
		}

		public void StopGenerate()
		{
			if (_generateCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_generateCor);
			}
			for (int i = 0; i < _birdList.Count; i++)
			{
				_birdList[i].StopAction();
			}
		}
	}
}
