/*
 * Extends the boss ship widget with three objects found by path under its transform, then caches
 * the emitter Animator, the spawn node transform and the hit effect from them in Initialize.
 * Initialize reads what InitFinder found, so InitFinder has to run first. Each reaction plays a
 * sound and fires a boss Animator trigger. The object that DoTossCoconutAnimation shows starts
 * hidden and stays hidden until that call.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Babybus.Evo.RemoteControl;
using static Hotfix.Audio;
using XPI;
using XPI.Impl;
using static XPI.Scene;
using static Hotfix.AppCore;
using App.Main;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.StoryCombat
{
	public class BossShipGrasslandWidget : BossShipWidget
	{
		public GameObject Han_zi__fei_xing_qi3_NOani_0 { get; private set; }
		public GameObject Xiao_ben_xiong_sheng_cheng_jie_dian { get; private set; }
		public GameObject Han_zi__ye_zi_NOani_0 { get; private set; }

		protected BossShipGrasslandWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			Han_zi__fei_xing_qi3_NOani_0 = BaseView.FindObject("汉字@飞行器3_NOani_0", transform);
			Xiao_ben_xiong_sheng_cheng_jie_dian = BaseView.FindObject("汉字@飞行器3_NOani_0/airplane 3_132/airplane 3_128/小笨熊生成节点", transform);
			// This object is nested under the node found on the line above, so it moves with that
			// spawn node.
			Han_zi__ye_zi_NOani_0 = BaseView.FindObject("汉字@飞行器3_NOani_0/airplane 3_132/airplane 3_128/小笨熊生成节点/汉字@椰子_NOani_0", transform);
		}

		protected override void Initialize()
		{
			base.Initialize();
			_refSObject = new SObjectInternal();
			_emitterAnimator = Han_zi__fei_xing_qi3_NOani_0.GetComponent<Animator>();
			_bearSpawnTf = Xiao_ben_xiong_sheng_cheng_jie_dian.transform;
			
			_hitEffect = _emitterAnimator.transform.Find("通用受击02").gameObject;

			HideTossCoconutAnimation();//隐藏椰子
		}

		public void DoTossCoconutAnimation()
		{
			Sound.PlayAsync("storycombatgrassland.seg/audio/sound/sfxcggg01001.ogg", Token, false);
			_bossAnimator.SetTrigger("TossCoconut");
			// The trigger and the reveal happen in the same call, so the object appears as the
			// toss animation starts.
			Han_zi__ye_zi_NOani_0.SetActive(true);
		}

		public void HideTossCoconutAnimation()
		{
			Han_zi__ye_zi_NOani_0.SetActive(false);
		}

		public void DoHappy()
		{
			Sound.PlayAsync("storycombatgrassland.seg/audio/sound/sfxcggg01002.ogg", Token, false);
			_bossAnimator.SetTrigger("Happy");
		}
	}
}
