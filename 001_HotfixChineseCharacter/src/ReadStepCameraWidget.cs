/*
 * Runs a camera-themed reading interaction. A character and a hand-held camera scale in and play
 * an intro voice. On success they turn aside, take a "photo", and then either show an animated
 * feedback prop or a character card under PhotoCard. InitFinder and Init look up the scene
 * children, the three animators and the read-step proxy, and set up the tail effect. PlayStart
 * keeps its intro coroutine in _cor, and AfterHidePanel keeps the success coroutine in _successCor
 * while returning how many seconds the success show needs. The async ShowCardOut and
 * ShowFeedbackItem continue after that coroutine. Stop, Skip and OnDispose cancel both coroutines
 * and send the card reset notification.
 */
using App.Main.Effects;
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using System.Linq;
using static XPI.Aud;
using DG.Tweening;
using UnityEngine.UI;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Widgets
	/// </summary>
	public class ReadStepCameraWidget : CharacterLearning.ReadStep.ReadInteractionBase
	{
		/// <summary>
		/// Widgets AB包路径
		/// </summary>
		public const string AB = "readstepcamera.seg/prefab/readstepcamera.prefab";
		/// <summary>
		/// FarCameraPoint组件
		/// </summary>
		public GameObject FarCameraPoint { get; private set; }
		/// <summary>
		/// PageItem组件
		/// </summary>
		public GameObject PageItem { get; private set; }
		/// <summary>
		/// Character组件
		/// </summary>
		public GameObject Character { get; private set; }
		/// <summary>
		/// Camera组件
		/// </summary>
		public GameObject HandCamera { get; private set; }
		/// <summary>
		/// PhotoCard组件
		/// </summary>
		public GameObject PhotoCard { get; private set; }
		
		/// <summary>
		/// Holds the intro coroutine started by PlayStart; _successCor holds the one started by
		/// AfterHidePanel, and both are removed in Stop, Skip and OnDispose.
		/// </summary>
		private CoroutineID _cor;
		private CoroutineID _successCor;
		private Animator _faceAnimator;
		private Animator _bodyAnimator;
		private Animator _handCamAnimator;
		private ReadStepProxy _readStepProxy;
		/// <summary>
		/// Assigned in AfterHidePanel just after SuccessShowAction starts; the coroutine reads it
		/// only after its 1 second wait, so the later assignment still arrives in time.
		/// </summary>
		private string _feedbackPath;
		/// <summary>
		/// Keys are matched as substrings of a spawned prop's object name; PlayPropSound plays the
		/// value of the first key it finds.
		/// </summary>
		private static readonly Dictionary<string, string> _propSoundMap = new Dictionary<string, string>
		{
			{ "小猫", "readstepcamera.seg/audio/sound/sfxcgdu56.ogg" },
			{ "小狗", "readstepcamera.seg/audio/sound/sfxcgdu55.ogg" },
			{ "西瓜", "readstepcamera.seg/audio/sound/sfxcgdu57.ogg" },
			{ "飞机", "readstepcamera.seg/audio/sound/sfxcgdu58.ogg" }
		};


		/// <summary>
		/// Lookups run relative to this.transform, and the tail path uses the first five children
		/// of the "path" object; GetChild throws if that object has fewer than five children.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			this.FarCameraPoint = BaseView.FindObject("远机位", this.transform);
			this.PageItem = BaseView.FindObject("书页内容", this.transform);
			this.Character = BaseView.FindObject("Character", this.transform);
			this.HandCamera = BaseView.FindObject("Camera", this.transform);
			this.PhotoCard = BaseView.FindObject("PhotoCard", this.transform);
			tailEffectMovePath = new Transform[5];
			for (int i = 0; i < 5; i++)
			{
				tailEffectMovePath[i] = BaseView.FindObject("path", this.transform).transform.GetChild(i);
			}
			pageItem = BaseView.FindObject("书页内容", this.transform);
			infoDic = new Dictionary<int, CharacterLearning.PageItemInfo>();
			// Entries 0 and 1 get the same placement: centered and shown by scaling.
			infoDic.Add(0, new CharacterLearning.PageItemInfo() { side = CharacterLearning.PageItemSide.中间, showType = CharacterLearning.PageItemShowType.缩放 });
			infoDic.Add(1, new CharacterLearning.PageItemInfo() { side = CharacterLearning.PageItemSide.中间, showType = CharacterLearning.PageItemShowType.缩放 });

			// The tail effect ends at the hand camera, shifted by the offset set in Init.
			tailMoveLastPoint = new Transform[1];
			tailMoveLastPoint[0] = this.HandCamera.transform;
		}


		protected ReadStepCameraWidget(Transform transform) : base(transform)
		{
		}

		public override void Init(GameObject[] gotoShowSpriteEffectObjs = null)
		{
			base.Init(gotoShowSpriteEffectObjs);
			// The shadow stays hidden until StartCor shows it along with the scale-in.
			_shadow.gameObject.SetActive(false);
			_bodyAnimator = BaseView.FindObject("汉字@新多宝_日常服_NOani_0", Character.transform).GetComponent<Animator>();
			_faceAnimator = BaseView.FindObject("汉字@新多宝_NOani_0", Character.transform).GetComponent<Animator>();
			_handCamAnimator = BaseView.FindObject("汉字@跟读照相机_照相机_NOani_0", HandCamera.transform).GetComponent<Animator>();
			_readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");

			// Tail settings: one shared tail effect, a one-element splitPoint, no tail feedback, a
			// 0.9 second move, and an end point offset (-0.5, 1, 0) from the camera.
			this.singleCommonTailEffect = true;
			this.splitPoint = new int[1];
			isNeedTailFeedBack = false;
			_tailMoveTime = 0.9f;
			_tailEffectLastPointOffset = new Vector3(-0.5f, 1f, 0);
		}



		public override void PlayStart(Action cb)
		{
			base.PlayStart(cb);
			// The id is kept so Stop, Skip or OnDispose can cancel the intro part way through.
			_cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
		}

		private System.Collections.IEnumerator StartCor(Action callBack)
		{
			// Both scale-ins last 0.3 seconds, and the 0.5 second wait below lets them finish
			// before the talk triggers.
			Character.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetLink(Character);
			HandCamera.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetLink(HandCamera);
			_shadow.gameObject.SetActive(true);
			yield return Coro.Wait(0.5f);
			_faceAnimator.SetTrigger("talk");
			_bodyAnimator.SetTrigger("talk");
			_handCamAnimator.SetTrigger("talk");

			// The first time, the long intro voice plays and the flag is set only after it ends,
			// so an intro stopped early leaves the flag unset and plays again next time.
			if (!AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsFirstReadStepCamera)
			{
				yield return Coro.Wait(Audio.Voice.Play("readstepcamera.seg/audio/voice/vxzty1701.ogg").Length);
				AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsFirstReadStepCamera = true;
			}
			else
			{
				var voiceName = "readstepcamera.seg/audio/voice/vxzty1705.ogg";
				// Later runs use one voice for ReadCharacterIndex 0 and another, from the readstep
				// segment, for any higher index.
				if (_readStepProxy.ReadCharacterIndex > 0)
				{
					voiceName = "readstep.seg/audio/voice/vxzty1504.ogg";
				}
				yield return Coro.Wait(Audio.Voice.Play(voiceName).Length);
			}
			// The callback fires only after the voice length has passed and the animators are back
			// to idle.
			_faceAnimator.SetTrigger("idle");
			_bodyAnimator.SetTrigger("idle");
			_handCamAnimator.SetTrigger("idle");
			callBack?.Invoke();
		}

		/// <summary>
		/// Returns the seconds the success show is given. The base is 5, and a prop path adds its
		/// own time, so a path containing "小狗" gives 9.2. A path with several keys adds each
		/// amount, and when isFillFeedbackProp is true the result stays 5.
		/// </summary>
		public override float AfterHidePanel()
		{
			var cor = 5f;
			// A running success coroutine is removed first, so only one success show runs at a
			// time.
			if (_successCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_successCor);
			}
			_successCor = ChineseCharacterUtility.StartCor(RefSObject, SuccessShowAction());
			if (!isFillFeedbackProp)
			{
				_feedbackPath = _readStepProxy.GetFeedbackPathByType();
				if (_feedbackPath.Contains("飞机"))
				{
					cor += 3.6f;
				}
				if (_feedbackPath.Contains("小猫"))
				{
					cor += 3f;
				}
				if (_feedbackPath.Contains("小狗"))
				{
					cor += 4.2f;
				}
			}

			return cor;
		}

		/// <summary>
		/// Both objects tween to (-0.135, 0, 0.975) and -45 degrees over 0.5 seconds. The
		/// HandCamera tweens are linked to Character, so they end with Character's object.
		/// </summary>
		private System.Collections.IEnumerator SuccessShowAction()
		{
			EffectPlayer.Play("能量注入反馈特效");
			Audio.Voice.Play("readstepcamera.seg/audio/sound/sfxcgdu025.ogg");
			Character.transform.DOMove(new Vector3(-0.135f, 0, 0.975f), 0.5f).SetLink(Character);
			HandCamera.transform.DOMove(new Vector3(-0.135f, 0, 0.975f), 0.5f).SetLink(Character);
			Character.transform.DORotate(new Vector3(0, -45, 0), 0.5f).SetLink(Character);
			HandCamera.transform.DORotate(new Vector3(0, -45, 0), 0.5f).SetLink(Character);
			_faceAnimator.SetTrigger("photo");
			_bodyAnimator.SetTrigger("photo");
			_handCamAnimator.SetTrigger("photo");
			yield return Coro.Wait(1f);
			EffectPlayer.Play("照相机光束效果");
			Audio.Voice.Play("readstepcamera.seg/audio/sound/sfxcgdu025.ogg");

			string path = string.Empty;

			// In the prop branch, ShowFeedbackItem is fired without waiting and the coroutine
			// ends. In the card branch, ShowCardOut is async void, so its loading overlaps the 1.5
			// second wait before the return move.
			if (!isFillFeedbackProp)
			{
				path = _feedbackPath;
				ShowFeedbackItem(path).Forget();
			}
			else
			{
				path = _readStepProxy.GetCharacterModel();
				ShowCardOut(path);
				yield return Coro.Wait(1.5f);
				Character.transform.DOMove(Vector3.zero, 0.5f).SetLink(Character);
				HandCamera.transform.DOMove(Vector3.zero, 0.5f).SetLink(Character);
				Character.transform.DORotate(Vector3.zero, 0.5f).SetLink(Character);
				HandCamera.transform.DORotate(Vector3.zero, 0.5f).SetLink(Character);
				yield return Coro.Wait(0.5f);
				_faceAnimator.SetTrigger("happy");
				_bodyAnimator.SetTrigger("happy");
				_handCamAnimator.SetTrigger("happy");
				_soundList.Add(Audio.Sound.Play("readstepcamera.seg/audio/sound/sfxcgdu027.ogg"));
			}
		}

		/// <summary>
		/// A name matching no key plays nothing; a played sound goes into _soundList.
		/// </summary>
		private void PlayPropSound(Transform tr)
		{
			foreach (KeyValuePair<string, string> prop in _propSoundMap)
			{
				if (tr.name.Contains(prop.Key))
				{
					_soundList.Add(Audio.Sound.Play(prop.Value));
					return;
				}
			}
		}

		/// <summary>
		/// Starts the sad reaction at once and reports 2.5 seconds as its length.
		/// </summary>
		public override float PlayBadFeedback()
		{
			FailActionShow();
			return 2.5f;
		}

		private void FailActionShow()
		{
			_faceAnimator.SetTrigger("sad");
			_bodyAnimator.SetTrigger("sad");
			_handCamAnimator.SetTrigger("sad");
			_soundList.Add(Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu015.ogg"));
			Audio.Voice.Play("readstepcamera.seg/audio/voice/vxzty1704.ogg");
		}

		/// <summary>
		/// Takes a snapshot of _cardShowId and checks IsCardShowOver after every await, so an ended
		/// or newer card show stops this one. The card fades in under PhotoCard, the card window
		/// opens, and the card commands reinit, show at the card's position, and then read and
		/// scale for the term voice's length.
		/// </summary>
		async void ShowCardOut(string path)
		{
			int showId = _cardShowId;
			var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
			if (IsCardShowOver(showId))
				return;

			var go = GameObject.Instantiate(res.Result);
			go.transform.SetParent(PhotoCard.transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			// Only the first material of the first child's MeshRenderer fades; its alpha is set to
			// 0 first so the fade starts from transparent.
			var material = go.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0];
			material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
			material.DOFade(1f, 0.5f).SetLink(go);
			Audio.Voice.Play("readstepcamera.seg/audio/sound/sfxcgdu026.ogg");

			await AppCore.UI.ShowAsync(CharacterLearning.UIs.WndCharacterCards);
			if (IsCardShowOver(showId))
				return;

			// On cancellation of Token the delay returns instead of throwing, and the check below
			// then decides whether to stop.
			await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
			if (IsCardShowOver(showId))
				return;

			AppCore.Facade.SendNotification("writestepcmds_reinit_cards", _readStepProxy.Character, CharacterLearning.LearningState.读);
			// CardPos goes from scene camera world space to screen space and then to UI camera
			// world space, so the UI cards appear over the 3D card.
			var pos = AppCore.Facade.GetProxy<CharacterLearning.SceneCameraProxy>("SceneCameraProxy").SceneCamera.WorldToScreenPoint(go.transform.Find("CardPos").position);
			var worldPos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
			AppCore.Facade.SendNotification("writestepcmds_show_cards", worldPos);

			var audio = await AppCore.Res.LoadAsync<AudioClip>(_readStepProxy.GetTermAudioName(), Token);
			if (IsCardShowOver(showId))
				return;

			await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token).SuppressCancellationThrow();
			if (IsCardShowOver(showId))
				return;
			AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards", Audio.Voice.Play(audio.Result.name, audio.Result).Length);
		}

		/// <summary>
		/// After each await it stops if the widget is disposed or its gameObject is null. The
		/// prop's animators are frozen at speed 0 while it scales in over 0.5 seconds, then resume
		/// after 0.6 seconds.
		/// </summary>
		async UniTaskVoid ShowFeedbackItem(string path)
		{
			var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
			if (IsDisposed || null == gameObject)
				return;

			var go = GameObject.Instantiate(res.Result);
			go.transform.SetParent(PhotoCard.transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;

			Animator animator1 = null;
			Animator animator2 = null;
			animator1 = go.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
			// The dog prefab drives two animators on its first two children; the other props use
			// the first child's first child.
			if (go.transform.name.Contains("小狗"))
			{
				animator1 = go.transform.GetChild(0).GetComponent<Animator>();
				animator2 = go.transform.GetChild(1).GetComponent<Animator>();
				animator2.speed = 0;
			}

			animator1.speed = 0;

			go.transform.DOScale(1, 0.5f).SetLink(go);

			await UniTask.DelaySeconds(0.6f, cancellationToken: Token).SuppressCancellationThrow();
			if (IsDisposed || null == gameObject)
				return;

			animator1.speed = 1;
			// The cat's sound waits 0.6 seconds and the other sounds play at once; the call is
			// linked to the prop so it dies with it.
			DOVirtual.DelayedCall(go.transform.name.Contains("小猫") ? 0.6f : 0, () => PlayPropSound(go.transform)).SetLink(go.gameObject);

			if (animator2 != null)
			{
				animator2.speed = 1;
			}

			// Hold time before the return move: 1.2 by default, 4.1 for the plane (which also
			// plays its flight effect), 3 for the cat and 4.2 for the dog. A later match overrides
			// an earlier one.
			var delayTime = 1.2f;
			if (go.transform.name.Contains("飞机"))
			{
				delayTime = 4.1f;
				go.transform.Find("EffectPlayer").GetComponent<EffectPlayer>().Play("飞机飞行特效");
			}
			if (go.transform.name.Contains("小猫"))
			{
				delayTime = 3f;
			}
			if (go.transform.name.Contains("小狗"))
			{
				delayTime = 4.2f;
			}
			await UniTask.DelaySeconds(delayTime, cancellationToken: Token).SuppressCancellationThrow();
			if (IsDisposed || null == gameObject)
				return;

			Character.transform.DOMove(Vector3.zero, 0.5f).SetLink(Character);
			HandCamera.transform.DOMove(Vector3.zero, 0.5f).SetLink(Character);
			Character.transform.DORotate(Vector3.zero, 0.5f).SetLink(Character);
			HandCamera.transform.DORotate(Vector3.zero, 0.5f).SetLink(Character);

			await UniTask.DelaySeconds(0.6f, cancellationToken: Token).SuppressCancellationThrow();
			if (IsDisposed || null == gameObject)
				return;

			_faceAnimator.SetTrigger("happy");
			_bodyAnimator.SetTrigger("happy");
			_handCamAnimator.SetTrigger("happy");
			Audio.Voice.Play("readstepcamera.seg/audio/voice/vxzty1706.ogg");
		}

		public override float PlayEndVoice()
		{
			// Adds nothing; it returns the base end-voice duration.
			return base.PlayEndVoice();
		}

		public override void Stop()
		{
			// After the base stop, both coroutines are cancelled and the card commands are told to
			// stop and reset.
			base.Stop();
			if (_cor != null)
			{
				ChineseCharacterUtility.RemoveCor(_cor);
			}
			if (_successCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_successCor);
			}
			AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
		}

		public override void Skip()
		{
			// Same cleanup as Stop, after the base skip.
			base.Skip();
			if (_cor != null)
			{
				ChineseCharacterUtility.RemoveCor(_cor);
			}
			if (_successCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_successCor);
			}
			AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (_cor != null)
			{
				ChineseCharacterUtility.RemoveCor(_cor);
			}
			if (_successCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_successCor);
			}

			// Unlike Stop and Skip, this tolerates a null Facade.
			AppCore.Facade?.SendNotification("writestepcmds_stop_and_reset_cards");
		}
	}
}
