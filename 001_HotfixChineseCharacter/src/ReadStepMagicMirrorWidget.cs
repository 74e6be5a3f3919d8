/*
 * Runs a read-step interaction in which a mirror on stage reveals either a character card or a
 * feedback prop. PlayStart moves the scene camera, scales in the mirror, sprite and character,
 * plays an intro voice and then invokes the caller's callback. AfterHidePanel picks one of two
 * mirror-wiping animations, starts the reveal coroutine and returns an estimated duration. The
 * reveal loads a prefab, parents it under the mirror's ShowCard bone and fades the mirror mesh
 * out, then either drives the card UI through notifications or plays the prop's effects and
 * sounds. Stop, Skip and OnDispose remove both stored coroutines and send a card reset
 * notification.
 */
using XPI;
#pragma warning disable 1591, 8669

namespace Hotfix.ChineseCharacter
{
	using DG.Tweening; using System; using TMPro; using Debug = UnityEngine.Debug; using Color = UnityEngine.Color; using Vector3 = UnityEngine.Vector3; using Coro = ILRuntime.Redstone.Coro;
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Cysharp.Threading.Tasks;
	using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
	using Effects = App.Main.Effects;
	using CharacterLearning;
	using CharacterLearning.ReadStep;
	public class ReadStepMagicMirrorWidget:ReadInteractionBase
	{
		public GameObject Sprite { get; private set; }
		public GameObject SpriteAnim { get; private set; }
		public Animator SpriteAnim_Animator { get; private set; }

		public GameObject Machine { get; private set; }
		public GameObject ShineEffect { get; private set; }
		public GameObject PhotoCard { get; private set; }
		public GameObject Character { get; private set; }

		public GameObject FarCameraPoint { get; private set; }


		private ReadStepProxy _readStepProxy;

		/// <summary>
		/// Fade duration of the mirror mesh and delay before that fade starts; both are overwritten
		/// in AfterHidePanel to match the chosen wipe animation.
		/// </summary>
		private float _dragTime = 1.0f;
		private float _startTime = 1.0f;
		/// <summary>
		/// Handles for the intro and reveal coroutines, kept so they can be removed on stop, skip,
		/// dispose or a repeated reveal.
		/// </summary>
		private CoroutineID _cor;
		private CoroutineID _successCor;

	

		private Animator _duoBaoAnim;
		private Animator _duoBaoClothesAnim;
		private Animator _diDaAnim;
		private Animator _mirrorAnim;

		/// <summary>
		/// Wipe animation chosen in AfterHidePanel and played and measured later in ShowCardOut.
		/// </summary>
		private string _mirrorAnimName;

		private Effects.EffectPlayer _effectPlayer;

		/// <summary>
		/// Prop prefab path cached by AfterHidePanel only when no card is shown; SuccessShowAction
		/// loads it.
		/// </summary>
		private string _feedbackPath;

		public  const string AB = "readstepmagicmirror.seg/prefab/readstepmagicmirror.prefab";
		
		public override void Init(GameObject[] gotoShowSpriteEffectObjs = null)
		{
			base.Init(gotoShowSpriteEffectObjs);
			_readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");
			// Body and clothes models get the same state names through SetCharacterAnim so they
			// stay in step.
			_duoBaoAnim = Character.transform.Find("汉字@新多宝_NOani_0").GetComponent<Animator>();
			_duoBaoClothesAnim = Character.transform.Find("汉字@新多宝_日常服_NOani_0").GetComponent<Animator>();
			_diDaAnim = SpriteAnim_Animator;
			_mirrorAnim = Machine.transform.GetChild(0).GetComponent<Animator>();
			isNeedTailFeedBack = false;
			singleCommonTailEffect = true;
			_tailMoveTime = 1.0f;
			_tailEffectLastPointOffset = new Vector3(-0.5f, 0, 0);
             
			splitPoint = new int[1];

			_effectPlayer = transform.Find("EffectPlayer").GetComponent<Effects.EffectPlayer>();
		}
		  
		public override void PlayStart(Action cb)
		{
			base.PlayStart(cb);
			_cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
		}

