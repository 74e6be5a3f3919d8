/*
 * A rhythm mini-game in which a bone is thrown on a schedule built from the background music's
 * length. The three dogs catch it in turn, and on every fourth throw the player taps so the big
 * elf jumps and catches it. Update advances a game clock and fires the bone drop and the dog jumps
 * at precomputed times. ThrowPathEvent chains DOTween flights from dog to dog. The elf's trigger
 * relay sets _isCanClick, and DownEvent or Update calls GetBoneEvent while the elf is jumping
 * inside that window. Elf catches accumulate toward getTargetNum: reaching it walks the elf off
 * and fires the finish callback, while running out of throws restarts the schedule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using DG.Tweening;
using ILRuntime.Redstone;
using Time = UnityEngine.Time;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x72ac
{
	/// <summary>
	/// 犬字小游戏：接骨头
	/// </summary>
	public class Interaction_0x72ac_Widget : InteractionBaseWidget
	{
		/// <summary>
		/// Dog widgets in throw order: dog 0 receives the dropped bone, and dogs 1 and 2 receive
		/// the next two throws.
		/// </summary>
		[Header("狗")]
		QuanDogItem_Widget[] _dogItems;
		[Header("大精灵")]
		public QuanBigElf_Widget quanBigElf_Widget;
		/// <summary>
		/// Apex points of the throw arcs; throw leg i (1 to 3 within a group) arcs over entry i-1,
		/// so entry 2 is the arc toward the elf.
		/// </summary>
		[Header("抛物线最高点位置")]
		Transform[] _boneHightPosTFs;
		/// <summary>
		/// End points for a missed elf throw; the flight toward the elf ends at entry 1.
		/// </summary>
		[Header("骨头没接住路径")]
		Transform[] _unGetBonePos;

		// 时间：单位s
		[Header("抛骨头时间")]
		List<float> _throwBoneTime = new List<float>();
		/// <summary>
		/// Duration of the drop from BoneOriPos onto dog 0. The drop is armed this long before the
		/// group's first throw time, so the landing meets that beat.
		/// </summary>
		float _fallBoneTime = 0.5f;
		/// <summary>
		/// Dogs start jumping this long before each throw time, and their jump sound is delayed by
		/// the same amount so it sounds on the beat.
		/// </summary>
		float _halfDogJumpTime = 0.45f;
		float _halfElfJumpTime = 0.45f;
		/// <summary>
		/// Seconds from game start to the first throw; the rest of the schedule is stepped from
		/// here.
		/// </summary>
		[Header("第一次抛骨头时间")]
		float _firstThrowTime = 2.568f;
		/// <summary>
		/// Number of elf catches needed to finish the game.
		/// </summary>
		[Header("目标数量")]
		public int getTargetNum = 5;

		/// <summary>
		/// Filled by SetJumTime from the throw times minus the half-jump times.
		/// </summary>
		List<float> _dogJumpTime = new List<float>();
		List<float> _elfJumpTime = new List<float>();
		/// <summary>
		/// Replaced by the music clip length in ResetGame; it caps how far the throw schedule
		/// extends and when a round ends.
		/// </summary>
		float _musicTime = 30.857f;
		/// <summary>
		/// Extra seconds added to the elf flight only, capped at 0.356 in Initialize.
		/// </summary>
		float _addTime = 0.1f;

		int _getNum; // 拿到的骨头的数量
		int _curdogIndex; // 当前狗跳跃的编号
		int _boneIndex; // 当前骨头的编号
		/// <summary>
		/// True only while the bone flies toward the elf; the trigger opens the catch window only
		/// in this state.
		/// </summary>
		bool _isThrowToBigElf = false;
		bool _isCanClick = false; // 是否可以点击大精灵
		bool _isJumping = false; // 大精灵是否跳起来
		/// <summary>
		/// Game clock in seconds; Update stops advancing it while the guide is showing.
		/// </summary>
		float _currentTime;
		bool _isStartGame;
		/// <summary>
		/// One-shot flag arming the next drop: Update fires FallBoneEvent once _currentTime passes
		/// _curFallBoneTime, then clears it.
		/// </summary>
		bool _isRefallBone = false;
		float _curFallBoneTime;

		bool _isGuide = true; // 是否第一次引导，true是第一次
		bool _isGuiding; // 是否现在是在引导中，false是没引导
		/// <summary>
		/// Handlers of the repeating tip voice, so CancleTip can stop them.
		/// </summary>
		List<ITimeHandler> _tipHandler = new List<ITimeHandler>();
		GameObject _characterEffect; // 汉字特效

		/// <summary>
		/// Builds the point, dog and elf arrays from the objects InitFinder resolved, routes the
		/// elf's trigger events here, and hooks Update and OnDisable to the game object.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			_boneHightPosTFs = new Transform[3];
			_boneHightPosTFs[0] = BoneHighPos0.transform;
			_boneHightPosTFs[1] = BoneHighPos1.transform;
			_boneHightPosTFs[2] = BoneHighPos2.transform;
			_unGetBonePos = new Transform[2];
			_unGetBonePos[0] = UnGetBonePos.transform;
			_unGetBonePos[1] = UnGetBonePos1.transform;

			_dogItems = new QuanDogItem_Widget[3];
			_dogItems[0] = AddWidget<QuanDogItem_Widget>(Dog.transform);
			_dogItems[0].FindOutside(Dog.transform);
			_dogItems[1] = AddWidget<QuanDogItem_Widget>(Dog1.transform);
			_dogItems[1].FindOutside(Dog1.transform);
			_dogItems[2] = AddWidget<QuanDogItem_Widget>(Dog2.transform);
			_dogItems[2].FindOutside(Dog2.transform);

			quanBigElf_Widget = AddWidget<QuanBigElf_Widget>(BigElf.transform);
			quanBigElf_Widget.FindOutside(BigElf.transform);
			quanBigElf_Widget.Init(EndSpeakPos.transform);
			quanBigElf_Widget.SetTriggerEvent(OnTriggerEvent, OnTriggerExitEvent);

			gameObject.HandleUpdateEvent(Update);
			gameObject.HandleOnDisableEvent(OnDisable);
			if (_addTime >= 0.356)
			{
				// 延时过多无法及时接到骨头
				_addTime = 0.356f;
			}
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			gameObject.UnHandleUpdateEvent(Update);
			gameObject.UnHandleOnDisableEvent(OnDisable);
		}

		/// <summary>
		/// Stores the finish callback through the base class and prepares the character effect
		/// shown on each catch.
		/// </summary>
		public void Init(string character, Action finish)
		{
			base.Init(finish);
			LoadCharacterEffect(character);
		}

		/// <summary>
		/// 获得骨头抛出时间
		/// </summary>
		private void GetThrowTime()
		{
			float currentTime = _firstThrowTime;
			_throwBoneTime.Clear();
			_throwBoneTime.Add(currentTime);
			while (_musicTime > currentTime)
			{ // 添加骨头抛出时间
				if (_throwBoneTime.Count % 4 == 0)
				{
					currentTime += 1.284f;
				}
				else
				{
					currentTime += 0.856f;
				}
				_throwBoneTime.Add(currentTime);
			}
			// 删除多余的数据，使骨头数量为4的倍数
			int removeNum = _throwBoneTime.Count % 4;
			for (int i = 0; i < removeNum; i++)
			{
				_throwBoneTime.RemoveAt(_throwBoneTime.Count - 1);
			}
			SetJumTime();
		}

		/// <summary>
		/// 设置跳跃的时间
		/// </summary>
		private void SetJumTime()
		{
			_dogJumpTime.Clear();
			_elfJumpTime.Clear();
			for (int i = 0; i < _throwBoneTime.Count; i++)
			{
				if (i % 4 < 3)
				{
					_dogJumpTime.Add(_throwBoneTime[i] - _halfDogJumpTime);
				}
				else
				{
					_elfJumpTime.Add(_throwBoneTime[i] - _halfElfJumpTime);
				}
			}
		}

		/// <summary>
		/// 重置游戏
		/// </summary>
		public void ResetGame()
		{
			Bone.transform.position = BoneOriPos.transform.position;
			Bone.transform.eulerAngles = BoneOriPos.transform.eulerAngles;

			_musicTime = Audio.Bgm.Play("z_0x72ac.seg/audio/bgmxz009.ogg", true).Length;
			GetThrowTime();

			_isThrowToBigElf = false;
			_isCanClick = false;
			_boneIndex = 0;
			_currentTime = 0f;
			_curFallBoneTime = _throwBoneTime[_boneIndex] - _fallBoneTime;
			_curdogIndex = 0;
			_isRefallBone = true;
			_isStartGame = true;
		}

		/// <summary>
		/// 说话
		/// </summary>
		public void SpeakAnim()
		{
			quanBigElf_Widget.SetAnim("Speak");
		}

		public void StopAnim()
		{
			quanBigElf_Widget.SetAnim("Idle");
		}

		public void StartGame()
		{
			ResetGame();
		}

		/// <summary>
		/// 骨头掉落
		/// </summary>
		public void FallBoneEvent()
		{
			_isThrowToBigElf = false;

			Transform boneTF = Bone.transform;
			boneTF.DOKill();
			boneTF.SetParent(transform);
			boneTF.position = BoneOriPos.transform.position;
			boneTF.eulerAngles = BoneOriPos.transform.eulerAngles;
			boneTF.DORotate(_dogItems[0].GetBonePos.eulerAngles, _fallBoneTime).SetLink(Bone);
			boneTF.DOMove(_dogItems[0].GetBonePos.position, _fallBoneTime).OnComplete(() =>
			{
				ThrowPathEvent();
			}).SetLink(Bone);
		}

		/// <summary>
		/// 抛骨头的轨迹
		/// </summary>
		public void ThrowPathEvent()
		{
			_boneIndex++;
			int i = _boneIndex % 4;
			if (i != 0)
			{
				// 被狗接住了播放特效
				ShowGetBoneEF();
				// Flight time is the gap between consecutive throw times; for index 1 that is
				// 3.424 - 2.568 = 0.856 s, split in half between the two rotation legs.
				float time = _throwBoneTime[_boneIndex] - _throwBoneTime[_boneIndex - 1];
				List<Vector3> movePointList = new List<Vector3>();
				movePointList.Clear();
				movePointList.Add(Bone.transform.position);
				Transform boneTF = Bone.transform;
				if (i == 3)
				{
					// Lets OnTriggerEvent open the catch window when the bone reaches the elf's
					// trigger cube.
					_isThrowToBigElf = true;
					movePointList.Add(_boneHightPosTFs[2].position);
					movePointList.Add(_unGetBonePos[1].position);
					// With the defaults, the elf flight lasts 0.856 + 0.1 = 0.956 s.
					time += _addTime;
					boneTF.DORotate(_boneHightPosTFs[2].eulerAngles, time / 2).SetEase(Ease.Linear).OnComplete(() =>
					{
						boneTF.DORotate(_unGetBonePos[1].eulerAngles, time / 2).SetEase(Ease.Linear).OnComplete(() =>
						{// 大精灵没有接住骨头
							// If no catch killed the tweens, the rotation legs finish, the bone
							// snaps back to its origin and the miss sound plays.
							boneTF.position = BoneOriPos.transform.position;
							Audio.Sound.Play("z_0x72ac.seg/audio/sound/sfxcgxzquan09603.ogg", false);
						}).SetLink(Bone);
					}).SetLink(Bone);
				}
				else
				{
					movePointList.Add(_boneHightPosTFs[i - 1].position);
					movePointList.Add(_dogItems[i].GetBonePos.position);
					boneTF.DORotate(_boneHightPosTFs[i - 1].eulerAngles, time / 2, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() =>
					{
						boneTF.DORotate(_dogItems[i].GetBonePos.eulerAngles, time / 2).SetEase(Ease.Linear).SetLink(Bone);
					}).SetLink(Bone);
				}

				// The Catmull-Rom path runs through the current position, the apex and the target,
				// with linear easing so the flight time matches the beat gap.
				boneTF.DOPath(movePointList.ToArray(), time, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
				{
					ThrowPathEvent();
				}).SetLink(Bone);
			}
			else
			{
				// 掉落
				if (_boneIndex < _throwBoneTime.Count)
				{
					_isRefallBone = true;
					_curFallBoneTime = _throwBoneTime[_boneIndex] - _fallBoneTime;
				}
			}
		}

		/// <summary>
		/// 取消提示
		/// </summary>
		private void CancleTip()
		{
			ChineseCharacterUtility.CancelInvokeRepeating(_tipHandler);
			AppCore.Facade.SendNotification("guidecmds_hide_guide");
			StopVoice("z_0x72ac.seg/audio/voice/vxzquan003.ogg");
		}

		/// <summary>
		/// 提示操作
		/// </summary>
		/// <param name="time"></param>
		/// <param name="intevalTime"></param>
		private void InvokeTip(float time = 7f, float intevalTime = 7f)
		{
			CancleTip();
			_tipHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlaySoundTip, time, intevalTime, 0f);
			AppCore.Facade.SendNotification("guidecmds_show_click_guide", quanBigElf_Widget.GuideTF.position);
		}

		private void PlaySoundTip()
		{
			Audio.Voice.Play("z_0x72ac.seg/audio/voice/vxzquan003.ogg", false);
		}

		public void StopVoice(string audioName)
		{
			IAudioPlaybackInfo info = Audio.Voice.GetInfo(audioName);
			if (info != null)
			{
				info.Stop(false, true);
			}
		}

		/// <summary>
		/// 按下
		/// </summary>
		public void DownEvent()
		{
			if (!_isStartGame) return;
			if (_isGuiding)
			{
				_isGuiding = false;
				_isGuide = false;
				Audio.Bgm.UnPause();
				CancleTip();
			}
			if (!_isJumping)
			{ // 大精灵跳起来的时候不能让他再次跳
				_isJumping = true; // 大精灵
				quanBigElf_Widget.SetAnim("GetBone");
				if (_isCanClick)
				{
					// The bone is already inside the trigger, so the catch happens on the tap;
					// otherwise Update catches it if the bone enters during the 0.55 s jump.
					GetBoneEvent();
				}
				ChineseCharacterUtility.StartCor(RefSObject, SetBigElfIdle());
			}
		}

		/// <summary>
		/// Per-frame driver: catching during a jump, the clock, armed drops, dog jumps and the
		/// end-of-round check.
		/// </summary>
		private void Update()
		{
			if (_isStartGame)
			{
				if (_isJumping && _isCanClick)
				{ // 大精灵跳起来的时候
					GetBoneEvent();
				}
				if (!_isGuiding)
				{
					_currentTime += Time.deltaTime;
				}
				if (_currentTime > _curFallBoneTime && _isRefallBone)
				{
					_isRefallBone = false;
					FallBoneEvent();
				}
				// At most one dog jump per frame. The index cycles through the dogs (0, 1, 2, 0
				// …), matching the dog order of each group; for example, jump 4 goes to dog 1.
				if (_curdogIndex < _dogJumpTime.Count && _currentTime > _dogJumpTime[_curdogIndex])
				{
					int _dogIndex = _curdogIndex % _dogItems.Length;

					ChineseCharacterUtility.Invoke(RefSObject, () =>
					 {
						Audio.Sound.Play("z_0x72ac.seg/audio/sound/sfxcgxzquan09601.ogg", false);
					 }, _halfDogJumpTime);

					SetDogJump(_dogIndex);
					_curdogIndex++;
				}
				// A round ends only once the clock has passed the music length and every throw has
				// been consumed.
				if (_currentTime > _musicTime && _boneIndex >= _throwBoneTime.Count)
				{
					_isStartGame = false;
					MusicGameOver();
				}
			}
		}

		/// <summary>
		/// The jump window lasts 0.55 s, after which the elf can jump again.
		/// </summary>
		IEnumerator SetBigElfIdle()
		{
			yield return Coro.Wait(0.55f);
			_isJumping = false;
			quanBigElf_Widget.SetAnim("Idle");
		}

		/// <summary>
		/// 触发事件
		/// </summary>
		/// <param name="other"></param>
		private void OnTriggerEvent(Collider other)
		{
			if (other.name.Contains("狗骨头") && !_isCanClick && _isThrowToBigElf)
			{
				_isCanClick = true;
				if (_boneIndex == 3 && _isGuide)
				{
					_isGuiding = true;
					Bone.transform.DOPause();
					InvokeTip(0.0f, 7.0f);
					Audio.Bgm.Pause();
				}
			}
		}

		/// <summary>
		/// 出触发事件
		/// </summary>
		/// <param name="other"></param>
		private void OnTriggerExitEvent(Collider other)
		{
			if (other.name.Contains("狗骨头"))
			{
				_isCanClick = false;
			}
		}

		/// <summary>
		/// 接住骨头了
		/// </summary>
		private void GetBoneEvent()
		{
			_getNum += 1;
			_isCanClick = false;
			Bone.transform.DOKill();
			_boneIndex += 1; // 表示接到骨头了，可以轨迹下一个骨头
			if (_boneIndex < _throwBoneTime.Count)
			{
				_isRefallBone = true;
				_curFallBoneTime = _throwBoneTime[_boneIndex] - _fallBoneTime;
			}
			AppCore.Facade.SendNotification("interactionstepcmds_upgrade_normal_progress_without_icon");
			Bone.transform.SetParent(quanBigElf_Widget.GetBonePos);
			Bone.transform.DOLocalMove(Vector3.zero, 0.3f).SetLink(Bone);
			Bone.transform.DOLocalRotate(Vector3.zero, 0.3f).OnComplete(() =>
			{
				ShowGetBoneEF();
				PlayCharacterEFandAudio();
				MusicGameOver();
			}).SetLink(Bone);
		}

		private void MusicGameOver()
		{
			// This is called after every catch and once both the music and the throws have run
			// out. The game finishes only once getTargetNum is reached. Otherwise, when the throws
			// have run out, the game restarts without clearing _getNum.
			if (_getNum >= getTargetNum)
			{
				_isStartGame = false;
				CancleTip();
				AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
				Bone.transform.DOKill();
				// 小游戏完成了
				_isStartGame = false;
				HideAllDogs();
				// If the bone isn't already in the elf's hand, it is attached there and scaled in
				// from zero.
				if (quanBigElf_Widget.GetBonePos.childCount == 0)
				{
					Bone.transform.SetParent(quanBigElf_Widget.GetBonePos);
					Bone.transform.localScale = Vector3.zero;
					Bone.transform.localPosition = Vector3.zero;
					Bone.transform.localEulerAngles = Vector3.zero;
					Bone.transform.DOScale(Vector3.one, 0.3f).SetLink(Bone);
				}

				// After a 1 s delay the progress bar hides, the elf walks to its end position and
				// the finish callback runs.
				ChineseCharacterUtility.Invoke(RefSObject, () =>
				 {
					 AppCore.Facade.SendNotification("interactionstepcmds_hide_normal_progress_without_icon");
					 quanBigElf_Widget.MoveToEndPos(() =>
					 {
						 _finishCallBack?.Invoke();
					 });
				 }, 1);
			}
			else
			{
				if (_boneIndex >= _throwBoneTime.Count)
				{ // 最后掉落的骨头没接到
					Bone.transform.DOKill();
					ResetGame();
				}
			}
		}

		/// <summary>
		/// Plays Happy, then switches to Speak after time seconds.
		/// </summary>
		public void ShowHappyEnd(float time)
		{
			quanBigElf_Widget.SetAnim("Happy");
			ChineseCharacterUtility.Invoke(RefSObject, () =>
			{
				quanBigElf_Widget.SetAnim("Speak");
			}, time);
		}

		/// <summary>
		/// Shrinks each dog to zero scale over 0.2 s.
		/// </summary>
		private void HideAllDogs()
		{
			for (int i = 0; i < _dogItems.Length; i++)
			{
				_dogItems[i].transform.DOScale(0f, 0.2f).SetLink(_dogItems[i].gameObject);
			}
		}

		/// <summary>
		/// 显示接到骨头特效
		/// </summary>
		private void ShowGetBoneEF()
		{
			App.Main.EffectManager.PlayHolders("接骨头成功反馈效果", Bone);
			Audio.Sound.Play("z_0x72ac.seg/audio/sound/sfxcgxzquan09602.ogg", false);
		}

		private void SetDogJump(int index)
		{
			_dogItems[index].SetAnim("GetBone");
		}

		/// <summary>
		/// 加载汉字特效
		/// </summary>
		private void LoadCharacterEffect(string character)
		{
			CharacterEffect.SetActive(true);
			GameObject prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
			_characterEffect = GameObject.Instantiate(prefab, CharacterEffect.transform);
			CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
			characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
			characterEffectWidget.SetFaceColor(ColorType.粉色);
			characterEffectWidget.SetOutLineColor(Color.white);
			_characterEffect.SetActive(false);
		}

		/// <summary>
		/// 拿到骨头飞行完后播放特效
		/// </summary>
		private void PlayCharacterEFandAudio()
		{
			AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
			// Turning it off and back on restarts the effect on every catch.
			_characterEffect.SetActive(false);
			_characterEffect.SetActive(true);
		}

		/// <summary>
		/// If this game's music is still playing when the widget is disabled, the default
		/// background music is requested instead.
		/// </summary>
		public void OnDisable()
		{
			IAudioPlaybackInfo info = Audio.Bgm.GetInfo("z_0x72ac.seg/audio/bgmxz009.ogg");
			if (info != null && info.IsPlaying)
			{
				AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
			}
		}

		public GameObject CameraPoint { get; private set; }
		public GameObject Dog { get; private set; }
		public GameObject Dog1 { get; private set; }
		public GameObject Dog2 { get; private set; }
		public GameObject BigElf { get; private set; }
		public Transform EndSpeakPos { get; private set; }
		public GameObject CameraPos { get; private set; }
		public GameObject Bone { get; private set; }
		public GameObject BoneOriPos { get; private set; }
		public GameObject BoneHighPos0 { get; private set; }
		public GameObject BoneHighPos1 { get; private set; }
		public GameObject BoneHighPos2 { get; private set; }
		public GameObject UnGetBonePos { get; private set; }
		public GameObject UnGetBonePos1 { get; private set; }
		public GameObject CharacterEffect { get; private set; }

		protected Interaction_0x72ac_Widget(Transform transform) : base(transform) { }

		/// <summary>
		/// Resolves the scene objects by path under this transform; Initialize reads them to build
		/// its arrays.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			CameraPoint = BaseView.FindObject("CameraPoint", transform);
			Dog = BaseView.FindObject("PageItems/汉字犬", transform);
			Dog1 = BaseView.FindObject("PageItems/汉字犬 (1)", transform);
			Dog2 = BaseView.FindObject("PageItems/汉字犬 (2)", transform);
			BigElf = BaseView.FindObject("PageItems/大精灵 (1)", transform);
			CharacterEffect = BaseView.FindObject("PageItems/大精灵 (1)/CharacterEffect", transform);
			CameraPos = BaseView.FindObject("犬_小游戏/CameraPos", transform);
			Bone = BaseView.FindObject("犬_小游戏/狗骨头", transform);
			BoneOriPos = BaseView.FindObject("犬_小游戏/最高点集合/BoneOriPos", transform);
			BoneHighPos0 = BaseView.FindObject("犬_小游戏/最高点集合/BoneHighPos0", transform);
			BoneHighPos1 = BaseView.FindObject("犬_小游戏/最高点集合/BoneHighPos1", transform);
			BoneHighPos2 = BaseView.FindObject("犬_小游戏/最高点集合/BoneHighPos2", transform);
			UnGetBonePos = BaseView.FindObject("犬_小游戏/UnGetBonePos", transform);
			UnGetBonePos1 = BaseView.FindObject("犬_小游戏/UnGetBonePos1", transform);
			EndSpeakPos = BaseView.FindObject("犬_小游戏/LastElfPos", transform).transform;
		}

		/// <summary>
		/// Prefab path of this game.
		/// </summary>
		public const string AB = "z_0x72ac.seg/prefab/interaction_0x72ac.prefab";
	}

	/// <summary>
	/// Wraps the big elf: its animator states, the relay of trigger events from its cube, and the
	/// final walk. FindOutside must run before Init, because Init subscribes to TriggerCube.
	/// </summary>
	public class QuanBigElf_Widget : BaseWidgetWithSObject
	{
		public Transform GuideTF { get; private set; }
		public Transform GetBonePos { get; private set; }
		public GameObject TriggerCube { get; private set; }

		Action<Collider> _triggerEnterAction;
		Action<Collider> _triggerExitAction;
		Animator _anim;
		Transform _endSpeakPos;

		protected QuanBigElf_Widget(Transform transform) : base(transform) { }
		protected override void InitFinder()
		{
			base.InitFinder();
		}

		public void FindOutside(Transform outParent)
		{
			TriggerCube =
				BaseView.FindObject("汉字新字教学@大精灵_NOani_0/dajl_01/dajl_02/dajl_03/Cube", outParent);
			GuideTF = BaseView.FindObject("汉字新字教学@大精灵_NOani_0/dajl_01/dajl_02/dajl_03", outParent).transform;
			GetBonePos =
				BaseView.FindObject("汉字新字教学@大精灵_NOani_0/dajl_01/dajl_02/dajl_03/dajl_21/dajl_22/GetBonePos",
					outParent).transform;
		}

		/// <summary>
		/// Takes the Animator from the first child; SetAnim and ResetAllAnim depend on it.
		/// </summary>
		public void Init(Transform endSpeakPos)
		{
			_endSpeakPos = endSpeakPos;
			_anim = transform.GetChild(0).GetComponent<Animator>();
			base.Initialize();
			TriggerCube.HandleOnTriggerEnterEvent(OnTriggerEnterEvent);
			TriggerCube.HandleOnTriggerExitEvent(OnTriggerExitEvent);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			TriggerCube.UnHandleOnTriggerEnterEvent(OnTriggerEnterEvent);
			TriggerCube.UnHandleOnTriggerExitEvent(OnTriggerExitEvent);
		}

		public void SetTriggerEvent(Action<Collider> enter, Action<Collider> exit)
		{
			_triggerEnterAction = enter;
			_triggerExitAction = exit;
		}

		/// <summary>
		/// Trigger events arrive as object; anything that isn't a Collider reaches the handler as
		/// null.
		/// </summary>
		void OnTriggerEnterEvent(object other)
		{
			Collider col = other as Collider;
			_triggerEnterAction?.Invoke(col);
		}

		void OnTriggerExitEvent(object other)
		{
			Collider col = other as Collider;
			_triggerExitAction?.Invoke(col);
		}

		/// <summary>
		/// 跑向终点
		/// </summary>
		/// <param name="callback"></param>
		public void MoveToEndPos(TweenCallback callback)
		{
			SetAnim("Walk");
			transform.DOLocalRotate(new Vector3(0, 65, 0), 0.2f).SetLink(gameObject).OnComplete(() =>
			{
				transform.DOMove(_endSpeakPos.position, 0.4f).SetLink(gameObject).OnComplete(() =>
				{
					SetAnim("Idle");
					transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).SetLink(gameObject).OnComplete(() =>
					{
						callback?.Invoke();
					});
				});
			});
		}

		/// <summary>
		/// Goes idle, then after time seconds shrinks the model child to zero.
		/// </summary>
		public void StopSpeakAndHide(float time = 0.2f)
		{
			SetAnim("Idle");
			ChineseCharacterUtility.Invoke(RefSObject, () =>
			{
				ShowDisappearEF();
			}, time);
		}

		/// <summary>
		/// Clears the six known flags first, so among them only the named one is set.
		/// </summary>
		public void SetAnim(string actName)
		{
			ResetAllAnim();
			_anim.SetBool(actName, true);
		}

		public void ResetAllAnim()
		{
			_anim.SetBool("Idle", false);
			_anim.SetBool("Speak", false);
			_anim.SetBool("Walk", false);
			_anim.SetBool("Happy", false);
			_anim.SetBool("GetBone", false);
			_anim.SetBool("Smash", false);
		}

		public void ShowDisappearEF()
		{
			transform.GetChild(0).DOScale(0, 0.3f).SetLink(gameObject);
		}

		public void ShowVertigoEF()
		{
		}
	}
}
