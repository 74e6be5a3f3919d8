/*
 * Builds four clickable option items from the children of Xuan_xiang. On request it drops a given
 * number of them in from above, one after another, after a delay. Init fills the arrays that the
 * spawn coroutine and the TV config read, so it must run before DoSpawnOption. _isSpawnFromRight
 * flips on every spawn: the first round drops items in descending index order, the next in
 * ascending order, and so on. A stretched warning effect is placed at a target and turned toward
 * an option, its children resized by distance and reset by HideWarningEffect.
 */
using System;
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Babybus.Evo.RemoteControl;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using System.Collections.Generic;
using XPI;
using XPI.Impl;
using static XPI.Scene;
using static Hotfix.AppCore;
using App.Main;

namespace Hotfix.ChineseCharacter.StoryCombat
{
	public class CocoOptionWidget : OptionWidget
	{
		public GameObject Chang_tiao_xing_yu_jing_xiao_guo { get; private set; }
		
		private bool _isSpawnFromRight;

		protected CocoOptionWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			Chang_tiao_xing_yu_jing_xiao_guo = BaseView.FindObject("长条型预警效果", transform);
		}

		public override void Init(Action<OptionItemWidget> rightClick, Action<OptionItemWidget> errorClick, Action hitPlayer)
		{
			base.Init(rightClick, errorClick, hitPlayer);
			// The count is fixed at four, so Xuan_xiang needs at least four children.
			_optionTfs = new Transform[4];
			_fourOptionPoints = new Vector3[4];
			_optionItemWidgets = new OptionItemWidget[4];
			Transform optionParent = Xuan_xiang.transform;
			for (int i = 0; i < _optionTfs.Length; i++)
			{
				Transform tf = optionParent.GetChild(i);
				_optionTfs[i] = tf;
				_fourOptionPoints[i] = tf.localPosition;

				CocoOptionItemWidget optionItem = AddWidget<CocoOptionItemWidget>(tf);
				optionItem.Init(hitPlayer);
				_optionItemWidgets[i] = optionItem;
				// optionItem is declared inside the loop, so each click passes its own item.
				tf.OnClick(() => ClickOption(optionItem));
			}

			// The first option's x scale is used as a uniform scale when items are dropped again.
			_oriScale = _optionTfs[0].localScale.x;
			_oriRot = _optionTfs[0].localEulerAngles;

			_threeOptionPoints = new Vector3[3];
			Transform threePointTf = ThreePoint.transform;
			for (int i = 0; i < _threeOptionPoints.Length; i++)
			{
				// ThreePoint needs at least three children.
				_threeOptionPoints[i] = threePointTf.GetChild(i).localPosition;
			}
			AddTVConfig();
		}

