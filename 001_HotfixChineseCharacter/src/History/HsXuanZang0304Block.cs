/*
 * Runs an answer block that works through the children of 灯们 in order. Each right answer flies one
 * 火魔法阵 effect from the item to a point above the first candle in _candleList. On arrival it plays
 * a sound and the candle's 保护罩的特效 child effect if that exists. After one second it drops that
 * candle and runs the base right-answer handling.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsXuanZang0304Block : HsGameBaseBlock
	{
		public new const string NAME = "HsXuanZang0304Block";
		

		private List<Transform> _candleList = new List<Transform>();
		private Camera          _camera;
		private Transform       _itemEffect;

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
			_itemEffectNum  = 1;
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_itemEffect = _itemEffectTrans[0];
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
			_itemEffect.position = item.transform.position;
			// Turning the effect off and then on restarts it for each answer.
			_itemEffect.gameObject.SetActive(false);
			_itemEffect.gameObject.SetActive(true);
			_itemEffect.DOMove(OnSetPos(_candleList[0].position + Vector3.up * 160, _camera), 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
																																		  {
																																			  // The sound starts when the effect arrives and is
																																			  // tied to the block's Token.
																																			  Sound.PlayAsync("hscharacterxuanzang.seg/audio/sound/xz0304001.ogg", Token);

																																			  var fireLight = _candleList[0].Find("保护罩的特效");
																																			  if (fireLight != null) EffectManager.PlayHolders(fireLight.name, fireLight.gameObject);

																																			  AddTimeOut(() =>
																																						 {
																																							 // Drops the lit candle so the next answer targets
																																							 // the next child of 灯们.
																																							 _candleList.RemoveAt(0);
																																							 base.OnAnswerRight(item);
																																						 }, 1);
																																		  });
		}

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_camera = FindObjectInGame<Camera>("LightCamera");
			foreach (Transform candle in FindObjectInGame<Transform>("灯们"))
				_candleList.Add(candle);
		}
	}
}