		private IEnumerator StartCor(Action callBack)
		{
			// The camera move takes 0.4 s, matching the wait below, so the objects scale in after
			// it arrives.
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point",FarCameraPoint.transform,0.4f);
			yield return Coro.Wait(0.4f);
            Machine.transform.DOScale(1.0f, 0.2f).SetEase(Ease.OutBack).SetLink(Machine);
            yield return Coro.Wait(0.3f);
            Sprite.transform.DOScale(1.0f, 0.2f).SetEase(Ease.OutBack).SetLink(Sprite);
            Character.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack).SetLink(Character);
            yield return Coro.Wait(0.3f);
            SetCharacterAnim("多宝_魔镜互动_说话");

            string readVoice = string.Empty;
			// The flag is set before the first-time voice plays, so an interrupted first run still
			// counts as seen; later runs use the second clip, or the third when ReadCharacterIndex
			// is above zero.
			if (!AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsFirstReadStepMagicMirror)
			{
				AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsFirstReadStepMagicMirror = true;
				readVoice = "readstepmagicmirror.seg/audio/voice/vxzty2301.ogg";
			}
			else
			{
				readVoice = "readstepmagicmirror.seg/audio/voice/vxzty2302.ogg";
				if (_readStepProxy.ReadCharacterIndex > 0)
				{
					readVoice = "readstep.seg/audio/voice/vxzty1504.ogg";
				}
			}

			// Waits the full voice length before returning to idle.
			yield return Coro.Wait(Audio.Voice.Play(readVoice).Length);
			SetCharacterAnim("多宝_通用_待机");
			yield return Coro.Wait(1.0f);
			// The callback fires after the voice plus one second, and looping animations start
			// afterwards.
			callBack?.Invoke();
			_diDaAnim.CrossFadeInFixedTime("小滴答_魔镜_期待_2循环",0.2f);
			SetCharacterAnim("多宝_开场表现_2循环");
		}

		public override float AfterHidePanel()
		{
			float time = 3.0f;
			// Removes a reveal that is still running so two reveals never overlap.
			if (_successCor != null) ChineseCharacterUtility.RemoveCor(_successCor);
			if (!isFillFeedbackProp)
			{
				_feedbackPath = _readStepProxy.GetFeedbackPathByType();
				// Worked totals: a prop path without either name with the regular wipe gives 3 +
				// 0.5 + 3 = 6.5 s; a goldfish path with the hard wipe gives 3 + 1.8 + 4 = 8.8 s; a
				// card with the regular wipe gives 3 + 3 = 6 s.
				if (!_feedbackPath.Contains("金鱼") && !_feedbackPath.Contains("喷火龙"))
				{
					time += 0.5F;
				}
				else
				{
					time += 1.8f;
				}
			}
			// A draw above 0.2 picks the regular wipe, so it is chosen about 80% of the time.
			_mirrorAnimName = UnityEngine.Random.Range(0f, 1f) > 0.2f ? "魔镜_魔镜互动_常规擦镜子" : "魔镜_魔镜互动_用力擦镜子";
			_dragTime = _mirrorAnimName == "魔镜_魔镜互动_常规擦镜子" ? 1.6F :1.8F;
			_startTime = _mirrorAnimName == "魔镜_魔镜互动_常规擦镜子" ?1.6f :2.5F;
			// Fixed estimate used only for the returned time; ShowCardOut reads the real clip
			// length from the Animator.
			var animLength = _mirrorAnimName == "魔镜_魔镜互动_常规擦镜子" ? 3 : 4;
			time +=  animLength;
			_successCor = ChineseCharacterUtility.StartCor(RefSObject, SuccessShowAction());
			return time;
		}

		private IEnumerator SuccessShowAction()
		{
			_effectPlayer.Play("魔镜反馈特效");
			yield return Coro.Wait(0);
			string argPath = string.Empty;
			if (isFillFeedbackProp)
			{
				 argPath = _readStepProxy.GetCharacterModel();
			}
			else
			{
				argPath =  _feedbackPath;
			}
			ShowCardOut(argPath).Forget();
		}

