/*
 * Drives an enemy's health bar during a unit exam. The init notice passes the enemy's Transform.
 * Init then reads the heart count from UnitExamProxy, sizes the bar, scales it in and places the
 * window over the enemy by projecting its world position into UI space. Each hit notice flashes
 * the "Minus" marker and slides the bar left by a share of its width per heart. The fight-hide
 * notice deactivates the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitExam
{
	public class UI_Wnd_UnitExamEnemyMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_UnitExamEnemyMediator";
		private readonly UI_Wnd_UnitExamEnemyView _view;
		private Transform _monster;
		/// <summary>
		/// Target anchored X of the bar. A value of 0 means full health, and more negative values
		/// mean more damage.
		/// </summary>
		private float _targetValMonster = 0;
		/// <summary>
		/// Total bar width, which Init derives from the heart count and screen width.
		/// </summary>
		private float _maxValMonster;
		private int _monsterHeartNum;
		private int _heartNum;
		private UnitExamProxy _dataProxy;

		public UI_Wnd_UnitExamEnemyMediator(object viewComponent):base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_UnitExamEnemyView;
		}

		public override List<string> ListenNotices()
		{
			var notices = new List<string>();
			notices.Add("examenemypartcmds_init_enemy_blood_ui");
			notices.Add("examenemypartcmds_hit_enemy_blood_ui");
			notices.Add("examenemypartcmds_enemy_ui_hide_or_show");
			notices.Add("unitexamcmds_fight_hide_ui");
			return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "examenemypartcmds_init_enemy_blood_ui":
					Init(args[0] as Transform);
					break;
				case "examenemypartcmds_hit_enemy_blood_ui":
					// The first argument must be a boxed int giving the hearts lost.
					Hit((int)args[0]);
					break;
				case "unitexamcmds_fight_hide_ui":
					_view.gameObject.SetActive(false);
					break;
			}
		}

		private void Hit(int num)
		{
			ShowNumUI(num);

			RectTransform targetHeart = _view.HeartLineUI.GetComponent<UnityEngine.RectTransform>();
			// The travel width is max minus 8, split evenly over the hearts. With 10 hearts on a
			// 1920-wide screen, max is 158, so each heart moves the bar 150/10 = 15 to the left.
			_targetValMonster -= (num * (_maxValMonster - 8) / _monsterHeartNum);
			// The clamp keeps the bar between fully emptied (-(max-8), which is -150 in the
			// example) and full (0), so overkill hits cannot push it further.
			_targetValMonster = Mathf.Clamp(_targetValMonster, -_maxValMonster + 8, 0);

			ChangeUIRectValue(null, targetHeart, _targetValMonster);
		}
		private void Init(Transform monster)
		{
			_monster = monster;
			_dataProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");
			_monsterHeartNum = _dataProxy.enemyHeartNum;
			_heartNum = _monsterHeartNum;

			// Width grows by 15 per heart plus about 1/240 of the screen width. For example, 10
			// hearts on a 1920 screen gives 150 + 8 = 158.
			_maxValMonster = _monsterHeartNum * 15 + 0.0041666666666667f * UnityEngine.Screen.width;
			_view.HeartLineUI.transform.parent.GetComponent<RectTransform>().SetWidth(_maxValMonster);
			// The bar is 10 narrower than its parent frame.
			_view.HeartLineUI.GetComponent<RectTransform>().SetWidth(_maxValMonster - 10);

			_view.HeartLineUI.transform.parent.parent.GetComponent<RectTransform>().DOScale(1, 0.5f)
			.SetLink(_view.HeartLineUI.transform.parent.parent.gameObject);

			// The window is positioned once, at init. It does not follow the enemy afterwards.
			OnUpdate();

			_view.gameObject.SetActive(true);
		}

		private void OnUpdate()
		{
			// Aims 0.3 units right of and 1.8 units above the enemy. The position is then shifted
			// left by half the bar width so the bar is centred on that point.
			_view.transform.position = ChangePos(_monster.position + new UnityEngine.Vector3(0.3f, 1.8f, 0));
			float oldPos = _view.transform.GetComponent<RectTransform>().anchoredPosition.x;
			_view.transform.GetComponent<RectTransform>().AnchorPositionX(oldPos - (_maxValMonster / 2));
		}

		private UnityEngine.Vector3 ChangePos(UnityEngine.Vector3 changePos)
		{
			// Converts the world point to screen space with the proxy's main camera, then back to
			// world space with the UI camera. Z is zeroed so the window stays on the UI plane.
			UnityEngine.Vector3 pos = AppCore.UI.uiCamera.ScreenToWorldPoint(_dataProxy.MainCam.WorldToScreenPoint(changePos));
			pos = new Vector3(pos.x, pos.y, 0);

			return pos;
		}

		private void ChangeUIRectValue(GameObject effect, RectTransform trans, float targetValue)
		{
			// Killing running tweens first lets a new hit retarget the bar instead of fighting an
			// earlier slide.
			trans.DOKill();

			trans.DOAnchorPosX(targetValue, 0.2f).SetEase(Ease.Linear)
				.SetLink(trans.gameObject);
		}

		private void ScaleUI()
		{
			// 准备动画
			Sequence sequence = DOTween.Sequence();
			
			// 动画逻辑
			Transform trans = _view.transform;
			sequence.AppendInterval(0.2f)
				// 伸大
				.Append(trans.DOScale(1.5f, 0.4f).SetLink(trans.gameObject))
				// 晃动
				.Append(trans.DORotate(new UnityEngine.Vector3(0, 0, 20), 0.05f).SetLink(trans.gameObject))
				.Append(trans.DORotate(new UnityEngine.Vector3(0, 0, -20), 0.1f).SetLink(trans.gameObject))
				.Append(trans.DORotate(new Vector3(0, 0, 15), 0.1f).SetLink(trans.gameObject))
				.Append(trans.DORotate(new UnityEngine.Vector3(0, 0, 0), 0.05f).SetLink(trans.gameObject))
				// 缩小 消失
				.Append(trans.DOScale(0, 0.4f).SetLink(trans.gameObject))
				.SetLink(trans.gameObject);
		}

		private void ShowNumUI(int num)
		{
			GameObject minus = _view.Minus;
			Transform parentTrans = _view.transform;
			// The marker is placed 1.5 world units left of the window and made visible before it
			// fades.
			minus.transform.position = parentTrans.position + new Vector3(-1.5f, 0, 0);
			minus.GetComponent<Image>().enabled = true;
			minus.SetActive(true);

			Fade(true, minus.transform);
		}

		private void Fade(bool isMinus, Transform fadeTrans)
		{
			Sequence fadeSequence = DOTween.Sequence();
			// Fades the Image up to full alpha over 0.2s, then down to 0 over another 0.2s.
			// SetLink stops the tweens if the object is destroyed.
			fadeSequence.Append(fadeTrans.GetComponent<Image>().DOFade(1, 0.2f).SetLink(fadeTrans.gameObject))
						.Append(fadeTrans.GetComponent<Image>().DOFade(0, 0.2f).SetLink(fadeTrans.gameObject))
						.SetLink(fadeTrans.gameObject);
			if (isMinus)
			{
				float oldY = fadeTrans.localPosition.y;
				// Rises 10 local units over 0.4s, the same length as the whole fade.
				fadeTrans.DOLocalMoveY(oldY + 10, 0.4f).SetLink(fadeTrans.gameObject);
			}
		}

		public override void OnInitData()
		{
			
		}

		public override void OnInitWidget()
		{
			
		}

		protected override void OnRegistered()
		{

		}

		protected override void OnRemoved()
		{

		}
	}
}
