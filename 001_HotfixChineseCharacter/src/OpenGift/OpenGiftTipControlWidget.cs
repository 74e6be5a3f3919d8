/*
 * Schedules hint prompts. After startTime the gesture action runs once, and the audio action runs
 * at startTime and then every interval seconds. The four actions come from InitTip, and every
 * timer is tied to _refObj, which is disposed with the widget. Calling InvokeTip again cancels any
 * pending hints first, so the hints start over.
 */
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
	public class OpenGiftTipControlWidget : BaseWidget
	{
		Action _gestureAction;
		Action _gestureHideAction;
		Action _audioAction;
		Action _stopAudioAction;

		ITimeHandler _guideTipITHandler;
		/// <summary>
		/// Holds the first audio timeout and, once that fires, the repeating interval as well.
		/// </summary>
		List<ITimeHandler> _audioTipITHandler;

		ISObject _refObj;

		protected override void Initialize()
		{
			base.Initialize();

			_refObj = new SObjectInternal();
			_audioTipITHandler = new List<ITimeHandler>();
		}

		protected override void OnDispose()
		{
			base.OnDispose();

			_refObj?.Dispose();

			CancelTip(true);
		}

		public void InitTip(Action gestureAction, Action gestureHideAction, Action audioAction, Action stopAudioAction)
		{
			_gestureAction = gestureAction;
			_gestureHideAction = gestureHideAction;
			_audioAction = audioAction;
			_stopAudioAction = stopAudioAction;
		}

		public void InvokeTip(float startTime = 5f, float interval = 12)
		{
			GestureTipInvoke(startTime);
			AudioTipInvoke(startTime, interval);
		}

		public void CancelTip(bool isPauseAudio = false)
		{
			CancelGestureTip();
			CancelAudioTip(isPauseAudio);
		}

		public void GestureTipInvoke(float startTime)
		{
			CancelGestureTip();
			_guideTipITHandler = ChineseCharacterUtility.Invoke(_refObj, _gestureAction, startTime);
		}

		public void CancelGestureTip()
		{
			if (_guideTipITHandler != null)
			{
				ChineseCharacterUtility.CancelInvoke(_guideTipITHandler);
			}

			// This runs even when no gesture hint was scheduled, so every cancel hides the
			// gesture.
			_gestureHideAction?.Invoke();
		}

		public void AudioTipInvoke(float startTime, float interval)
		{
			CancelAudioTip(false);

			_audioTipITHandler.Add(SGlobal.CurrentScene.Time.AddTimeout(_refObj, () =>
			{
				_audioAction?.Invoke();
				_audioTipITHandler.Add(SGlobal.CurrentScene.Time.AddInterval(_refObj, _audioAction, interval));
			}, startTime));
		}

		public void CancelAudioTip(bool isPauseAudio)
		{
			if (_audioTipITHandler != null && _audioTipITHandler.Count > 0)
			{
				for (int i = _audioTipITHandler.Count - 1; i >= 0; i--)
				{
					SGlobal.CurrentScene.Time.Remove(_audioTipITHandler[i]);
				}
			}

			if (isPauseAudio)
			{
				StopVoiceTip();
			}

			// Clearing drops the removed handles, so a later cancel does not try to remove them
			// again.
			_audioTipITHandler.Clear();
		}

		public void StopVoiceTip()
		{
			_stopAudioAction?.Invoke();
		}

		protected OpenGiftTipControlWidget(Transform transform) : base(transform)
		{
		}
	}
}
