/*
 * Runs an answer block that lights candles in order. Each right answer hides the item and flies
 * one 火魔法阵 magic circle effect from the item to a point above the first candle left in
 * _candleList. There it plays that candle's 点灯特效 child effect if one exists, and one second later
 * it drops the candle and calls the base right-answer handling. FindGameObject fills the list from
 * the children of 灯们, so candles are lit in child order.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsXuanZang0303Block : HsGameBaseBlock
	{
		public new const string NAME = "HsXuanZang0303Block";
		

		/// <summary>
		/// Candles still to light; index 0 is the next target.
		/// </summary>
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
			item.SpecialHide();
			PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
			_itemEffect.position = item.transform.position;
			// Turning the effect off and on again re-runs its OnEnable logic, so the reused effect
			// restarts from the beginning for each answer.
			_itemEffect.gameObject.SetActive(false);
			_itemEffect.gameObject.SetActive(true);
			// The target is 160 world units above the candle, passed through OnSetPos together
			// with LightCamera.
			_itemEffect.DOMove(OnSetPos(_candleList[0].position + Vector3.up * 160, _camera), 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
			                                                                                                                              {
				                                                                                                                              var fireLight = _candleList[0].Find("点灯特效");
				                                                                                                                              if (fireLight != null) EffectManager.PlayHolders(fireLight.name, fireLight.gameObject);

				                                                                                                                              AddTimeOut(() =>
				                                                                                                                                         {
					                                                                                                                                         // Removing the lit candle moves the next one to
					                                                                                                                                         // index 0, so the list needs at least as many
					                                                                                                                                         // children as there are right answers.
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
