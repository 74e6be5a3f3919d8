/*
 * Runs a gathering round game: each right answer sends a magic effect from the item to a scattered
 * ingredient, then flies that ingredient with a trail into its slot on the furnace. Scattered
 * pieces and furnace slots are paired by child order and picked by the round counter, which rises
 * only when the flight ends. After the last round the camera zooms to an orthographic size of 3
 * before the base handler runs.
 */
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsSunSiMiao0402Block : HsGameBaseBlock
	{
		public const string NAME = "HsSunSiMiao0402Block";
		
		private Camera _sceneCamera;
		private GameObject _dragEffect;
		private Transform[] _materialList;
		private Transform[] _materialTargetList;
		private Transform _itemEffectTran;
		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
			// One item effect is requested, and InitGameData keeps its first entry.
			_itemEffectNum = 1;
		}


		protected override void FindGameObject()
		{
			base.FindGameObject();
			_sceneCamera = FindObjectInGame<Camera>("Camera");
			_dragEffect = FindObjectInGame("物件拖尾");
			
			{
				var prop = FindObjectInGame<Transform>("新汉字-孙思邈关卡-丹炉");
				_materialTargetList = new Transform[prop.childCount];
				for (var i = 0; i < prop.childCount; i++)
				{
					_materialTargetList[i] = prop.GetChild(i);
				}
			}
			
			{
				var prop = FindObjectInGame<Transform>("新汉字-孙思邈关卡-丹炉（散落）");
				_materialList = new Transform[prop.childCount];
				for (var i = 0; i < prop.childCount; i++)
				{
					_materialList[i] = prop.GetChild(i);
				}
			}
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_itemEffectTran = _itemEffectTrans[0];
		}
		
		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			item.SpecialHide();
			var mat = _materialList[_currentRoundCount];
			var matTarget = _materialTargetList[_currentRoundCount];
			
			PlayItemColorEffectFlySound();

			// Switching the effect off and on again restarts it at the item's position.
			_itemEffectTran.gameObject.SetActive(false);
			_itemEffectTran.position = item.transform.position;
			_itemEffectTran.gameObject.SetActive(true);
			_itemEffectTran.DOMove(OnSetPos(mat.GetChild(0).position, _sceneCamera), 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
			{
				mat.parent = matTarget.parent;
				var tran = mat.GetChild(0);
				// Parenting with a zero local position snaps the trail onto the piece, then it
				// moves under the shared parent and keeps that world position; OnUpdate then keeps
				// it on the piece.
				_dragEffect.transform.SetParent(tran);
				_dragEffect.transform.localPosition = Vector3.zero;

				_dragEffect.transform.SetParent(mat.parent);
				_dragEffect.SetActive(false);
				_dragEffect.SetActive(true);
			
				mat.DORotateQuaternion(matTarget.rotation, 1.2f).SetLink(mat.gameObject);
				mat.DOScale(matTarget.localScale, 1.2f).SetLink(mat.gameObject);
				AddTimeOut(() =>
				{
					matTarget.gameObject.SetActive(true);
					mat.gameObject.SetActive(false);
					// Two yoyo loops scale to 1.05 and back in about 0.14 seconds.
					matTarget.DOScale(1.05f, 0.07f).SetLoops(2, LoopType.Yoyo).SetLink(matTarget.gameObject);
				},0.8f);
				Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token, false);
				mat.DOMove(matTarget.position, 1.2f).SetLink(mat.gameObject).OnUpdate(() =>
				{
					_dragEffect.transform.position = tran.position;
				}).OnComplete(() =>
				{
					// Both lists need at least RoundCount children, since this counter indexes
					// them.
					_currentRoundCount++;
					if (_currentRoundCount >= RoundCount)
					{
						RemoveCameraScreenAdapter(_sceneCamera);
						DOTween.To(() => _sceneCamera.orthographicSize, x => { _sceneCamera.orthographicSize = x; }, 3, 1)
							.SetDelay(0.8f).OnComplete(() =>
							{
								base.OnAnswerRight(item);
							});
					}
					else
					{
						AddTimeOut(() =>
						{
							base.OnAnswerRight(item);
						},0.8f);
					}
				});
			});
		}
	}
}