		//UI跳入运动轨迹是CardPos位置
		private async UniTaskVoid ShowCardOut(string path)
		{
			// The id is captured first and rechecked after every await, so the reveal stops before
			// touching objects once IsCardShowOver reports it finished.
			int showId = _cardShowId;
			var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
			if (IsCardShowOver(showId)) return;
			var item = UnityEngine.Object.Instantiate(res.Result);
			// Kept inactive while being parented and zeroed so it only appears when the wipe
			// animation starts.
			item.SetActive(false);
			item.transform.SetParent(Machine.transform.GetChild(0).Find("pelvis/Spine1/ShowCard"));
			item.transform.localPosition = Vector3.zero;
			item.transform.localEulerAngles = Vector3.zero;
			Animator anim = null;
			if (!isFillFeedbackProp)
			{
				// The prop's own animation is frozen at speed 0 until the mirror has faded, and
				// resumed further down.
				anim = item.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
				if (anim != null)
				{
					anim.speed = 0;
				}
			}

		
			var animLength = ChineseCharacterUtility.GetAnimatorLength(_mirrorAnim, _mirrorAnimName);
			_mirrorAnim.CrossFadeInFixedTime(_mirrorAnimName, 0.1f);
			item.SetActive(true);
			// Example with the regular wipe: the fade begins 1.6 s into the clip and lasts 1.6 s;
			// the next wait is clip length minus 1.6 s, so the card or prop step starts when the
			// clip ends.
			await UniTask.DelaySeconds(_startTime, cancellationToken: Token).SuppressCancellationThrow();
			if (IsCardShowOver(showId)) return;
			//魔镜模型透明度设置为0
			var mirrorRender = Machine.transform.GetChild(0).Find("pelvis/Spine1/汉字主版本_读_魔镜_神奇魔镜02").GetComponent<MeshRenderer>();
			// A property block changes this renderer's color without creating a new material
			// instance.
			var props = new MaterialPropertyBlock();
			mirrorRender.GetPropertyBlock(props);
			props.SetColor("_Color", new UnityEngine.Color(1, 1, 1, 1)); 
			mirrorRender.SetPropertyBlock(props);
			// Tweens alpha from 1 to 0 over _dragTime; SetLink kills the tween when the mirror
			// object is destroyed.
			DOTween.To(() => 1f, x => {
				props.SetColor("_Color", new UnityEngine.Color(1, 1, 1, x)); 
				mirrorRender.SetPropertyBlock(props);
			}, 0f, _dragTime).SetLink(mirrorRender.gameObject);
			await UniTask.DelaySeconds(animLength - _startTime, cancellationToken: Token).SuppressCancellationThrow();
			if (IsCardShowOver(showId)) return;
			if (isFillFeedbackProp)
			{
				await AppCore.UI.ShowAsync(UIs.WndCharacterCards);
				if (IsCardShowOver(showId)) return;
				AppCore.Facade.SendNotification("writestepcmds_reinit_cards", _readStepProxy.Character,LearningState.读);
				
				await UniTask.DelaySeconds(0.5f, cancellationToken: Token).SuppressCancellationThrow();
				if (IsCardShowOver(showId)) return;
			    //动画
			    var worldPosition = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera.WorldToScreenPoint(item.transform.Find("CardPos").position);
			    var pos = AppCore.UI.UICamera.ScreenToWorldPoint(worldPosition);
                AppCore.Facade.SendNotification("writestepcmds_show_cards",pos);
				var audioClip = await AppCore.Res.LoadAsync<AudioClip>(_readStepProxy.GetTermAudioName(), Token);
				if (IsCardShowOver(showId)) return;
			    // The voice length is passed so the card read and scale step matches the audio.
			    AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards",Audio.Voice.Play(audioClip.Result.name, audioClip.Result).Length);

				await UniTask.DelaySeconds(1.0f, cancellationToken: Token).SuppressCancellationThrow();
				if (IsCardShowOver(showId)) return;
			}
			else
			{
				Audio.Voice.Play("readstep.seg/audio/voice/vxzty1304.ogg");
				var effTr =item.transform.Find("EffectPlayer");
				string effStr = string.Empty;
				// The effect is chosen by the instance name; a later match overrides an earlier
				// one and no match leaves the name empty.
				if (item.transform.name.Contains("流星")) effStr = "流星滑落特效";
				if (item.transform.name.Contains("金鱼")) effStr = "吐泡泡特效";
				if (item.transform.name.Contains("喷火龙")) effStr = "喷火特效";

				if (effTr != null)
				{
					effTr.GetComponent<Effects.EffectPlayer>()?.Play(effStr);
				}
				PlayPropSound(item.transform);
				if (anim != null)
				{
					// Unfreezes the prop animation paused when it was spawned.
					anim.speed = 1;
					await UniTask.DelaySeconds(1.0f, cancellationToken: Token).SuppressCancellationThrow();
					if (IsCardShowOver(showId)) return;
					Audio.Voice.Play("readstep.seg/audio/voice/vxzty1304.ogg");
				}
				else
				{
					Audio.Voice.Play("readstep.seg/audio/voice/vxzty1304.ogg");
				}
			}

			SetCharacterAnim("多宝_魔镜互动_开心");
			_diDaAnim.CrossFadeInFixedTime("小滴答_幸运抽奖机_开心",0.2f);
		}

