/*
 * Provides the shared base for mini-game ticks. It owns an AudioHintManagerWidget, a list of
 * tweens and the finish callback. Init must run before GameFinish, which kills the listed tweens
 * and then calls the callback. Guidance and StopGuidance start and stop the repeating audio hint,
 * with the optional Finger hook for a pointing hint. OnDisable kills the listed tweens.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238
{
	public class GameTickBase : BaseWidgetWithSObject
	{
		protected AudioHintManagerWidget _audioHintManager;
		protected List<Tween> _tweenList;
		
		private Action _finishCallBack;

		protected GameTickBase(Transform transform) : base(transform)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			_audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
			gameObject.HandleOnDisableEvent(OnDisable);
		}
		
		public virtual void Init(Action finishCallBack)
		{
			// Each call creates a new, empty list, so tweens added before a second Init are no
			// longer tracked.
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
			for (int i = 0; i < _tweenList.Count ; i++)
			{
				_tweenList[i].Kill();
			}
			_finishCallBack?.Invoke();
		}

		
		//手指的播放逻辑
		public virtual void Finger()
		{
			
		}

		public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
		{
			// With isHintOnce, the voice plays and Finger runs immediately, then the hint starts.
			// Without it, only the repeating hint starts.
			if (isHintOnce)
			{
				// If the voice is null, a log line is written and StartHint is still called with
				// null.
				if (guidanceVoice == null)
				{
					Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
				}
				else
				{
					Audio.Voice.Play(guidanceVoice, false);
				}

				if (isNeedFinger)
				{
					Finger();
					_audioHintManager.SetHintCallback(Finger);
				}
				_audioHintManager.StartHint(guidanceVoice);
			}
			else
			{
				_audioHintManager.StartHint(guidanceVoice);
				if (isNeedFinger)
				{
					_audioHintManager.SetHintCallback((Finger));
				}
			}
		}
		
		public virtual void StopGuidance()
		{
			AppCore.Facade.SendNotification("guidecmds_hide_guide");
			_audioHintManager.StopHint();
		}

		protected void ChangeBGM(string bgmName)
		{
			
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}
		
		/// <summary>
		/// Init must be called before use, because _stateData starts as null. Copies of this struct
		/// share the same dictionary.
		/// </summary>
		public struct ShotData
		{
			//建筑物编号 状态 错误状态只显示一次
			public Dictionary<int,int> _stateData;
			public void Init()
			{
				_stateData = new Dictionary<int, int>();
			}
			
			/// <summary>
			/// Adds the key if it is new, or overwrites the value if it already exists.
			/// </summary>
			public void SetShotData(int caterNum, int state)
			{
				if (_stateData.ContainsKey(caterNum))
				{
					_stateData[caterNum] = state;
				}
				else
				{
					_stateData.Add(caterNum, state);
				}
			}
			
			/// <summary>
			/// 判断状态
			/// </summary>
			public bool CheckShotData(int state)
			{
				// Returns true only when no entry currently holds this state.
				return !_stateData.ContainsValue(state);
			}
		}

		protected virtual void OnDisable()
		{
			// The guard covers the case where the object is disabled before Init has created the
			// list.
			if (_tweenList!=null && _tweenList.Count>0)
			{
				for (int i = 0; i < _tweenList.Count;  i++)
				{
					_tweenList[i].Kill();
				}
			}
		}
	}
}
