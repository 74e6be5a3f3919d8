/*
 * Controls one clickable stone. Init grows it to scale 1 over 0.4 seconds and routes pointer-down
 * to ClickStone. ClickStone disables the collider, reports stoneNum through the callback, restarts
 * the break effect, hides the first child, hides the whole stone after 0.5 seconds, and stops the
 * hint loop. Hint builds, once, an endlessly looping sequence: a sound, a short wiggle about Y,
 * then a three-second pause. Later calls resume it, or kill it once the stone has been clicked.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using App.Main;
using Babybus.Evo.Gestures;
using UnityEngine;
using XPI;
using Debug = UnityEngine.Debug;

namespace  Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    public class StoneController026:BaseWidgetWithSObject
	{
		#region 组件

		public GameObject DestroyEffect { get; private set; }
		public BoxCollider Col { get; private set; }

		#endregion
		
		#region 参数

		public int stoneNum;
		private Sequence _s;
		private Transform _hintTrans;
		private System.Action<int> _hitCallBack;
		private Vector3 _reviseVec3 = new Vector3(0, 0.3f, 0);
		public bool isClick;
		private bool _isPlayAudio = true;
		private float _hintInterval = 3f;
		
		#endregion

		protected StoneController026(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			DestroyEffect = FindObject("石头破碎效果", transform);
			Col = gameObject.GetComponent<BoxCollider>();
		}
		
		/// <summary>
		/// Returns this so the call can be chained before Init.
		/// </summary>
		public StoneController026 SetStoneNum(int num)
		{
			stoneNum = num;
			return this;
		}

		public void Init(System.Action<int> hitCallBack)
		{
			_hintTrans = transform;
			_hintTrans.DOScale(1, 0.4f).SetLink(_hintTrans.gameObject);
			_hitCallBack = hitCallBack;
			transform.OnDown(ClickStone);
		}

		public void ClickStone()
		{
			isClick = true;
			Col.enabled = false;
			Audio.Sound.Play("z_0x7531.seg/audio/sound/sfxcgxzdian10002.ogg");
			AppCore.Facade.SendNotification("guidecmds_hide_guide");
			
			_hitCallBack?.Invoke(stoneNum);
			// Turning the effect off and then on restarts it even if it was already active.
			DestroyEffect.SetActive(false);
			DestroyEffect.SetActive(true);
			_hintTrans.GetChild(0).gameObject.SetActive(false);
			ChineseCharacterUtility.StartCor(RefSObject,WaitToShowEffect());
			// Kill(false) stops the hint without jumping to its end, leaving the rotation where it
			// is.
			_s?.Kill(false);
		}
		
		public void Hint()
		{
			if (isClick)
			{
				_s?.Kill(false);
				return;
			}
			
			if (null == _s)
			{
				// Built only on the first call. The wiggle turns +10, −20, +20 and −10 degrees, a
				// net zero over 0.36 seconds.
				_s = DOTween.Sequence().SetLink(gameObject);
				_s.AppendCallback(() =>
				{
					Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg", XPI.Aud.PlayPolicy.kSkipOverlap);
				})
				.AppendInterval(0.4f)
				.Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * 10, 0.06f).SetEase(Ease.Linear).SetLink(gameObject))
				.Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * -20, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
				.Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * 20, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
				.Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * -10, 0.06f).SetEase(Ease.Linear).SetLink(gameObject))
				.AppendInterval(_hintInterval)
				.SetLoops(-1);
				
				_s.Play();
			}
			else
			{
				_s.PlayForward();
			}
		}

		private IEnumerator WaitToShowEffect()
		{
			yield return Coro.Wait(0.5f);
			_hintTrans.gameObject.SetActive(false);
		}

		public void ShowGuidance()
		{
			// The guide is placed 0.3 units above the stone.
			AppCore.Facade.SendNotification("guidecmds_show_click_guide", _hintTrans.position + _reviseVec3);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			// Stops the hint loop when the widget is disposed.
			_s?.Kill(false);
		}
	}
}
