/*
 * Runs a two-round train-assembly choice game: round 0 builds the carriage and round 1 the wheels,
 * each using a TwoOptionsGroupWidget placed under the view's Carriage or Wheel object.
 * _assembleStep selects both the active option group and the part type shown on the
 * AssembleTrainGameWidget taken from the view's first data item. Each round plays a voice prompt,
 * shows the dotted outline and then the options, and repeats tips while no choice is made. A right
 * choice plays feedback part by part, and part 3 either advances to the wheel round or finishes
 * the game.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{

using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

public class UI_Wnd_AssembleTrainMediator : ViewMediator {
	public const string NAME = "UI_Wnd_AssembleTrainMediator";

	readonly UI_Wnd_AssembleTrainView _view;
	/// <summary>
	/// Owner handle for every delayed and repeating task created here; it is disposed in OnRemoved.
	/// </summary>
	ISObject _refSObject;

	AssembleTrainGameWidget _assembleTrainGameWidget;
	/// <summary>
	/// Indexes _groupWidgets and selects the TrainPartType. It only ever rises from 0 to 1.
	/// </summary>
	int _assembleStep; // 当前组装步骤
	TwoOptionsGroupWidget[] _groupWidgets; // 两选项组件

	/// <summary>
	/// Both flags are reset for each round in ShowInteractionObj and turn repeat clicks of the same
	/// kind within a round into no-ops.
	/// </summary>
	bool _isClickWrong; // 是否点过错误选项
	bool _isClickRight; // 是否点正确选项

	List<ITimeHandler> _scaleTipInvoke; // 创建文字缩放提示任务
	List<ITimeHandler> _tipInvokes; // 创建提示任务

 	public UI_Wnd_AssembleTrainMediator(object viewComponent) : base(NAME, viewComponent) {
		_view = viewComponent as UI_Wnd_AssembleTrainView;
	}

	/// override to return a list of Strings which are the Notification
	/// names this Mediator is interested in being notified of.
	public override List<string> ListenNotices() {
		return null;
	}

	/// CALLED automatically BY THE FRAMEWORK WHEN THIS MEDIATOR
	/// ONLY WHEN this Mediator IS GETTING registerd
	public override void HandleNotices(string name, object[] args) {
	}

	/// Override it to get initialize when its being registered
	/// Good time to hide panel
	public override void OnInitData() {
		_refSObject = new SObjectInternal();
		// The direct cast requires the view's first data item to be an AssembleTrainGameWidget.
		_assembleTrainGameWidget = (AssembleTrainGameWidget) _view.data[0];
	}

	/// Can be used AddWidget function to add widgets
	public override void OnInitWidget() {
		_groupWidgets = new TwoOptionsGroupWidget[2];
		// Array order must match _assembleStep, with index 0 under Carriage and index 1 under
		// Wheel.
		_groupWidgets[0] = AddWidget<TwoOptionsGroupWidget>(_view.Carriage.transform);
		_groupWidgets[1] = AddWidget<TwoOptionsGroupWidget>(_view.Wheel.transform);
	}

	/// Called when the view component is ready to show
	/// And can start to access _view
	protected override void OnRegistered() {
		// Unity's overloaded null check treats a destroyed GameObject as null. A missing or
		// destroyed game widget therefore closes the window and reports it instead of starting a
		// round.
		if (_assembleTrainGameWidget != null && _assembleTrainGameWidget.gameObject != null)
			ShowInteractionObj();
		else {
			AppCore.UI.Hide(UIs.WndAssembleTrain);
			SendNotification("premiuminteractionstepcmds_close_game_ui", UIs.WndAssembleTrain);
		}
	}

	/// 展示当前步骤的模型互动
	public void ShowInteractionObj() {
		for (int i = 0; i < _groupWidgets.Length; i++)
			_groupWidgets[i].gameObject.SetActive(false);
		_isClickWrong = false;
		_isClickRight = false;
		_assembleTrainGameWidget.ShowType = (TrainPartType) _assembleStep;
		// Options appear 0.5 before the prompt voice ends, so a 3.2 prompt shows them at 2.7. Only
		// then does the no-input tip timer start.
		var delayTime = PlayTip();

		_groupWidgets[_assembleStep].ShowPartDotLine(ClickRight, ClickWrong);
		ChineseCharacterUtility.Invoke(_refSObject, () => {
			_groupWidgets[_assembleStep].ShowOption();
			InvokeTip(); // 开始创建无操作提示任务
		}, delayTime - 0.5f);
	}

	/// 点击错误选项
	void ClickWrong() {
		if (_isClickWrong) return; // 之前点击过错误选项
		_isClickWrong = true;
		CancelNoOperateTip(); // 取消提示点击任务

		Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04062.ogg");
		// Once the wrong option has hidden, tips restart unless the right option was picked in the
		// meantime.
		_groupWidgets[_assembleStep].HideWrongOption(true, () => {
			// 已经点击正确选项
			if (_isClickRight) return;
			InvokeTip(); // 开始创建无操作提示任务
		});
	}

	/// 点击正确选项
	async void ClickRight() {
		if (_isClickRight) return;
		_isClickRight = true;

		if (_assembleStep == 0) AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");

		CancelNoOperateTip(); // 取消提示点击任务
		EffectPlayer.Play($"选择正确选项特效_{_assembleStep}");
		// GetScale gives 3 in round 0 and 1.1 in round 1. The callback receives a part index and
		// starts ShowOverRightFeedBack for it without awaiting.
		_groupWidgets[_assembleStep].RightFeedBack(GetScale(), i => ShowOverRightFeedBack(i).Forget());
	}

	/// 文字比例
	float GetScale() {
		return _assembleStep == 0 ? 3 : 1.1f;
	}

	/// 全部选项消失后处理
	async UniTaskVoid ShowOverRightFeedBack(int partIndex) {
		// Starts as the part's voice length, and parts other than 3 only reveal that part. For
		// part 3 with a 1 part voice and a 2 closing voice, the sound plays at 0, the closing
		// voice at 1.5, the end effect at 2.0, and the round advances or finishes at 4.0.
		var delayTime = _assembleTrainGameWidget.GetVoiceLength(partIndex);
		switch (_assembleStep) {
			case 0:
				_assembleTrainGameWidget.ShowCarriagePart(partIndex);
				if (partIndex != 3) return;
				Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04007.ogg");// 组装拨片语音
				await UniTask.DelaySeconds(delayTime);
				// Each Destroyed check stops the sequence if the window was removed during the
				// preceding wait.
				if (Destroyed) return;

				await UniTask.DelaySeconds(0.5f);

				if (Destroyed) return;

				delayTime = Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04055.ogg").Length;
				await UniTask.DelaySeconds(0.5f);

				if (Destroyed) return;

				_assembleTrainGameWidget.ShowCharacterEffect(3, true); // 组装结束特效
				await UniTask.DelaySeconds(delayTime);

				if (Destroyed) return;

				// 切换层级极限，互动结束后继续播放个角色动画，让车厢和车尾部分在角色上面 
				ChineseCharacterUtility.ChangeLayer(_assembleTrainGameWidget.Carriages.transform, 0);

				_assembleStep++;
				ShowInteractionObj();
				break;
			case 1:
				_assembleTrainGameWidget.ShowWheelPart(partIndex);
				if (partIndex != 3) return;
				Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04007.ogg");// 组装拨片语音
				await UniTask.DelaySeconds(delayTime);
				if (Destroyed) return;

				await UniTask.DelaySeconds(0.5f);

				if (Destroyed) return;

				delayTime = Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04057.ogg").Length;
				await UniTask.DelaySeconds(0.5f);

				if (Destroyed) return;

				_assembleTrainGameWidget.ShowCharacterEffect(3, true); // 组装结束特效
				await UniTask.DelaySeconds(delayTime);

				if (Destroyed) return;

				_view.FinishEffect.SetActive(true);
				Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty020.ogg");

				_assembleTrainGameWidget.FinishGame().Forget(); // 游戏结束
				break;
		}
	}

	/// 取消未操作提示任务
	void CancelNoOperateTip() {
		ChineseCharacterUtility.CancelInvokeRepeating(_tipInvokes);
		ChineseCharacterUtility.CancelInvokeRepeating(_scaleTipInvoke);
		if (_assembleStep < 0 || _assembleStep >= _groupWidgets.Length) return;
		_groupWidgets[_assembleStep].HideTip();
	}

	/// 开始无操作提示
	void InvokeTip(float startTime = 5, float interval = 7) {
		// Both repeating tasks are cancelled before new ones are made, and with the defaults tips
		// first come after 5 and then every 7.
		CancelNoOperateTip(); // 取消提示点击任务

		// 文字缩放动画
		_scaleTipInvoke = ChineseCharacterUtility.InvokeRepeating(_refSObject, ShowGestureTip, startTime, interval);
		// 语音提示
		_tipInvokes = ChineseCharacterUtility.InvokeRepeating(_refSObject, () => PlayTip(), startTime, interval);
	}

	/// 显示文字缩放动画
	void ShowGestureTip() {
		if (_assembleStep < 0 || _assembleStep >= _groupWidgets.Length || _isClickRight) return; // 防止因为latejump掉时没有销毁
		_groupWidgets[_assembleStep].ShowTip();
	}

	/// 播放语音提示
	float PlayTip() {
		// Returns 0 outside the two rounds. Otherwise each round plays its own prompt and returns
		// that clip's length, which is used for timing.
		if (_assembleStep < 0 || _assembleStep >= _groupWidgets.Length) return 0;
		return _assembleStep == 0 ? Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04056.ogg").Length :
			Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04058.ogg").Length;
	}

	/// 移除时回调
	protected override void OnRemoved() {
		_refSObject?.Dispose();

		// 关闭界面时，结束音效仍在播放则停止
		var info = Audio.Sound.GetInfo("_segment#characterlearningmanager/audio/sound/sfxcgxzty020.ogg");
		if (info != null && info.IsPlaying) info.Stop(false, true);
	}
}
}
