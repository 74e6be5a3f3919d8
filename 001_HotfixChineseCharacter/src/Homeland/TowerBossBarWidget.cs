/*
 * Shows tower progress as a fill bar, with one marker image per boss and a boss portrait icon that
 * sits on the current boss's marker. Init runs asynchronously from Initialize: it reads the
 * proxy's floor count and boss index, loads the current boss sprite, marks earlier markers as
 * reached, publishes marker positions to the proxy and scales the widget in. UpProgress later
 * compares the proxy's boss index with the cached one and, if it has advanced, animates the icon,
 * the fill and the sprite swap.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class TowerBossBarWidget : BaseWidget
    {
        /// <summary>
        /// The sprite the first marker shows at load, reused to mark every reached boss.
        /// </summary>
        private Sprite _reachSprite;
        private Sprite[] _bossSprites;
        private HlChallengeTowerProxy _towerProxy;
        
        private int _currentBossIndex;
        /// <summary>
        /// Fill per floor; for example, maxFloor 20 gives 0.05.
        /// </summary>
        private float _stepValue;

        private Sprite _currentBossSprite;
        private Image _barImage;
        private Image _iconImage;
        private Transform _iconTf;
        private GameObject _changeEffect;
        private Image[] _progressImages;
        
        protected override void Initialize()
        {
            Init();
        }
        
        private async void Init()
        {
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
            _reachSprite = _progressImages[0].sprite;
            _stepValue = 1f / _towerProxy.maxFloor;
            _currentBossIndex = _towerProxy.GetCurrentBossIndex();

            // Before the first tower game, the markers, icon and fill stay hidden until
            // ShowBossFlyUiBarEffect reveals them.
            if (!_towerProxy.HasTowerFirstGame())
            {
                for (int i = 0; i < _progressImages.Length; i++)
                {
                    _progressImages[i].gameObject.SetActive(false);
                }
                _iconTf.gameObject.SetActive(false);
                _barImage.fillAmount = 0f;
            }
            else
            {
                _barImage.fillAmount = _stepValue * _towerProxy.GetBossBarValue();
            }

            await LoadBossImage(_currentBossIndex);
            // The widget may be disposed while the sprite loads.
            if (IsDisposed) return;
            SetBossImage();
            InitReach();
            SetBossShowPoints();
            Show();
        }

        private void InitReach()
        {
            for (int i = 0; i < _currentBossIndex; i++)
            {
                SetReach(i);
            }
        }

        private void SetBossShowPoints()
        {
            transform.localScale = Vector3.one;
            // Scale is forced to one while marker positions are read so they match the shown size.
            // It is then set to zero so Show can grow the widget in.
            Vector3[] pointArr = new Vector3[_progressImages.Length];
            for (int i = 0; i < _progressImages.Length; i++)
            {
                pointArr[i] = _progressImages[i].rectTransform.position;
            }

            _towerProxy.bossBarShowPoints = pointArr;
            // An index past the last marker means every boss has been passed, so the portrait is
            // hidden.
            if (_currentBossIndex < _progressImages.Length)
            {
                _iconTf.position = _progressImages[_currentBossIndex].transform.position;
            }
            else
            {
                _iconImage.gameObject.SetActive(false);
            }
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
        }

        public void Show()
        {
            transform.DOScale(Vector3.one, 0.5f).SetLink(gameObject);
        }
        
        public void Hide()
        {
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
        
        public async void UpProgress()
        {
            var index = _towerProxy.GetCurrentBossIndex();
            // If the boss index has not changed, the bar, icon and sprite are left as they are.
            if (_currentBossIndex == index) return;
            var currentValue = _towerProxy.GetBossBarValue();
            // The last floor fills to exactly 1 rather than to a product that float rounding could
            // leave just short.
            var value = currentValue == _towerProxy.maxFloor ? 1f : _stepValue * currentValue;
            if (index < _progressImages.Length)
            {
                await LoadBossImage(index).SuppressCancellationThrow();
                if (IsDisposed) return;
                // The boss just passed is marked reached before the icon moves.
                SetReach(index - 1);
                // Timeline: at 0 s the icon moves to the new marker's height and the fill tweens,
                // both over 0.5 s. At 0.5 s the effect restarts and the new sprite is shown. At 2
                // s the effect is hidden.
                DOTween.Sequence().AppendCallback(() =>
                {
                    _iconTf.DOMoveY(_progressImages[index].transform.position.y, 0.5f).SetLink(_iconTf.gameObject);
                    _barImage.DOFillAmount(value, 0.5f).SetLink(_barImage.gameObject);
                }).AppendInterval(0.5f).AppendCallback(() =>
                {
                    // Hiding before showing restarts the effect if it is still playing.
                    App.Main.EffectManager.HideHolders(_changeEffect.name, _changeEffect);
                    App.Main.EffectManager.ShowHolders(_changeEffect.name, _changeEffect);
                    UpdateBossImage(index, false);
                }).AppendInterval(1.5f).AppendCallback(() =>
                {
                    App.Main.EffectManager.HideHolders(_changeEffect.name, _changeEffect);
                }).SetLink(_iconTf.gameObject).SetLink(_changeEffect).SetLink(_barImage.gameObject);
            }
            else
            {
                // Past the last marker no sprite is loaded; only the index is stored and the
                // portrait is hidden.
                UpdateBossImage(index, true);
            }
        }

        private async UniTask LoadBossImage(int count)
        {
            // On cancellation, Result is the default value, so the stored sprite becomes null.
            var spriteTuple = await _towerProxy.LoadBossSprite(count).SuppressCancellationThrow();
            _currentBossSprite = spriteTuple.Result;
        }

        private void SetBossImage()
        {
            _iconImage.sprite = _currentBossSprite;
        }
        
        private void SetReach(int index)
        {
            _progressImages[index].sprite = _reachSprite;
            _progressImages[index].SetNativeSize();
        }

        private void UpdateBossImage(int index, bool isLast)
        {
            // Stored before the isLast check, so a later UpProgress with the same index returns
            // early.
            _currentBossIndex = index;
            
            if (isLast)
            {
                _iconImage.gameObject.SetActive(false);
                return;
            }
            SetBossImage();
            
        }

        public void ShowBossFlyUiBarEffect(int index)
        {
            _progressImages[index].gameObject.SetActive(true);
            
            // Index 1 also reveals the first marker and the icon, and restores the fill from the
            // proxy that Init left at zero before the first game.
            if (index == 1)
            {
                _progressImages[0].gameObject.SetActive(true);
                _iconTf.gameObject.SetActive(true);
                _barImage.fillAmount = _stepValue * _towerProxy.GetBossBarValue();
            }
            
            var effect = _progressImages[index].transform.Find("通用UI光球拖尾反馈01").gameObject;
            EffectManager.HideHolders(effect.name, effect);
            EffectManager.ShowHolders(effect.name, effect);
            
            // The effect is switched off 1.5 s after it is restarted.
            DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
            {
                EffectManager.HideHolders(effect.name, effect);
            }).SetLink(effect);
        }

        protected TowerBossBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _barImage = BaseView.FindObject("进度条", transform).GetComponent<Image>();
            _iconTf = BaseView.FindObject("头像", transform).transform;
            _iconImage = BaseView.FindObject("头像/Image", transform).GetComponent<Image>();
            _changeEffect = BaseView.FindObject("头像/通用UI光球拖尾反馈01", transform);
            var root = BaseView.FindObject("进度", transform).transform;
            // Marker order follows child order, so child i is boss i.
            var count = root.childCount;
            _progressImages = new Image[count];
            for (int i = 0; i < count; i++)
            {
                _progressImages[i] = root.GetChild(i).GetComponent<Image>();
            }
        }
    }
}
