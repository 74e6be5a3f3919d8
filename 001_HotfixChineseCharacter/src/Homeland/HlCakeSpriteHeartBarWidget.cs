/*
 * Fills a heart progress image in equal steps. InitBar sets the step size from the expected count,
 * resets the fill and registers the growth effect once. Each AddBarValue call replays that effect
 * and tweens the fill up by one step.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class HlCakeSpriteHeartBarWidget : BaseWidget
	{
		private int _maxCount;
		private int _currentCount;
		private float _currentValue;
		private float _deltaValue;

		private GameObject _progressBarGrowthEffect;
		private Tween _tween;
		
		private Image _progressImage;
		private Transform _moveEndPoint;

		public void InitBar(int maxCount)
		{
			_maxCount = maxCount;
			_currentCount = 0;
			_currentValue = 0;
			// For example, maxCount 4 gives a step of 0.25, so four AddBarValue calls take the
			// fill from 0 to 1.
			_deltaValue = 1.0f / _maxCount;
			_progressImage.fillAmount = _currentValue;
			

			if (_progressBarGrowthEffect == null)
			{
				_progressBarGrowthEffect = BaseView.FindObject("爱心进度条/ProgressBarGrowthEffect_Holder",transform);
				App.Main.EffectManager.ShowHolders(_progressBarGrowthEffect.name,_progressBarGrowthEffect);
			}
		}

		public Vector3 GetIconPos()
		{
			return _moveEndPoint.position;
		}
		public void AddBarValue()
		{
			// Turning the effect off and then on again restarts it on every call, even if it is
			// already playing.
			_progressBarGrowthEffect.SetActive(false);
			_progressBarGrowthEffect.SetActive(true);
			_currentCount += 1;
			// The tween moves _currentValue by one step over 0.1 s, and OnUpdate copies each value
			// into the image fill.
			_tween = DOTween.To(() => _currentValue, x => _currentValue = x, _currentValue + _deltaValue, 0.1f)
				.OnUpdate(() =>
				{
					_progressImage.fillAmount = _currentValue;
				}).OnComplete(() =>
				{
					
				});
		}
		protected HlCakeSpriteHeartBarWidget(Transform transform) : base(transform) { }
		

		protected override void InitFinder()
		{
			base.InitFinder();
			_progressImage = BaseView.FindObject("爱心进度条/进度条",transform).GetComponent<Image>();
			_moveEndPoint = (BaseView.FindObject("爱心进度条/特效落点",transform)).transform;
		}
	}
}
