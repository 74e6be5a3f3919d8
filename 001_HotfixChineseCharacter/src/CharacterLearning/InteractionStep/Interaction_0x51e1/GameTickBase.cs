/*
 * Base for the slingshot game's tick logic. Init creates the tween list and stores the finish
 * callback. GameFinish kills every tween in that list and then invokes the callback, and OnDisable
 * also kills them. ShotData records which texture index each caterpillar last received.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1
{
	public class GameTickBase : InteractionBaseWidget
	{

		public enum ClassState
		{
			她,
			说,
			木,
			红
		}

		public struct ShotData
		{
			public Dictionary<int,int> _stateData;

			/// <summary>
			/// Must run before SetShotData or CheckShotData, because both use _stateData without a
			/// null check.
			/// </summary>
			public void Init()
			{
				_stateData = new Dictionary<int, int>();
			}
			
			public void SetShotData(int caterNum,int state)
			{
				if (_stateData.ContainsKey(caterNum))
				{
					_stateData[caterNum] = state;
				}
				else
				{
					_stateData.Add(caterNum,state);
				}
				
			}

			/// <summary>
			/// Returns true only when no caterpillar currently holds state. For example, after
			/// SetShotData(0, 2), CheckShotData(2) is false and CheckShotData(1) is true.
			/// </summary>
			public bool CheckShotData(int state)
			{
				if (_stateData.ContainsValue(state))
				{
					return false;
				}
				return true;
			}
		}
		protected List<Tween> _tweenList;

		private Action _finishCallBack;
		public virtual void Init(Action finishCallBack)
		{
			_tweenList = new List<Tween>();
			_finishCallBack = finishCallBack;
		}

		public virtual void OnDownCallBack()
		{
			StopGuidance();
		}

		public virtual void OnUpCallBack()
		{
			Guidance(false, null);
		}
		
		public virtual void GameFinish()
		{
			for (int i = 0; i < _tweenList.Count; i++)
			{
				_tweenList[i].Kill();
			}
			_finishCallBack?.Invoke();
		}

		public virtual void Finger()
		{
			
		}

		/// <summary>
		/// 引导
		/// </summary>
		/// <param name="isHintOnce">是否提示初始音效(语音)</param>
		/// <param name="guidanceVoice">提示语音</param>
		/// <param name="isNeedFinger">是否需要提示手指引导</param>
		public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
		{
			// With isHintOnce false nothing happens, so OnUpCallBack's call has no effect here
			// unless an override changes this.
			if (isHintOnce)
			{
				if (guidanceVoice == null)
				{
					XPI.Log.Info($"需要传入引导语音,目前参数为{guidanceVoice}");
				}

				if (isNeedFinger)
				{
					Finger();
				}
			}
		}

		public virtual void StopGuidance()
		{
			AppCore.Facade.SendNotification("guidecmds_hide_guide");
		}

		protected GameTickBase(Transform transform) : base(transform) {}
		
		protected void ChangeBGM(string bgmName)
		{
		}

		protected virtual void OnDisable()
		{
			if (_tweenList != null && _tweenList.Count > 0)
			{
				for (int i = 0; i < _tweenList.Count; i++)
				{
					_tweenList[i].Kill();
				}
			}
		}
	}
	
}