		public void DoSpawnOption(int length, bool isRightClick, Action finishCallBack)
		{
			// With no current scene nothing runs, and finishCallBack is never called.
			ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, TossCoconutAnimationCor(length, isRightClick, finishCallBack));
		}

		private IEnumerator TossCoconutAnimationCor(int length,bool isRightClick, Action finishCallBack)
		{
			yield return Coro.Wait(2f);
			// _useOptionItemWidgetList and points must both hold at least length entries.
			Vector3[] points = GetSpawnPoints(length);
			if (_isSpawnFromRight)
			{
				_isSpawnFromRight = false;
				for (int i = 0; i < length; i++)
				{
					CoCoMove(_useOptionItemWidgetList[i],isRightClick,points[i]);
					// With length 3, items drop at 2.0, 2.2 and 2.4 s. The callback fires at about
					// 2.9 s, after the last 0.2 s wait and the 0.3 s wait.
					yield return Coro.Wait(0.2f);
				}
			}
			else
			{
				_isSpawnFromRight = true;
				for (int i = length-1; i >= 0; i--)
				{
					CoCoMove(_useOptionItemWidgetList[i], isRightClick, points[i]);
					yield return Coro.Wait(0.2f);
				}
			}
			yield return Coro.Wait(0.3f);//CoCo落地后
			BindTVButton();
			finishCallBack?.Invoke();
		}

		private void CoCoMove(OptionItemWidget widget,bool isRightClick,Vector3 point)
		{
			Transform tf = widget.transform;
			// After a right click the item moves to the new point, which becomes its stored spawn
			// position. Otherwise it returns to its previous stored position.
			tf.localPosition = isRightClick ? point : widget.OriSpawnPos;
			widget.OriSpawnPos = tf.localPosition;
			tf.localScale = _oriScale * Vector3.one;
			tf.localEulerAngles = _oriRot;
			Sound.PlayAsync("storycombatgrassland.seg/audio/sound/sfxcggg01069.ogg", Token, false);
			// A zero-length tween snaps y to 10. The item then falls to 0.25 in 0.5 s and hovers
			// between 0.25 and 0.15 until something kills the tween.
			tf.DOLocalMoveY(10, 0).SetLink(gameObject);
			tf.DOLocalMoveY(0.25f, 0.5f).SetLink(gameObject).OnComplete(() =>
			{
				tf.DOLocalMoveY(0.15f, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
			});
			
		}

		public void ShowWarningEffect(Vector3 targetPos, Vector3 optionPos)//显示瞄准红色效果
		{
			// Hiding before showing restarts the effect.
			EffectManager.HideHolders("长条型预警效果", Chang_tiao_xing_yu_jing_xiao_guo);
			EffectManager.ShowHolders("长条型预警效果", Chang_tiao_xing_yu_jing_xiao_guo);
			// Squared distance is compared with 100 and 36. A distance of 12 (144) takes the long
			// branch, 5 (25) the short one, and 8 (64) leaves the sizes untouched.
			float sqrM = (targetPos - optionPos).sqrMagnitude;
			Transform effectTf = Chang_tiao_xing_yu_jing_xiao_guo.transform.GetChild(0);//红色容器
			if (sqrM > 10 * 10)
			{
				for (int i = 0; i < effectTf.childCount; i++)
				{
					Transform child = effectTf.GetChild(i);
					Vector3 ls = child.localScale;
					ls.x = 2.5f;
					child.localScale = ls;
					Vector3 cp = child.localPosition;
					// The offsets are added to the current positions, so HideWarningEffect must
					// restore the base layout before the next call.
					cp.x -= 0.03f;
					cp.y -= 1.51f;
					cp.z -= 0.35f;
					child.localPosition = cp;
				}
			}
			else if (sqrM < 6 * 6)
			{
				for (int i = 0; i < effectTf.childCount; i++)
				{
					Transform child = effectTf.GetChild(i);
					Vector3 ls = child.localScale;
					ls.x = 1.5f;
					child.localScale = ls;
					Vector3 cp = child.localPosition;
					cp.x -= 0.03f;
					cp.y += 1.42f;
					cp.z += 0.3f;
					child.localPosition = cp;
				}
			}
			Chang_tiao_xing_yu_jing_xiao_guo.transform.position = targetPos;
			// The Y constraint turns the effect only about the vertical axis, and duration 0
			// applies the turn at once.
			Chang_tiao_xing_yu_jing_xiao_guo.transform.DOLookAt(optionPos, 0, AxisConstraint.Y).SetLink(Chang_tiao_xing_yu_jing_xiao_guo);
		}

		public void HideWarningEffect()
		{
			EffectManager.HideHolders("长条型预警效果", Chang_tiao_xing_yu_jing_xiao_guo);
			Transform effectTf = Chang_tiao_xing_yu_jing_xiao_guo.transform.GetChild(0);
			for (int i = 0; i < effectTf.childCount; i++)
			{
				Transform child = effectTf.GetChild(i);
				Vector3 ls = child.localScale;
				ls.x = 2f;
				child.localScale = ls;
				
				// Every child is reset to x scale 2 at y -3.91, z -0.7. The first child instead
				// gets x 0.01, y -3.92.
				Vector3 cp = Vector3.zero;
				cp.y = -3.91f;
				cp.z = -0.7f;
				if (i == 0)
				{
					cp.x = 0.01f;
					cp.y = -3.92f;
				}
				child.localPosition = cp;
			}
		}

		protected override void AddTVConfig()//构建电视机按钮
		{
			// Only on TV does each item get a remote-control entry, with its focus drawn 35 units
			// below it.
			if (ChineseCharacterUtility.IsTV())
			{
				RemoteControlItemConfig rcConfig = gameObject.AddComponent<RemoteControlItemConfig>();
				for (int i = 0; i < _optionItemWidgets.Length; i++)
				{
					RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo
					{
						item = _optionItemWidgets[i].gameObject,
						screenOffset = new Vector2(0, -35),

					};
					rcConfig.configs.Add(info);
				}
				Facade.SendNotification("tvremotecontrollercmds_add_item_config", new object[] { TVRemoteProxy.DefaultManifestName, rcConfig });
			}
		}
	}
}
