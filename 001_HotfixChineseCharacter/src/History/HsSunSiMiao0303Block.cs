/*
 * Runs a digging round game: the load step fetches a shovel prefab and a dig effect, and each item
 * gets its own shovel with the effect nested under it. On a right answer the shovel tweens to a
 * fixed drop point and plays its dig trigger, and the pit's first blend shape weight falls from
 * 100 by an equal step per round. After the last round the sulfur piece arcs out of the pit before
 * the base answer handler runs; in every round that base call waits until the animations end.
 */
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsSunSiMiao0303Block : HsGameBaseBlock
	{
		public const string NAME = "HsSunSiMiao0303Block";
		
		private SkinnedMeshRenderer _skinMesh;
		private Transform _sulfur;
		private Transform _showPoint;
		private Transform _endPoint;
		private GameObject _itemPre;
		private GameObject _itemEffect;
		
		private float _changeDelta;
		/// <summary>
		/// Blend shape weights start at 100; _lastValue keeps the previous round's weight as the
		/// start value of the next tween.
		/// </summary>
		private float _lastValue = 100;
		private float _currentValue = 100;
		private Vector3 _endPos;
		protected override void InitData()
		{
			base.InitData();

			_proxy.isLoadStayItemEffect = false;
		}

		protected override async UniTask Load()
		{
			var tool = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/铲子.prefab", Token, ReleasePolicy.Never);
			if (Destroyed)
				return;
			// If the shovel fails to load, _itemPre stays null and AddItemWidget adds items
			// without a shovel.
			if (tool != null && tool.Result)
				_itemPre = tool.Result;

			var effect = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/铲土特效/铲土特效.prefab", Token, ReleasePolicy.Never);
			if (Destroyed)
				return;
			if (effect != null && effect.Result)
				_itemEffect = effect.Result;
			
			await base.Load().SuppressCancellationThrow();

		}


		protected override void AddItemWidget(int index, Transform tran)
		{
			Items[index] = AddWidget<HsSunSiMiao0303ItemWidget>(tran);
			if (_itemPre != null)
			{
				var tool = UnityEngine.Object.Instantiate(_itemPre, tran);
				var digEffect = UnityEngine.Object.Instantiate(_itemEffect, tool.transform);
				((HsSunSiMiao0303ItemWidget)Items[index]).SetItem(tool.transform,digEffect);
			}
		}

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_skinMesh = FindObjectInGame<SkinnedMeshRenderer>("汉字@土坑_互动_挖土_NOani_0/土坑");
			_sulfur = FindObjectInGame<Transform>("汉字@土坑_互动_挖土_NOani_0/新汉字-孙思邈关卡-硫磺石");
			_showPoint = FindObjectInGame<Transform>("汉字@土坑_互动_挖土_NOani_0/新汉字-孙思邈关卡-硫磺石 (1)");
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			
			
			var obj = new GameObject("铲子落点");
			_endPoint = obj.transform;
			// The new object has no parent, so these local values are also its world pose.
			_endPoint.localPosition = new Vector3(46f, 34f, 0f);
			_endPoint.localEulerAngles = new Vector3(-2.036f, -162.442f, 14.018f);
			_endPoint.localScale = Vector3.one * 350;
			AddWidget<ManGu_Space2Widget>(_sceneObj.transform).HideHole();
		}
		
		protected override void OnFirstInitItem()
		{
			base.OnFirstInitItem();
			// For example, 4 rounds give a step of 25, so the weight goes 100, 75, 50, 25, 0 and
			// the pit is empty after the last round.
			_changeDelta = 100f / RoundCount;
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
		{
			itemBase.SpecialHide();
			var item = (HsSunSiMiao0303ItemWidget)itemBase;
			// Counted at once, before any tween runs, so the last-round check inside the timeouts
			// already includes this answer.
			_currentRoundCount++;
			_lastValue = _currentValue;
			_currentValue -= _changeDelta;
			
			item.ToolAnima.transform.DOMove(_endPoint.position, 0.8f).SetLink(item.ToolAnima.gameObject).OnComplete(() =>
			{
				Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg", Token, false);
				item.ToolAnima.SetTrigger("挖土");
				AddTimeOut(() =>
				{
					item.Effect.SetActive(true);
					DOTween.To(() => _lastValue, x => { _skinMesh.SetBlendShapeWeight(0, x); }, _currentValue, 0.5f)
						.SetLink(_skinMesh.gameObject);
				},0.3f);
				AddTimeOut(() =>
				{
					item.Effect.SetActive(false);

					if (_currentRoundCount == RoundCount)
					{
						Vector3[] pathArr = new Vector3[3];
						pathArr[0] = _sulfur.position;
						pathArr[2] = _showPoint.position;
						// The middle point sits 30% of the way from the sulfur to the show point
						// and is raised 1.5 units, so the linear path rises and then falls.
						pathArr[1] = (pathArr[2] - pathArr[0]) * 0.3f + pathArr[0] + Vector3.up * 1.5f;
						_sulfur.DOScale(_showPoint.localScale, 1f).SetLink(_sulfur.gameObject);
						_sulfur.DOPath(pathArr, 1f, PathType.Linear, PathMode.Full3D, 10)
							.SetEase(Ease.InOutQuad).SetLink(_sulfur.gameObject).OnComplete(() =>
							{
								base.OnAnswerRight(item);
							});
					}
					else
					{
						base.OnAnswerRight(item);
					}
				},1f);
			});
		}
	}
}
