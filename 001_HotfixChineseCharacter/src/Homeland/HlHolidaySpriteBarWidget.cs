/*
 * Builds and animates a holiday scene's sprite selection bar. Init maps the holiday to an option
 * type and a put-success notification, then loads the option bar prefab into the window layer. It
 * re-sends any pending temporary sprite id and awaits the bar's own setup before setting
 * HasInitEnd. The sprite button appears only when that setup callback fires. ShowSpriteBar and
 * HideSpriteBar then move and scale this transform between the sprite button's recorded spot and a
 * given left edge, and switch the bar's show state and guide.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;
using DG.Tweening;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidaySpriteBarWidget : BaseWidget
    {
        private bool _hasInitEnd;
        
        private HlSpriteOptionBarWidget _spriteOptionBarWidget;

        private bool _isOpen;

        private Vector3 _oriSpriteButtonPos;

        private Transform _buttonLeftEdge;

        private Button _spriteButton;

        private Ray _ray;

        private RaycastHit[] _hits;

        private SpriteOptionType _spriteOptionType;

        private string _putSuccessCmd;

        public bool HasInitEnd
        {
            get
            {
                return _hasInitEnd;
            }
        }
        
        
        /// <summary>
        /// Only the two listed holidays are mapped. Any other value leaves both fields as they
        /// were, which is null or default on the first call.
        /// </summary>
        private void SetBarState(HolidayType holidayType)
        {
            switch (holidayType)
            {
                case HolidayType.端午节:
                {
                    _spriteOptionType = SpriteOptionType.端午节;
                    _putSuccessCmd = "homelanddragonboatcmds_put_sprite_success_scene";
                    break;
                }
                case HolidayType.游泳比赛:
                {
                    _spriteOptionType = SpriteOptionType.游泳比赛;
                    _putSuccessCmd = "homelandswimminggamecmds_put_sprite_success_scene";
                    break;
                }
            }
        }
        
        /// <summary>
        /// Because this is async void, callers cannot await it and check HasInitEnd instead.
        /// IsDisposed is checked after each await because the widget can be disposed while it
        /// waits.
        /// </summary>
        public async void Init(HolidayType holidayType ,Transform buttonLeftEdgeTf, Transform maskParent)
        {
            SetBarState(holidayType);
            _spriteButton = transform.Find("SpriteButton").GetComponent<Button>();
            // Kept hidden until the InitBar callback has recorded its position as the collapsed
            // spot.
            _spriteButton.gameObject.SetActive(false);
            var res = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/hlspriteoptionbar.prefab", Token);
            if (res.IsLoaded && !IsDisposed)
            {
                _spriteOptionBarWidget = AddWidget<HlSpriteOptionBarWidget>(UnityEngine.Object.Instantiate(res.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                _spriteOptionBarWidget.transform.SetAsFirstSibling();
                _spriteOptionBarWidget.SetContainerParent(transform, new Vector2(50f, 84.5f));
                var coinTf = _spriteOptionBarWidget.MoveConatiner_RectTransform.Find("大底板");
                // Only the x of 大底板's anchored position is overridden and y is kept. The step is
                // skipped if that child is missing.
                if (coinTf != null)
                {
                    var buttonRect = coinTf.GetComponent<RectTransform>();
                    var pos = buttonRect.anchoredPosition;
                    buttonRect.anchoredPosition = new Vector2(1173, pos.y);
                }

                var tempSpriteId = AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy)).GetTempSpriteId(true);
                object[] optionData = null;
                // A non-empty temporary id is announced through the put-success notification and
                // also passed as the only option-data entry. If the id is null or empty,
                // optionData stays null.
                if (!string.IsNullOrEmpty(tempSpriteId))
                {
                    AppCore.Facade.SendNotification(_putSuccessCmd, tempSpriteId);
                    optionData = new object[]{tempSpriteId};
                }
                await _spriteOptionBarWidget.InitBar(_spriteOptionType, 150, optionData, ()=>
                {
                    Log.Info($"{_spriteOptionType}:UI选择栏初始化结束");
                    _oriSpriteButtonPos = _spriteButton.transform.position;
                    _spriteButton.gameObject.SetActive(true);
                }).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
                _spriteOptionBarWidget.SetMaskParent(maskParent);
                _buttonLeftEdge = buttonLeftEdgeTf;
                // The bar starts collapsed at scale 0 until ShowSpriteBar.
                transform.localScale = Vector3.zero;
                _hasInitEnd = true;
            }
        }

        /// <summary>
        /// Call only once HasInitEnd is true, because _spriteOptionBarWidget and _buttonLeftEdge
        /// are set at the end of Init. It kills earlier tweens so a half-finished hide stops. Then
        /// it scales to 1 in 0.125s, moves to the left edge in 0.25s, and starts the guide with no
        /// delay.
        /// </summary>
        public void ShowSpriteBar()
        {
            _isOpen = true;
            transform.DOKill();            
            _spriteOptionBarWidget.SetShowSpriteBarState(0.25f);
            transform.DOScale(1, 0.125f).SetLink(gameObject).OnComplete(() =>
            {
                transform.DOMove(_buttonLeftEdge.position, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Log.Info($"====={_spriteOptionType} 开始监听_loopShowGuideCor 0delay======");
                    _spriteOptionBarWidget.StartGuide(0);
                }).SetLink(gameObject);
            });


        }
        
        /// <summary>
        /// Reverses ShowSpriteBar. It turns the guide off first, moves back to the recorded button
        /// position in 0.25s, and then scales to 0.
        /// </summary>
        public void HideSpriteBar()
        {
            _spriteOptionBarWidget.SetUnNeedGuide();
            _isOpen = false;
            transform.DOKill();
            _spriteOptionBarWidget.SetHideSpriteBarState(0.25f);
            transform.DOMove(new Vector3(_oriSpriteButtonPos.x , _oriSpriteButtonPos.y , _oriSpriteButtonPos.z), 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                transform.DOScale(0, 0.125f).SetLink(gameObject).OnComplete(() =>
                {

                });
            }).SetLink(gameObject);

        }

        public void ResetSpriteToUiBar(string name, string spriteId, bool isDragToUiBar)
        {
            _spriteOptionBarWidget.ResetSpriteToUiBar(name, spriteId, isDragToUiBar);
        }

        protected HlHolidaySpriteBarWidget(Transform transform) : base(transform)
        {
        }
    }
}