		private void PlayPropSound(Transform tr)
		{
			string clipName = string.Empty;
			if (tr.name.Contains("金鱼")) clipName = "readstepmagicmirror.seg/audio/sound/sfxcgdu53.ogg";
			else if (tr.name.Contains("喷火龙")) clipName = "readstepmagicmirror.seg/audio/sound/sfxcgdu54.ogg";
			if (!string.IsNullOrEmpty(clipName))
			{
				var playInfo = Audio.Sound.Play(clipName);
				// Recorded in the inherited _soundList; names matching neither case play nothing.
				_soundList.Add(playInfo);
			}
		}

		/// <summary>
		/// Both character Animators blend into the state over 0.2 s.
		/// </summary>
		private void SetCharacterAnim(string animName)
		{
			_duoBaoAnim.CrossFadeInFixedTime(animName, 0.2f);
			_duoBaoClothesAnim.CrossFadeInFixedTime(animName, 0.2f);
		}

		/// <summary>
		/// Reports a fixed 2 s for the failure feedback.
		/// </summary>
		public override float PlayBadFeedback()
		{
			FailActionShow();
			return 2.0F;
		}

		private void FailActionShow()
		{
		}

		public override float PlayEndVoice()
		{
			return  base.PlayEndVoice();
		}

		
		/// <summary>
		/// Stop, Skip and OnDispose share the same cleanup; OnDispose guards the Facade with a null
		/// check before notifying.
		/// </summary>
		public override void Stop()
		{
			base.Stop();
			if (_cor != null) ChineseCharacterUtility.RemoveCor(_cor);
			if (_successCor != null) ChineseCharacterUtility.RemoveCor(_successCor);
			AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
		}

		public override void Skip()
		{
			base.Skip();
			if (_cor != null) ChineseCharacterUtility.RemoveCor(_cor);
			if (_successCor != null) ChineseCharacterUtility.RemoveCor(_successCor);
			AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (_cor != null) ChineseCharacterUtility.RemoveCor(_cor);
			if (_successCor != null) ChineseCharacterUtility.RemoveCor(_successCor);
			AppCore.Facade?.SendNotification("writestepcmds_stop_and_reset_cards");
		}

		#region Finder
		protected ReadStepMagicMirrorWidget(Transform transform) : base(transform) {}
	
		protected override void InitFinder()
		{
			base.InitFinder();

			Sprite = BaseView.FindObject("Sprite", transform);
			SpriteAnim = BaseView.FindObject("Sprite/太一_NOani_0", transform);
			SpriteAnim_Animator = SpriteAnim.GetComponent<Animator>();

			Machine = BaseView.FindObject("Mirror", transform);
			ShineEffect = BaseView.FindObject("Mirror/ShineEffect", transform);
			PhotoCard = BaseView.FindObject("PhotoCard", transform);
			Character = BaseView.FindObject("Character", transform);
			
			FarCameraPoint = BaseView.FindObject("FarCam", transform);
			pageItem = BaseView.FindObject("书页内容", transform);
			// Each page child gets a centered scale-in entry staggered by index, so child 3 starts
			// after 0.15 s.
			infoDic = new Dictionary<int, PageItemInfo>();
			for (int i = 0; i < pageItem.transform.childCount; i++)
			{
				infoDic.Add(i,new PageItemInfo()
				{
					side = PageItemSide.中间,
					showType = PageItemShowType.缩放,
					showDelay = i * 0.05f
				});
			}
			
			// Takes the first five children of "path" as the tail effect route; GetChild throws if
			// "path" has fewer than five.
			tailEffectMovePath = new Transform[5];
			for (int i = 0; i < 5; i++)
			{
				tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
			}
			
		}
		#endregion

    }
}
