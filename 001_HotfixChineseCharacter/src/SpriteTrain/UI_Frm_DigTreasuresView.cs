/*
 * Editor-generated view for the dig-treasures UI frame. AB holds its prefab bundle path, and
 * InitMediator runs the base setup before it creates this frame's mediator and links it to the
 * view through PureMVCUtil.
 */
using System;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using XPI;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	/// <summary>
	/// render:Scene_SpriteTraitDigTreasures编辑器生成代码!
	/// </summary>
    public class UI_Frm_DigTreasuresView : UI_Frm_SpriteTrainBaseView
	{
		public const string AB = "spritetraindigtreasures.seg/prefab/ui_frm_digtreasures.prefab";

		protected override void InitMediator()
		{
			base.InitMediator();
			UI_Frm_DigTreasuresMediator _mediator = new UI_Frm_DigTreasuresMediator(this);
			PureMVCUtil.InitViewMediator(this, _mediator);
		}
	}
}
